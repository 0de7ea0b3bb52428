/*
 * Hub for platform SDK and TalkingData calls. The Instance getter builds an SDKManagerAndroid
 * subclass plus a GameObject holding SDKCallBack. Most virtual members here have empty or constant
 * bodies. Init starts analytics and either creates an account with a random ID or rebuilds account
 * data from GameDataManager, then submits it. LevelUp reports the finished and next level to
 * analytics and submits the account again.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SDKManager
{
    public ASCLoginResult m_UserInfo;
    public TDGAAccount m_TDGAAcount;
    public ASCExtraGameData m_ASCAcount;
    public AdParams m_AdData;
    /// <summary>
    /// Indexed by product. m_Nums[index] is the gold that SDKCallBack adds, e.g. product 2 gives 12
    /// gold; index 0 grants nothing.
    /// </summary>
    internal int[] m_Prices = new int[] { 0, 1, 4, 8, 24, 9 };
    internal int[] m_Nums = new int[] { 0, 5, 12, 24, 72, 45 };
    private static SDKManager instance;
    public static SDKManager Instance
    {
        get
        {
            // Lazy creation on first access. It makes a GameObject, so the first access must come
            // from Unity's main thread.
            if (instance == null)
            {
                instance = new SDKManagerAndroid();
                instance.m_CallBackGo = new GameObject("(ascsdk_callback)");
                instance.m_CallBackGo.AddComponent<SDKCallBack>();
            }
            return instance;
        }
    }

    public GameObject m_CallBackGo
    {
        get;
        private set;
    }

    public virtual void Init()
    {
        // The ad check runs before analytics start.
        IsAdControlJugde();
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "全平台");
        // An empty UserID marks a first run. CreateAccount stores the new ID, so later runs take
        // the else branch.
        if (string.IsNullOrEmpty(GameDataManager.Instance.UserID))
        {
            CreateAccount();  //创建账户
        }
        else
        {
            // The TalkingData account is keyed on the device ID, not on UserID.
            m_TDGAAcount = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            m_ASCAcount = new ASCExtraGameData();
            m_ASCAcount.roleID = GameDataManager.Instance.UserID;
            m_ASCAcount.roleName = "角色" + m_ASCAcount.roleID;
            m_ASCAcount.roleLevel = GameDataManager.Instance.ChapterIndex.ToString();
            m_ASCAcount.serverID = 1;
            m_ASCAcount.serverName = "全平台";
            m_ASCAcount.moneyNum = GameDataManager.Instance.GoldCount;
            m_ASCAcount.roleCreateTime = GameDataManager.Instance.InstallTime.ToString();
            m_ASCAcount.roleLevelUpTime = "0";
            // The data types used are 2 on account creation, 3 on this returning start and 4 on
            // level up.
            m_ASCAcount.dataType = 3;
            SubmitGameData();//提交当前玩家信息
        }
    }
    public virtual void Login()
    {

    }
    public virtual bool Logout()
    {
        return false;
    }
    public virtual bool ShowAccountCenter()
    {
        return false;
    }
    public virtual void SubmitGameData()
    {
    }
    public virtual bool SDKExit()
    {
        return false;
    }
    public virtual void Pay(ASCPayParams data)
    {
    }
    public virtual bool IsSupportExit()
    {
        return false;
    }
    public virtual bool IsSupportAccountCenter()
    {
        return false;
    }
    public virtual bool IsSupportLogout()
    {
        return false;
    }
    public virtual void Evaluation()
    {
    }
    public virtual void NativeLog(string info)
    {

    }

    public virtual void StartLevel(int levelIndex)
    {

    }
    public virtual void FinishLevel(int levelIndex)
    {

    }
    public virtual void FailLevel(int levelIndex)
    {

    }
    public virtual void UserBoosterInfo(string boosterIndex)
    {
    }

    public virtual void Share(ShareParams shareParams)
    {

    }

    public virtual void InitBanner()
    {

    }

    public virtual void Initinters()
    {

    }

    public virtual void InitSplash()
    {

    }

    public virtual void InitVideo()
    {

    }

    public virtual void LoadInters()
    {

    }

    public virtual void LoadSplash()
    {

    }

    public virtual void LoadVideo()
    {

    }

    public virtual void ShowBanner()
    {

    }

    public virtual void ShowInters()
    {

    }

    public virtual void ShowSplash()
    {

    }

    public virtual void ShowVideo()
    {

    }
    public virtual bool GetIntersFlag()
    {
        return false;
    }

    public virtual bool GetSplashFlag()
    {
        return false;
    }

    public virtual bool GetVideoFlag()
    {
        return false;
    }

    public virtual void IsAdControlJugde()
    {

    }

    public void CreateAccount()
    {
        //游戏第一次进入 随机ID
        m_ASCAcount = new ASCExtraGameData();
        m_ASCAcount.dataType = 2;
        m_ASCAcount.roleID = RandomID();
        m_ASCAcount.roleName = "角色" + m_ASCAcount.roleID;
        m_ASCAcount.roleLevel = "1";
        m_ASCAcount.serverID = 1;
        m_ASCAcount.serverName = "全平台";
        m_ASCAcount.moneyNum = GameDataManager.Instance.GoldCount;
        // Whole seconds since the Unix epoch in UTC, truncated by the cast.
        m_ASCAcount.roleCreateTime = ((Int64)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds).ToString();
        m_ASCAcount.roleLevelUpTime = "0";

        // SubmitGameData is called before UserID is saved. m_TDGAAcount is set only afterwards, so
        // overrides of StartLevel that run after it can use it.
        SubmitGameData();
        GameDataManager.Instance.UserID = m_ASCAcount.roleID;
        m_TDGAAcount = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        m_TDGAAcount.SetLevel(1);
        StartLevel(1);

        TDGAMission.OnBegin("2");
    }

    //关卡等级提升时
    public void LevelUp(int LevelNow)
    {
        //关卡计费
        FinishLevel(LevelNow);
        //任务统计
        TDGAMission.OnCompleted(LevelNow.ToString());
        //账户等级设置
        m_TDGAAcount.SetLevel(LevelNow);
        // LevelNow is incremented in place, so later lines use the next level. LevelUp(3) finishes
        // 3, then begins mission "4", StartLevel(4) and roleLevel "4".
        TDGAMission.OnBegin((LevelNow += 1).ToString());
        //等级提升时间
        StartLevel(LevelNow);
        //SDK玩家账户信息
        m_ASCAcount.roleLevel = LevelNow.ToString();
        m_ASCAcount.dataType = 4;
        m_ASCAcount.moneyNum = GameDataManager.Instance.GoldCount;
        m_ASCAcount.roleLevelUpTime = ((Int64)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds).ToString();
        SubmitGameData();
    }

    private string RandomID()
    {
        // Local time with fractional seconds is appended, so two calls on one device produce
        // different input.
        string info = SystemInfo.deviceUniqueIdentifier + (System.DateTime.Now - new System.DateTime(1970, 1, 1)).TotalSeconds;
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] bytes = encoding.GetBytes(info);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // MD5 yields 16 bytes whatever the input length.
        byte[] hash = md5.ComputeHash(bytes);
        string character = string.Empty;
        for (int i = 0; i < hash.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, e.g. 10 gives "a", which is padded to
            // "0a".
            character += Convert.ToString(hash[i], 16).PadLeft(2, '0');
        }
        // 16 bytes always make 32 characters, so this padding leaves the string unchanged.
        return character.PadLeft(32, '0');
    }
}
