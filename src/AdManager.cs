using System;
using Game;
using UnityEngine;

/// <summary>
/// 广告管理: the ads the games ask for, shown through HuoXingRenMgr (the ASC SDK) on this object.
/// After a purchase (IsBuyAd) no interstitial or banner shows.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager Instance { get; private set; }

    /// <summary>
    /// 是否已购买(去广告)
    /// </summary>
    public static bool IsBuyAd
    {
        get { return DataManager.GetSetttingData("BuyAd", false); }
        set { DataManager.SaveSetting("BuyAd", value ? "1" : string.Empty); }
    }

    private void Awake()
    {
        Instance = this;
        //注册火星人SDK的登录、支付回调
        HuoXingRenMgr.Instance.Init();
    }

    /// <summary>
    /// 激励视频是否可播放
    /// </summary>
    public bool IsRewardAdOK
    {
        get { return ASCSDKInterface.Instance.GetVideoFlag(); }
    }

    public void ShowRewardAd(Action<bool> callBack)
    {
        HuoXingRenMgr.Instance.ShowRewardAd(callBack);
    }

    /// <summary>
    /// 插屏广告(直接显示)
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (!IsBuyAd)
        {
            HuoXingRenMgr.Instance.ShowInterstitialAd();
        }
    }

    /// <summary>
    /// 插屏广告(间隔AdConst.NormalAdCd)
    /// </summary>
    public void ShowInterstitialAd_WaitTime()
    {
        if (!IsBuyAd)
        {
            HuoXingRenMgr.Instance.ShowAd();
        }
    }

    public void ShowBannerAd()
    {
        if (!IsBuyAd)
        {
            ASCSDKInterface.Instance.ShowBanner();
        }
    }

    public void HideBannerAd()
    {
        ASCSDKInterface.Instance.HideBanner();
    }

    public void HidenBottomBanner()
    {
        HideBannerAd();
    }

    public void Hiden()
    {
        HideBannerAd();
    }
}
