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

        // A tap at the centre (the position) of target: whatever is on top there gets it.
        public static GameObject Click(GameObject target)
        {
            return ClickAt(target.transform.position);
        }

        // A drag from one screen position to another in steps: down, begin drag, drags, end drag, up (no click).
        public static GameObject Drag(Vector2 from, Vector2 to, int steps = 5)
        {
            PointerEventData data = Press(from);
            if (data == null)
            {
                return null;
            }
            GameObject hit = data.pointerCurrentRaycast.gameObject;
            GameObject dragged = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.initializePotentialDrag);
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.beginDragHandler);
            for (int i = 1; i <= steps; i++)
            {
                Vector2 position = Vector2.Lerp(from, to, (float)i / steps);
                data.delta = position - data.position;
                data.position = position;
                Input.mousePosition = position;
                ExecuteEvents.Execute(dragged, data, ExecuteEvents.dragHandler);
            }
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.endDragHandler);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            return dragged;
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
