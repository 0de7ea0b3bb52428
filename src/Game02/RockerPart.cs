using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// Stick of LockRockerBase: a drag pushes the head one step Down/Up/Left/Right (CursorDirection
    /// number as the key), then it springs back; the lock may keep it there or reset it (AddMyKey).
    /// </summary>
    public class RockerPart : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Image m_Trigger;
        public RectTransform m_trans;
        // How far a push moves the head
        public float m_Distance = 40;

        private LockRockerBase m_Lock;
        private Vector2 m_Home;
        private Vector2 m_DragDelta;

        public void Init()
        {
            m_Lock = GetComponentInParent<LockRockerBase>();
            m_Home = m_trans.anchoredPosition;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_DragDelta = Vector2.zero;
        }

        public void OnDrag(PointerEventData eventData)
        {
            m_DragDelta += eventData.delta;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_DragDelta == Vector2.zero)
            {
                return;
            }
            CursorDirection direction;
            Vector2 step;
            if (Mathf.Abs(m_DragDelta.x) > Mathf.Abs(m_DragDelta.y))
            {
                direction = m_DragDelta.x > 0 ? CursorDirection.Right : CursorDirection.Left;
                step = new Vector2(m_DragDelta.x > 0 ? 1 : -1, 0);
            }
            else
            {
                direction = m_DragDelta.y > 0 ? CursorDirection.Up : CursorDirection.Down;
                step = new Vector2(0, m_DragDelta.y > 0 ? 1 : -1);
            }
            Tweener tweener = m_trans.DOAnchorPos(m_Home + step * m_Distance, 0.2f).OnComplete(ResetRocker);
            m_Lock.AddMyKey((int)direction, tweener);
        }

        public void ResetRocker()
        {
            m_trans.DOAnchorPos(m_Home, 0.2f);
        }
    }
}
