using UnityEngine;
using UnityEngine.Events;

namespace Game02
{
    /// <summary>
    /// Inspector callback of one animation step (OperationAnimaion, LockSpriteGroupAnimaion).
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        public UnityEvent m_CallBackEvent;
    }
}
