/*
 * Sets up the game at startup and moves play between the start screen and the missions. On Awake
 * it registers itself as the shared instance. It then builds the UI root from an asset bundle and
 * adds the data, coroutine, HTTP, language, sound, window and mission components to its own
 * GameObject, initialising each one. After that, calls go through the window and mission managers:
 * StartGame resumes the stored last mission, GoTo stores a target and opens it, and the chapter
 * methods set the chapter index before jumping. GameTimeScale keeps audio pitch in step with
 * Unity's time scale.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace belnolor
{
    /// <summary>
    /// 游戏管理器
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// 游戏管理器实例
        /// </summary>
        public static GameManager Instance
        {
            get;
            private set;
        }
        /// <summary>
        /// 窗口管理器
        /// </summary>
        public WindowManager m_WindowManager
        {
            get;
            private set;
        }
        /// <summary>
        /// 任务管理器
        /// </summary>
        public MissionManager m_MissionManager
        {
            get;
            private set;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            // Instance is assigned before Init runs, so it is already set during every setup step
            // below.
            Instance = this;
            Init();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            GameObject UIRootPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.belnolor_prefabs, "UIRoot");
            GameObject root = Instantiate(UIRootPrefab, transform);
            root.GetComponent<UIRoot>().Init();
            gameObject.AddComponent<GameDataManager>().Init();
            gameObject.AddComponent<CoroutineManager>().Init();
            gameObject.AddComponent<HttpRequestManager>().Init();
            gameObject.AddComponent<LanguageManager>().Init();
            gameObject.AddComponent<SoundManager>().Init();
            // Both managers are added before either Init call, so each component already exists on
            // this GameObject when the other initialises.
            m_WindowManager = gameObject.AddComponent<WindowManager>();
            m_MissionManager = gameObject.AddComponent<MissionManager>();
            m_WindowManager.Init();
            m_MissionManager.Init();
            // An InstallTime of zero counts as unset, so it is written only once. The value is
            // local now minus the Unix epoch converted to local time, in whole seconds; for
            // example, one day after the epoch gives 86400.
            if (GameDataManager.Instance.InstallTime == 0)
            {
                GameDataManager.Instance.InstallTime = (long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;
            }
        }
        /// <summary>
        /// 显示开始界面
        /// </summary>
        public void ShowStartWindow()
        {
            m_WindowManager.OpenWindow<Window_Start>(WindowName.Window_Start);
        }
        /// <summary>
        /// 开始游戏
        /// </summary>
        public void StartGame()
        {
            // Reads the mission number stored under AppConst.LastSceneTag, the same key GoTo
            // writes, and casts it to MissionName.
            Instance.StartMission((MissionName)GameDataManager.Instance.GetMissionData(AppConst.LastSceneTag, 2));
        }
        /// <summary>
        /// 开始任务
        /// </summary>
        /// <param name="name">任务名</param>
        public void StartMission(MissionName name)
        {
            // The start window closes before the bag and common windows open, and the mission
            // opens with no previous scene.
            m_WindowManager.CloseWindow(WindowName.Window_Start);
            m_WindowManager.OpenWindow<Window_Bag>(WindowName.Window_Bag);
            m_WindowManager.OpenWindow<Window_Common>(WindowName.Window_Common);
            m_MissionManager.OpenMission(name, null);
        }
        /// <summary>
        /// 回到开始界面
        /// </summary>
        public void BackToStart()
        {
            // Undoes StartMission in reverse: the mission closes immediately, the in-game windows
            // close and the start window reopens.
            m_MissionManager.CloseMissionNow();
            m_WindowManager.CloseWindow(WindowName.Window_Bag);
            m_WindowManager.CloseWindow(WindowName.Window_Common);
            m_WindowManager.OpenWindow<Window_Start>(WindowName.Window_Start);
            // The common window is looked up by name once more so its black screen can be hidden
            // with true.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideBlackScreen(true);
        }
        /// <summary>
        /// 跳转任务
        /// </summary>
        /// <param name="name">目标任务</param>
        /// <param name="IsSave">是否要保存跳转地点</param>
        /// <param name="PreScene">前任务</param>
        public bool GoTo(MissionName name, bool IsSave = true, GameObject PreScene = null)
        {
            // With IsSave true, the target becomes the resume point that StartGame reads. With
            // false, the jump leaves the resume point unchanged. The method returns true in every
            // case.
            if (IsSave)
            {
                GameDataManager.Instance.SaveMissionData(AppConst.LastSceneTag, (int)name);
            }
            MissionManager.Instance.OpenMission(name,PreScene);
            return true;
        }
        /// <summary>
        /// 跳转第二章节
        /// </summary>
        public void EnterChapter2()
        {
            // Chapter 2 plays a sound, removes "M3Broom" from the bag, sets chapter index 2 and
            // jumps to Mission7, saving it as the resume point.
            SoundManager.Instance.PlayEffect(SoundName.effect_mandown);
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem("M3Broom");
            GameDataManager.Instance.ChapterIndex = 2;
            Instance.GoTo(MissionName.Mission7);
        }
        /// <summary>
        /// 跳转第三章节
        /// </summary>
        public void EnterChapter3()
        {
            GameDataManager.Instance.ChapterIndex = 3;
            Instance.GoTo(MissionName.Mission5);
        }
        /// <summary>
        /// 跳转第四章节
        /// </summary>
        public void EnterChapter4()
        {
            // The mission name display is turned off before the jump to Mission10.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowMissionName(false);
            GameDataManager.Instance.ChapterIndex = 4;
            Instance.GoTo(MissionName.Mission10);
        }
        /// <summary>
        /// 跳转第五章节
        /// </summary>
        public void EnterChapter5()
        {
            // Unlike the other chapters, chapter 5 does not call GoTo. It stays in the current
            // mission, sets the step to 50, and stores the chapter and two table flags.
            GameDataManager.Instance.ChapterIndex = 5;
            GameDataManager.Instance.StepNow = 50;
            GameDataManager.Instance.SaveMissionData("ScriptChapter",5);
            GameDataManager.Instance.SaveMissionData("OpenM6LeftTable",0);
            GameDataManager.Instance.SaveMissionData("OpenM6RightTable",0);
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            // InitOperation is rerun only when the current mission is Mission10 or Mission5.
            if(mission.m_MissionName == MissionName.Mission10|| mission.m_MissionName == MissionName.Mission5)
            {
                mission.InitOperation();
            }
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).m_ChangeMail.enabled = true;
            // The mail image shakes on z by 10 degrees for 1 second with 7 vibrations, looping
            // forever in yoyo mode.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).m_ChangeMail.rectTransform.DOPunchRotation(new Vector3(0, 0, 10), 1, 7).SetLoops(-1, LoopType.Yoyo);
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowChange2();
        }
        /// <summary>
        /// 设置时间速率
        /// </summary>
        /// <param name="time">速率</param>
        public void GameTimeScale(float time)
        {
            // A scale of 0.5 halves game time and sets all three audio sources to pitch 0.5, so
            // music and effects slow down together with the game.
            Time.timeScale = time;
            SoundManager.Instance.m_ASBGM.pitch = time;
            SoundManager.Instance.m_ASEffect.pitch = time;
            SoundManager.Instance.m_RainBGM.pitch = time;
        }
    }
}
