/*
 * A cup-filling lock. With a drink item selected in the bag, clicking a cup fills it with that
 * drink, clicking it again with the same drink empties it, and clicking it with a different drink
 * replaces the contents. Clicking with no drink selected empties the cup and shows a prompt.
 * m_MyKey records each cup's WaterType value, and the lock opens when it equals m_Key, after which
 * all three drink items are removed from the bag. Every cup's sprite is mirrored onto the matching
 * m_main_water image.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Game02
{
    public class LarderPlanel : LockBase
    {

        enum WaterType
        {
            waterTypeNull,//白水
            waterTypeVodka,//伏特加  m4
            waterTypeRum,//朗姆酒  m3
            waterTypeCoffee//咖啡  m5
        }

        public int[] m_Key;

        protected int[] m_MyKey;

        public Image[] m_water;

        public Sprite[] m_cupSprites1;

        public Sprite[] m_cupSprites2;

        public Sprite[] m_cupSprites3;

        public Sprite[] m_cupSprites4;

        public Image[] m_main_water;

        protected override void OpenInit()
        {

            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Casting m_Key values to WaterType selects the sprite, so each key entry must be
                // 0 to 3, following the enum order.
                m_water[i].sprite = getCupSprite(i, (WaterType)m_Key[i]);
                m_main_water[i].sprite = getCupSprite(i, (WaterType)m_Key[i]);
            }

            base.OpenInit();
        }

        protected override void CloseInit()
        {
            // A freshly allocated array holds zeros, so every cup starts as waterTypeNull.
            m_MyKey = new int[m_Key.Length];
            base.CloseInit();
        }

        /// <summary>
        /// 按钮匹配操作
        /// </summary>
        /// <param name="index"></param>
        public override void Btn_TriggerClick(int index)
        {

            var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            // The items are checked in this order, and the first selected one decides the drink.
            if (bag.IsSelect("M4Vodka"))
                setWater(index, WaterType.waterTypeVodka);
            else if (bag.IsSelect("M4Rum"))
                setWater(index, WaterType.waterTypeRum);
            else if (bag.IsSelect("M4Cup"))
                setWater(index, WaterType.waterTypeCoffee);
            else //清空
            {
                initCupWater(index);
                UIRoot.Instance.ShowTop("2404");
            }

            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }

            LockOpen();

            //删除物品
            bag.DeleteItem("M4Vodka");
            bag.DeleteItem("M4Rum");
            bag.DeleteItem("M4Cup");
        }

        //倒空
        private void initCupWater(int index)
        {
            m_water[index].sprite = getCupSprite(index, WaterType.waterTypeNull);
            m_MyKey[index] = 0;

            m_main_water[index].sprite = getCupSprite(index, WaterType.waterTypeNull);
        }

        //装水
        private void setWater(int index, WaterType type)
        {
            // A cup image whose fillAmount is zero is filled whatever its current sprite is.
            if (m_water[index].fillAmount == 0)
            {
                setCupWater(index, type);
                return;
            }

            // The current sprite identifies the cup's drink, so pouring the same drink twice
            // toggles the cup back to empty.
            if (m_water[index].sprite.Equals(getCupSprite(index, type))) //倒空水
            {
                initCupWater(index);
            }
            else//替换
            {
                setCupWater(index, type, true);
            }

        }

        private void setCupWater(int index, WaterType type, bool isFill0 = false)
        {
            m_water[index].sprite = getCupSprite(index, type);

            m_MyKey[index] = (int)type;

            m_main_water[index].sprite = getCupSprite(index, type);
        }

        /// <summary>
        /// Each cup has its own sprite array indexed by WaterType, and any index of 3 or more uses
        /// the fourth array.
        /// </summary>
        private Sprite getCupSprite(int index, WaterType waterType)
        {

            if (index == 0)
            {
                return m_cupSprites1[(int)waterType];
            }
            else if (index == 1)
            {
                return m_cupSprites2[(int)waterType];
            }
            else if (index == 2)
            {
                return m_cupSprites3[(int)waterType];
            }
            else
            {
                return m_cupSprites4[(int)waterType];
            }
        }
    }
}
