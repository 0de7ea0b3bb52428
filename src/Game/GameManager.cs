/*
 * Boots the platform and opens the first configured game. Awake records the singleton, sets frame
 * rate and background behaviour, and, if the asset bundle manager is not yet initialized, starts
 * async loads of the four start bundles; a coroutine then polls until loading ends and calls Init.
 * Init sets up data, sound, the UI root, windows and analytics, and fires a server-time request
 * whose callback stores install data and sets IsGameManagerInit, which gates DataManager.Update
 * each frame. StartGame opens the start window of the first game item, first copying saved
 * settings, purchases and missions into the belnolor files once for "HX_Game". Game modules hang
 * their root objects under m_GameRoot through AddChildToGameRoot and find them with GameRootHave.
 */
using DG.Tweening;
using Game02;
using belnolor;
using Scrpts.Game01;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// 游戏的根节点
        /// </summary>
        public Transform m_GameRoot;

        /// <summary>
        /// 平台的根节点
        /// </summary>
        public Transform m_PlatformRoot;

        /// <summary>
        /// UIRoot是否初始化
        /// </summary>
        private bool IsUIRootInit;

        /// <summary>
        /// 游戏管理器是否初始化完成
        /// </summary>
        public bool IsGameManagerInit;

        /// <summary>
        /// 要开始的游戏ID
        /// </summary>
        public int GameID = 0;

        public static GameManager Instance { get; private set; }

        private void Awake()
        {
            // Instance is assigned before any loading starts, so code reached during
            // initialization can use it; a second GameManager waking would replace it.
            Instance = this;
            Application.targetFrameRate = 30;
            Application.backgroundLoadingPriority = ThreadPriority.High;
            Application.runInBackground = true;

            // When the bundle manager is already initialized, neither the loads nor Init are
            // started from Awake.
            if (!AssetBundleManager.Instance.IsInit)
            {
                AssetBundleManager.Instance.Init(GameName.None);
                AssetBundleNames[] ABNames = { AssetBundleNames.starttextures, AssetBundleNames.startprefabs, AssetBundleNames.startsounds, AssetBundleNames.startgamedatas };
                for (int i = 0; i < ABNames.Length; i++)
                {
                    // All loads are started together; completion is tracked only by the manager's
                    // IsLoadAseetBundle flag, not per bundle.
                    AssetBundleManager.Instance.LoadAssetBundleAsync(ABNames[i]);
                }

                StartCoroutine(WaitForLoadAllAssetBundles());
            }
        }

        IEnumerator WaitForLoadAllAssetBundles()
        {
            // Checks once per frame, so Init runs only after the manager reports no bundle load in
            // progress.
            while (AssetBundleManager.Instance.IsLoadAseetBundle)
            {
                yield return 0;
            }

            Init();
        }

        /// <summary>
        /// 初始化游戏管理器
        /// </summary>
        public void Init()
        {
            //初始化数据
            DataManager.Init();
            //请求服务器时间(回调中初始化后续内容)
            RequestServerTime();

            //初始化声音控制器
            SoundManager.Instance.Init();

            //初始化UIRoot
            m_PlatformRoot.Find("UIRoot").GetComponent<UIRoot>().Init();

            //初始化窗口管理器
            WindowManager.Instance.Init();

            //火星人初始化
            CoroutineManager.Instance.DelayStart(3f, () =>
            {
                // Runs three seconds after Init through CoroutineManager, independent of whether
                // the server-time reply has arrived.
                HuoXingRenMgr.Instance.SubmitGameDataAfferent();
            });

            //行为分析管理器初始化
            GameAnalysis.Init();

            // StartGame runs at once, so the start window may open before the server-time callback
            // has set IsGameManagerInit.
            StartGame();
        }

        /// <summary>
        /// Re-shows the UI root and frees unused resources and bundle assets, then takes the same
        /// StartGame path; the saved "HX_Move" flag makes the copy step skip on this second pass.
        /// </summary>
        public void BackToStart()
        {
            UIRoot.Instance.gameObject.SetActive(true);
            Resources.UnloadUnusedAssets();
            AssetBundleManager.Instance.UnloadAsset();
            StartGame();
        }

        private void StartGame()
        {
            // Only the first config item is started; a GameID other than "HX_Game" or "HC_Game"
            // opens nothing.
            GameItemData gameItemData = DataManager.gameConfig.GetFirstItem();
            if (gameItemData.GameID == "HX_Game")
            {
                // "HX_Move" records that the copy below has run; once it is saved as "1", later
                // starts go straight to the start window.
                bool BelnoLor_isMove = DataManager.GetSetttingData("HX_Move", false);

                if (!BelnoLor_isMove)
                {
                    belnolor.SetttingData setting = null;
                    try
                    {
                        // Each read is wrapped so a missing or unreadable file leaves the value
                        // null and that step is skipped instead of stopping startup.
                        setting = JsonUtility.FromJson<belnolor.SetttingData>(FileManager.ReadFile("Settings"));
                    }
                    catch (Exception)
                    {

                    }
                    if (setting != null)
                    {
                        // Gold is only raised: saved GoldCount 500 with current Gold 200 sets 500,
                        // while current Gold 800 stays 800; a GoldCount of 0 or less is ignored.
                        if (setting.GoldCount > 0 && DataManager.Gold < setting.GoldCount)
                        {
                            DataManager.Gold = setting.GoldCount;
                        }
                    }

                    SerializationDictionary<string, bool> purchases = null;
                    try
                    {
                        purchases = JsonUtility.FromJson<SerializationDictionary<string, bool>>(FileManager.ReadFile("Purchases"));
                    }
                    catch (Exception)
                    {

                    }
                    if (purchases != null)
                    {
                        // The dictionary is rebuilt and reserialized, then written under
                        // AppConst.PurchaseFile; the "Purchases" file it came from is not changed.
                        Dictionary<string, bool> Dic_purchases = purchases.ToDictionary();
                        string purchaseJson = JsonUtility.ToJson(new SerializationDictionary<string, bool>(Dic_purchases));
                        FileManager.WriteFile(belnolor.AppConst.PurchaseFile, purchaseJson);
                    }

                    SerializationDictionary<string, int> missions = null;
                    try
                    {
                        missions = JsonUtility.FromJson<SerializationDictionary<string, int>>(FileManager.ReadFile("Missions"));
                    }
                    catch (Exception)
                    {

                    }
                    if (missions != null)
                    {
                        // Same round trip for missions, written under AppConst.MissionFile.
                        Dictionary<string, int> Dic_missions = missions.ToDictionary();
                        string missionJson = JsonUtility.ToJson(new SerializationDictionary<string, int>(Dic_missions));
                        FileManager.WriteFile(belnolor.AppConst.MissionFile, missionJson);
                    }

                    // Saved after all three steps even when some files were absent, so the copy is
                    // tried only once.
                    DataManager.SaveSetting("HX_Move", "1");

                }

                BelnoLor_Game.Instance.ShowStartWindow(this, gameItemData);
            }
            else if (gameItemData.GameID == "HC_Game")
            {
                HC_Game.Instance.ShowStartWindow(this, gameItemData);
            }
        }

        /// <summary>
        /// 请求服务器时间
        /// </summary>
        public void RequestServerTime()
        {
            // A timeStamp of 0 is what GetServerTime reports on failure; then nothing is stored,
            // IsGameManagerInit stays false and DataManager.Update is not called until a later
            // request succeeds.
            HttpRequestManager.Instance.GetServerTime(timeStamp =>
            {
                if (timeStamp != 0)
                {
                    Debug.Log("Time:" + timeStamp);
                    DataManager.ServerTime = timeStamp;
                    ServerBackInfo();
                    // Set after ServerBackInfo so the first DataManager.Update already sees
                    // ServerTime and the install data.
                    IsGameManagerInit = true;
                }
            });
        }

        /// <summary>
        /// 服务器返回信息后
        /// </summary>
        void ServerBackInfo()
        {
            //只在首次判断一次是否更新数据
            bool isSaveInstallTime = DataManager.GetSetttingData("SaveInstallTime", false);

            // First run only: stores the server time as install time, marks it saved, turns sound
            // on and sets LuckyCount to its base value; later runs keep the player's values.
            if (!isSaveInstallTime)
            {
                DataManager.SaveSetting("InstallTime", DataManager.ServerTime.ToString());
                DataManager.SaveSetting("SaveInstallTime", "1");
                DataManager.IsOpenSound = true;
                DataManager.LuckyCount = DataManager.BaseLuckyCount;
            }
        }

        /// <summary>
        /// 游戏设置时间度量
        /// </summary>
        /// <param name="Scale"></param>
        public void GameTimeScale(float Scale)
        {
            // Time.timeScale scales Time.deltaTime for everything, so 0 freezes deltaTime-based
            // timing and 1 restores normal speed.
            Time.timeScale = Scale;
        }


        public void AddChildToGameRoot(GameObject go)
        {
            //销毁所有名称不同的子节点
            int count = m_GameRoot.childCount;
            // Every child whose name differs from go is destroyed, so children sharing go's name,
            // go included if already a child, are kept. Destroy takes effect at frame end, so
            // childCount and indices stay valid during the loop.
            for (int i = count - 1; i >= 0; i--)
            {
                if (m_GameRoot.GetChild(i).gameObject.name != go.name)
                {
                    Destroy(m_GameRoot.GetChild(i).gameObject);
                }
            }

            // Setting parent directly keeps the object's world position.
            go.transform.parent = this.m_GameRoot.transform;
        }

        public GameObject GameRootHave(string name)
        {
            int count = m_GameRoot.childCount;
            // Searching from the end returns the last child with that name; null when none
            // matches.
            for (int i = count - 1; i >= 0; i--)
            {
                if (m_GameRoot.GetChild(i).gameObject.name == name)
                {
                    return m_GameRoot.GetChild(i).gameObject;
                }
            }
            return null;
        }

        private void Update()
        {
            // Gated so DataManager.Update runs only after the server time has been stored.
            if (IsGameManagerInit)
            {
                DataManager.Update();
            }
        }

        private void OnApplicationPause(bool value)
        {

        }

        private void OnApplicationQuit()
        {
        }
    }
}
