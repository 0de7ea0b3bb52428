using UnityEngine;

namespace Scrpts.Game01
{
    /// <summary>
    /// A bag item as GameDataManager.GetItemInfo builds it from the BagItems table.
    /// </summary>
    [System.Serializable]
    public class ItemInfo
    {
        public string m_ItemName;
        public ItemType m_ItemType;
        public Sprite m_Sprite;
        public Sprite m_BigSprite;

        public ItemInfo(string name, ItemType type = ItemType.Normal)
        {
            m_ItemName = name;
            m_ItemType = type;
        }
    }
}
