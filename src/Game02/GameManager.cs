/*
 * Boots this part of the game and moves the player between the start screen and missions. Awake
 * stores the singleton and runs Init, which builds the UI root from an asset bundle and then
 * initialises data, windows, missions, sound and language in that order. StartMission and GoTo
 * load mission data, reset the bag window and open a mission through MissionManager, with
 * GameDataManager.LastMission recording which mission's data is loaded. BackToStart and
 * BackToFirst close the mission and its windows; BackToFirst also destroys this object and hands
 * control to Game.GameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game02
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// 游戏单例对象
        /// </summary>
        public static GameManager Instance { get; private set; }


        private void Awake()
        {
            // Instance is assigned before Init, so it is already set while Init runs.
            Instance = this;
            Init();
        }


        public void Init()
        {


            //初始化UIREO
            GameObject UIRootPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.tg_prefabs, "UIRoot");
            // The UI root copy is parented under this object, so destroying this object, as
            // BackToFirst does, destroys the UI root with it.
            Instantiate(UIRootPrefab, transform).GetComponent<UIRoot>().Init();
            GameDataManager.Init();
            // Writes the same "Mission"+index = "1" setting that GoTo writes, here for mission 0,
            // on every Init.
            GameDataManager.SaveSetting("Mission0", "1");
            WindowManager.Instance.Init();
            MissionManager.Instance.Init();
            SoundManager.Instance.Init();
            LanguageManager.Instance.Init();



        }

        /// <summary>
        /// 开始游戏，开始显示游戏UI界面
        /// </summary>
        public void StartGame()
        {


            // With anchors stretched from (0,0) to (1,1), sizeDelta becomes an amount added to the
            // parent's size rather than an absolute size.
            UIRoot.Instance.RegionResolution.anchorMax = new Vector2(1, 1);
            UIRoot.Instance.RegionResolution.anchorMin = new Vector2(0, 0);
            UIRoot.Instance.RegionResolution.sizeDelta = Game.DataManager.rSize;

            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);


        }
        /// <summary>
        /// 开始游戏玩法
        /// </summary>
        public void StartMission(int MissionIndex)
        {
            // A null bag window leaves no bag to reset, so only the mission data is loaded and
            // recorded.
            Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (Bag == null)
            {
                GameDataManager.GetMissionDatas(MissionIndex);
                GameDataManager.LastMission = MissionIndex;
            }

            else
            {
                // Re-entering the loaded mission keeps its data and bag contents: with LastMission
                // 2, StartMission(2) reloads nothing, while StartMission(3) reloads and clears the
                // bag.
                if (MissionIndex != GameDataManager.LastMission)
                {
                    GameDataManager.GetMissionDatas(MissionIndex);
                    Bag.Clear();
                    Bag.ResetBagInfo();
                    GameDataManager.LastMission = MissionIndex;
                }
            }

            WindowManager.Instance.CloseWindow(WindowName.Window_Start);
            WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
            WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);

            // The index is cast to MissionName, so mission indices follow that enum's value order.
            MissionManager.Instance.OpenMission((MissionName)MissionIndex);

        }

        /// <summary>
        /// 跳转
        /// </summary>
        public void GoTo(int MissionIndex, bool IsSave = true)
        {
            string[] Names = Enum.GetNames(typeof(MissionName));

            // Names.Length counts MissionName members; with five names, index 5 only logs and
            // returns, changing nothing.
            if (MissionIndex >= Names.Length)
            {
                Debug.Log("-----------已经是最后一关了");
                return;
            }
            // With IsSave false, LastMission keeps its previous value even though the new
            // mission's data is loaded below.
            if (IsSave)
            {
                GameDataManager.LastMission = MissionIndex;
            }

            GameDataManager.GetMissionDatas(MissionIndex);
            Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            Bag.Clear();
            Bag.ResetBagInfo();
            MissionManager.Instance.OpenMission((MissionName)MissionIndex);
            // For index 3 this writes the setting "Mission3" and the operation record
            // "PCM3Finish".
            GameDataManager.SaveSetting("Mission" + MissionIndex, "1");

            GameDataManager.SaveOperationData("PCM" + MissionIndex + "Finish");

            // The start window may exist while closed, so it is refreshed whenever it has been
            // created.
            Window_Start StartWindow = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            if (StartWindow != null)
            {
                StartWindow.RefreshMission(MissionIndex);
            }
        }

        /// <summary>
        /// 返回开始界面
        /// </summary>
        public void BackToStart()
        {
            MissionManager.Instance.CloseMissionNow();
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
            MissionManager.Instance.ClearAll();
        }

        public void BackToFirst()
        {
            MissionManager.Instance.CloseMissionNow();
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            WindowManager.Instance.CloseWindow(WindowName.Window_Start);
            MissionManager.Instance.ClearAll();

            // Unity destroys the object at the end of the frame, so the next line still runs.
            Destroy(gameObject);
            Game.GameManager.Instance.BackToStart();
        }

        private void ServerBackInfo()
        {
            GameDataManager.ServerBackInfo = true;
            // The epoch is converted to local time to match DateTime.Now; a tick is 100 ns, so
            // dividing by 10,000,000 gives whole seconds since 1970.
            System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 00, 00, 00, 0));
            long ServerNow = (System.DateTime.Now.Ticks - startTime.Ticks) / 10000000;
            GameDataManager.ServerTime = ServerNow;

            // The "SaveInstallTime" flag keeps InstallTime from being overwritten after its first
            // write.
            if (!GameDataManager.GetSetttingData("SaveInstallTime", false))
            {
                GameDataManager.SaveSetting("InstallTime", ServerNow.ToString());
                GameDataManager.SaveSetting("SaveInstallTime", "1");
            }
            GameDataManager.IsShowAd = true;
        }

        /// <summary>
        /// 游戏时间缩放
        /// </summary>
        public void GameTimeScale(float Scale)
        {
            // Setting both audio pitches to the same factor keeps sound in step with game speed,
            // e.g. 0.5 halves both.
            Time.timeScale = Scale;
            SoundManager.Instance.m_ASBGM.pitch = SoundManager.Instance.m_ASEffect.pitch = Scale;
        }

        IEnumerator WaitForLoadAllAssetBundles()
        {
            // Waits one frame per check until asset bundle loading ends, then runs Init.
            while (AssetBundleManager.Instance.IsLoadAseetBundle)
            {
                yield return 0;
            }
            Init();
        }

        private void OnApplicationPause(bool value)
        {
            if (value)
            {
                // Pausing during a purchase, or while the start window is active, returns early.
                if (IAPManager.Instance.m_IsPurchasing)
                    return;
                Window_Start StartWindow = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
                if (StartWindow != null && StartWindow.gameObject.activeInHierarchy)
                {
                    return;
                }
                if (GameDataManager.GetQuidData("guid14"))
                {
                }
                
            }
        }

    }
}
