/*
 * Launches the tegong game from its item data. StartGame checks for bundles and a stored version
 * key, then loads at once, downloads after a confirmation when not on a local network, or
 * downloads straight away. LoadAsset opens the loading window in StartLoading mode and starts
 * async bundle loads; a coroutine on the caller's MonoBehaviour waits for them, and GoGame sets
 * the game type, attaches a Game02.GameManager under the platform's game root, starts it and
 * raises the loading cap past 1 so the window closes.
 */
using System.Collections;
using Game;
using UnityEngine;

public class TG_Game
{
    private MonoBehaviour m_Mb;

    private GameItemData m_itemData;

    /// <summary>
    /// Forms the version key "TeGong1.2"; a stored value that differs makes StartGame download
    /// again.
    /// </summary>
    public static string ver = "1.2";

    public static TG_Game Instance { get { return Singleton<TG_Game>.Instance; } }

    public void StartGame(MonoBehaviour mb, GameItemData itemData, bool isStart = false)
    {
        m_itemData = itemData;
        m_Mb = mb;
        AssetBundleManager.Instance.Init(GameName.TeGong);
        string[] abNames = m_itemData.ABNames;
        // ID 1 is treated as having its resources without checking bundles.
        bool haveRes = m_itemData.ID == 1 ? true : AssetBundleManager.Instance.HaveABRes(abNames);
        string verKey = GameName.TeGong.ToString() + ver;
        string localVer = Game.DataManager.GetSetttingData(verKey, string.Empty);
        bool needUpdate = false;
        // An empty stored value, as when nothing was ever saved, also counts as needing an update.
        if (verKey != localVer)
        {
            needUpdate = true;
        }

        if (haveRes && !needUpdate)
        {
            LoadAsset(abNames);
        }
        else if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            //非WiFi环境下提示下载大小
            Window_DownTip.OpenWindow("74.8", () =>
            {
                DownRes(abNames);
            });
        }
        else
        {
            DownRes(abNames);
        }
    }

    private void DownRes(string[] abNames)
    {
        // Bundles load only when the download reports success; on failure nothing more happens
        // here.
        Game.Window_Down.OpenWindow().StartDownRes(GameName.TeGong.ToString() + ver, isSuc =>
        {
            if (isSuc)
            {
                LoadAsset(abNames);
            }
        });
    }

    private void LoadAsset(string[] abNames)
    {
        GameLoading.Instance.StartLoading(1);
        // The cap rises from 0.85 while bundles load to 0.95 after they finish and 1.1 once the
        // game has started.
        GameLoading.Instance.ShowLoading(0.85f);
        for (int i = 0; i < abNames.Length; i++)
        {
            // Enum.Parse throws if a name in ABNames is not an AssetBundleNames member.
            AssetBundleNames abName = (AssetBundleNames)System.Enum.Parse(typeof(AssetBundleNames), abNames[i]);
            AssetBundleManager.Instance.LoadAssetBundleAsync(abName);
        }
        // TG_Game is not a MonoBehaviour, so the wait runs on the MonoBehaviour passed to
        // StartGame.
        m_Mb.StartCoroutine(WaitForLoadAllAssetBundles());
    }

    IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAseetBundle)
        {
            yield return 0;
        }

        GameLoading.Instance.ShowLoading(0.95f);
        GoGame();
    }

    private void GoGame()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        Game.DataManager.GameType = (int)GameType.tegong;
        // An existing "TG_GameManager" child is reused; AddChildToGameRoot then destroys root
        // children with other names.
        GameObject managerObj = Game.GameManager.Instance.GameRootHave("TG_GameManager");
        if (managerObj == null)
        {
            managerObj = new GameObject("TG_GameManager");
        }
        Game.GameManager.Instance.AddChildToGameRoot(managerObj);

        Game02.GameManager gameManager = null;
        // The component is added only when the object does not already have one.
        if (managerObj.GetComponent<Game02.GameManager>() == null)
        {
            gameManager = managerObj.AddComponent<Game02.GameManager>();
        }
        else
        {
            gameManager = managerObj.GetComponent<Game02.GameManager>();
        }

        Game.WindowManager.Instance.CloseWindow(Game.WindowName.Window_Select);
        gameManager.StartGame();
        stopwatch.Stop();
        Debug.Log(string.Format("total: {0} ms", stopwatch.ElapsedMilliseconds));
        // A cap above 1 lets the bar reach 1, so GameLoading's Update hides the window.
        GameLoading.Instance.ShowLoading(1.1f);
    }
}
