/*
 * Loads the in-app purchase table from a JSON resource, starts purchases through HuoXingRenMgr and
 * hands results back as IAPItem objects. IAPManager is a plain, lazily created singleton;
 * IAPLoading.Awake calls Init, and every lookup reads IAP_Config, so Init must load it first.
 * BuyProduct with a callback stores that callback and passes the item's WARES id, ID and price to
 * HuoXingRenMgr; OnPaySuc turns the returned ID string back into the item. IAPConfig and IAPItem
 * are the serializable shapes that JsonUtility fills, with linear lookups that return the first
 * match or a fixed fallback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IAPManager : object
{
    static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }

    bool m_Inited = false;
    internal bool m_IsPurchasing = false;

    /// <summary>
    /// 成功回调
    /// </summary>
    System.Action<bool, IAPItem> onPaySuccess;

    /// <summary>
    /// Null until Init succeeds; a missing or unparsable file leaves it null after an error is
    /// logged.
    /// </summary>
    public IAPConfig IAP_Config;

    public void Init()
    {
        // Loads only once; later calls do nothing while the config is already set.
        if (IAP_Config == null)
        {
            TextAsset jsonFile = Resources.Load<TextAsset>("PapaboxSdk/GameAd_IAP/IAPConfig");
            if (jsonFile == null)
            {
                Debug.LogError("===========没有内购配置文件!===================");
                return;
            }
            IAP_Config = JsonUtility.FromJson<IAPConfig>(jsonFile.text);
            if (IAP_Config == null)
            {
                Debug.LogError("=============内购配置文件错误!=================");
                return;
            }
        }
    }
    /// <summary>
    /// 正在进行购买中 防止重复购买
    /// </summary>
    bool IsBuying = false;

    /// <summary>
    /// 购买商品
    /// </summary>
    /// <param name="ID"></param>
    public void BuyProduct(int ID)
    {
        // An unknown ID returns null, and then the purchase does not start.
        IAPItem m_iapItem = IAP_Config.GetIAPItemByID(ID);
        if (m_iapItem != null)
        {
            IsBuying = true;

            int num = m_iapItem.CN_BuyNum;
            string describe = "个金币";

            if (Game.DataManager.LuckyDoubleBuyTime > 0)
            {
                num = num + m_iapItem.CN_BuyNum;
            }

            if (!Game.DataManager.GetSetttingData("FirstBuy" + ID, false))
            {
                //首冲翻倍
                if (ID == 1)
                {
                    num = num + 5;
                }
                else if (ID == 2)
                {
                    num = num + 16;
                }
                else if (ID == 3)
                {
                    num = num + 22;
                }
                else if (ID == 4)
                {
                    num = num + 45;
                }
            }

            // The description uses the base CN_BuyNum, e.g. 60 gives 60个金币.
            describe = m_iapItem.CN_BuyNum + describe;
            // Passes CN_WARES_ID as the numeric id and Price as the amount, both parsed with
            // int.Parse downstream, and the item's ID as the product id that OnPaySuc receives
            // back.
            HuoXingRenMgr.Instance.BuyProduct(m_iapItem.CN_WARES_ID, m_iapItem.ID.ToString(), m_iapItem.Price, describe, OnPaySuc);
        }
    }

    private void OnPaySuc(bool isSucc, string productId)
    {
        // The string is the ID that HuoXingRenMgr echoes back, so e.g. "3" becomes 3 for the
        // lookup; iAPItem is null if no entry has that ID.
        int id = int.Parse(productId);

        IAPItem iAPItem = IAP_Config.GetIAPItemByID(id);

        // The result is reported only when onPaySuccess is set; the single-argument BuyProduct
        // keeps whatever callback an earlier call stored.
        if (isSucc)
        {
            if (onPaySuccess != null)
                onPaySuccess(true, iAPItem);
        }
        else
        {
            if (onPaySuccess != null)
                onPaySuccess(false, iAPItem);
        }
    }

    public void BuyProduct(int ID, System.Action<bool, IAPItem> paySuccess)
    {
        // Replaces any earlier callback, so only the most recent caller hears the result.
        onPaySuccess = paySuccess;
        BuyProduct(ID);
    }
    
    IEnumerator PurchaseFailed(float time)
    {
        yield return new WaitForSeconds(time);
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
    }
    IEnumerator DelayShowPause()
    {
        yield return new WaitForSeconds(3f);
        m_IsPurchasing = false;
        IsBuying = false;
    }

    /// <summary>
    /// 获取ID对应的价格
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public string GetProdectPrice(int ID)
    {
        IAPItem m_iapItem = IAP_Config.GetIAPItemByID(ID);
        if (m_iapItem != null)
        {
            return m_iapItem.CN_Price;
        }
        // Returns the fallback "0" when the ID is not in the table.
        return "0";
    }
    public int GetBuyNumByID(int ID)
    {
        // Same lookup as IAPConfig.GetIAPItemByID, but a missing ID logs an error and returns -1.
        for (int i = 0; i < IAP_Config.iAPConfig.Length; i++)
        {
            IAPItem item = IAP_Config.iAPConfig[i];
            if (item.ID == ID)
            {
                return item.CN_BuyNum;
            }
        }
        Debug.LogError("没有对应的ID");
        return -1;
    }

    public IAPItem GetIAPItemByID(int ID)
    {
        return IAP_Config.GetIAPItemByID(ID);
    }
}

[System.Serializable]
public class IAPConfig
{
    public IAPItem[] iAPConfig;

    public IAPItem GetIAPItemByID(int ID)
    {
        // Linear scan; with duplicate IDs the first entry wins, and null means the ID was not
        // found.
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].ID == ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }
    public IAPItem GetIAPItemByProductID(string ID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].Product_ID == ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }


    public int GetBuyNumByProduct_ID(string productID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            // Equals is called on the stored Product_ID, so the match is exact and case-sensitive.
            if (iAPConfig[i].Product_ID.Equals(productID))
            {
                return iAPConfig[i].BuyNum;
            }
        }
        return -1;
    }

    public string GetBuyPriceByProduct_ID(string productID, bool isCn = false)
    {
        // A null table gives the "0" fallback without any lookup.
        if (iAPConfig != null)
        {
            for (int i = 0; i < iAPConfig.Length; i++)
            {
                if (iAPConfig[i].Product_ID.Equals(productID))
                {
                    if (isCn)
                        return iAPConfig[i].CN_Price;
                    else
                        return iAPConfig[i].Price;
                }
            }
        }

        return "0";
    }
    public string GetWARES_IDByProduct_ID(string productID)
    {
        if (iAPConfig != null)
        {
            for (int i = 0; i < iAPConfig.Length; i++)
            {
                if (iAPConfig[i].Product_ID.Equals(productID))
                {
                    return iAPConfig[i].CN_WARES_ID;
                }
            }
        }
        // Unlike the other lookups, a miss here returns "1".
        return "1";
    }
    public string GetProduct_IDByWARES_ID(string WARES_ID)
    {
        if (iAPConfig != null)
        {
            for (int i = 0; i < iAPConfig.Length; i++)
            {
                if (iAPConfig[i].CN_WARES_ID == WARES_ID)
                {
                    return iAPConfig[i].Product_ID;
                }
            }
        }
        return "0";
    }
    public bool IsRemoveADProduct_ID(string productID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            // Matches the product and treats a BuyNum of 0 as the remove-ads item, as the IAPItem
            // field comment describes.
            if (iAPConfig[i].Product_ID.Equals(productID) && iAPConfig[i].BuyNum == 0)
            {
                return true;
            }
        }
        return false;
    }
}

[System.Serializable]
public class IAPItem
{
    public int ID;                      //ID(仅用于LOG上报,从1开始递增)
    public string Product_ID;           //内购商品ID，需对应苹果审核提供的内购商品ID(非cn可选填" ")
    public int BuyNum;                  //购买数量（如0则为去广告商品）
    public string Describe;             //物品描述(非cn可选填" ")
    public string Price;                //商品价格（整数、无符号、单位美元，如1代表1美元，1.5则为1美元50美分）(非cn可选填" ")
    public string CN_WARES_ID;          //商品ID（整数、无符号、放置在不同游戏中最好保持一致，有助于BI平台系统的进一步数据分析）
    public string CN_Price;             //商品价格（整数、无符号、单位人民币分，如1元需要传入100，为" "或者0时走支付宝，商城上架版本固定为" "）
    public int CN_BuyNum;               //购买数量
    public string CN_Describe;          //商品描述
}
