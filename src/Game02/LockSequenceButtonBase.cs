/*
 * A sequence lock that checks after every press: the entry keeps growing, and the lock opens as
 * soon as m_Key appears anywhere in it, so earlier wrong presses do not block it.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Game02
{
    /// <summary>
    /// 顺序按钮
    /// </summary>
    public class LockSequenceButtonBase : LockBase
    {
        public string m_Key;
        protected string m_MyKey;

        public override void Open()
        {
            m_MyKey = string.Empty;
            base.Open();
        }

        protected override void OpenInit()
        {
           
            base.OpenInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyKey += index;
          Btn_StartClick();
        }
        public void Btn_StartClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Substring test: with m_Key "213", the entry "12213" opens the lock.
            if (m_MyKey.Contains (m_Key))
            {
                LockOpen();
                if (m_CompleteClose)
                {
                    Close();
                }
            }
            else
            {
            }
        }
    }
}
