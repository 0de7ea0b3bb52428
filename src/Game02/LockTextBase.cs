/*
 * Digit lock: each trigger click raises its digit by one, wrapping at m_MaxKey, and the lock opens
 * when every digit equals m_Key at the same position. OpenInit shows the solution digits, and
 * CloseInit starts every digit at 0. The match is checked only on clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game02
{
    public class LockTextBase : LockBase
    {
        public Text[] m_Texts;
        public int[] m_Key;
        public int m_MaxKey = 10;
        protected int[] m_MyKey;
        protected override void OpenInit()
        {
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].text = m_Key[i].ToString();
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
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Example with m_MaxKey 10: 9 wraps to 0.
            m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
            m_Texts[index].text = m_MyKey[index].ToString();
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                    return;
            }
            LockOpen();
        }

    }
}
