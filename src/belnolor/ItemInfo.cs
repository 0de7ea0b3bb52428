using UnityEngine;

namespace belnolor
{
    /// <summary>
    /// A bag item: its name (the key of the BagItems and ItemNames tables), type and sprites.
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
