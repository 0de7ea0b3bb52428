// Stand-in for UnityEngine.EventSystems' EventSystem (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        // Made on an object of its own the first time it is asked for (and after a reset).
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        // Every graphic in the scene under the position, topmost first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            UIRaycast.Raycast(null, null, eventData.position, raycastResults);
        }
    }
}
