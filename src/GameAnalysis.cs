using System;
using System.Collections.Generic;

/// <summary>
/// 行为分析: the games' events, missions and item use, recorded through TalkingData; and the
/// store's purchases, which it starts and reports.
/// </summary>
public static class GameAnalysis
{
    public static void Init()
    {
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "全平台");
        TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
    }

    /// <summary>
    /// 下载事件
    /// </summary>
    public static void DownEvent(string name)
    {
        OnEvent("Down", name);
    }

    /// <summary>
    /// 抽奖事件
    /// </summary>
    public static void LuckyEvent(string name)
    {
        OnEvent("Lucky", name);
    }

    /// <summary>
    /// 道具(提示)消耗
    /// </summary>
    public static void OnUse(string item, int number)
    {
        TDGAItem.OnUse(item, number);
    }

    /// <summary>
    /// 任务开始
    /// </summary>
    public static void OnBegin(string missionId)
    {
        TDGAMission.OnBegin(missionId);
    }

    /// <summary>
    /// 任务完成
    /// </summary>
    public static void OnCompleted(string missionId)
    {
        TDGAMission.OnCompleted(missionId);
    }

    /// <summary>
    /// 购买商品: starts the purchase through IAPManager, records its result and hands it back
    /// as (isSuccess, id).
    /// </summary>
    public static void IAPBuyProduct_Analysis(int id, Action<bool, int> callBack)
    {
        IAPManager.Instance.BuyProduct(id, (isSuc, item) =>
        {
            OnEvent(isSuc ? "BuySuccess" : "BuyFail", id.ToString());
            if (callBack != null)
            {
                callBack(isSuc, id);
            }
        });
    }

    private static void OnEvent(string eventId, string name)
    {
        TalkingDataGA.OnEvent(eventId, new Dictionary<string, object> { { "name", name } });
    }
}
