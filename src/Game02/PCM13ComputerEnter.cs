/*
 * A keypad lock: digit buttons append to the displayed text, and Clear and Delete edit it. Enter
 * opens the lock when the text equals m_Key; otherwise it calls ShowTop with "21302" and empties
 * the field.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// 电脑输入
    /// </summary>
    public class PCM13ComputerEnter : LockBase
    {
        /// <summary>
        /// 电脑指针
        /// </summary>
        public Text m_Text;
        /// <summary>
        /// 电脑密码
        /// </summary>
        public string m_Key;

        protected override void OpenInit()
        {
            // Each open starts with the display already holding m_Key, so pressing Enter at once
            // opens the lock.
            m_Text.text = m_Key;
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            string s = m_Text.text;
            // The int is appended in decimal, so an index of 12 adds two characters.
            s += index;
            m_Text.text = s;
        }
        
        public void Btn_Clear()
        {
            m_Text.text = string.Empty;
        }

        public void Btn_Delete()
        {
            string s = m_Text.text;
            // On empty text there is nothing to remove, and the text stays empty.
            if (s.Length > 0)
            {
                s = s.Substring(0, s.Length - 1);
            }
            m_Text.text = s;
        }
        public void BtnEnter()
        {
            string s = m_Text.text;
            if(s==m_Key)
            {
                LockOpen();
            }
            else
            { 
                UIRoot.Instance.ShowTop("21302");
                m_Text.text = string.Empty;
            }
        }
    }
}
