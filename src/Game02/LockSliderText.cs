/*
 * A rolling digit lock: each column in m_ContentTrans scrolls to m_ItemSpace times its digit, and
 * a click advances that digit modulo m_MaxKey. The lock opens when every digit equals m_Key, after
 * the last scroll tween has finished.
 */
using UnityEngine;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// 输入数字的Item
    /// </summary>
    public class LockSliderText : LockBase
    {
        public RectTransform[] m_ContentTrans;
        public int[] m_Key;
        int[] m_MyKey;
        public float m_ItemSpace;
        public int m_MaxKey = 10;
        protected override void OpenInit()
        {
            for (int i = 0; i < m_Key.Length; i++)
            {
                // Jumps straight to the solved offsets without tweening, keeping each x.
                m_ContentTrans[i].anchoredPosition = 
                    new Vector2(m_ContentTrans[i].anchoredPosition.x, m_Key[i] * m_ItemSpace);
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            base.CloseInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            // With m_MaxKey 10 and m_ItemSpace 40, a digit of 9 becomes 0 and scrolls from y 360
            // back to 0.
            m_MyKey[index] = (++m_MyKey[index]) % m_MaxKey;
            var tween = m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);
            for (int i = 0; i < m_Key.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            // LockOpen waits for the tween so the final digit is seen in place first.
            tween.OnComplete(LockOpen);
        }
    }
}
