/*
 * Code lock where each pressed index is appended as text to m_MyKey, which Open resets to empty.
 * Every press plays the button sound and retests the lock.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class M17BassPanel : LockBase
    {
        public string m_Key;
        string m_MyKey;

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
            m_MyKey += index;
            Btn_StartClick();
        }

        public void Btn_StartClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Contains, not equality, so earlier wrong presses are ignored: with m_Key "312",
            // presses 5,3,1,2 give "5312" and the lock opens.
            if (m_MyKey.Contains(m_Key))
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
