/*
 * Holds the game's static tables and save data behind a singleton that Init sets. Init loads the
 * item table from an asset bundle, then loads the setting, mission, bag, chat and purchase data in
 * turn. Each save loader reads a JSON file through FileManager; if parsing throws or yields null,
 * it logs the error and falls back to empty data. Every setter and Save method rewrites its whole
 * file at once, so each change is saved immediately. Mission data also stores the chapter index
 * and the step flags as ints.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace belnolor
{
public class GameDataManager : MonoBehaviour
{
    /// <summary>
    /// Null until Init runs.
    /// </summary>
    public static GameDataManager Instance { get; private set; }

    /// <summary>
    /// Maps an item name (column 0) to its whole row. GetItemInfo reads columns 1 to 3 as the
    /// sprite name, the numeric type and an optional big sprite name.
    /// </summary>
    public Dictionary<string, string[]> m_BagItemDic { get; private set; }

    public Dictionary<string, bool> m_PurchaseDic { get; private set; }

    /// <summary>
    /// One int dictionary holds level progress, "ChapterIndex" and the "Step{n}" and operation
    /// flags, where 1 means done.
    /// </summary>
    public Dictionary<string, int> m_MissionDic { get; private set; }

    /// <summary>
    /// Maps a chat id to its second column split on ';'.
    /// </summary>
    public Dictionary<string, string[]> m_ChatParagraphDic { get; private set; }

    public Dictionary<string, string[]> m_ChatInfoDic { get; private set; }

    /// <summary>
    /// Item keys currently in the bag. Adding does not check for duplicates, and removing drops
    /// only the first match.
    /// </summary>
    public List<string> m_BagData { get; private set; }

    /// <summary>
    /// Slot 0 is never read or loaded. Slots 1 to 113 mirror the saved "Step1" to "Step113" flags.
    /// </summary>
    bool[] m_Steps=new bool[114];

    public int StepNow {
        get {
            // Returns the lowest unset step from 1 up. For example, if steps 1 and 2 are set and 3
            // is not, it returns 3; if every slot is set, it returns the array length, 114.
            int index = 1;
            for (; index < m_Steps.Length; index++)
            {
                if (!m_Steps[index])
                {
                    return index;
                }
            }
            return index;
        }
        set
        {
            // Marks only the given step, so setting 50 while step 3 is unset leaves StepNow at 3.
            // The value must lie within 0 to 113, or the array index throws.
            m_Steps[value] = true;
            SaveOperationData("Step" + value);
        }
    }
    public int ChapterIndex{
        get
        {
            return m_ChapterIndex;
        }
        set
        {
            // The value is persisted under "ChapterIndex", which InitMissionData reloads with a
            // default of 1.
            m_ChapterIndex = value;
            SaveMissionData("ChapterIndex", m_ChapterIndex);

        }
    }
    //存档
    int m_ChapterIndex;

    internal bool m_IsEndTime = false;

    internal int m_EndIndex;
    /// <summary>
    /// Backing record for the properties below. Each setter changes one field and calls
    /// SaveSetting, which rewrites the whole settings file.
    /// </summary>
    SetttingData m_SettingData;


    public bool IsOpenSound { 
        get { return m_SettingData.Sound; } 
        set { m_SettingData.Sound=value;
            SaveSetting();
        }
            
    }
    public int Language
    {
        get { return m_SettingData.Language; }
        set
        {
            m_SettingData.Language = value;
            SaveSetting();
        }
    }
    public int GoldCount
    {
        // Gold is the hub's shared gold.
        get { return Game.DataManager.Gold; }
        set
        {
            Game.DataManager.Gold = value;
            // The gold display is refreshed only when the common window exists.
            Window_Common commWindow = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if (commWindow != null)
            {
                commWindow.RefreshGold();
            }
        }
    }
    public long InstallTime
    {
        // GameManager.Init fills this in when it reads 0.
        get { return m_SettingData.InstallTime; }
        set
        {
            m_SettingData.InstallTime = value;
            SaveSetting();
        }
    }

    public bool BuyFirsetProduct
    {
        get { return m_SettingData.BuyFirsetProduct; }
        set
        {
            m_SettingData.BuyFirsetProduct = value;
            SaveSetting();
        }
    }

    public bool BuyDisProduct
    {
        get { return m_SettingData.BuyDisProduct; }
        set
        {
            m_SettingData.BuyDisProduct = value;
            SaveSetting();
        }
    }

    public bool DisProductOutOfData
    {
        get { return m_SettingData.DisProductOutOfData; }
        set
        {
            m_SettingData.DisProductOutOfData = value;
            SaveSetting();
        }
    }

    public string UserID
    {
        get { return m_SettingData.UserID; }
        set
        {
            m_SettingData.UserID = value;
            SaveSetting();
        }
    }

    public bool CloseChange
    {
        get { return m_SettingData.CloseChange; }
        set
        {
            m_SettingData.CloseChange = value;
            SaveSetting();
        }
    }

    public bool IsApprise
    {
        get { return m_SettingData.IsApprise; }
        set
        {
            m_SettingData.IsApprise = value;
            SaveSetting();
        }
    }

    public bool IsFirstIn
    {
        get { return m_SettingData.IsFirstIn; }
        set
        {
            m_SettingData.IsFirstIn = value;
            SaveSetting();
        }
    }

    internal string m_MissionFileName;
    internal string m_BagFileName;



    public void Init()
    {
        // Instance must be set before InitMissionData, which reads step flags through Instance.
        Instance = this;

        m_MissionFileName = AppConst.MissionFile;
        m_BagFileName = AppConst.BagFile;

        //初始化物品DIC
        TextAsset bagItemsText = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.belnolor_gamedata, "BagItems");
        LanguageInfos bagItems = JsonUtility.FromJson<LanguageInfos>(bagItemsText.text);
        m_BagItemDic = new Dictionary<string, string[]>();

        for (int i = 0; i < bagItems.Infos.Length; i++)
        {
            // Column 0 is the key, so a repeated item name makes Dictionary.Add throw and stops
            // Init.
            m_BagItemDic.Add(bagItems.Infos[i].Texts[0], bagItems.Infos[i].Texts);
        }

        InitSettingData();
        InitMissionData();
        InitBagData();
        InitChatsData();
        InitPurchaseData();
    }


    /// <summary>
    /// Spends no gold itself: with enough gold, it opens a confirm dialog that carries the callback
    /// and returns true. Otherwise it shows the not-enough dialog and returns false.
    /// </summary>
    public bool ChargeGoldUse(int Num, Action YesCallBack)
    {
        if (GoldCount >= Num)
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUseGoldConfirm(Num, YesCallBack);
            return true;
        }
        else
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough(null);
            return false;
        }
    }
    /// <summary>
    /// Same check as ChargeGoldUse, but with enough gold it opens the skip confirmation instead.
    /// </summary>
    public bool ChargeGoldSkip(int Num, Action YesCallBack)
    {
        if (GoldCount >= Num)
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipConfirm(Num, YesCallBack);
            return true;
        }
        else
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough(null);
            return false;
        }
    }
    public bool GetItemInfo(string ItemName, out ItemInfo ItemInfo)
    {
        // Builds a fresh ItemInfo on every call and loads its sprites. Column 2 must parse as an
        // int for the ItemType cast, or int.Parse throws. For an unknown name, ItemInfo stays null
        // and the method returns false.
        ItemInfo = null;
        string[] info;
        if (m_BagItemDic.TryGetValue(ItemName, out info))
        {
            ItemInfo = new ItemInfo(ItemName, (ItemType)int.Parse(info[2]));
            ItemInfo.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.belnolor_textures, info[1]);
            if (!string.IsNullOrEmpty(info[3]))
            {
                ItemInfo.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.belnolor_textures, info[3]);
            }
            return true;
        }
        Debug.LogError("没有道具:" + ItemName + "的信息");

        return false;
    }






    public void InitBagData()
    {
        SerializationList<string> FileData = null;
        try
        {
            // A read or parse exception is logged, and the bag falls back to an empty list below.
            FileData = JsonUtility.FromJson<SerializationList<string>>(FileManager.ReadFile(m_BagFileName));
        }
        catch (Exception e)
        {
            Debug.LogError("道具存档信息损坏！" + e.ToString());
        }

        if (FileData == null)
        {
            m_BagData = new List<string>();
        }
        else
        {
            // ToList hands back the deserialized list itself, so later Add and Remove calls work
            // on that instance.
            m_BagData = FileData.ToList();
        }
    }

    public void SaveGetBagData(string Key)
    {
        // The whole list is reserialized and written after each single add.
        m_BagData.Add(Key);
        string json = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
        FileManager.WriteFile(m_BagFileName, json);
    }

    public void SaveUseBagData(string Key)
    {
        // A key not in the bag changes nothing, but the file is still rewritten.
        m_BagData.Remove(Key);
        string json = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
        FileManager.WriteFile(m_BagFileName, json);
    }

    public void ClearBag()
    {
        m_BagData.Clear();
        // The save file is deleted rather than written as an empty list.
        FileManager.DeleteFile( m_BagFileName);
        // The bag window is cleared only if it has been created.
        Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (window != null)
        {
            window.Clear();
        }
    }

    public void InitMissionData()
    {
        SerializationDictionary<string, int> FileData = null;
        try
        {
            FileData = JsonUtility.FromJson<SerializationDictionary<string, int>>(FileManager.ReadFile(m_MissionFileName));
        }
        catch (Exception e)
        {
            Debug.LogError("关卡存档损坏！" + e.ToString());
        }

        if (FileData == null)
        {
            m_MissionDic = new Dictionary<string, int>();
        }
        else
        {
            // Missing or unreadable saves start with an empty dictionary, so every lookup falls
            // back to its default.
            m_MissionDic = FileData.ToDictionary();
        }
        m_ChapterIndex = GetMissionData("ChapterIndex",1);
        // Rebuilds the step flags from "Step1" through "Step113" after the dictionary is loaded.
        for (int i = 1; i < m_Steps.Length; i++)
        {
            m_Steps[i] = Instance.GetOpreationData("Step" + i);
        }
    }
    /// <summary>
    /// 拿现在的关卡进度
    /// </summary>
    public int GetMissionData( string Key, int defaultValue = 0)
    {
        int data;
        // Example: before any chapter is saved, GetMissionData("ChapterIndex", 1) returns 1.
        if (m_MissionDic.TryGetValue(Key, out data))
        {
            return data;
        }
        else
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// 事件点击判定
    /// </summary>
    /// <param name="Key">Key.</param>
    public bool GetOpreationData( string Key )
    {
        int data;
        if (m_MissionDic.TryGetValue(Key, out data))
        {
            // Only a stored 1 counts as done; 0 and any other number read as false.
            return data == 1 ? true : false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 存事件点击
    /// </summary>
    /// <param name="Key">Key.</param>
    public void SaveOperationData( string Key )
    {
        if (m_MissionDic.ContainsKey(Key))
        {
            m_MissionDic[Key] = 1;
        }
        else
        {
            m_MissionDic.Add(Key, 1);
        }
        // The wrapper's OnBeforeSerialize copies the dictionary into parallel key and value lists
        // for JsonUtility.
        string json = JsonUtility.ToJson(new SerializationDictionary<string, int>(m_MissionDic));
        FileManager.WriteFile(m_MissionFileName, json);
    }
    /// <summary>
    /// 存每关进度
    /// </summary>
    /// <param name="Key">Key.</param>
    /// <param name="value">Value.</param>
    public void SaveMissionData( string Key, int value)
    {
        if (m_MissionDic.ContainsKey(Key))
        {
            m_MissionDic[Key] = value;
        }
        else
        {
            m_MissionDic.Add(Key, value);
        }
        string json = JsonUtility.ToJson(new SerializationDictionary<string, int>(m_MissionDic));
        FileManager.WriteFile(m_MissionFileName, json);
    }
    //初始化设置存档
    public void InitSettingData()
    {
        try
        {
            m_SettingData = JsonUtility.FromJson<SetttingData>(FileManager.ReadFile(AppConst.SettingFile));
        }
        catch (Exception e)
        {

            Debug.LogError("设置存档损坏" + e.ToString());
        }


        if (m_SettingData == null)
        {
            m_SettingData = new SetttingData();
        }
    }

    public void SaveSetting()
    {

        string json = JsonUtility.ToJson(m_SettingData);
        FileManager.WriteFile(AppConst.SettingFile, json);
    }

    public void InitPurchaseData()
    {
        SerializationDictionary<string, bool> FileData = null;
        try
        {
            FileData = JsonUtility.FromJson<SerializationDictionary<string, bool>>(FileManager.ReadFile(AppConst.PurchaseFile));
        }
        catch (Exception e)
        {
            Debug.LogError("购买损坏！" + e.ToString());
        }

        if (FileData == null)
        {
            m_PurchaseDic = new Dictionary<string, bool>();
        }
        else
        {
            m_PurchaseDic = FileData.ToDictionary();
        }
    }

    /// <summary>
    /// Missing keys read as false, because TryGetValue leaves data at default(bool).
    /// </summary>
    public bool GetPurchaseInfo(string Key)
    {
        bool data = false;
        if (m_PurchaseDic.TryGetValue(Key, out data))
        {
            return data;
        }
        return data;
    }

    public void SavePurchaseInfo(string Key)
    {
        // The indexer assigns, so marking the same key twice does not throw; only true is ever
        // stored.
        m_PurchaseDic[Key] = true;
        string json = JsonUtility.ToJson(new SerializationDictionary<string, bool>(m_PurchaseDic));
        FileManager.WriteFile(AppConst.PurchaseFile, json);
    }

    public void InitChatsData()
    {
        m_ChatParagraphDic = new Dictionary<string, string[]>();
        TextAsset chatsText = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.belnolor_gamedata, "Chats");
        LanguageInfos chats = JsonUtility.FromJson<LanguageInfos>(chatsText.text);
        for (int i = 0; i < chats.Infos.Length; i++)
        {
            // For example, a second column "a;b;c" becomes three entries. A repeated chat id in
            // column 0 makes Add throw.
            var temp = chats.Infos[i].Texts[1].Split(';');
            m_ChatParagraphDic.Add(chats.Infos[i].Texts[0], temp);
        }
    }
    public void InitChatInfoData(Dictionary<string, string[]> ChatInfoDic)
    {
        // Keeps the caller's dictionary reference rather than a copy.
        m_ChatInfoDic = ChatInfoDic;
    }
    
}

/// <summary>
/// Fields saved as JSON by SaveSetting. The initializers are the values a fresh install starts
/// with, such as sound on and language 1.
/// </summary>
[System.Serializable]
public class SetttingData
{
    public long InstallTime;
    public bool BuyDisProduct;//是否购买全部内购
    public bool BuyFirsetProduct;
    public bool DisProductOutOfData;//限时限购是否过期
    public bool CloseChange;
    public bool Sound = true;
    public int Language = 1;
    public int GoldCount = 5;
    public string UserID = string.Empty;
    public bool IsApprise;
    public bool IsFirstIn;
}
}

/// <summary>
/// Wraps a list so JsonUtility can write it as a top-level object.
/// </summary>
[Serializable]
public class SerializationList<T>
{
    [SerializeField] private List<T> target;
    public SerializationList(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList() { return target; }
}

/// <summary>
/// JsonUtility cannot serialize Dictionary, so these callbacks move entries to and from parallel
/// keys and values lists.
/// </summary>
[Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    public List<TKey> keys;
    [SerializeField]
    public List<TValue> values;

    Dictionary<TKey, TValue> target;
    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    public Dictionary<TKey, TValue> ToDictionary() { return target; }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Pairs entries by position up to the shorter list; for example, 3 keys and 2 values give
        // 2 entries. A repeated key makes Add throw.
        var count = Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}
