// Stand-in for the UI raycast of UnityEngine's GraphicRaycaster (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // Hit-tests graphics against their rectangles: screen position == world position.
    internal static class UIRaycast
    {
        // Appends the graphics under root (the whole scene when root is null) that contain the position, topmost first.
        internal static void Raycast(Transform root, BaseRaycaster module, Vector2 position, List<RaycastResult> results)
        {
            List<Graphic> graphics = new List<Graphic>();
            if (root != null)
            {
                if (root.gameObject.activeInHierarchy)
                {
                    Collect(root, graphics);
                }
            }
            else
            {
                foreach (Transform sceneRoot in SceneRoots())
                {
                    Collect(sceneRoot, graphics);
                }
            }
            // Later in hierarchy order is drawn on top.
            for (int i = graphics.Count - 1; i >= 0; i--)
            {
                if (Hits(graphics[i], position))
                {
                    RaycastResult result = new RaycastResult();
                    result.gameObject = graphics[i].gameObject;
                    result.module = module;
                    results.Add(result);
                }
            }
        }

        // The scene's root objects, in the order they were made.
        private static IEnumerable<Transform> SceneRoots()
        {
            foreach (GameObject root in StandIn.Engine.Roots())
            {
                yield return root.transform;
            }
        }

        // Depth first, parents before children, active objects only.
        private static void Collect(Transform t, List<Graphic> graphics)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            graphics.AddRange(t.GetComponents<Graphic>());
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), graphics);
            }
        }

        private static bool Hits(Graphic graphic, Vector2 position)
        {
            RectTransform rt = graphic.rectTransform;
            if (!graphic.enabled || !graphic.raycastTarget || rt == null)
            {
                return false;
            }
            // A CanvasGroup above with blocksRaycasts off lets the ray through.
            for (Transform t = rt; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts)
                {
                    return false;
                }
            }
            Vector3 scale = rt.lossyScale;
            Vector3 centre = rt.position;
            Vector2 pivot = rt.pivot;
            float width = Math.Abs(rt.sizeDelta.x * scale.x);
            float height = Math.Abs(rt.sizeDelta.y * scale.y);
            float left = centre.x - pivot.x * width;
            float bottom = centre.y - pivot.y * height;
            return position.x >= left && position.x <= left + width && position.y >= bottom && position.y <= bottom + height;
        }
    }
}
