// Stand-in for UnityEngine's audio, camera, canvas, animation, 2D physics and legacy GUI types: they only keep what they are told (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps its state; isPlaying stays true after Play until Pause.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        /// <summary>The last clip given to PlayOneShot (record only).</summary>
        public AudioClip LastOneShot { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            LastOneShot = clip;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    /// <summary>Screen and world coordinates are the same here.</summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public Camera()
        {
            s_All.Add(this);
        }

        /// <summary>The first enabled camera on an active scene object, or a "Main Camera" made on first use.</summary>
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c == null);
                foreach (Camera c in s_All)
                {
                    if (c.isActiveAndEnabled && c.gameObject.m_InScene)
                    {
                        return c;
                    }
                }
                return new GameObject("Main Camera").AddComponent<Camera>();
            }
        }

        public RenderTexture targetTexture { get; set; }

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class CanvasRenderer : Component
    {
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The last state name given to Play (record only).</summary>
        public string LastPlayed { get; private set; }

        public void Play(string stateName)
        {
            LastPlayed = stateName;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>Built by a test that calls OnCollisionEnter2D/Exit2D itself.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }
        public Transform transform => collider.transform;
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen and world coordinates are the same here, so this is the rectangle's InverseTransformPoint.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1,
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1,
    }

    // Legacy immediate-mode GUI of the root debug consoles: inert (OnGUI is never called by the stand-in).
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; } = new GUISkin();
    }

    public class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => screenRect;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView()
        {
        }
        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }
        public static void EndHorizontal()
        {
        }
        public static void Label(string text, params GUILayoutOption[] options)
        {
        }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => false;
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) => value;
    }
}
