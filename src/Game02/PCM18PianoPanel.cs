/*
 * Piano lock where each key press plays the note for its index and appends that index to m_MyKey,
 * which Open resets to empty. After every press the lock opens if m_Key occurs anywhere in the
 * played sequence, and the panel also closes when m_CompleteClose is set.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// M18钢琴
    /// </summary>
    public class PCM18PianoPanel : LockBase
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
            // Indexes 0 to 6 map to pc_piano1 to pc_piano7, and 7 to 9 map to the higher notes
            // pc_piano1h to pc_piano3h.
            if(index == 0) {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano1);
            }
            else if (index == 1)
            {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano2);
            }
            else if (index == 2)
            {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano3);
            }
            else if (index == 3)
            {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano4);
            }
            else if (index == 4)
            {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano5);
            }
            else if (index == 5)
            {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano6);
            }
            else if (index == 6)
            {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano7);
            }
            else if (index == 7)
            {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano1h);
            }
            else if (index == 8)
            {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano2h);
            }
            else if (index == 9)
            {
                SoundManager.Instance.PlayEffect(SoundName.pc_piano3h);
            }
            // Indexes are appended as decimal text. With m_Key "0123", playing 5,0,1,2,3 builds
            // "50123", which contains the key and opens the lock.
            m_MyKey += index;
            Btn_StartClick();
        }

        public void Btn_StartClick()
        {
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
