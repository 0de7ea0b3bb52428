/*
 * Runs the store window. Init hides the one-time first-purchase item once it is bought, and hides
 * the time-limited discount item once it is bought or expired; otherwise it computes the item's
 * remaining seconds from the install time. While the discount item shows, FixedUpdate counts down
 * and expires it. Open and Close hide and restore Window_Common's TaiChi object, and Btn_Buy packs
 * the chosen product into a payment request for SDKManager.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Store : WindowBase
{
    public Text[] m_PriceTexts;
    public Text[] m_NumTexts;

    public Text m_TimeText;

    public GameObject m_DisProductGo;
    public GameObject m_FirsetProductGo;

    private int m_LeaveTime;

    internal string m_OrderId;
    internal int m_ProductIndex;

    public override void Init(WindowManager manager, WindowName name)
    {
        base.Init(manager, name);

        if (GameDataManager.Instance.BuyFirsetProduct)
        {
            m_FirsetProductGo.SetActive(false);
        }

        if (GameDataManager.Instance.BuyDisProduct || GameDataManager.Instance.DisProductOutOfData)
        {
            m_DisProductGo.SetActive(false);
        }
        else
        {
            // Seconds from the local-time Unix epoch to now. 86400 minus the seconds since install
            // gives the offer's remaining day: installed 3600 s ago leaves 82800.
            long endTime = (long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;

            m_LeaveTime = 86400 - (int)(endTime - GameDataManager.Instance.InstallTime);
        }
    }

    public override void Open()
    {
        base.Open();

        Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        if (common != null)
        {
            common.m_TaiChiGo.SetActive(false);
        }
    }

    public override void Close()
    {
        base.Close();

        Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        if (common != null)
        {
            common.m_TaiChiGo.SetActive(true);
        }

        // Closing the store during a Mission7 fight shows that fight's failure panel.
        if(MissionManager.Instance.m_MissionNow != null && MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission7)
        {
            Mission7 m = (Mission7)MissionManager.Instance.m_MissionNow;
            if(m.m_IsFight)
            m.m_PanelFight.ShowFaildPanel();
        }
    }

    private void FixedUpdate()
    {
        if (m_DisProductGo.activeInHierarchy)
        {
            // Subtracts the seconds since the application started from the value set in Init; at
            // zero or below, the offer is marked expired and hidden.
            int Leave = (int)(m_LeaveTime - Time.realtimeSinceStartup);

            if (Leave <= 0)
            {
                GameDataManager.Instance.DisProductOutOfData = true;
                m_DisProductGo.SetActive(false);
            }
            else
            {
                TimeSpan span = new TimeSpan(0, 0, 0, Leave);
                // For example, 82800 seconds shows 23:00:00; the escaped colons are literal
                // separators.
                m_TimeText.text = string.Format("{0:hh\\:mm\\:ss}", span);
            }
        }


    }

    public void Btn_Buy(int id)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        // id indexes SDKManager's count and price arrays, so it must be a valid product index. The
        // current gold count and chapter are sent as coinNum and roleLevel.
        ASCPayParams param = new ASCPayParams();
        param.productId = id.ToString();
        param.productName = "碧玉";
        param.productDesc = $"购买{SDKManager.Instance.m_Nums[id]}个碧玉";
        param.price = SDKManager.Instance.m_Prices[id];
        param.buyNum = 1;
        param.coinNum = GameDataManager.Instance.GoldCount;     //玩家游戏内货币数
        param.serverId = "1";
        param.serverName = "全平台";
        param.roleId = GameDataManager.Instance.UserID;
        param.roleName = "角色" + param.roleId;
        param.roleLevel = GameDataManager.Instance.ChapterIndex;
        param.payNotifyUrl = string.Empty;
        param.vip = "0";
        param.extension = string.Empty;

        SDKManager.Instance.Pay(param);
    }
}
