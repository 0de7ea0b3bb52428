/*
 * Numeric lock popup that stores one digit per button press and opens only when every entered
 * digit matches m_Key in order. It also plays a chat the first time the popup opens.
 */
using UnityEngine;

namespace Game02
{
    public class LeftComputerPop : LockNumberWordBase
    {
        public override void Btn_Open()
        {
            // Chat 247 plays only while neither flag is saved. Saving M11LeftTakeOver keeps it
            // from playing again.
            if(GameDataManager.GetOpreationData("LeftComputerPop")==false&&GameDataManager.GetOpreationData("M11LeftTakeOver") == false)
            {
                Window_Chat.ChargeStartChat("247", false);
                GameDataManager.SaveOperationData("M11LeftTakeOver");
            }
            base.Btn_Open();
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Presses beyond the key length are ignored, so input stops once every slot is filled.
            if (Number > m_Key.Length - 1)
            {
                return;
            }
            m_MyKey[Number] = index.ToString();
            m_Texts[Number].text = index.ToString();
            Number++;
        }
        public void IClickEnterBut()
        {
            // Example: with m_Key 3,1,4, entering 3,1,4 opens the lock. Entering only 3,1, or
            // entering 3,2,4, clears the entry.
            if (Number == m_Key.Length)
            {
                for (int a = 0; a < m_MyKey.Length; a++)
                {
                    if (int.Parse(m_MyKey[a]) != m_Key[a])
                    {
                        Btn_Clear();
                        return;
                    }
                }
                LockOpen();
            }
            else
            {
                Btn_Clear();
            }
        }
    }
}
