/*
 * Starts the BelnoLor game and decides whether to load local asset bundles or download them first.
 * StartGame stores the caller's MonoBehaviour and item data and opens the loading bar. On the load
 * path it queues every bundle in ABNames, and a coroutine polls AssetBundleManager until loading
 * ends, then calls GoGame after 0.1 s. On the download path, GoGame runs only from a successful
 * download callback. GoGame reuses or creates the manager object and component, then starts play
 * or shows the start window according to isStartMission.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Game;
using belnolor;
/// <summary>
/// 画线游戏 管理类,
/// 调用StartGame 开始游戏
/// </summary>
public class BelnoLor_Game {

    #region 单例
    /// <summary>
    /// Every access returns the same lazily created object, so the fields StartGame sets are still
    /// there when the coroutine or download callback later calls GoGame.
    /// </summary>
    public static BelnoLor_Game Instance {
        get { return Singleton<BelnoLor_Game>.Instance; }
    }
    #endregion
    #region 成员变量
    private MonoBehaviour m_Mb;
    /// <summary>
    /// 是否 是 任务进来
    /// </summary>
    public bool isStartMission;
    /// <summary>
    /// 游戏注册参数
    /// </summary>
    private GameItemData m_itemData;
    #endregion

    /// <summary>
    /// Measures from StartGame until all bundles finish loading; each StartGame call replaces it.
    /// </summary>
    private System.Diagnostics.Stopwatch sw1;
    #region 成员方法
    /// <summary>
    ///  窗口开始游戏(三个数据都是游戏选框获取)
    /// </summary>
    /// <param name="mb"></param>
    public void ShowStartWindow(MonoBehaviour mb, GameItemData itemData)
    {
        isStartMission = false;
        // StartGame is called without isStart, so the flag ends false and GoGame shows the start
        // window instead of starting play.
        StartGame(mb, itemData);
        isStartMission = false;
    }
    public void StartGame(MonoBehaviour mb, GameItemData itemData, bool isStart = false)
    {
        sw1 = new System.Diagnostics.Stopwatch();
        sw1.Start();
        m_itemData = itemData;
        isStartMission = isStart;
        m_Mb = mb;
        //显示加载中的进度条 要到GameLoading.Instance.ShowLoading(0.X); 的地方再关闭显示
        GameLoading.Instance.StartLoading(1f);
        GameLoading.Instance.ShowLoading(0.85f);
        AssetBundleManager.Instance.Init(GameName.BelnoLor);
        string[] abNames = m_itemData.ABNames;
        // Item ID 1 counts as having its resources without asking AssetBundleManager.
        bool haveRes = m_itemData.ID == 1 ? true : AssetBundleManager.Instance.HaveABRes(abNames);
        bool isNeedDown = false;
        if (m_itemData.ID != 1)
        {
            // Example: with ver "1.0" the key is "BelnoLor1.0", and a download is needed unless
            // the setting stored under that key equals the key itself, so raising ver forces a
            // fresh download; ID 1 skips this check.
            string key = GameName.BelnoLor.ToString() + ver;
            string setkey = DataManager.GetSetttingData(key, string.Empty);
            if (key != setkey)
            {
                isNeedDown = true;

            }
        }
        //有资源 加载资源
        if (haveRes && !isNeedDown)
        {
            for (int i = 0; i < abNames.Length; i++)//批量加载
            {
                // Enum.Parse throws for a name that is not an AssetBundleNames member, which ends
                // StartGame before the coroutine starts.
                AssetBundleNames name = (AssetBundleNames)System.Enum.Parse(typeof(AssetBundleNames), abNames[i]);
                AssetBundleManager.Instance.LoadAssetBundleAsync(name);
            }
            // The coroutine runs on the caller's MonoBehaviour, so it stops if that object is
            // disabled or destroyed.
            m_Mb.StartCoroutine(WaitForLoadAllAssetBundles());
        }
        else//没有资源下载
        {
            //下载资源
            //打开下载界面 ,开始下载
            Window_Down.OpenWindow().StartDownRes(GameName.BelnoLor.ToString() + ver,
                (bool isSuc) =>
                {
                    // A failed download leaves the game unopened; on success GoGame runs directly,
                    // with no LoadAssetBundleAsync pass.
                    if (isSuc)
                    {
                        GoGame();
                    }
                });
        }
    }


    //等待资源加载完成
    private System.Collections.IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAseetBundle)
        {
            // Waits one frame between checks.
            yield return 0;
        }

        sw1.Stop();
        UnityEngine.Debug.Log(string.Format("------耗时: {0} ms", sw1.ElapsedMilliseconds));
        CoroutineManager.Instance.DelayStart(0.1f,
            () =>
            {
                GoGame();
            });
    }

    private void GoGame()
    {
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        //资源下载结束判断-------
        DataManager.GameType = (int)GameType.belnolor;// 游戏类型
        // Reusing an existing root object and component keeps one belnolor.GameManager on one
        // object across repeated launches.
        GameObject managerObj = Game.GameManager.Instance.GameRootHave("BelnolorGameManager");
        if (managerObj == null)
        {
            managerObj = new GameObject("BelnolorGameManager");
        }
        Game.GameManager.Instance.AddChildToGameRoot(managerObj);
        belnolor.GameManager gm = null;
        if (managerObj.GetComponent<belnolor.GameManager>() == null)
        {
            gm = managerObj.AddComponent<belnolor.GameManager>();
        }
        else
        {
            gm = managerObj.GetComponent<belnolor.GameManager>();
        }
        stopwatch.Stop();
        UnityEngine.Debug.Log(string.Format("------耗时: {0} ms", stopwatch.ElapsedMilliseconds));
        Game.WindowManager.Instance.CloseWindow(Game.WindowName.Window_Select);
        // Start resumes the same stopwatch, so the next log shows the total of both measured
        // spans, not just the gm call.
        stopwatch.Start();
        if (isStartMission)
        {
            gm.StartGame();
        }
        else
        {
            gm.ShowStartWindow();
        }
        stopwatch.Stop();
        UnityEngine.Debug.Log(string.Format("------耗时: {0} ms", stopwatch.ElapsedMilliseconds));
        GameLoading.Instance.ShowLoading(1.1f);
    }
    #endregion

    #region 版本号
    /// <summary>
    /// Forms both the download key and the stored-setting key; changing it makes StartGame download
    /// again for IDs other than 1.
    /// </summary>
    public static string ver = "1.0";
    #endregion
}
