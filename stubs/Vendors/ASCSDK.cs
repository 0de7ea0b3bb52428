// Stand-in for the ASC ("火星人") SDK's C# interface (the vendor SDK and its native side are not available here).
// Payment answers unpaid unless a test sets StandInPays; a gift code is always refused; a rewarded
// video is always watched; login succeeds; everything asked of it is recorded. Callbacks run at once.
using System;
using System.Collections.Generic;

public class ASCSDKInterface
{
    // Call results of the SDK (the project's own global CallBackStatus is another enum).
    public enum CallBackStatus
    {
        kCallBackSuccess,
        kCallBackFail,
    }

    public delegate void LoginSucHandler(ASCLoginResult result);
    public delegate void LogoutHandler();
    public delegate void PayHandler(CallBackStatus status, int productId);
    public delegate void VideoHandler(CallBackStatus status);
    public delegate void GetGiftInfo(int propNumber, string msg, string type);
    public delegate void PriceDataHandler();

    // One dynamic-price entry (never filled by the stand-in).
    public class PricePoint
    {
        public int BillingPoint;
        public int Price;
        public int Quantity;
    }

    // Set only by a test: payments then succeed. Back to false on Engine.Reset.
    public static bool StandInPays;

    static ASCSDKInterface m_Instance;
    public static ASCSDKInterface Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ASCSDKInterface();
            }
            return m_Instance;
        }
    }

    static ASCSDKInterface()
    {
        StandIn.Engine.OnReset += () =>
        {
            StandInPays = false;
            m_Instance = null;
        };
    }

    public LoginSucHandler OnLoginSuc;
    public LogoutHandler OnLogout;
    public PayHandler OnPayCallBack;
    public VideoHandler OnVideoCallBack;
    public GetGiftInfo OnGetGiftInfo;
    public PriceDataHandler OnPriceData;
    public List<PricePoint> PointConfig;

    // What was asked of the SDK, e.g. "Pay:3", "ShowVideo", "ShowInters:0" (for tests).
    public readonly List<string> Calls = new List<string>();
    // Every SubmitGameData in order (for tests).
    public readonly List<ASCExtraGameData> SubmittedData = new List<ASCExtraGameData>();

    public void Init()
    {
        Calls.Add("Init");
    }

    public void Login()
    {
        Calls.Add("Login");
        OnLoginSuc?.Invoke(new ASCLoginResult { isSuc = true });
    }

    public void SDKExit()
    {
        Calls.Add("SDKExit");
    }

    public bool IsSupportExit()
    {
        return false;
    }

    public void SubmitGameData(ASCExtraGameData data)
    {
        Calls.Add("SubmitGameData:" + data.dataType);
        SubmittedData.Add(data);
    }

    public void Pay(ASCPayParams data)
    {
        Calls.Add("Pay:" + data.productId);
        int id;
        int.TryParse(data.productId, out id);
        OnPayCallBack?.Invoke(StandInPays ? CallBackStatus.kCallBackSuccess : CallBackStatus.kCallBackFail, id);
    }

    public void ExchangeGift(string code)
    {
        Calls.Add("ExchangeGift:" + code);
        OnGetGiftInfo?.Invoke(0, "invalid gift code", string.Empty);
    }

    public bool GetVideoFlag()
    {
        return true;
    }

    public void ShowVideo()
    {
        Calls.Add("ShowVideo");
        OnVideoCallBack?.Invoke(CallBackStatus.kCallBackSuccess);
    }

    public bool GetIntersFlag()
    {
        return true;
    }

    public void ShowInters(string place)
    {
        Calls.Add("ShowInters:" + place);
    }

    public void ShowBanner()
    {
        Calls.Add("ShowBanner");
    }

    public void HideBanner()
    {
        Calls.Add("HideBanner");
    }

    public void LoadNativeAd(string place)
    {
        Calls.Add("LoadNativeAd:" + place);
    }

    public void ShowNativeAd(string place)
    {
        Calls.Add("ShowNativeAd:" + place);
    }

    public void HideNativeAd(string place)
    {
        Calls.Add("HideNativeAd:" + place);
    }

    public bool GetRateFlag()
    {
        return false;
    }

    public void Evaluation()
    {
        Calls.Add("Evaluation");
    }

    public bool GetElectFlag(string place)
    {
        return false;
    }

    public void ShowElect(bool show, string place)
    {
        Calls.Add("ShowElect:" + place);
    }

    public void Share(ShareParams data)
    {
        Calls.Add("Share");
    }

    public void DownloadObb(string index)
    {
        Calls.Add("DownloadObb:" + index);
    }

    public void DownloadSuccess(string fileName)
    {
        Calls.Add("DownloadSuccess:" + fileName);
    }

    public void NativeLog(string info)
    {
        Calls.Add("NativeLog:" + info);
    }
}

[Serializable]
public class ASCLoginResult
{
    public bool isSuc;
    public bool isSwitchAccount;
}

[Serializable]
public class ASCPayParams
{
    public string productId;
    public string productName;
    public string productDesc;
    public int price;
    public int buyNum;
    public int coinNum;
    public string serverId;
    public string serverName;
    public string roleId;
    public string roleName;
    public int roleLevel;
    public string payNotifyUrl;
    public string vip;
    public string extension;
}

[Serializable]
public class ASCExtraGameData
{
    public int dataType;
    public string roleID;
    public string roleName;
    public string roleLevel;
    public int serverID;
    public string serverName;
    public int moneyNum;
    public string roleCreateTime;
    public string roleLevelUpTime;
}

[Serializable]
public class ShareParams
{
    public string title;
    public string titleUrl;
    public string sourceName;
    public string sourceUrl;
    public string content;
    public string url;
    public string imgUrl;
    public bool dialogMode;
    public int notifyIcon;
    public string notifyIconText;
    public string comment;
}
