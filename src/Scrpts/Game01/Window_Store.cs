/*
 * A store window that sizes its mask to the full screen, shows the current gold on open and looks
 * up its configured store items by ID. Closing it hides the bottom banner ad and clears
 * GameDataManager.OtherOpen so the HUD's guide hint resumes counting.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts.Game01
{
    //store_wndow
    public class Window_Store : WindowBase
    {
        public Text m_GoldCount;
        public RectTransform m_MaskTrans;
        public StoreItem[] m_StoreItems;
        private float m_TimeLeft; //倒计时
        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            for (int i = 0; i < m_StoreItems.Length; i++)
            {
            }
        }

        public override void Close()
        {
            base.Close();
            AdManager.Instance.HidenBottomBanner();
            GameDataManager.OtherOpen = false;
        }

        public override void Open()
        {
            base.Open();
            RefreshTotalGold();
        }

        public void RefreshTotalGold()
        {
            m_GoldCount.text = GameDataManager.Gold.ToString();
        }



        public void Btn_Buy(int index)
        {
        }


        private void BuyPuoductCall(bool isSuss, StoreItem storeItem)
        {
           
        }

        /// <summary>
        /// Linear search that returns the first item whose m_ID matches, or null if none does; with
        /// duplicate IDs the earlier entry wins.
        /// </summary>
        private StoreItem GetItemObjByID(int ID)
        {
            for (int i = 0; i < m_StoreItems.Length; i++)
            {
                if (m_StoreItems[i].m_ID == ID)
                {
                    return m_StoreItems[i];
                }
            }
            return null;
        }

       
    }
}
