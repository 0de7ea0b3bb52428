// Stand-in for UnityEngine's static services (Application, PlayerPrefs, Screen, Input, Debug, Resources), its enums and attributes (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Russian = 30,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4,
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public enum KeyCode
    {
        Escape = 27,
        B = 98,
    }

    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        static Application()
        {
            StandIn.Engine.OnReset += () =>
            {
                LastOpenedURL = null;
                QuitRequested = false;
                internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            };
        }

        // Set through StandIn.Engine.SetDataFolders; the defaults sit beside the program.
        public static string persistentDataPath { get; internal set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string dataPath { get; internal set; } = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        /// <summary>Settable by the host.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>Settable by the host.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static event LogCallback logMessageReceived;

        /// <summary>The last URL the program asked to open (record only).</summary>
        public static string LastOpenedURL { get; private set; }
        /// <summary>True once the program called Quit.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>
        /// Unity hands the URL to the system to open; this stub opens nothing and only stores it in
        /// LastOpenedURL.
        /// </summary>
        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
        }

        /// <summary>
        /// Unity ends the player (and does nothing in the Editor); this stub keeps running and only
        /// sets QuitRequested, which Engine.OnReset clears.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath; every change is written at once.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> s_Ints;
        static string s_File;

        static PlayerPrefs()
        {
            StandIn.Engine.OnReset += () => s_Ints = null;
        }

        static Dictionary<string, int> Ints
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Ints == null || s_File != file)
                {
                    s_File = file;
                    s_Ints = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file))
                        : new Dictionary<string, int>();
                }
                return s_Ints;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        /// <summary>
        /// Unity keeps the change in memory until Save or application quit; this stub saves the
        /// whole dictionary to disk on every SetInt. It also stores ints only.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
            Save();
        }

        public static void Save()
        {
            Dictionary<string, int> ints = Ints;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, JsonSerializer.Serialize(ints));
        }
    }

    public static class Screen
    {
        /// <summary>Settable by the host (default 1136 x 640, the game's design size).</summary>
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
    }

    /// <summary>All input is a fake that the host sets; Down/Up sets stay until the host clears them (or Engine.Reset).</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static readonly HashSet<int> MouseButtonsDown = new HashSet<int>();
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();

        static Input()
        {
            StandIn.Engine.OnReset += ClearAll;
        }

        public static bool GetMouseButtonDown(int button) => MouseButtonsDown.Contains(button);
        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => KeysUp.Contains(key);

        public static void ClearAll()
        {
            mousePosition = Vector3.zero;
            MouseButtonsDown.Clear();
            KeysDown.Clear();
            KeysUp.Clear();
        }
    }

    /// <summary>Prints to stdout and raises Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log, "");
        public static void LogWarning(object message) => Write(message, LogType.Warning, "Warning: ");
        public static void LogError(object message) => Write(message, LogType.Error, "Error: ");

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("Exception: " + text + Environment.NewLine + exception.StackTrace);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(object message, LogType type, string prefix)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, "", type);
        }
    }

    /// <summary>Files under Application.dataPath + "/Resources" are TextAssets; GameObjects come from StandIn.Engine.PrefabFactory("Resources", path); art is blank.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                return StandIn.Engine.PrefabFactory?.Invoke("Resources", path);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(path);
                if (file != null)
                {
                    return TextAsset.FromFile(file, Path.GetFileName(path));
                }
                return type == typeof(Object) ? StandIn.Engine.PrefabFactory?.Invoke("Resources", path) : null;
            }
            return StandIn.Engine.BlankAsset(type, Path.GetFileName(path));
        }

        /// <summary>
        /// Unity frees unreferenced assets over the next frames; this stub frees nothing and
        /// returns an operation that is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.SetDone();
            return op;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string name = Path.GetFileName(full);
            foreach (string f in Directory.GetFiles(dir))
            {
                // Unity's Resources paths match files by name without extension and ignore .meta
                // files; here the first such file in the folder wins, and names are compared
                // without regard to case.
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta"))
                {
                    return f;
                }
            }
            return null;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public class UnityException : Exception
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    // All targets: one use sits on an auto-property.
    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }
}
