/*
 * Lock opened by using three bag items on a map. Each click checks which debris item is selected
 * in the bag, shows the matching trigger and sets that slot of m_MyKey to 1. Once m_MyKey equals
 * m_Key, the lock opens and each item named in m_GetItemName is given through the bag.
 */
using UnityEngine;

namespace Game02
{
    public class StaffMapCaseLock : LockSpriteBase
    {
        public string[] m_GetItemName;

        public void Btn_StaffMapClick()
        {
            Window_Bag win = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Only the first selected match counts per click; with none selected, the click just
            // rechecks the key.
            if (win.IsSelect("M6StaveDebrisB"))
            {
                m_Triggers[0].Show();
                m_MyKey[0] = 1;
            }
            else if (win.IsSelect("M6StaveDebrisC"))
            {
                m_Triggers[1].Show();
                m_MyKey[1] = 1;
            }
            else if (win.IsSelect("M6StaveDebrisD"))
            {
                m_Triggers[2].Show();
                m_MyKey[2] = 1;
            }
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
            for (int i = 0; i < m_GetItemName.Length; i++)
            {
                win.GetItem(GameDataManager.GetItemInfo(m_GetItemName[i]),true,true);
            }
        }

        public override void Btn_TriggerClick(int index)
        {
            // Every trigger click goes to the same map handler, so the clicked index is not used.
            Btn_StaffMapClick();
        }
    }
}
