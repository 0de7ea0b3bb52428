using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 资源包管理: loads the bundles by AssetBundleNames, from persistentDataPath/DownRes/name when the
/// bundle was downloaded, else from the built-in streamingAssetsPath/name. Lives on its own object
/// that outlives the scenes.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    private static AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("AssetBundleManager");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 是否初始化
    /// </summary>
    public bool IsInit { get; private set; }

    /// <summary>
    /// 是否有资源包正在加载
    /// </summary>
    public bool IsLoadAseetBundle
    {
        get { return m_Loading.Count > 0; }
    }

    private GameName m_GameName;
    private Dictionary<AssetBundleNames, AssetBundle> m_Bundles = new Dictionary<AssetBundleNames, AssetBundle>();
    private HashSet<AssetBundleNames> m_Loading = new HashSet<AssetBundleNames>();

    /// <summary>
    /// Sets the game whose bundles come next (GameName.None for the platform).
    /// </summary>
    public void Init(GameName gameName)
    {
        m_GameName = gameName;
        IsInit = true;
    }

    /// <summary>
    /// Starts loading a bundle; IsLoadAseetBundle stays true until every started one is in.
    /// </summary>
    public void LoadAssetBundleAsync(AssetBundleNames name)
    {
        if (m_Bundles.ContainsKey(name) || m_Loading.Contains(name))
        {
            return;
        }
        m_Loading.Add(name);
        StartCoroutine(LoadAssetBundle(name));
    }

    private IEnumerator LoadAssetBundle(AssetBundleNames name)
    {
        yield return null;
        LoadBundle(name);
        m_Loading.Remove(name);
    }

    private AssetBundle LoadBundle(AssetBundleNames name)
    {
        AssetBundle bundle;
        if (!m_Bundles.TryGetValue(name, out bundle))
        {
            bundle = AssetBundle.LoadFromFile(GetBundlePath(name));
            if (bundle == null)
            {
                Debug.LogError("资源包加载失败: " + name);
                return null;
            }
            m_Bundles.Add(name, bundle);
            Debug.Log("AssetBundle loaded: " + name + " (" + m_GameName + ")");
        }
        return bundle;
    }

    private string GetBundlePath(AssetBundleNames name)
    {
        string downPath = Application.persistentDataPath + "/DownRes/" + name;
        if (Directory.Exists(downPath))
        {
            return downPath;
        }
        return Application.streamingAssetsPath + "/" + name;
    }

    /// <summary>
    /// 资源是否已下载: every named bundle is under DownRes.
    /// </summary>
    public bool HaveABRes(string[] abNames)
    {
        for (int i = 0; i < abNames.Length; i++)
        {
            if (!Directory.Exists(Application.persistentDataPath + "/DownRes/" + abNames[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Loads the bundle first if it is not in yet; null if the bundle or asset is missing.
    /// </summary>
    public T LoadAsset<T>(AssetBundleNames abName, string assetName) where T : Object
    {
        AssetBundle bundle = LoadBundle(abName);
        if (bundle == null)
        {
            return null;
        }
        T asset = bundle.LoadAsset<T>(assetName);
        if (asset == null)
        {
            Debug.LogError("资源不存在: " + abName + "/" + assetName);
        }
        return asset;
    }

    /// <summary>
    /// Waits while the bundle is loading, then hands the asset to callBack (not when it is missing).
    /// </summary>
    public IEnumerator LoadAssetAsync<T>(AssetBundleNames abName, string assetName, LoadFinishCallBack callBack) where T : Object
    {
        while (m_Loading.Contains(abName))
        {
            yield return null;
        }
        T asset = LoadAsset<T>(abName, assetName);
        if (asset != null && callBack != null)
        {
            callBack(asset);
        }
    }

    /// <summary>
    /// 卸载游戏资源: unloads every bundle but the platform's start* ones.
    /// </summary>
    public void UnloadAsset()
    {
        List<AssetBundleNames> names = new List<AssetBundleNames>(m_Bundles.Keys);
        for (int i = 0; i < names.Count; i++)
        {
            if ((int)names[i] >= (int)AssetBundleNames.hc_gamedata)
            {
                m_Bundles[names[i]].Unload(false);
                m_Bundles.Remove(names[i]);
            }
        }
    }
}
