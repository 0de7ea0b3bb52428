// Stand-in for UnityEngine.UI's GraphicRaycaster (the Unity engine is not available here).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
        // Appends the graphics of this object's hierarchy under the position, topmost first.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            UIRaycast.Raycast(transform, this, eventData.position, resultAppendList);
        }
    }
}
