/*
 * Keeps the game's save data in static state: global settings, the selected mission's progress and
 * bag, item and chat tables from an asset bundle, and the hint table. Init loads the settings,
 * tables and hints. GetMissionDatas must then run before any mission or bag access, because it
 * sets the file names those use and loads m_MissionDic and m_BagData. Each setting, mission or bag
 * save changes memory first and then rewrites the whole file as JSON through
 * SerializationDictionary or SerializationList, because JsonUtility cannot write a Dictionary or a
 * top-level List. Most typed properties wrap string keys in the settings store, parsing on read
 * and storing ToString on write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game02
{
	public static class GameDataManager
	{
        public static long ServerTime;

        /// <summary>
        /// Keyed by the first text of each row. GetItemInfo reads index 1 as the sprite name, index
        /// 2 as the item type number and index 3 as an optional large sprite name.
        /// </summary>
        public static Dictionary<string, string[]> m_BagItemDic { get; private set; }

        public static Dictionary<string, string[]> m_ChatParagraphDic { get; private set; }
        public static Dictionary<string, int> m_ChatManDic { get; private set; }

        /// <summary>
        /// Global settings read from and written to the file "Game2Setting"; every value is kept as
        /// text.
        /// </summary>
        public static Dictionary<string, string> m_SettingDic { get; private set; }
        /// <summary>
        /// Set by GetMissionDatas to "Game2" followed by the mission's enum name; the bag file name
        /// adds "Bag" to it.
        /// </summary>
        private static string m_MissionFileName;

        public static Dictionary<string, string> m_MissionDic { get; private set; }

        private static string m_BagFileName;

        /// <summary>
        /// Item keys held in the bag, in the order received; the same key may appear more than
        /// once.
        /// </summary>
        public static List<string> m_BagData { get; private set; }

        public static TipData tipData { get; private set; }

        /// <summary>
        /// A missing key reads as 0. Stored text that is not an integer makes int.Parse throw
        /// FormatException.
        /// </summary>
        public static int AdCount
        {
            get
            {
                return int.Parse(GetSetttingData("AdCount", "0"));
            }
            set
            {
                SaveSetting("AdCount", value.ToString());
            }
        }


        /// <summary>
        /// Reads and saves through Game.DataManager rather than this class's settings. It then
        /// refreshes the gold shown in the common window and the tips window, whenever GetWindow
        /// returns them.
        /// </summary>
        public static int Gold
        {
            get
            {
                return Game.DataManager.Gold;
            }
            set
            {
                Game.DataManager.SaveSetting("Gold", value.ToString());

                Window_Common cw = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                if (cw) cw.updateGold(value);

                var tips = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
                if (tips) tips.UpdataGold();
                
            }
        }

        /// <summary>
        /// bool.ToString writes "True" or "False", so the getter compares with "True". A missing
        /// key or any other text reads as false.
        /// </summary>
        public static bool IsBuyAd
        {
            get
            {
                string s = GetSetttingData("BuyAd", "False");
                return s == "True" ? true : false;
            }
            set
            {
                SaveSetting("BuyAd", value.ToString());
            }
        }

        public static bool IsAppraise
        {
            get
            {
                string str = GetSetttingData("Appraise", string.Empty);
                return (str == "True") ? true : false;

            }
            set
            {
                SaveSetting("Appraise", value.ToString());
            }
        }

        public static bool IsOpenSound
        {
            get
            {
                string str = GetSetttingData("OpenSound", "True");
                return (str == "True") ? true : false;

            }
            set
            {
                SaveSetting("OpenSound", value.ToString());
            }
        }

        public static int Language
        {
            get
            {
                return int.Parse(GetSetttingData("Language", "-1"));
            }
            set
            {
                SaveSetting("Language", value.ToString());
            }
        }

        public static int LastMission
        {
            get
            {
                return int.Parse(GetSetttingData("LastMission", "-1"));
            }
            set
            {
                SaveSetting("LastMission", value.ToString());
            }
        }

        /// <summary>
        /// Kept in the mission file, not the settings, so it follows whichever mission
        /// GetMissionDatas last selected. The int literal 1 picks the int overload of
        /// GetMissionData, which gives 1 when the key is unset.
        /// </summary>
        public static int ChapterIndex
        {
            get
            {
                return GetMissionData("Chapter", 1);
            }
            set
            {
                SaveMissionData("Chapter", value.ToString());
            }
        }

        public static bool IsCompleteTwoMission
        {
            get
            {
                string str = GetSetttingData("IsCompleteTwoMission", string.Empty);
                return (str == "True") ? true : false;

            }
            set
            {
                SaveSetting("IsCompleteTwoMission", value.ToString());
            }
        }

        public static int Timer
        {
            get
            {
                return int.Parse(GetSetttingData("M8Timer", "0"));
            }
            set
            {
                SaveSetting("M8Timer", value.ToString());
            }
        }



        public static int[] breakGold = new int[] { 2, 2, 2, 2, 2, 2 };

        public static bool ServerBackInfo = false;

        /// <summary>
        /// 广告测试开关 默认-true
        /// </summary>
        public static bool IsShowAd = true;

        public static void Init()
        {
            InitSettingData();
            InitBagItemDic();
            InitChatsData();
            InitTipData();
        }

        /// <summary>
        /// Switches the mission store. The index is cast to MissionName, so the file names use that
        /// member's name, or the number when no member matches. The bag and mission data are then
        /// loaded from those files.
        /// </summary>
        public static void GetMissionDatas(int MissionIndex)
        {
            m_MissionFileName = "Game2" + (MissionName)MissionIndex;
            m_BagFileName = m_MissionFileName + "Bag";
            InitBagData();
            InitMissionData();
        }

        /// <summary>
        /// Only deletes the two files. m_MissionDic and m_BagData keep their contents, even for the
        /// mission currently loaded, until GetMissionDatas loads again.
        /// </summary>
        public static void ClearMissionDatas(int MissionIndex)
        {
            string MissionFileName = "Game2" + (MissionName)MissionIndex;
            string BagFileName = MissionFileName + "Bag";
            FileManager.DeleteFile(MissionFileName);
            FileManager.DeleteFile(BagFileName);
        }

        #region 道具库
        /// <summary>
        /// Dictionary.Add throws ArgumentException if two rows share a first text, so item names in
        /// the table must be unique.
        /// </summary>
        public static void InitBagItemDic()
        {
            var textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.tg_gamedata, "BagItems");
            GameDatas info = UnityEngine.JsonUtility.FromJson<GameDatas>(textAsset.text);
            m_BagItemDic = new Dictionary<string, string[]>();
            for (int i = 0; i < info.Infos.Length; i++)
            {
                m_BagItemDic.Add(info.Infos[i].Texts[0], info.Infos[i].Texts);
            }
        }

        /// <summary>
        /// Builds a new ItemInfo on each call and loads its sprites from the texture bundle. An
        /// empty index 3 leaves the large sprite unset.
        /// </summary>
        public static ItemInfo GetItemInfo(string ItemName)
        {
            string[] ItemData;
            if (m_BagItemDic.TryGetValue(ItemName, out ItemData))
            {
                ItemInfo itemInfo = new ItemInfo(ItemName, (ItemType)(int.Parse(ItemData[2])));
                itemInfo.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures, ItemData[1]);
                if (!string.IsNullOrEmpty(ItemData[3]))
                    itemInfo.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures, ItemData[3]);
                return itemInfo;
            }
            // Unknown names are logged and return null, so callers must check the result.
            Debug.LogError("没有道具:" + ItemName + "的信息");
            return null;

        }
        #endregion

        #region 设置存档
        /// <summary>
        /// A read or parse failure is logged and shown as a floating message. That, or a null
        /// result, leaves the settings empty, so each getter falls back to its default.
        /// </summary>
        public static void InitSettingData()
        {
            SerializationDictionary<string, string> SettingData = null;
            try
            {
                SettingData = UnityEngine.JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Game2Setting"));
            }
            catch (Exception e)
            {
                Debug.LogError("设置存档损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("设置存档损坏！", true);
            }
            if (SettingData == null)
            {
                m_SettingDic = new Dictionary<string, string>();
            }
            else
            {
                m_SettingDic = SettingData.ToDictionary();
            }
        }

        public static string GetSetttingData(string Key,string defaultValue="")
        {
            string value;
            if (m_SettingDic.TryGetValue(Key, out value))
            {
                return value;
            }
            return defaultValue;
        }
        /// <summary>
        /// Reports whether the key holds non-empty text, not its parsed value: a stored "False"
        /// gives true. Calls with a string default reach the other overload.
        /// </summary>
        public static bool GetSetttingData(string Key, bool defaultValue = false)
        {
            string value;
            if (m_SettingDic.TryGetValue(Key, out value))
            {
                return string.IsNullOrEmpty(value) ? false : true;
            }
            return defaultValue;

        }
        public static void SaveSetting(string Key, string Value)
        {
            if (m_SettingDic.ContainsKey(Key))
            {
                m_SettingDic[Key] = Value;
            }
            else
            {
                m_SettingDic.Add(Key, Value);
            }
            // Wraps the live dictionary. JsonUtility calls OnBeforeSerialize, which copies its
            // pairs into the keys and values lists that get written out.
            var data = new SerializationDictionary<string, string>(m_SettingDic);
            string SaveData = UnityEngine.JsonUtility.ToJson(data);
            FileManager.WriteFile("Game2Setting", SaveData);
        }

        #endregion

        #region 聊天信息
        /// <summary>
        /// The dictionary is replaced before loading, so calling this again drops earlier entries.
        /// A second text such as "a;b;c" becomes three paragraphs, and a repeated id throws.
        /// </summary>
        public static void InitChatsData()
        {
            m_ChatParagraphDic = new Dictionary<string, string[]>();
            var textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.tg_gamedata, "Chats");
            GameDatas info = UnityEngine.JsonUtility.FromJson<GameDatas>(textAsset.text);
            for (int i = 0; i < info.Infos.Length; i++)
            {
                string[] ChatInfos = info.Infos[i].Texts[1].Split(';');
                m_ChatParagraphDic.Add(info.Infos[i].Texts[0], ChatInfos);
            }
        }
        public static void InitChatsManData(Dictionary<string, int> Data)
        {
            m_ChatManDic = Data;
        }
        #endregion

        #region 背包存档
        /// <summary>
        /// Reads from m_BagFileName, so GetMissionDatas must have set it first. Failures are
        /// handled as in InitSettingData and leave an empty bag.
        /// </summary>
        public static void InitBagData()
        {
            SerializationList<string> BagData = null;
            try
            {
                BagData = UnityEngine.JsonUtility.FromJson<SerializationList<string>>(FileManager.ReadFile(m_BagFileName));
            }
            catch (Exception e)
            {
                Debug.LogError("道具存档信息损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("道具存档信息损坏！", true);
            }
            if (BagData == null)
            {
                m_BagData = new List<string>();
            }
            else
            {
                m_BagData = BagData.ToList();
            }
        }

        /// <summary>
        /// Appends without checking for the key, so receiving an item twice stores it twice. Then
        /// rewrites the bag file.
        /// </summary>
        public static void SaveGetBagData(string Key)
        {
            m_BagData.Add(Key);
            string SaveData = UnityEngine.JsonUtility.ToJson(new SerializationList<string>(m_BagData));
            FileManager.WriteFile(m_BagFileName, SaveData);
        }

        /// <summary>
        /// List.Remove drops only the first matching key and does nothing when the key is absent;
        /// the file is rewritten either way.
        /// </summary>
        public static void SaveUseBagData(string Key)
        {
            m_BagData.Remove(Key);
            string SaveData = UnityEngine.JsonUtility.ToJson(new SerializationList<string>(m_BagData));
            FileManager.WriteFile(m_BagFileName, SaveData);
        }

        #endregion

        #region 关卡存档
        /// <summary>
        /// Same recovery as InitSettingData: a missing or unreadable file leaves the mission store
        /// empty, so every flag reads false and every number reads its default.
        /// </summary>
        public static void InitMissionData()
        {
            SerializationDictionary<string, string> MissionData = null;
            try
            {
                MissionData = UnityEngine.JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(m_MissionFileName));
            }
            catch (Exception e)
            {
                Debug.LogError("关卡存档损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("关卡存档损坏！", true);
            }
            if (MissionData == null)
            {
                m_MissionDic = new Dictionary<string, string>();
            }
            else
            {
                m_MissionDic = MissionData.ToDictionary();
            }
        }

        /// <summary>
        /// A null key is logged, and then TryGetValue throws ArgumentNullException. Stored text
        /// that is not an integer, such as "1.5", makes int.Parse throw.
        /// </summary>
        public static int GetMissionData(string Key, int defaultValue = 0)
        {
            if (Key == null)
            {
                Debug.LogError("GetMissionData");
            }
            string value;
            if (m_MissionDic.TryGetValue(Key, out value))
            {
                return int.Parse(value);
            }
            return defaultValue;
        }

        /// <summary>
        /// A call needs a float default argument such as 0f to reach this overload; an int literal
        /// selects the int overload above.
        /// </summary>
        public static float GetMissionData(string Key, float defaultValue = 0.0f)
        {
            string value;
            if (m_MissionDic.TryGetValue(Key, out value))
            {
                return float.Parse(value);
            }
            return defaultValue;
        }

        /// <summary>
        /// Stores the text as given, so a later int or float read must be able to parse it. The
        /// whole mission file is rewritten.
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
            var data = new SerializationDictionary<string, string>(m_MissionDic);
            string SaveData = UnityEngine.JsonUtility.ToJson(data);
            FileManager.WriteFile(m_MissionFileName, SaveData);
        }

        /// <summary>
        /// A flag counts as set only when its value is exactly "1", whether written by
        /// SaveOperationData or by SaveMissionData. A missing key reads as false.
        /// </summary>
        public static bool GetOpreationData(string Key)
        {
            string value;
            if (m_MissionDic.TryGetValue(Key, out value))
            {
                return value == "1" ? true : false;
            }
            return false;
        }

        /// <summary>
        /// Writes "1" under the key and rewrites the mission file, just as SaveMissionData(Key,
        /// "1") would.
        /// </summary>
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
            var data = new SerializationDictionary<string, string>(m_MissionDic);
            string SaveData = UnityEngine.JsonUtility.ToJson(data);
            FileManager.WriteFile(m_MissionFileName, SaveData);
        }

        public static bool GetQuidData(string Key)
        {
            return GetOpreationData(Key);
        }

        public static void SaveQuidData(string Key)
        {
            Debug.Log("SaveQuidData");
            SaveOperationData(Key);
        } 
        #endregion

        #region 小贴士
        /// <summary>
        /// The saved copy in "Game2TipConsume" takes priority. Only when it cannot be read, or
        /// parses to null, is the bundled TipConsume table loaded and written out as that copy.
        /// From then on, unlock changes go into the copy and the bundled table is not read again.
        /// </summary>
        public static void InitTipData()
        {
            TipData tips = null;

            try
            {
                tips = UnityEngine.JsonUtility.FromJson<TipData>(FileManager.ReadFile("Game2TipConsume"));
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }

            if (tips == null)
            {
                var textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.tg_gamedata, "TipConsume");
                tips = UnityEngine.JsonUtility.FromJson<TipData>(textAsset.text);

                if (tips != null)
                {
                    string SaveData = UnityEngine.JsonUtility.ToJson(tips);
                    FileManager.WriteFile("Game2TipConsume", SaveData);
                }

            }
            tipData = tips;


        }

        public static void SaveTipData(TipData data)
        {
            if (data != null)
            {
                string SaveData = UnityEngine.JsonUtility.ToJson(data);
                FileManager.WriteFile("Game2TipConsume", SaveData);

                tipData = data;
            }
        }

        /// <summary>
        /// Finds the first entry whose picName matches, replaces it with info and saves the table.
        /// When no entry matches, nothing is written. Requires tipData to be loaded.
        /// </summary>
        public static void SaveTipData(TipsInfo info)
        {
            for (int i = 0; i < tipData.tipConsume.Length; i++)
            {
                if (tipData.tipConsume[i].picName.Equals(info.picName))
                {
                    tipData.tipConsume[i] = info;
                    string SaveData = UnityEngine.JsonUtility.ToJson(tipData);
                    FileManager.WriteFile("Game2TipConsume", SaveData);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the current mission's hints whose unlock is 1, in table order, or an empty array
        /// when there are none.
        /// </summary>
        public static TipsInfo[] getMissionTipUnlock()
        {
            int mission = (int)MissionManager.Instance.m_MissionNow.m_MissionName;

            TipsInfo[] info = getMissionTipData(mission);
            List<TipsInfo> list = new List<TipsInfo>();

            if (info != null)
            {

                for (int i = 0; i < info.Length; i++)
                {
                    if (info[i].unlock == 1)
                    {
                        list.Add(info[i]);
                    }


                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Returns the position of the first hint whose comma-separated conditions are not all set
        /// as operation flags. If every hint's conditions are met, it returns the last position.
        /// Example: with three hints where only the first is met, the result is 1; with all three
        /// met it is 2; with zero or one hint it is 0.
        /// </summary>
        public static int GetMissionFirstTipIndex(TipsInfo[] infos)
        {
            int index = 0;

            if (infos.Length > 1)
            {
                index = infos.Length - 1;
            }

            for (int i = 0; i < infos.Length; i++)
            {

                string condition = infos[i].condition;

                string[] conditions = condition.Split(',');

                bool t = true;

                for (int j = 0; j < conditions.Length; j++)
                {
                    if (!GetOpreationData(conditions[j]))
                    {
                        t = false;

                        break;
                    }
                }

                if (!t)
                {
                    index = i;
                    break;
                }

            }

            return index;
        }

        /// <summary>
        /// Returns the first hint of the current mission that is still locked and whose conditions
        /// are not all set, or null when no hint qualifies.
        /// </summary>
        public static TipsInfo getMissionNextTipData()
        {
            TipsInfo info = null;

            int mission = (int)MissionManager.Instance.m_MissionNow.m_MissionName;

            TipsInfo[] infos = getMissionTipData(mission);

            if (infos != null)
            {
                for (int i = 0; i < infos.Length; i++)
                {
                    string condition = infos[i].condition;//解锁条件数据
                    string[] conditions = condition.Split(',');
                    bool t = true;
                    for (int j = 0; j < conditions.Length; j++)
                    {
                        if (!GetOpreationData(conditions[j]))
                        {
                            t = false;
                            break;
                        }
                    }

                    if (infos[i].unlock == 0 && !t)
                    { //未解锁状态并且未达到前置条件 下个提示
                        info = infos[i];
                        break;
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Mission m owns IDs from (m + 1) * 1000 up to, but not including, (m + 2) * 1000; for m =
        /// 2 that is 3000 to 3999.
        /// </summary>
        public static TipsInfo[] getMissionTipData(int missionIndex)
        {
            List<TipsInfo> list = new List<TipsInfo>();
            for (int i = 0; i < tipData.tipConsume.Length; i++)
            {
                if (tipData.tipConsume[i].ID >= (missionIndex + 1) * 1000 && tipData.tipConsume[i].ID < (missionIndex + 2) * 1000)
                {
                    list.Add(tipData.tipConsume[i]);
                }
            }
            return list.ToArray();
        }
        #endregion
    }

    /// <summary>
    /// Lets JsonUtility write a list by wrapping it in an object with one serialized field. ToList
    /// returns the stored list itself, not a copy.
    /// </summary>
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

    /// <summary>
    /// Stores a dictionary as two parallel lists, because JsonUtility writes lists but not
    /// dictionaries. The callbacks convert between the two forms around each write and read.
    /// </summary>
    [Serializable]
    public class SerializationDictionary<TKey, TValue>: ISerializationCallbackReceiver
    {
        [SerializeField]
        public List<TKey> keys;

        [SerializeField]
        public List<TValue> values;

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
            // Dictionary Keys and Values enumerate in the same order, so position i in both lists
            // forms one pair.
            keys = new List<TKey>(target.Keys);
            values = new List<TValue>(target.Values);
        }

        public void OnAfterDeserialize()
        {
            // Uneven lists are cut to the shorter length: 3 keys and 2 values give 2 entries. A
            // repeated key makes Add throw.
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
        public TipsInfo[] tipConsume;
    }

    [Serializable]
    public class TipsMInfo
    {
        public TipsInfo[] info;
    }

    /// <summary>
    /// One hint: ID places it in a mission's block of 1000 IDs, condition lists comma-separated
    /// operation keys, and unlock 1 marks it as unlocked.
    /// </summary>
    [Serializable]
    public class TipsInfo
    {
        public int ID;

        public string picName;

        public int useGold;

        public string condition;

        public int unlock;
    }
}
