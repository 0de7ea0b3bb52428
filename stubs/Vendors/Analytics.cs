// Stand-in for the TalkingData and Bugly analytics SDKs and the Reporter log viewer (vendor code not available here).
// They only record what they are told.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    // Every TalkingData call (TalkingDataGA, TDGAAccount, TDGAMission), e.g. "MissionBegin:2" (for tests).
    public static readonly List<string> Calls = new List<string>();

    static TalkingDataGA()
    {
        StandIn.Engine.OnReset += () => Calls.Clear();
    }

    public static void OnStart(string appId, string channelId)
    {
        Calls.Add("Start:" + channelId);
    }

    public static string GetDeviceId()
    {
        return "standin-device";
    }

    public static void OnEvent(string eventId, Dictionary<string, object> parameters)
    {
        var values = new List<string>();
        if (parameters != null)
        {
            foreach (var p in parameters)
            {
                values.Add(p.Key + "=" + p.Value);
            }
        }
        Calls.Add("Event:" + eventId + ":" + string.Join(",", values));
    }
}

public class TDGAAccount
{
    public string AccountId;

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Calls.Add("SetAccount:" + accountId);
        return new TDGAAccount { AccountId = accountId };
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Calls.Add("MissionBegin:" + missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Calls.Add("MissionCompleted:" + missionId);
    }
}

public static class TDGAItem
{
    public static void OnUse(string item, int number)
    {
        TalkingDataGA.Calls.Add("ItemUse:" + item + ":" + number);
    }
}

public static class BuglyAgent
{
    // Every Bugly call (for tests).
    public static readonly List<string> Calls = new List<string>();

    static BuglyAgent()
    {
        StandIn.Engine.OnReset += () => Calls.Clear();
    }

    public static void ConfigDebugMode(bool enable)
    {
        Calls.Add("ConfigDebugMode:" + enable);
    }

    public static void InitWithAppId(string appId)
    {
        Calls.Add("InitWithAppId");
    }

    public static void EnableExceptionHandler()
    {
        Calls.Add("EnableExceptionHandler");
    }
}

// The in-game log viewer; there is no screen to draw on.
public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
