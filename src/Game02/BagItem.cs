using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// One slot of Window_Bag (on m_BagItemPrefab). m_Info null means an empty slot. The icon stays
    /// hidden after Refresh until the bag shows it (at once, or when the flying icon lands).
    /// </summary>
    public class BagItem : MonoBehaviour, IPointerClickHandler
    {
        public Image m_Icon;
        public RectTransform m_IconTrans;
        // Highlight of the selected slot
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
            m_Icon.enabled = false;
            gameObject.SetActive(true);
        }

        public void Select()
        {
            m_SelectImage.enabled = true;
        }

        public void UnSelect()
        {
            m_SelectImage.enabled = false;
        }

        public void Clear()
        {
            m_Info = null;
            m_Icon.sprite = null;
            m_Icon.enabled = false;
            UnSelect();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_Info == null)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_Bag.SelectItem(this);
        }
    }
}
