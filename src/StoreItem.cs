/*
 * Drives one store button whose m_ID, set in the Inspector, selects an IAPItem. Awake caches
 * optional child texts and badges, sets badge visibility through Open, and wires the button to
 * BuyProduct. BuyProduct plays the click sound for the current game type and starts the purchase
 * through GameAnalysis. The result comes back through BuyResult to OnBuyCallBack, which the owner
 * must assign.
 */
using UnityEngine;
using UnityEngine.UI;

using Scrpts.Game01;


public class StoreItem : MonoBehaviour
{
    public int m_ID;

    private Text mTitle;
    private Text mPrice;

    private Text mTimeText;
    private float m_TimeLeft;

    private Text m_DoubleText;

    private GameObject m_FirstBuyObj;

    private Text m_FirstBuyText;


    [HideInInspector]
    public IAPItem iapItem;


    /// <summary>
    /// 点击购买时事件回调
    /// </summary>
    /// <param name="isSuss">购买成功如果为true,如果为false失败了或者中途退出了.</param>
    /// <param name="m_iapItem">对应的物品信息.</param>
    public System.Action<bool, IAPItem> OnBuyCallBack;

    void Awake()
    {
        // Read once here, so IAPManager's config must already be loaded when this item wakes.
        iapItem = IAPManager.Instance.GetIAPItemByID(m_ID);

        if (transform.Find("NumText"))
            mTitle = transform.Find("NumText").gameObject.GetComponent<Text>();

        if (transform.Find("MoneyText"))
            mPrice = transform.Find("MoneyText").gameObject.GetComponent<Text>();

        if (transform.Find("NumText2"))
            m_DoubleText = transform.Find("NumText2").gameObject.GetComponent<Text>();

        if (transform.Find("FirstBuyObj"))
        {
            m_FirstBuyObj = transform.Find("FirstBuyObj").gameObject;
            m_FirstBuyText = transform.Find("FirstBuyObj/Image (2)/Text").gameObject.GetComponent<Text>();
        }
       
        Open();
        gameObject.GetComponent<Button>().onClick.AddListener(BuyProduct);
    }

    public void Open()
    {
        // Either child may be missing from the prefab (see Awake).
        if (m_DoubleText)
        {
            // The double badge shows while the lucky-double purchase time is still positive.
            if (Game.DataManager.LuckyDoubleBuyTime > 0)
                m_DoubleText.SetActive(true);
            else
                m_DoubleText.SetActive(false);
        }

        if (!m_FirstBuyObj)
            return;
        // Only item 1 shows the first-buy badge, and only until the FirstBuy1 setting becomes
        // true.
        if (m_ID == 1)
        {
            if (Game.DataManager.GetSetttingData("FirstBuy" + m_ID, false))
            {
                m_FirstBuyObj.SetActive(false);
            }
            else
            {
                m_FirstBuyObj.SetActive(true);
            }
        }
        else
        {
            m_FirstBuyObj.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Removes every registration made with this object as its target, so events stop reaching
        // a destroyed item.
        NotificationCenter.Instance.RemoveObserver(this);
    }

    /// <summary>
    /// 购买物品按钮
    /// </summary>
    private void BuyProduct()
    {

        if (Game.DataManager.GameType == (int)Game.GameType.baixiaoquan)
            Scrpts.Game01.SoundManager.Instance.PlayEffect(Scrpts.Game01.SoundName.button);
        else if (Game.DataManager.GameType == (int)Game.GameType.tegong)
            Game02.SoundManager.Instance.PlayEffect(Game02.SoundName.button);
        else
            Game.SoundManager.Instance.PlayEffect(Game.SoundName.button);

        // The callback ignores the returned id and reloads the item by m_ID before reporting.
        GameAnalysis.IAPBuyProduct_Analysis(m_ID, (isSuss, id)=> {
            IAPItem iAPItem2 = IAPManager.Instance.GetIAPItemByID(m_ID);
            BuyResult(m_ID, isSuss, iAPItem2);
        }) ;
    }

    private void BuyResult(int ID, bool isSuss, IAPItem m_iapItem)
    {
        // iapItem is refreshed only when a callback is set; without one the result is only logged
        // as an error.
        if (OnBuyCallBack != null)
        {
            iapItem = m_iapItem;
            OnBuyCallBack(isSuss, m_iapItem);
        }
        else
        {
            Debug.LogError("-----------请设置 OnBuyCallBack 回调!---------------");
        }
    }
}
