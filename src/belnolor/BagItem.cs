/*
 * Shows one bag slot: Refresh fills it with an item's sprite and makes it visible, and Clear
 * empties it and drops its highlight. A tap on a filled slot goes to its Window_Bag, which decides
 * the selection and calls Select or UnSelect back on the slot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    /// <summary>
    /// One slot of the bag; empty when m_Info is null.
    /// </summary>
    public class BagItem : MonoBehaviour
    {
        public Image m_Icon;
        public Image m_SelectImage;

        public ItemInfo m_Info { get; private set; }

        private Window_Bag m_Bag;

        public void Init(Window_Bag Bag)
        {
            m_Bag = Bag;
            Clear();
        }

        public void Refresh(ItemInfo Info)
        {
            m_Info = Info;
            m_Icon.sprite = Info.m_Sprite;
            m_Icon.enabled = true;
            gameObject.SetActive(true);
        }

        public void Clear()
        {
            m_Info = null;
            m_Icon.sprite = null;
            m_Icon.enabled = false;
            UnSelect();
        }

        public void Select()
        {
            m_SelectImage.enabled = true;
        }

        public void UnSelect()
        {
            m_SelectImage.enabled = false;
        }

        /// <summary>
        /// Empty slots ignore taps, so Window_Bag.SelectItem is never handed a slot without m_Info;
        /// Init must have run first to set m_Bag.
        /// </summary>
        public void Btn_ItemClick()
        {
            if (m_Info != null)
                m_Bag.SelectItem(this);
        }
    }
}
