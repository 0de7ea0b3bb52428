/*
 * A sliding-bar lock: each element of m_MoveTrans steps along m_Distance from its starting
 * position, its step count cycling from 0 to m_MaxKey - 1 per click. The lock opens when every
 * step count equals m_Key. CloseInit records the starting positions, and Btn_Open puts them back
 * while the operation is unsaved and isInit is set. OpenInit shows the solved offsets.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// 移动
    /// </summary>
     public class LockMoveBase : LockBase
    {
        public RectTransform[] m_MoveTrans;
        public int m_MaxKey;
        public int[] m_Key;
        public Vector2 m_Distance;
        Vector2[] m_RegionPos;
        int[] m_MyKey;
        public bool isInit;
        public override void Btn_Open()
        {
            if (GameDataManager.GetOpreationData(m_OpreationName) == false &&isInit)
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    m_MyKey[i] = 0;
                    m_MoveTrans[i].anchoredPosition = m_RegionPos[i];
                }
            }
            base.Btn_Open();
        }
        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
                // Adds the solved offset to the current position rather than setting it.
                Vector2 a = m_Key[i] * m_Distance;
                m_MoveTrans[i].anchoredPosition += a;
            }
            base.OpenInit();
        }
      
        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            // Btn_Open reads m_RegionPos and m_MoveTrans up to m_Key's length, so m_Triggers must
            // be at least that long.
            m_RegionPos = new Vector2[m_Triggers.Length];
            for (int i = 0; i < m_Triggers.Length;i++)
            {
                m_RegionPos[i] = m_MoveTrans[i].anchoredPosition;
            }
            base.CloseInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // With m_MaxKey 3 and m_Distance (0, 50), clicks give steps 1, 2, 0 and offsets 50,
            // 100, 0 from the start.
            m_MyKey[index] = (++m_MyKey[index]) % m_MaxKey;
            Vector2 a = m_MyKey[index] * m_Distance;
            m_MoveTrans[index].DOAnchorPos(m_RegionPos[index] + a, 0.1f);
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }
    }
}
