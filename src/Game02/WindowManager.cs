/*
 * Lazily created singleton that caches window prefabs by asset name and window instances by
 * WindowName. Init starts an async load from the tg_prefabs bundle for every WindowName member.
 * OpenWindow falls back to a synchronous load for any prefab not yet cached, creates the window
 * once under the UIRoot panel for its depth, and reuses that instance on later calls. GetWindow
 * and CloseWindow only see windows opened at least once; otherwise they log a warning, and
 * GetWindow returns null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game02
{
    public class WindowManager : MonoBehaviour
    {
        /// <summary>
        /// The first access adds the component to GameManager's object.
        /// </summary>
        public static WindowManager Instance { get { if (m_Instance == null) m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>(); return m_Instance; } }

        static WindowManager m_Instance;

        Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();

        Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();
        public void Init()
        {
            LoadFinishCallBack loadHandler = delegate (UnityEngine.Object asset)
            {
                lock (m_WindowPrefabDic)
                {
                    // Skips duplicates, so whichever copy of a prefab is stored first, async or
                    // synchronous, is kept.
                    if (m_WindowPrefabDic.ContainsKey(asset.name))
                        return;
                    m_WindowPrefabDic.Add(asset.name, asset as GameObject);
                }
            };
            var enumNames = System.Enum.GetNames(typeof(WindowName));
            for (int i = 0; i < enumNames.Length; i++)
            {
                // The callback stores each result under asset.name, and OpenWindow looks it up by
                // Name.ToString().
                StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.tg_prefabs, enumNames[i], loadHandler));
            }
        }
        public T OpenWindow<T>(WindowName Name) where T : WindowBase
        {
            WindowBase window = null;
            if (!m_WindowDic.TryGetValue(Name, out window))
            {
                GameObject asset = null;
                lock (m_WindowPrefabDic)
                {
                    if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out asset))
                    {
                        asset = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.tg_prefabs, Name.ToString());
                        m_WindowPrefabDic.Add(Name.ToString(), asset);
                    }
                }
                window = Instantiate(asset).GetComponent<WindowBase>();
                // The window's m_Depth indexes UIRoot.Instance.m_WindowPanels, so UIRoot.Init must
                // already have run.
                window.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)window.m_Depth], false);
                m_WindowDic.Add(Name, window);
                // Init runs once, when the instance is created; Open runs on every call.
                window.Init(Name);
            }
            window.Open();
            // If the window is not a T, this returns null, but the window has still been opened.
            return window as T;
        }

        public void CloseWindow(WindowName Name)
        {
            WindowBase window = null;
            if (!m_WindowDic.TryGetValue(Name, out window))
            {
                Debug.LogWarning("不存在可关闭窗口：" + Name);
                return;
            }
            window.Close();
        }

        public T GetWindow<T>(WindowName Name) where T : WindowBase
        {
            WindowBase window = null;
            if (!m_WindowDic.TryGetValue(Name, out window))
            {
                Debug.LogWarning("不存在已打开窗口：" + Name);
                return null;
            }
            return window as T;
        }
    }
}
