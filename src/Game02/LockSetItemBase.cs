/*
 * Slots filled with items from the bag: m_MyKey[i] is the m_ItemNames index of the item in slot i,
 * or -1 when empty, and each slot is saved as mission data under m_OpreationName + "Set" + i. With
 * m_CanGet, any listed item fits any slot and shows its sprite, and clicking the slot takes the
 * item back into the bag. Without it, a slot only takes the item with its own index and the
 * trigger is hidden once filled. The lock opens when every slot i holds item i.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// 放置物品解锁
    /// </summary>
    public class LockSetItemBase : LockBase
    {
        /// <summary>
        /// 放置物品名字
        /// </summary>
        public string[] m_ItemNames;
        /// <summary>
        /// 物品显示图标
        /// </summary>
        public Sprite[] m_ItemSprites;
        public bool m_CanGet;
        int[] m_MyKey;
        Window_Bag m_Bag;
        protected override void CloseInit()
        {
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            m_MyKey = new int[m_Triggers.Length];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                // Unsaved slots read back as -1, i.e. empty.
                m_MyKey[i] = GameDataManager.GetMissionData(m_OpreationName + "Set" + i, -1);
            }
            if (m_CanGet)
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] == -1)
                    {
                        continue;
                    }
                    // The slot shows the sprite with the same index as the stored item name.
                    m_Triggers[i].sprite = m_ItemSprites[m_MyKey[i]];
                    m_Triggers[i].SetNativeSize();
                    m_Triggers[i].Visiable();
                }
            }
            else
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i]!= - 1)
                    {
                        m_Triggers[i].Visiable(false);
                    }
                }
            }
            base.CloseInit();
        }
      
        public override void Btn_TriggerClick(int index)
        {
            if(m_MyKey[index]==-1)
            {
                if (m_Bag.m_SelectedItem == null)
                {
                    return;
                }
                string name = m_Bag.m_SelectedItem.m_Info.m_ItemName;
                // tindex ends as the index of the selected item's name in m_ItemNames.
                int tindex = 0;
                bool found = false;
                for(;tindex < m_ItemNames.Length;tindex++)
                {
                    if (m_ItemNames[tindex] == name)
                    {
                        found = true;
                        break;
                    }
                }
                if(!found)
                {
                    return;
                }
                if (m_CanGet)
                {
                    m_Triggers[index].sprite = m_ItemSprites[tindex];
                    m_Triggers[index].SetNativeSize();
                    m_Triggers[index].Show();
                }
                else
                {
                    // With m_ItemNames ["A", "B"], putting "B" on slot 0 gives tindex 1. With
                    // m_CanGet it is placed but the win check fails since 1 != 0; without it the
                    // click is refused and nothing is used.
                    if(tindex!= index)
                    {
                        return;
                    }
                    m_Triggers[index].Show(false);
                }
                // The slot is saved before the bag item is used up; the win check after it needs
                // slot i to hold index i for every slot.
                GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, tindex.ToString());
                m_Bag.UseItem(true);
                m_MyKey[index] = tindex;
                for(int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] != i)
                    {
                        return;
                    }
                }
                LockOpen();
            }
            else
            {
                // Filled slot: the stored item goes back into the bag by name, the slot is saved
                // as empty and its trigger hidden.
                ItemInfo info = GameDataManager.GetItemInfo(m_ItemNames[m_MyKey[index]]);
                m_Bag.GetItem(info,true,true);
                GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, "-1");
                m_MyKey[index] = -1;
                m_Triggers[index].Hide();
            }
        }
    }
}
