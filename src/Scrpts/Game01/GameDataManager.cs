/*
 * Keeps the game's data in static state. It reads read-only tables (bag items, chat paragraphs,
 * tip costs) from the hc_gamedata bundle, and it stores player settings, per-mission flags and the
 * bag list as JSON files through FileManager. Every save method first updates the in-memory
 * dictionary or list and then rewrites that whole file. Init has to run before the settings
 * accessors, because they read m_SettingDic. GetMissionDatas has to run before the mission and bag
 * methods, because it sets the file names and loads m_MissionDic, m_AllMissonDic and m_BagData. A
 * save file that fails to parse is logged and replaced by an empty collection, and the
 * SerializationList and SerializationDictionary wrappers let JsonUtility write these collections.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Scrpts.Game01
{
    public static class GameDataManager
    {
        public static long ServerTime;
        #region 关卡数据
        //关卡存档名字
        static string m_MissionFileName;
        /// <summary>
        /// GetMissionDatas always sets this to "BagData_HC", so every mission shares one bag file.
        /// </summary>
        static string m_BagFileName;
        /// <summary>
        /// Set to true by SaveGetBagData, SaveUseBagData and both SaveOperationData overloads, but
        /// not by SaveMissionData or SaveSetting.
        /// </summary>
        public static bool SaveTime;
        public static bool OtherOpen;
        public static bool HasEndGame;
        #endregion
        #region 开放数据
        //所有道具信息
        public static Dictionary<string, string[]> m_BagItemDic { get; private set; }
        //所有对话文件
        public static Dictionary<string, string[]> m_ChatParagraphDic { get; private set; }
        //所有人物名字
        public static Dictionary<string, int> m_ChatManDic { get; private set; }
        //设置内容
        public static Dictionary<string, string> m_SettingDic { get; private set; }
        //关卡状况
        public static Dictionary<string, string> m_MissionDic { get; private set; }
        //所有关卡
        public static Dictionary<string, Dictionary<string, string>> m_AllMissonDic { get; private set; }
        //获得的道具数据
        public static List<string> m_BagData { get; set; }
        /// <summary>
        /// Comes from the saved TipConsume_HC file, or from the bundled TipConsume asset when no
        /// save exists; it stays null if neither parses.
        /// </summary>
        public static TipData tipData { get; private set; }
        //广告看了多少次，没意义
        public static int AdCount
        {
            // Stored as text in settings with a default of "0"; int.Parse throws if the stored
            // text is not an integer.
            get { return int.Parse(GetSetttingData("AdCount", "0")); }
            set { SaveSetting("AdCount", value.ToString()); }
        }

        public static int Gold
        {
            // Reading and writing both go through Game.DataManager, not through this class's
            // m_SettingDic.
            get { return Game.DataManager.Gold; }
            set { Game.DataManager.SaveSetting("Gold", value.ToString()); }
        }
        public static bool IsAppraise
        {
            get
            {
                // The bool overload treats any non-empty stored text as true.
                return GetSetttingData("Appraise", false);
            }
            set
            {
                // Writes "True" or an empty string, because the bool getter treats an empty value
                // as false; writing "False" would read back as true.
                SaveSetting("Appraise", value ? value.ToString() : string.Empty);
            }
        }
        public static bool IsOpenSound
        {
            get
            {
                return Game.DataManager.IsOpenSound;
            }
            set
            {
                Game.DataManager.IsOpenSound = value;
            }
        }
        public static int Language
        {
            get
            {
                // Returns -1 when no language has been saved yet.
                return int.Parse(GetSetttingData("Language", "-1"));
            }
            set
            {
                SaveSetting("Language", value.ToString());
            }
        }
        /// <summary>
        /// 最后一个解锁的关卡
        /// </summary>
        public static int LastMission
        {
            get
            {
                // Returns -1 before any mission is saved; MissionManager.Init clamps this into the
                // range of MissionName indices.
                return int.Parse(GetSetttingData("LastMission", "-1"));
            }
            set
            {
                SaveSetting("LastMission", value.ToString());
            }
        }
        #endregion
        public static void Init()
        {
            // Loads only the global data. Mission-specific data and the bag are loaded later by
            // GetMissionDatas.
            InitSettingData();
            InitBagItemDic();
            InitChatsData();

            InitTipData();
        }

        public static void GetMissionDatas(int MissionIndex)
        {
            // The enum cast does no range check. An undefined index gives its number as text, and
            // that text then becomes the file name.
            m_MissionFileName = ((MissionName)MissionIndex).ToString();
            m_BagFileName = "BagData_HC";
            InitBagData();
            // InitMissionData returns early when m_MissionDic is already set, so DeleteMissionDic
            // must come first when switching missions, or the previous mission's data stays
            // loaded.
            InitMissionData();
        }

        public static void ClearMissionDatas(int MissionIndex)
        {
            string _MissonFileName = ((MissionName)MissionIndex).ToString();
            string _BagFileName = "BagData_HC";
            // Deletes both files on disk only. The dictionaries and list already in memory stay as
            // they are.
            FileManager.DeleteFile(_MissonFileName);
            FileManager.DeleteFile(_BagFileName);
        }

        public static void InitBagItemDic()
        {
            var bagItems = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.hc_gamedata, "BagItems");

            // Each Texts array holds, by position: [0] the item name used as the key, [1] the
            // sprite name, [2] the ItemType as an integer, and [3] an optional big sprite name, as
            // read by GetItemInfo.
            GameDatas datas = JsonUtility.FromJson<GameDatas>(bagItems.text);
            m_BagItemDic = new Dictionary<string, string[]>();
            for (int i = 0; i < datas.Infos.Length; i++)
            {
                // Dictionary.Add throws if two entries share the same item name.
                m_BagItemDic.Add(datas.Infos[i].Texts[0], datas.Infos[i].Texts);
            }
        }

        public static ItemInfo GetItemInfo(string ItemName)
        {
            string[] texts;
            if (m_BagItemDic.TryGetValue(ItemName, out texts))
            {
                // Builds a new ItemInfo and loads its sprites on every call; nothing is cached
                // here.
                ItemInfo item = new ItemInfo(ItemName, (ItemType)int.Parse(texts[2]));
                item.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.hc_textures, texts[1]);
                if (!string.IsNullOrEmpty(texts[3]))
                {
                    item.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.hc_textures, texts[3]);
                }
                return item;
            }
            Debug.LogError("没有道具:" + ItemName + "的信息");
            // Unknown item names are logged and give null, so callers must check for it.
            return null;
        }

        #region 所有设置、关卡数据
        public static void InitSettingData()
        {
            SerializationDictionary<string, string> Data = null;
            try
            {
                Data = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Setting_HC"));
            }
            catch (Exception e)
            {
                Debug.LogError("设置存档损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("设置存档损坏！", true);
            }
            // Data stays null when parsing throws or yields nothing; the game then starts with
            // empty settings rather than failing.
            if (Data == null)
            {
                m_SettingDic = new Dictionary<string, string>();
                return;
            }
            // ToDictionary returns the dictionary rebuilt in OnAfterDeserialize.
            m_SettingDic = Data.ToDictionary();
        }

        public static string GetSetttingData(string Key, string defaultValue = "")
        {
            string Value;
            if (m_SettingDic.TryGetValue(Key, out Value))
            {
                return Value;
            }
            return defaultValue;
        }

        public static bool GetSetttingData(string Key, bool defaultValue = false)
        {
            string Value;
            if (m_SettingDic.TryGetValue(Key, out Value))
            {
                // The stored text is not compared with "True": any non-empty value, "False"
                // included, gives true. A key that is present but empty gives false even when
                // defaultValue is true.
                return string.IsNullOrEmpty(Value) ? false : true;
            }
            return defaultValue;
        }

        /// <summary>
        /// 保存设置数据
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public static void SaveSetting(string Key, string Value)
        {
            // Adds a new key or overwrites an old one, then rewrites the whole Setting_HC file on
            // every call.
            if (m_SettingDic.ContainsKey(Key))
            {
                m_SettingDic[Key] = Value;
            }
            else
            {
                m_SettingDic.Add(Key, Value);
            }
            string json = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
            FileManager.WriteFile("Setting_HC", json);
        }

        /// <summary>
        /// 初始化聊天数据
        /// </summary>
        public static void InitChatsData()
        {
            m_ChatParagraphDic = new Dictionary<string, string[]>();
            var chats = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.hc_gamedata, "Chats");
            GameDatas datas = JsonUtility.FromJson<GameDatas>(chats.text);
            for (int i = 0; i < datas.Infos.Length; i++)
            {
                // Texts[1] holds one paragraph whose lines are separated by ';', so "a;b" becomes
                // {"a","b"} under the key Texts[0].
                string[] chatText = datas.Infos[i].Texts[1].Split(';');
                m_ChatParagraphDic.Add(datas.Infos[i].Texts[0], chatText);
            }
        }

        public static void InitChatsManData(Dictionary<string, int> Data)
        {
            // Keeps the caller's dictionary by reference, so later changes the caller makes to it
            // show up here.
            m_ChatManDic = Data;
        }

        /// <summary>
        /// 初始化道具信息
        /// </summary>
        public static void InitBagData()
        {
            SerializationList<string> datas = null;
            try
            {
                // m_BagFileName must already be set by GetMissionDatas.
                datas = JsonUtility.FromJson<SerializationList<string>>(FileManager.ReadFile(m_BagFileName));
            }
            catch (Exception e)
            {
                Debug.LogError("道具存档信息损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("道具存档信息损坏！", true);
            }
            if (datas == null)
            {
                m_BagData = new List<string>();
                return;
            }
            m_BagData = datas.ToList();
        }

        public static void SaveGetBagData(string Key)
        {
            SaveTime = true;
            // Duplicates are kept, so getting the same item twice adds two entries.
            m_BagData.Add(Key);
            string json = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
            FileManager.WriteFile(m_BagFileName, json);
        }

        public static void SaveUseBagData(string Key)
        {
            SaveTime = true;
            // List.Remove drops only the first matching entry. The file is rewritten even when the
            // key was absent.
            m_BagData.Remove(Key);
            string json = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
            FileManager.WriteFile(m_BagFileName, json);
        }

        public static void DeleteMissionDic()
        {
            // Clearing the reference is what lets the next InitMissionData reload from disk.
            m_MissionDic = null;
        }

        public static void InitMissionData()
        {
            if (m_MissionDic != null)
            {
                // The early return also skips rebuilding m_AllMissonDic.
                return;
            }
            // Holds one dictionary for every MissionName, read from the file of that name.
            m_AllMissonDic = new Dictionary<string, Dictionary<string, string>>();
            SerializationDictionary<string, string> datas = null;
            try
            {
                datas = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(m_MissionFileName));
            }
            catch (Exception e)
            {
                Debug.LogError("关卡存档损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("关卡存档损坏！", true);
            }
            if (datas == null)
            {
                m_MissionDic = new Dictionary<string, string>();
            }
            else
            {
                m_MissionDic = datas.ToDictionary();
            }
            var arr = Enum.GetNames(typeof(MissionName));
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] == m_MissionFileName)
                {
                    // The current mission shares its dictionary instance with m_MissionDic, so
                    // both SaveOperationData overloads change the same data for it.
                    m_AllMissonDic[arr[i]] = m_MissionDic;
                }
                else
                {
                    Dictionary<string, string> MissonDic = null;
                    SerializationDictionary<string, string> MissionData = null;
                    try
                    {
                        MissionData = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(arr[i]));
                    }
                    catch (Exception e)
                    {
                        // Unlike the current mission's file, a corrupt file for another mission is
                        // only logged and shows no floating text.
                        Debug.LogError("关卡存档损坏！" + e.ToString());
                    }
                    if (MissionData == null)
                    {
                        MissonDic = new Dictionary<string, string>();
                    }
                    else
                    {
                        MissonDic = MissionData.ToDictionary();
                    }
                    m_AllMissonDic[arr[i]] = MissonDic;
                }
            }
        }

        /// <summary>
        /// A flag counts as done only when it is stored as "1". A missing mission or key gives
        /// false.
        /// </summary>
        public static bool GetOpreationData(string Key, MissionName missionName)
        {
            Dictionary<string, string> mission;
            m_AllMissonDic.TryGetValue(missionName.ToString(), out mission);
            string Value;
            if (mission != null && mission.TryGetValue(Key, out Value))
            {
                return Value == "1" ? true : false;
            }
            return false;
        }

        public static void SaveOperationData(string Key, MissionName missionName)
        {
            // Needs m_AllMissonDic, which InitMissionData builds.
            SaveTime = true;
            Dictionary<string, string> mission;
            m_AllMissonDic.TryGetValue(missionName.ToString(), out mission);
            // Nothing is saved for a mission missing from m_AllMissonDic.
            if (mission != null)
            {
                if (mission.ContainsKey(Key))
                {
                    mission[Key] = "1";
                }
                else
                {
                    mission.Add(Key, "1");
                }
                string json = JsonUtility.ToJson(new SerializationDictionary<string, string>(mission));
                // Writes to the file named after the given mission, which need not be the current
                // one.
                FileManager.WriteFile(missionName.ToString(), json);
            }
        }

        public static int GetMissionData(string Key, int defaultValue = 0)
        {
            string Value;
            if (m_MissionDic.TryGetValue(Key, out Value))
            {
                // Values are stored as text by SaveMissionData; the parse throws if the text is
                // not an integer.
                return int.Parse(Value);
            }
            return defaultValue;
        }

        public static float GetMissionData(string Key, float defaultValue = 0)
        {
            string Value;
            if (m_MissionDic.TryGetValue(Key, out Value))
            {
                return float.Parse(Value);
            }
            return defaultValue;
        }

        /// <summary>
        /// Does not set SaveTime, unlike the operation and bag saves.
        /// </summary>
        public static void SaveMissionData(string Key, string value)
        {
            if (m_MissionDic.ContainsKey(Key))
            {
                m_MissionDic[Key] = value;
            }
            else
            {
                m_MissionDic.Add(Key, value);
            }
            string json = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
            FileManager.WriteFile(m_MissionFileName, json);
        }

        public static bool GetOpreationData(string Key)
        {
            string Value;

            // Same "1"-means-done rule as the mission-specific overload, applied to the current
            // mission only.
            if (m_MissionDic.TryGetValue(Key, out Value))
            {
                return Value == "1" ? true : false;
            }
            return false;
        }

        public static void SaveOperationData(string Key)
        {
            if (m_MissionDic.ContainsKey(Key))
            {
                m_MissionDic[Key] = "1";
            }
            else
            {
                m_MissionDic.Add(Key, "1");
            }
            string json = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
            SaveTime = true;
            FileManager.WriteFile(m_MissionFileName, json);
        }

        /// <summary>
        /// Same "1" flag rule, but kept in the global settings rather than in any mission.
        /// </summary>
        public static bool GetQuidData(string Key)
        {
            string Value;
            if (m_SettingDic.TryGetValue(Key, out Value))
            {
                return Value == "1" ? true : false;
            }
            return false;
        }

        public static void SaveQuidData(string Key)
        {
            Debug.Log("SaveQuidData" + Key);
            // Stored as "1" to match the check in GetQuidData.
            SaveSetting(Key, "1");
        }
        #endregion

        #region 卡片提示
        /// <summary>
        /// 解析卡片消费数据
        /// </summary>
        public static void InitTipData()
        {
            TipData data = null;
            try
            {
                data = JsonUtility.FromJson<TipData>(FileManager.ReadFile("TipConsume_HC"));
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            // When no saved copy parses, the bundled TipConsume table is used and written to
            // TipConsume_HC. Later loads then read that copy, which SaveTipData overwrites.
            if (data == null)
            {
                TextAsset tip = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.hc_gamedata, "TipConsume");
                if (tip != null)
                {
                    data = JsonUtility.FromJson<TipData>(tip.text);
                    if (data != null)
                    {
                        string json = JsonUtility.ToJson(data);
                        FileManager.WriteFile("TipConsume_HC", json);
                    }

                }
            }
            tipData = data;
        }

        public static void SaveTipData(TipData data)
        {
            // A null argument is ignored and tipData keeps its current value.
            if (data != null)
            {
                string json = JsonUtility.ToJson(data);
                FileManager.WriteFile("TipConsume_HC", json);
                tipData = data;
            }
        }

        #endregion
        public static void OnApplicationPause(bool value)
        {
            if (value && !IAPManager.Instance.m_IsPurchasing)
            {
                Window_Start startWindow = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
                if (startWindow != null && startWindow.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
        }
    }

    [Serializable]
    public class SerializationList<T>
    {
        [SerializeField]
        private List<T> target;
        public SerializationList(List<T> target)
        {
            this.target = target;
        }
        public List<T> ToList()
        {
            return target;
        }
    }

    [Serializable]
    public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
    {
        [SerializeField]
        public List<TKey> keys;
        [SerializeField]
        public List<TValue> values;

        /// <summary>
        /// This field is private and has no SerializeField, so it is not serialized. It only exists
        /// in memory, as passed in or as rebuilt after reading.
        /// </summary>
        private Dictionary<TKey, TValue> target;
        public SerializationDictionary(Dictionary<TKey, TValue> target)
        {
            this.target = target;
        }
        public Dictionary<TKey, TValue> ToDictionary()
        {
            return target;
        }

        public void OnBeforeSerialize()
        {
            // Keys and Values of the same unchanged Dictionary list their entries in the same
            // order, which keeps the lists aligned by index.
            keys = new List<TKey>(target.Keys);
            values = new List<TValue>(target.Values);
        }

        public void OnAfterDeserialize()
        {
            // Extra entries in the longer list are dropped: for example, 3 keys and 2 values give
            // 2 entries. A repeated key makes Add throw.
            var count = Math.Min(keys.Count, values.Count);
            target = new Dictionary<TKey, TValue>(count);
            for (var i = 0; i < count; ++i)
            {
                target.Add(keys[i], values[i]);
            }
        }
    }

    [Serializable]
    public class GameDatas
    {
        public GameData[] Infos;
    }

    [Serializable]
    public class GameData
    {
        public string[] Texts;

    }

    [Serializable]
    public class TipData
    {
        public List<TipsInfo> TipConsume;

        public TipsInfo GetTipInfoByID(int id)
        {
            // A linear search that returns the first entry with a matching ID, or null if there is
            // none.
            for (int i = 0; i < TipConsume.Count; i++)
            {
                if (TipConsume[i].ID == id)
                {
                    return TipConsume[i];
                }
            }
            return null;
        }
    }

    [Serializable]
    public class TipsInfo
    {
        public int ID;
        public int useGold;
        public bool unlock;
        public string picName = string.Empty;
        public string condition = string.Empty;
    }
}
