/*
 * Connects the game to ASCSDKInterface for login, payment, ads and game-data reports, as a
 * component added to AdManager's object on first access. Init must run once so the SDK's pay,
 * login and logout handlers call into this class. BuyProduct stores the caller's callback and
 * starts payment; OnLPaySuc later sends the result to that callback or, if none is set, to the
 * store window. Update runs queued actions on the main thread and counts down the interstitial
 * cooldown that ShowAd checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Game;

/// <summary>
/// 火星人SDKs
/// </summary>
public class HuoXingRenMgr : MonoBehaviour
{
    /// <summary>
    /// Seconds left before ShowAd may show another interstitial; it starts at the full cooldown, so
    /// the first cooldown-gated ad also waits AdConst.NormalAdCd seconds.
    /// </summary>
    public float attackTimer = AdConst.NormalAdCd;

    static HuoXingRenMgr m_Instance;
    public static HuoXingRenMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = AdManager.Instance.gameObject.AddComponent<HuoXingRenMgr>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Update sets this true once the cooldown runs out, and each ad shown clears it; ShowAd needs
    /// both this flag and a zero timer.
    /// </summary>
    public bool interstitialOK = false;
    /// <summary>
    /// Only the latest BuyProduct callback is kept, so a newer purchase replaces it before an
    /// earlier result arrives.
    /// </summary>
    public Action<bool, string> OnCallBackAction;
    private bool IsSubmitGameDataAfferent = false;


    #region C#任意线程中调用方法
    /// <summary>
    /// 需要让某个函数执行在主线程中只需 callbackQueue.Enqueue(方法);
    /// </summary>
    private Queue<Action> callbackQueue = new Queue<Action>();

    private void Update()
    {
        // The loop re-reads Count, so actions that a running action enqueues also run in this same
        // frame, in FIFO order.
        while (callbackQueue.Count > 0)
        {
            callbackQueue.Dequeue()();
        }
        if (attackTimer > 0)
        {
            attackTimer -= Time.deltaTime;
        }
        // Clamping happens only once the timer goes below zero; e.g. with 0.3 s left and a 0.5 s
        // frame it becomes -0.2, then 0, and interstitialOK is set.
        if (attackTimer < 0)
        {
            attackTimer = 0;
            interstitialOK = true;
        }
    }

    #endregion


    public void Init()
    {
        IsSubmitGameDataAfferent = false;
        ASCSDKInterface.Instance.Init();

        // Plain assignment replaces any earlier handler, so calling Init again rebinds the
        // callbacks rather than doubling them.
        ASCSDKInterface.Instance.OnLoginSuc = new ASCSDKInterface.LoginSucHandler((ASCLoginResult result) =>
        {
            OnLoginSuc(result);
        });
        ASCSDKInterface.Instance.OnLogout = new ASCSDKInterface.LogoutHandler(() =>
        {
            OnLogout();
        });
        ASCSDKInterface.Instance.OnPayCallBack = new ASCSDKInterface.PayHandler((ASCSDKInterface.CallBackStatus status, int product_Id) =>
        {
            OnLPaySuc(status, product_Id);
        });

    }

    private void OnLoginSuc(ASCLoginResult result)
    {
        if (!result.isSuc)
        {
            //账号信息检查失败 请在当前界面 引导玩家重新登陆
            return;
        }
    }

    private void OnLogout()
    {

    }


    public void ExitGame()
    {
        ASCSDKInterface.Instance.SDKExit();
        // Reports type 5 (exit) after asking the SDK to exit.
        SubmitGameDataAfferent(5);
    }


    public void SubmitGameDataAfferent()
    {
        Debug.Log("------火星人 补单----------");
        // Reports type 3 (login) and records that it was sent.
        SubmitGameDataAfferent(3);
        IsSubmitGameDataAfferent = true;
    }

    /// <summary>
    /// 接入游戏数据 type 1:创建角色 2:升级 3:登录 4:充值 5:退出
    /// </summary>
    /// <param name="type"></param>
    private void SubmitGameDataAfferent(int type)
    {
        ASCExtraGameData extraGameData = new ASCExtraGameData();
        //参考ASCSDKConst.EXTRADATA_TYPE. 1:创建角色 2:升级 3:登录 4:充值 5:退出
        extraGameData.dataType = type;
        extraGameData.roleID = "asc_24532452";
        extraGameData.roleName = "角色" + extraGameData.roleID;
        // The role level comes from the saved LevelNow value, or 1 if it was never stored; the
        // other role fields are fixed values that BuyProduct also uses.
        extraGameData.roleLevel = PlayerPrefs.GetInt("LevelNow", 1).ToString();
        extraGameData.serverID = 1;
        extraGameData.serverName = "全平台";
        extraGameData.moneyNum = 1;
        extraGameData.roleCreateTime = Norvario.SDK.Tools.Timestamp().ToString();
        extraGameData.roleLevelUpTime = Norvario.SDK.Tools.Timestamp().ToString();

        ASCSDKInterface.Instance.SubmitGameData(extraGameData);
    }


    /// <summary>
    /// 火星人插页广告
    /// </summary>
    public void ShowInterstitialAd()
    {
        Debug.Log("火星人------显示插页广告 直接显示 ");

        // Shows the ad whenever the SDK reports an interstitial ready, ignoring the cooldown, but
        // still restarts it.
        if (ASCSDKInterface.Instance.GetIntersFlag())
        {
            ASCSDKInterface.Instance.ShowInters("0");
            attackTimer = AdConst.NormalAdCd;
            interstitialOK = false;
        }
    }

    public void ShowAd()
    {
        Debug.Log("火星人------ 需要等待广告时间 显示插页广告2");
        // All three must hold: the SDK is ready, Update has flagged the cooldown over, and the
        // timer is at zero; otherwise only the remaining time is logged.
        if (ASCSDKInterface.Instance.GetIntersFlag() && interstitialOK && attackTimer <= 0)
        {
            Debug.Log("adTime------------" + attackTimer);
            ASCSDKInterface.Instance.ShowInters("0");
            attackTimer = AdConst.NormalAdCd;
            interstitialOK = false;
        }
        else
        {
            Debug.Log("等待时间未到------------" + attackTimer);
        }
    }


    /// <summary>
    /// 火星人 显示 激励广告
    /// </summary>
    /// <param name="action">如果希望业务层 自主调用发放奖励 可以传入回调函数</param>
    public void ShowRewardAd(Action<bool> action)
    {
        Debug.Log("火星人------显示激励广告");

        //注册 激励视频 回调
        ASCSDKInterface.Instance.OnVideoCallBack = new ASCSDKInterface.VideoHandler((status) =>
        {
            // The handler is re-registered on every call and replaces the previous one, so only
            // the latest caller's action hears the result; any status other than success counts as
            // false.
            if (status == ASCSDKInterface.CallBackStatus.kCallBackSuccess)
            {
                if (action != null)
                    action(true);
            }
            else
            {
                if (action != null)
                    action(false);
            }
        });

        // If no video is ready, nothing is shown and action is never called.
        if (ASCSDKInterface.Instance.GetVideoFlag())
        {
            ASCSDKInterface.Instance.ShowVideo();
        }
    }

    public void BuyProduct(string s_ID, string productId, string s_price, string des, Action<bool, string> callBackAction)
    {
        Debug.Log("ID:" + s_ID + ",productId:" + productId + ",s_price" + s_price + "元,des" + des);
        // int.Parse throws on non-integer text, so s_ID and s_price must be whole numbers;
        // IAPManager passes the item's CN_WARES_ID and Price here.
        int ID = int.Parse(s_ID);
        int price = int.Parse(s_price);
        ASCPayParams asc_pramas = new ASCPayParams();
        asc_pramas.productId = productId;
        asc_pramas.productName = des;
        asc_pramas.productDesc = des;
        asc_pramas.price = price;
        asc_pramas.buyNum = 1;
        asc_pramas.coinNum = Game.DataManager.Gold;
        asc_pramas.serverId = "1";
        asc_pramas.serverName = "全平台";
        asc_pramas.roleId = "asc_24532452";
        asc_pramas.roleName = "角色" + asc_pramas.roleId;
        asc_pramas.roleLevel = PlayerPrefs.GetInt("LevelNow", 1);
        asc_pramas.payNotifyUrl = string.Empty;
        asc_pramas.vip = "0";
        asc_pramas.extension = string.Empty;

        OnCallBackAction = callBackAction;

        ASCSDKInterface.Instance.Pay(asc_pramas);//发起支付
        Debug.Log("火星人------发起支付");

    }

    private void OnLPaySuc(ASCSDKInterface.CallBackStatus status, int productId)
    {
        if (status == ASCSDKInterface.CallBackStatus.kCallBackSuccess)
        {
            if (OnCallBackAction != null)
            {

                OnCallBackAction(true, productId.ToString());
            }
            else
            {
                // With no callback registered, a success goes to the store window: the open one if
                // there is one, or else a newly opened one that is closed right after it handles
                // the purchase.
                var iAPItem = IAPManager.Instance.GetIAPItemByID(productId);

                var win_store = Window_Store.GetWindow();
                if (win_store != null)
                {
                    win_store.BuyPuoductCall(true, iAPItem);
                }
                else
                {
                    var new_store = Window_Store.OpenWindow();
                    if (new_store != null)
                    {
                        new_store.BuyPuoductCall(true, iAPItem);
                        WindowManager.Instance.CloseWindow(Game.WindowName.Window_Store);
                    }
                }
            }
        }
        else
        {
            // A failure with no callback registered is dropped.
            if (OnCallBackAction != null)
            {

                OnCallBackAction(false, productId.ToString());
            }
        }
    }

}
