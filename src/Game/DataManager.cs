using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 平台数据: the hub's settings store (file "GameSetting"), shared gold and sound, the lucky draw
    /// counters, the current game type and the game catalogue.
    /// </summary>
    public static class DataManager
    {
        private const string SettingFile = "GameSetting";

        /// <summary>
        /// 每日抽奖次数
        /// </summary>
        public const int BaseLuckyCount = 3;

        /// <summary>
        /// 游戏目录(startgamedatas/GameConfig)
        /// </summary>
        public static GameConfig gameConfig { get; private set; }

        /// <summary>
        /// 当前游戏类型(GameType)
        /// </summary>
        public static int GameType { get; set; }

        /// <summary>
        /// 平台UI的区域大小
        /// </summary>
        public static Vector2 rSize;

        private static Dictionary<string, string> m_SettingDic = new Dictionary<string, string>();

        //收到服务器时间时的本地时间
        private static float m_ServerTimeAt;
        private static long m_ServerTime;

        /// <summary>
        /// 服务器时间(秒), as last received
        /// </summary>
        public static long ServerTime
        {
            get { return m_ServerTime; }
            set
            {
                m_ServerTime = value;
                m_ServerTimeAt = Time.realtimeSinceStartup;
            }
        }

        //当前时间: the server time moved on by the time played since it came
        private static long NowTime
        {
            get { return m_ServerTime + (long)(Time.realtimeSinceStartup - m_ServerTimeAt); }
        }

        //新玩家的金币, as the standalone BelnoLor's SetttingData.GoldCount starts
        private const int BaseGold = 5;

        public static int Gold
        {
            get { return int.Parse(GetSetttingData("Gold", BaseGold.ToString())); }
            set { SaveSetting("Gold", value.ToString()); }
        }

        public static bool IsOpenSound
        {
            get { return GetSetttingData("OpenSound", "True") == "True"; }
            set { SaveSetting("OpenSound", value.ToString()); }
        }

        /// <summary>
        /// 剩余抽奖次数
        /// </summary>
        public static int LuckyCount
        {
            get { return int.Parse(GetSetttingData("LuckyCount", BaseLuckyCount.ToString())); }
            set { SaveSetting("LuckyCount", value.ToString()); }
        }

        /// <summary>
        /// 下次刷新抽奖次数的时间(秒)
        /// </summary>
        public static int LuckyTime
        {
            get { return int.Parse(GetSetttingData("LuckyTime", "0")); }
            set { SaveSetting("LuckyTime", value.ToString()); }
        }

        /// <summary>
        /// 买一送一券的结束时间(秒), -1 = none or used
        /// </summary>
        public static int LuckyDoubleBuyTime
        {
            get { return int.Parse(GetSetttingData("LuckyDoubleBuyTime", "-1")); }
            set { SaveSetting("LuckyDoubleBuyTime", value.ToString()); }
        }

        public static void Init()
        {
            InitSettingData();
            var textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.startgamedatas, "GameConfig");
            gameConfig = JsonUtility.FromJson<GameConfig>(textAsset.text);
            Debug.Log("GameConfig: " + gameConfig.list.Count + " games, first " + gameConfig.GetFirstItem().GameID);
        }

        /// <summary>
        /// Runs each frame once the server time is known: the daily lucky draw refill and the
        /// coupon's expiry.
        /// </summary>
        public static void Update()
        {
            long now = NowTime;
            //每日0点刷新抽奖次数
            if (now >= LuckyTime)
            {
                LuckyCount = BaseLuckyCount;
                DateTime tomorrow = DateTimeOffset.FromUnixTimeSeconds(now).ToLocalTime().Date.AddDays(1);
                LuckyTime = (int)new DateTimeOffset(tomorrow).ToUnixTimeSeconds();
            }
            //买一送一券过期
            if (LuckyDoubleBuyTime > 0 && now >= LuckyDoubleBuyTime)
            {
                LuckyDoubleBuyTime = -1;
            }
        }

        #region 设置存档
        private static void InitSettingData()
        {
            SerializationDictionary<string, string> settingData = null;
            string json = FileManager.ReadFile(SettingFile);
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    settingData = JsonUtility.FromJson<SerializationDictionary<string, string>>(json);
                }
                catch (Exception e)
                {
                    Debug.LogError("设置存档损坏！" + e.ToString());
                }
            }
            m_SettingDic = settingData == null ? new Dictionary<string, string>() : settingData.ToDictionary();
        }

        public static string GetSetttingData(string Key, string defaultValue)
        {
            string value;
            if (m_SettingDic.TryGetValue(Key, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Any non-empty stored value reads as true.
        /// </summary>
        public static bool GetSetttingData(string Key, bool defaultValue)
        {
            string value;
            if (m_SettingDic.TryGetValue(Key, out value))
            {
                return !string.IsNullOrEmpty(value);
            }
            return defaultValue;
        }

        /// <summary>
        /// Rewrites the whole file on every call.
        /// </summary>
        public static void SaveSetting(string Key, string Value)
        {
            m_SettingDic[Key] = Value;
            string saveData = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
            FileManager.WriteFile(SettingFile, saveData);
        }
        #endregion
    }
}
