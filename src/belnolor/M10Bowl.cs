/*
 * When the bowl is clicked, swaps the pen selected in the bag for the pen of this bowl's colour.
 */
using UnityEngine;
using UnityEngine.UI;
namespace belnolor
{
    public class M10Bowl : BagPopBase
    {
        public int m_ColorIndex;
        private Window_Bag m_Bag;

        /// <summary>
        /// m_ColorIndex indexes this table, so it must be from 0 to 6.
        /// </summary>
        private string[] m_PenItemNames = new string[] { "M2WindowPen", "M10RedPen", "M8YellowPen", "M8BluePen", "M8WhitePen", "M8PurplePen", "M2Pen" };

        #region 重写
        public override void Init(params string[] paramter)
        {
            base.Init(paramter);
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }
        #endregion
        #region CallBack
        protected void Btn_BowlClick()
        {
            int index = -1;
            // The loop never breaks, so if several names are selected the last match wins.
            for (int i = 0; i < m_PenItemNames.Length; i++)
            {
                if (m_Bag.IsSelect(m_PenItemNames[i]))
                {
                    index = i;
                }
            }
            // A selected pen that already has the bowl's colour does nothing, e.g. index 1 with
            // m_ColorIndex 1; selecting "M8BluePen" (3) at a bowl with m_ColorIndex 1 swaps it for
            // "M10RedPen".
            if (m_ColorIndex == index || index == -1)
            {
                return;
            }
            ItemInfo itemInfo;
            // If the lookup fails, nothing is used or given.
            if (GameDataManager.Instance.GetItemInfo(m_PenItemNames[m_ColorIndex], out itemInfo))
            {
                m_Bag.UseItem(true);
                m_Bag.GetItem(itemInfo, true, true);
                if (itemInfo.m_ItemName == "M10RedPen")
                {
                    GameDataManager.Instance.StepNow = 49;
                }
            }
        }
        #endregion
    }
}
