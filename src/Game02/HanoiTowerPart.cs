using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// Disc of LockHanoiTowerBase: dragged to a peg; the lock decides on the drop (ChargeMove) and
    /// a disc it does not take goes back.
    /// </summary>
    public class HanoiTowerPart : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Image m_Trigger;
        public RectTransform m_trans;
        // Peg the disc sits on (index into the lock's m_Infos)
        public int m_ColIndex;
        // Disc number, compared with the pegs' m_Key
        public int m_Key;

        private LockHanoiTowerBase m_Lock;
        private Vector3 m_StartPos;

        public void Init()
        {
            m_Lock = GetComponentInParent<LockHanoiTowerBase>();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_StartPos = m_trans.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            m_trans.position += (Vector3)eventData.delta;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Transform parent = m_trans.parent;
            m_Lock.ChargeMove(this);
            if (m_trans.parent == parent)
            {
                m_trans.position = m_StartPos;
            }
        }
    }
}
