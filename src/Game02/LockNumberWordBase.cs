/*
 * A keypad number lock: Number is the cursor into the entered digits, and each click writes its
 * index into the next slot and its text. Once every slot is filled the entry is compared with
 * m_Key, and a match opens the lock. Btn_Delete steps the cursor back and Btn_Clear resets it,
 * both writing "-" as the blank.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// 按下数字锁
    /// </summary>
    public class LockNumberWordBase : LockBase
    {
        public Text[] m_Texts;
        public int[] m_Key;
        protected string[] m_MyKey;
        protected int Number = 0;
      
        protected override void OpenInit()
        {
            for(int i = 0; i < m_Texts.Length; i++)
            {
                // Shows the solved digits.
                m_Texts[i].text = m_Key[i].ToString();
            }
            base.OpenInit();
        }
      
        protected override void CloseInit()
        {
            // Entries start null, and the texts keep their current content until typed over or
            // cleared.
            m_MyKey = new string[m_Key.Length];
            base.CloseInit();
        }
     
        public override void Btn_TriggerClick(int index)
        {
            // A full wrong entry stays and ignores further clicks until Btn_Delete or Btn_Clear
            // frees a slot.
            if (Number == m_Key.Length)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyKey[Number] = index.ToString();
            m_Texts[Number].text = index.ToString();
            Number++;
            if (Number ==m_Key.Length)
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    // Compared as numbers, so an index of 12 matches a key of 12.
                    if(int.Parse( m_MyKey[i])!= m_Key[i])
                    {
                        return;
                    }
                }
                LockOpen();
            }
        }
        public void Btn_Delete()
        {
            if(Number>=1)
            {
                Number--;
                SoundManager.Instance.PlayEffect(SoundName.missionButton);
                m_MyKey[Number] = "-";
                m_Texts[Number].text = m_MyKey[Number];
            }
        }
        public void Btn_Clear()
        {
            Number = 0;
            SoundManager.Instance.PlayEffect(SoundName.missionButton);
            for (int i = 0; i < m_Key.Length; i++)
            {
                m_MyKey[i] = "-";
                m_Texts[i].text = m_MyKey[i];
            }
        }
    }
}
