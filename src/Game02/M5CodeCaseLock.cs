/*
 * A code-case lock where each trigger click advances that slot's sprite to the next one in
 * m_Sprites, wrapping around, and copies it onto the matching main image. The lock opens when
 * m_MyKey equals m_Key.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Game02
{
    public class M5CodeCaseLock : LockSpriteBase
    {
        public Image[] m_mainTriggers;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];
            }

            // The main images are also indexed through m_Key, so m_Key needs at least as many
            // entries as m_mainTriggers.
            for (int i = 0; i < m_mainTriggers.Length; i++)
            {
                m_mainTriggers[i].sprite = m_Sprites[m_Key[i]];
            }

            base.OpenInit();
        }

        /// <summary>
        /// 按钮匹配操作
        /// </summary>
        /// <param name="index"></param>
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyKey[index] = (m_MyKey[index] + 1) % m_Sprites.Length;
            m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];

            m_mainTriggers[index].sprite = m_Sprites[m_MyKey[index]];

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
