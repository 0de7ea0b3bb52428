// Stand-in host side: taps and drags sent to the UI as Unity's input module sends them (the Unity engine is not available here).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace StandIn
{
    public static partial class Engine
    {
        // A tap at a screen position: pointer down, up and click to the topmost hit; returns the pressed object (or null).
        public static GameObject ClickAt(Vector2 position)
        {
            PointerEventData data = Press(position);
            if (data == null)
            {
                return null;
            }
            GameObject pressed = data.pointerPress;
            ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
            if (pressed != null && pressed == ExecuteEvents.GetEventHandler<IPointerClickHandler>(data.pointerCurrentRaycast.gameObject))
            {
                ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerClickHandler);
            }
            return pressed;
        }

        // Raycasts at the position and sends pointer down; null when nothing is hit.
        private static PointerEventData Press(Vector2 position)
        {
            Input.mousePosition = position;
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = position;
            data.pressPosition = position;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, results);
            if (results.Count == 0)
            {
                return null;
            }
            data.pointerCurrentRaycast = results[0];
            GameObject hit = results[0].gameObject;
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(hit, data, ExecuteEvents.pointerDownHandler);
            data.pointerPress = pressed != null ? pressed : ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            return data;
        }
    }
}
