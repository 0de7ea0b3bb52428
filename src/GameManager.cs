/*
 * Bootstraps the game. Awake sets the singleton and application settings and starts an async load
 * of every asset bundle. A coroutine then polls until loading ends and calls Init, which builds
 * the UI root and adds the manager components in sequence. It then opens the start window, records
 * the install time and initializes the SDK. The remaining methods move between the start screen
 * and missions and advance chapters, saving progress through GameDataManager.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance
    {
        get { return instance; }
    }


    public WindowManager m_WindowManager { get; private set; }

    public MissionManager m_MissionManager { get; private set; }


    void Awake()
    {
        instance = this;
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
        Application.runInBackground = true;
        Application.targetFrameRate = 30;

        gameObject.AddComponent<AssetBundleManager>().Init();
        // Enum.GetValues requests every AssetBundleNames member, so Init waits for all of them.
        var ABarray = (AssetBundleNames[])System.Enum.GetValues(typeof(AssetBundleNames));
        for (int i = 0; i < ABarray.Length; i++)
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync(ABarray[i]);
        }
        StartCoroutine(WaitForLoadAllAssetBundles());
    }
    void Init()
    {
        Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot")).GetComponent<UIRoot>().Init();
        // GameDataManager must be initialized before LanguageManager, whose InitTexts reads the
        // saved Language and calls InitChatInfoData.
        gameObject.AddComponent<GameDataManager>().Init();
        gameObject.AddComponent<CoroutineManager>().Init();
        gameObject.AddComponent<HttpRequestManager>().Init();
        gameObject.AddComponent<LanguageManager>().Init();
        gameObject.AddComponent<SoundManager>().Init();
        gameObject.AddComponent<IAPManager>().Init();
        gameObject.AddComponent<AdManager>().Init();
       
        // WindowManager and MissionManager are both added before either Init runs, then
        // initialized window manager first.
        m_WindowManager = gameObject.AddComponent<WindowManager>();

        m_MissionManager = gameObject.AddComponent<MissionManager>();

        m_WindowManager.Init();

        m_MissionManager.Init();

        m_WindowManager.OpenWindow<Window_Start>(WindowName.Window_Start);

        if (GameDataManager.Instance.InstallTime == 0)
        {
            // Stores whole seconds elapsed since the Unix epoch, converted to local time. The zero
            // check makes this happen only once.
            GameDataManager.Instance.InstallTime = (long)(DateTime.Now - System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;
        }

        SDKManager.Instance.Init();
    }

    public void StartMission( MissionName name )
    {
        // Swaps the start window for the in-game bag and common windows before loading the
        // mission.
        m_WindowManager.CloseWindow( WindowName.Window_Start );


        m_WindowManager.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        m_WindowManager.OpenWindow<Window_Common>(WindowName.Window_Common);

        m_MissionManager.OpenMission(name, null);
    }

    public void BackToStart()
    {
        m_MissionManager.CloseMissionNow();
        m_WindowManager.CloseWindow(WindowName.Window_Bag);
        m_WindowManager.CloseWindow(WindowName.Window_Common);
        m_WindowManager.OpenWindow<Window_Start>(WindowName.Window_Start);
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideBlackScreen(true);
    }

    public bool GoTo(MissionName name, bool IsSave=true, GameObject PreScene = null)
    {
        if (IsSave)
        {
            GameDataManager.Instance.SaveMissionData(AppConst.LastSceneTag, (int)name);
        }
        MissionManager.Instance.OpenMission(name, PreScene);
        return true;
    }
    public void EnterChapter2()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mandown);
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem("M3Broom");
        // Setting ChapterIndex through the property also writes it to the mission save.
        GameDataManager.Instance.ChapterIndex = 2;
        Instance.GoTo(MissionName.Mission7);
        SDKManager.Instance.LevelUp(1);
    }
    public void EnterChapter3()
    {
        GameDataManager.Instance.ChapterIndex = 3;
        Instance.GoTo(MissionName.Mission5);
        SDKManager.Instance.LevelUp(2);
    }

   

    public void EnterChapter4()
    {
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowMissionName(false);
        GameDataManager.Instance.ChapterIndex = 4;
        Instance.GoTo(MissionName.Mission10);
        SDKManager.Instance.LevelUp(3);

    }
    public void EnterChapter5()
    {
        GameDataManager.Instance.ChapterIndex = 5;
        // Marks step 50, saves the script chapter, and resets the two table flags to 0.
        GameDataManager.Instance.StepNow = 50;
        GameDataManager.Instance.SaveMissionData("ScriptChapter", 5);
        GameDataManager.Instance.SaveMissionData("OpenM6LeftTable", 0);
        GameDataManager.Instance.SaveMissionData("OpenM6RightTable", 0);

        MissionBase activeMission = MissionManager.Instance.m_MissionNow;
        // Only a current Mission10 or Mission5 rebuilds its operations so that it picks up the
        // values just saved.
        if (activeMission.m_MissionName == MissionName.Mission10 || activeMission.m_MissionName == MissionName.Mission5)
        {
            activeMission.InitOperation();
        }

        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).m_ChangeMail.enabled = true;
        // Starts an endless punch-rotation wobble on the mail icon.
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).m_ChangeMail.rectTransform.DOPunchRotation(new Vector3(0, 0, 10), 1, 7, 1).SetLoops(-1, LoopType.Yoyo);

        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowChange2();
        SDKManager.Instance.LevelUp(4);
    }

    private static GameManager instance;
    public void GameTimeScale(float time)
    {
        // Audio pitch follows the time scale, so 0.5 slows both the game and its sound to half
        // speed.
        Time.timeScale = time;
        SoundManager.Instance.m_ASBGM.pitch = SoundManager.Instance.m_ASEffect.pitch = SoundManager.Instance.m_RainBGM.pitch = time;
    }

    IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAseetBundle)
        {
            // Yielding 0 waits one frame between checks.
            yield return 0;
        }
        Init();
    }


    void Update()
    {
        // On Android, Unity reports the back button as Escape, so this also catches the back
        // button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SDKManager.Instance.SDKExit();
        }
    }

    void OnApplicationQuit()
    {
        // Sets the account record's dataType to 5 before submitting it.
        SDKManager.Instance.m_ASCAcount.dataType = 5;
        SDKManager.Instance.SubmitGameData();
    }
}
