using System.Collections.Generic;

namespace Scrpts.Game01
{
    /// <summary>
    /// The bag: the items of GameDataManager.m_BagData in pickup order, each described by its
    /// BagItems row. A selected BagPop item opens its pop (MissionManager.OpenBagPop).
    /// </summary>
    public class Window_Bag : WindowBase
    {
        public List<ItemInfo> m_ItemList { get; private set; } = new List<ItemInfo>();

        public ItemInfo m_SelectedItem { get; private set; }

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            ResetBagInfo();
        }

        /// <summary>
        /// Rebuilds the list from the saved bag; names without a BagItems row are left out.
        /// </summary>
        public void ResetBagInfo()
        {
            m_ItemList.Clear();
            m_SelectedItem = null;
            for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
            {
                ItemInfo info = GameDataManager.GetItemInfo(GameDataManager.m_BagData[i]);
                if (info != null)
                {
                    m_ItemList.Add(info);
                }
            }
        }

        /// <summary>
        /// A second tap on the selected item deselects it.
        /// </summary>
        public void SelectItem(string ItemName)
        {
            ItemInfo info = m_ItemList.Find(a => a.m_ItemName == ItemName);
            if (info == null || info == m_SelectedItem)
            {
                m_SelectedItem = null;
                return;
            }
            m_SelectedItem = info;
            if (info.m_ItemType == ItemType.BagPop)
            {
                MissionManager.Instance.OpenBagPop(info.m_ItemName);
            }
        }

        /// <summary>
        /// Removes the first item of that name from the bag and from the save.
        /// </summary>
        public void DeleteItem(string ItemName)
        {
            ItemInfo info = m_ItemList.Find(a => a.m_ItemName == ItemName);
            if (info == null)
            {
                return;
            }
            if (m_SelectedItem == info)
            {
                m_SelectedItem = null;
            }
            m_ItemList.Remove(info);
            GameDataManager.SaveUseBagData(ItemName);
        }

        /// <summary>
        /// The pop of a bag item closed: the item stays in the bag, unselected.
        /// </summary>
        public void CloseBagPop(string ItemName)
        {
            if (m_SelectedItem != null && m_SelectedItem.m_ItemName == ItemName)
            {
                m_SelectedItem = null;
            }
        }
    }
}
