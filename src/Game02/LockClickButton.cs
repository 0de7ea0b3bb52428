/*
 * Keypad lock: each trigger press appends its index as a digit to the shown text, and the lock
 * opens the moment the text equals m_Key. Clear and delete buttons edit the entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class LockClickButton : LockBase
    {
        public Text m_Text;
        public string m_Key;
        protected override void OpenInit()
        {
            m_Text.text = m_Key;
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            // Example: m_Key "42" opens after presses 4 then 2. Text only grows here, so a wrong
            // digit keeps it from matching until it is deleted or cleared.
            string str = m_Text.text;
            str += index;
            m_Text.text = str;
            if (str == m_Key)
            {
                LockOpen();
            }
        }
        public void Btn_Clear()
        {
            m_Text.text = string.Empty;
        }
		public void Btn_Delete()
        {
			string str = m_Text.text;
			if (str.Length > 0) {
				str = str.Substring (0, str.Length - 1);
			}
			m_Text.text = str;
		}
    }
}
