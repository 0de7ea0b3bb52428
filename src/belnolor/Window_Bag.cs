using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    /// <summary>
    /// Inventory bar: one slot per item held, in pick-up order, empty slots kept at the end.
    /// Tapping an item selects it (a second tap puts it back); a bag-pop item opens its pop and an
    /// item with a big sprite shows it enlarged.
    /// </summary>
    public class Window_Bag : WindowBase
    {
        public RectTransform m_ItemParent;
        public BagItem m_BagItemPrefab;
        public Image m_BigImage;

        // Same order as the slots under m_ItemParent.
        private List<BagItem> m_ItemList = new List<BagItem>();

        public BagItem m_SelectedItem { get; private set; }

        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);
            CloseBig();
            // The saved bag is shown again.
            List<string> bagData = GameDataManager.Instance.m_BagData;
            for (int i = 0; i < bagData.Count; i++)
            {
                ItemInfo info;
                if (GameDataManager.Instance.GetItemInfo(bagData[i], out info))
                    GetItem(info, false, false);
            }
        }

        public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SaveData = true)
        {
            // SaveData is false when the saved bag is rebuilt.
            if (SaveData)
                GameDataManager.Instance.SaveGetBagData(Info.m_ItemName);
            BagItem item = m_ItemList.Find(a => a.m_Info == null);
            if (item == null)
            {
                item = Instantiate(m_BagItemPrefab);
                item.transform.SetParent(m_ItemParent, false);
                item.Init(this);
                m_ItemList.Add(item);
            }
            item.Refresh(Info);
            if (Floating)
            {
                // The item's name (ItemNames table) floats up.
                Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                if (common != null)
                    common.ShowFloatingText(Info.m_ItemName);
                SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
            }
            return item;
        }

        /// <summary>
        /// Ends the use of the selected item; Destroy false keeps it in the bag.
        /// </summary>
        public void UseItem(bool Destroy = true)
        {
            if (m_SelectedItem == null)
                return;
            m_SelectedItem.UnSelect();
            if (Destroy)
                RemoveItem(m_SelectedItem);
            m_SelectedItem = null;
            CloseBig();
        }

        public bool IsSelect(string name)
        {
            return m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(name);
        }

        public void DeleteItem(string name)
        {
            BagItem item = m_ItemList.Find(a => a.m_Info != null && a.m_Info.m_ItemName.Equals(name));
            if (item == null)
                return;
            if (item == m_SelectedItem)
            {
                m_SelectedItem = null;
                CloseBig();
            }
            RemoveItem(item);
        }

        /// <summary>
        /// Called when the pop of a bag item closes: the item is put back.
        /// </summary>
        public void CloseBagPop(string ItemName)
        {
            if (IsSelect(ItemName))
            {
                m_SelectedItem.UnSelect();
                m_SelectedItem = null;
            }
        }

        /// <summary>
        /// Empties every slot; the saved bag is left to the caller.
        /// </summary>
        public void Clear()
        {
            CloseBig();
            m_SelectedItem = null;
            for (int i = 0; i < m_ItemList.Count; i++)
                m_ItemList[i].Clear();
        }

        public void SelectItem(BagItem Item)
        {
            if (m_SelectedItem != null)
                m_SelectedItem.UnSelect();
            if (m_SelectedItem == Item)
            {
                m_SelectedItem = null;
                CloseBig();
                // The item's own pop closes with it.
                BagPopBase pop = UIRoot.Instance.GetLastPop() as BagPopBase;
                if (pop != null && Item.m_Info.m_ItemName.Equals(pop.m_BagItemName))
                    UIRoot.Instance.ClosePop();
                return;
            }
            m_SelectedItem = Item;
            Item.Select();
            if (Item.m_Info.m_BigSprite != null)
                OpenBig(Item.m_Info);
            else
                CloseBig();
            if (Item.m_Info.m_ItemType == ItemType.BagPop)
                MissionManager.Instance.OpenBagPop(Item.m_Info.m_ItemName);
        }

        public void Btn_CloseBig()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            CloseBig();
        }

        private void RemoveItem(BagItem Item)
        {
            GameDataManager.Instance.SaveUseBagData(Item.m_Info.m_ItemName);
            Item.Clear();
            // The emptied slot moves to the end.
            m_ItemList.Remove(Item);
            m_ItemList.Add(Item);
            Item.transform.SetAsLastSibling();
        }

        private void OpenBig(ItemInfo Info)
        {
            m_BigImage.sprite = Info.m_BigSprite;
            m_BigImage.enabled = true;
        }

        private void CloseBig()
        {
            m_BigImage.sprite = null;
            m_BigImage.enabled = false;
        }
    }
}
