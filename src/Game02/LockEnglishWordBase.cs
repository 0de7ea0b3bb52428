/*
 * Types a word on a letter keypad: m_CorrectKeys holds what has been typed and is shown in
 * m_ContentText. After each letter it is compared with m_Key ignoring case, and a match opens the
 * lock. Btn_Delete drops the last letter and Btn_Clear empties the entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// 输入英语单词
    /// </summary>
    public class LockEnglishWordBase : LockBase
    {
        public Text m_ContentText;
        public string m_CorrectKeys;
        public string m_Key = string.Empty;
        public int m_maxKey = 4;
        protected override void OpenInit()
        {
            // Shows the answer itself as the entered text.
            m_CorrectKeys = m_Key;
            m_ContentText.text = m_CorrectKeys;
            base.OpenInit();
        }
        public virtual void Btn_TriggerClick(string key)
        {
            // Letters beyond m_maxKey are ignored, so a key longer than m_maxKey can never match.
            if (m_CorrectKeys.Length < m_maxKey)
            {
                m_CorrectKeys += key;
                m_ContentText.text = m_CorrectKeys;
                if (m_Key.ToLower().Equals(m_CorrectKeys.ToLower()))
                {
                    LockOpen();
                }
            }
        }
        public void Btn_Delete()
        {
            if (m_CorrectKeys.Length >= 1)
            {
                SoundManager.Instance.PlayEffect(SoundName.missionButton);
                m_CorrectKeys = m_CorrectKeys.Remove(m_CorrectKeys.Length - 1);
                m_ContentText.text = m_CorrectKeys;
            }
        }
        public virtual void Btn_Clear()
        {
            SoundManager.Instance.PlayEffect(SoundName.missionButton);
            m_ContentText.text = m_CorrectKeys = string.Empty;
        }
    }
}
