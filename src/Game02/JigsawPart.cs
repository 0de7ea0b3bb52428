using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// Piece of LockJigsawBase: shown once set from the bag (Btn_SetPart), then dragged to its place
    /// in the picture; when it lands within m_Excursion it snaps there and the lock checks all pieces.
    /// </summary>
    public class JigsawPart : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        public Image m_Trigger;
        public RectTransform m_trans;
        // Place of the piece in the finished picture
        public Vector2 m_TargetPos;
        public float m_Excursion = 30;

        public bool m_Complete { get; private set; }

        private LockJigsawBase m_Lock;

        public void Init()
        {
            m_Lock = GetComponentInParent<LockJigsawBase>();
            // Same key as the lock's Btn_SetPart; a set piece can be dragged, as after Btn_SetPart
            if (GameDataManager.GetOpreationData("Set" + m_Lock.gameObject.name + this))
            {
                m_Trigger.Visiable(true);
            }
            else
            {
                m_Trigger.InVisiable();
            }
            if (GameDataManager.GetOpreationData(m_Lock.m_OpreationName))
            {
                Place();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_Complete)
            {
                return;
            }
            m_trans.position += (Vector3)eventData.delta;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_Complete || Vector2.Distance(m_trans.anchoredPosition, m_TargetPos) > m_Excursion)
            {
                return;
            }
            Place();
            m_Lock.ChargeCorrect();
        }

        private void Place()
        {
            m_trans.anchoredPosition = m_TargetPos;
            m_Trigger.raycastTarget = false;
            m_Complete = true;
        }
    }
}
