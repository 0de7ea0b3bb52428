/*
 * Store window that lists StoreItem entries and credits gold for purchases. Init stretches the
 * mask to full screen and routes every item's purchase callback to BuyPuoductCall. Open refuses to
 * show the window until GameManager has finished initializing. Otherwise it refreshes the items
 * and the gold label, and while LuckyDoubleBuyTime is positive it runs a countdown once per
 * second. A successful purchase doubles the gold during that offer, adds a first-purchase extra,
 * credits the gold and broadcasts a refresh. onCloseAction runs on the next close and is then
 * cleared.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace Game
{
    /// <summary>
    /// 商店界面
    /// </summary>
    public class Window_Store : WindowBase
    {
        /// <summary>
        /// 总金币
        /// </summary>
        public Text m_GoldCount;
        /// <summary>
        /// 全屏遮罩
        /// </summary>
        public RectTransform m_MaskTrans;
        /// <summary>
        /// 商品列表
        /// </summary>
        public StoreItem[] m_StoreItems;
        //一元购view
        public GameObject m_OneBuyOneObj;
        public Text m_OneBuyOneTxt;
        //关闭界面时的回调
        public System.Action onCloseAction;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            for (int i = 0; i < m_StoreItems.Length; i++)
            {
                // Every item reports to the same handler, which tells the purchases apart by the
                // item's ID.
                m_StoreItems[i].OnBuyCallBack = BuyPuoductCall;
            }
        }
        public override void Close()
        {
            base.Close();
            if (onCloseAction != null)
            {
                // The callback fires after the window is hidden and is cleared right after, so it
                // runs at most once.
                onCloseAction();
            }
            onCloseAction = null;
        }
        public override void Open()
        {
            base.Open();
            if (!GameManager.Instance.IsGameManagerInit)
            {
                // The error window's retry requests the server time again. The close callback is
                // dropped before closing, so a pending caller is not told that this aborted open
                // finished.
                Window_NetWorkError.OpenWindow(() => GameManager.Instance.RequestServerTime());
                onCloseAction = null;
                Close();
                return;
            }
            for (int i = 0; i < m_StoreItems.Length; i++)
            {
                m_StoreItems[i].Open();
            }
            RefreshTotalGold();
            if (DataManager.LuckyDoubleBuyTime > 0)
            {
                // Cancelling first stops a reopen from stacking a second repeating timer. The
                // direct call fills the label without waiting one second.
                CancelInvoke("StrarTimeDown");
                InvokeRepeating("StrarTimeDown", 1f, 1f);
                StrarTimeDown();
            }
            else
            {
                m_OneBuyOneObj.SetActive(false);
            }
        }
        void StrarTimeDown()
        {
            // LuckyDoubleBuyTime becomes -1 once an offer purchase completes. The view is then
            // hidden and the items are refreshed.
            if (DataManager.LuckyDoubleBuyTime < 0)
            {
                CancelInvoke("StrarTimeDown");
                m_OneBuyOneObj.SetActive(false);
                for (int i = 0; i < m_StoreItems.Length; i++)
                {
                    m_StoreItems[i].Open();
                }
            }
            else
            {
                if (!m_OneBuyOneObj.activeInHierarchy)
                {
                    m_OneBuyOneObj.SetActive(true);
                }
                int cutDownTime = DataManager.LuckyDoubleBuyTime;
                // LuckyDoubleBuyTime acts as an end timestamp, so an end of 1000 with a current
                // time of 940 shows 60 seconds left.
                cutDownTime = cutDownTime - (int)Papabox.SDK.Tools.Timestamp() + 0;
                string s = Papabox.SDK.Tools.FormatTime(cutDownTime);
                m_OneBuyOneTxt.text = s;
            }
        }
        public void RefreshTotalGold()
        {
            m_GoldCount.text = DataManager.Gold.ToString();
        }
        public void BuyPuoductCall(bool isSuss, IAPItem storeItem)
        {
            if (isSuss)
            {
                DataManager.SaveSetting("BuyItem", "1");
                var IAPItem = storeItem;
                int enableBuyNum = IAPManager.Instance.GetBuyNumByID(IAPItem.ID);//可购买数量
                // A negative count is treated as an error. A count of zero credits nothing but
                // still leaves the BuyItem flag saved above.
                if (enableBuyNum < 0)
                {
                    Debug.LogError("------内购错误-------");
                    return;
                }
                int curGoodsID = IAPItem.ID;
                if (enableBuyNum > 0)
                {
                    AdManager.IsBuyAd = true;
                    //附加一元购奖励
                    if (DataManager.LuckyDoubleBuyTime > 0)
                    {
                        // During the offer the amount is doubled, for example 100 becomes 200, and
                        // the offer is then ended and recorded per item ID.
                        enableBuyNum += enableBuyNum;
                        DataManager.LuckyDoubleBuyTime = -1;//完成购买
                        DataManager.SaveSetting("LuckyDoubleBuyTime" + IAPItem.ID, "1");
                        m_OneBuyOneObj.SetActive(false);
                    }
                    // The first purchase of item ID 1 adds 2 more, so 10 gold bought during the
                    // offer becomes 20 and then 22.
                    var isFirstBuy = DataManager.GetSetttingData("FirstBuy" + IAPItem.ID, false);
                    //未购买的话
                    if (!isFirstBuy)
                    {
                        if (curGoodsID == 1)
                        {
                            enableBuyNum += 2;
                        }
                        DataManager.SaveSetting("FirstBuy" + IAPItem.ID, "1");
                        //刷新
                        for (int i = 0; i < m_StoreItems.Length; i++)
                        {
                            // The items are reopened so they can redraw now that the
                            // first-purchase flag has been saved.
                            m_StoreItems[i].Open();
                        }
                    }
                    int gold = enableBuyNum;
                    DataManager.Gold += gold;
                    Debug.Log("------购买成功-------" + gold);
                    UIRoot.Instance.ShowFloatingText("购买成功", true);
                    // The broadcast lets other listeners update their gold displays. This window
                    // refreshes its own label just below.
                    NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGlod, null);
                    //刷新
                    RefreshTotalGold();
                }
            }
            else
            {
                Debug.LogError("购买失败!");
                UIRoot.Instance.ShowFloatingText("购买失败!", true);
            }

        }
        //通过ID获取对应的obj
        private StoreItem GetItemObjByID(int ID)
        {
            // Linear search that returns the first item with a matching ID, or null if none
            // matches.
            for (int i = 0; i < m_StoreItems.Length; i++)
            {
                if (m_StoreItems[i].m_ID == ID)
                {
                    return m_StoreItems[i];
                }
            }
            return null;
        }
        public static Window_Store OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        }
        public static Window_Store GetWindow()
        {
            return WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
        }
        public static Window_Store OpenWindow1()
        {
            // The Window_Store1 key is cached separately by WindowManager, so this opens a
            // different instance from OpenWindow.
            return WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store1);
        }
    }
}
