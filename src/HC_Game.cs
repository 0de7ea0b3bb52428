/*
 * Starts the HuangCun game along the same lines as BelnoLor_Game, with differences. The version
 * check applies to every item ID. A download on a non-LAN connection first shows a prompt, and a
 * successful download leads into LoadAsset instead of straight to GoGame. LoadAsset opens the
 * loading bar, queues each named bundle and starts the wait coroutine, which calls GoGame 0.1 s
 * after loading ends. GoGame sets the game type, reuses or creates the HC_GameManager object and
 * its component, closes the select window, and starts or shows the game.
 */
using Game;
using Scrpts.Game01;
using UnityEngine;

/// <summary>
/// 黄村回忆管理类,
/// 调用StartGame 开始游戏
/// </summary>
public class HC_Game {
    #region 单例
    public static HC_Game Instance {
        get { return Singleton<HC_Game>.Instance; }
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
    #region 版本号
    public static string ver = "1.2";
    #endregion

    #region 成员方法
    /// <summary>
    ///  窗口开始游戏(三个数据都是游戏选框获取)
    /// </summary>
    /// <param name="mb"></param>
    public void ShowStartWindow(MonoBehaviour mb,GameItemData itemData)
    {
        isStartMission = false;
        StartGame(mb, itemData);
        isStartMission = false;
    }

    public void StartGame(MonoBehaviour mb, GameItemData itemData, bool isStart=false)
    {
        m_itemData = itemData;
        isStartMission = isStart;
        m_Mb = mb;
        AssetBundleManager.Instance.Init(GameName.HuangCun);
        string[] abNames = m_itemData.ABNames;
        // ID 1 skips the local bundle check but still passes through the version check below, so
        // it can still lead to a download.
        bool haveRes = m_itemData.ID == 1 ? true : AssetBundleManager.Instance.HaveABRes(abNames);

        // Example: with ver "1.2" the key is "HuangCun1.2", and the download is skipped only when
        // the setting stored under that key equals it.
        string key = GameName.HuangCun.ToString() + ver;
        string setkey = DataManager.GetSetttingData(key, string.Empty);
        bool isNeedDown = false;
        if (key != setkey)
        {
            isNeedDown = true;
        }
        //有资源 加载资源
        if(haveRes && !isNeedDown)
        {
            LoadAsset(abNames);
        }
        else//没有资源下载
        {
            // Only a local-area connection downloads without asking; carrier data and no
            // connection both show the prompt, and DownRes then runs only from its confirm
            // callback.
            if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
            {   //流量提示
                Window_DownTip.OpenWindow("44.8",
                   () =>
                   {//下载资源
                       DownRes(abNames);
                   });
            }
            else
            {
                DownRes(abNames);
            }
        }
    }

    //下载资源
    private void DownRes(string[] abNames)
    {   //下载资源
        Window_Down.OpenWindow().StartDownRes(GameName.HuangCun.ToString() + ver,
            (bool isSuc) =>
            {
                // A failed download does nothing more; the loading bar opens only later, inside
                // LoadAsset.
                if (isSuc)
                {
                    LoadAsset(abNames);
                }
            });
    }


    //加载资源
    private void LoadAsset(string[] abNames)
    {   //加载资源
        GameLoading.Instance.StartLoading(1f);
        GameLoading.Instance.ShowLoading(0.85f);
        for (int i = 0; i < abNames.Length; i++)//批量加载
        {
            // Throws for a name that is not an AssetBundleNames member, before the coroutine
            // starts.
            AssetBundleNames name = (AssetBundleNames)System.Enum.Parse(typeof(AssetBundleNames), abNames[i]);
            AssetBundleManager.Instance.LoadAssetBundleAsync(name);
        }

        m_Mb.StartCoroutine(WaitForLoadAllAssetBundles());
    }

    //等待资源加载完成
    private System.Collections.IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAseetBundle)
        {
            yield return 0;
        }
        // Advances the bar once every bundle has finished, ahead of the 0.1 s delay.
        GameLoading.Instance.ShowLoading(0.95f);
        CoroutineManager.Instance.DelayStart(0.1f,
            () =>
            {
                GoGame();
            });
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    private void GoGame()
    {
        
        //资源下载结束判断-------
        DataManager.GameType = (int)GameType.baixiaoquan;// 游戏类型
        GameObject managerObj = Game.GameManager.Instance.GameRootHave("HC_GameManager");
        if (managerObj == null)
        {
            managerObj = new GameObject("HC_GameManager");
        }
        // Runs on both paths, so a found or newly created object is attached to the game root.
        Game.GameManager.Instance.AddChildToGameRoot(managerObj);
        Scrpts.Game01.GameManager gm = null;
        if (managerObj.GetComponent<Scrpts.Game01.GameManager>() == null)
        {
            gm = managerObj.AddComponent<Scrpts.Game01.GameManager>();
        }
        else
        {
            gm = managerObj.GetComponent<Scrpts.Game01.GameManager>();
        }
        Game.WindowManager.Instance.CloseWindow(Game.WindowName.Window_Select);
        // Holds the value StartGame set, possibly well before this point if a download ran in
        // between; ShowStartWindow leaves it false.
        if (isStartMission)
        {
            gm.StartGame();
        }
        else
        {
            gm.ShowStartWindow();
        }
        GameLoading.Instance.ShowLoading(1.1f);
        
    }
    #endregion
}
