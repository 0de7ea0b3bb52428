// Stand-in for UnityEngine.UI's ScrollRect (the Unity engine is not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Holds the scroll state; a drag moves the content by the pointer's movement.
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType
        {
            Unrestricted,
            /// <summary>
            /// Unity's enum also has Clamped, which this stub lacks.
            /// </summary>
            Elastic,
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;

        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private Vector2 m_PointerStart;
        private Vector2 m_ContentStart;
        private bool m_Dragging;

        public MovementType movementType
        {
            get { return m_MovementType; }
            set { m_MovementType = value; }
        }

        // (0, 1) is the top left, as when the content has not been scrolled.
        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            // In this stub the setter only stores the value, while Unity's setter also moves the
            // content.
            set { m_NormalizedPosition = value; }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive())
            {
                return;
            }
            m_Dragging = true;
            m_PointerStart = eventData.position;
            m_ContentStart = m_Content != null ? m_Content.anchoredPosition : Vector2.zero;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || m_Content == null)
            {
                return;
            }
            // The raw pointer delta moves both axes and movementType is ignored, while Unity
            // applies elastic or clamped limits.
            m_Content.anchoredPosition = m_ContentStart + (eventData.position - m_PointerStart);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }
    }
}
