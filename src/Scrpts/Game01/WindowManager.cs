/*
 * Creates and caches UI windows from prefabs in the hc_prefabs asset bundle. Init starts an async
 * load for every WindowName entry and stores each prefab by asset name. OpenWindow instantiates a
 * window on first use, loading its prefab synchronously if it has not arrived yet, and reuses that
 * instance afterwards. Windows stay in m_WindowDic after CloseWindow, so GetWindow returns them
 * whether open or closed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Scrpts.Game01
{
    public class WindowManager : MonoBehaviour
    {
        private static WindowManager m_Instance;

        public static WindowManager Instance
        {
            get
            {
                // Created on first access as a component on GameManager's object.
                if (m_Instance == null)
                    m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();

                return m_Instance;
            }
        }

        /// <summary>
        /// One instance per WindowName, kept for reuse.
        /// </summary>
        private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
        private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

        #region   Initialize
        public void Init()
        {
            LoadFinishCallBack finishCallBack = (UnityEngine.Object asset) =>
            {
                lock (m_WindowPrefabDic)
                {
                    // Duplicates are skipped, so a prefab already added, for example by
                    // OpenWindow's synchronous load, is kept.
                    if (m_WindowPrefabDic.ContainsKey(asset.name)) return;
                    m_WindowPrefabDic.Add(asset.name, asset as GameObject);
                }
            };
            string[] Name = Enum.GetNames(typeof(WindowName));
            // Prefab names have to equal the enum names, because those are the load keys.
            for (int i = 0; i < Name.Length; i++)
                StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.hc_prefabs,
                    Name[i], finishCallBack));
        }
        #endregion

        #region    Activity
        /// <summary>
        /// 加载并打开窗体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Name"></param>
        /// <returns></returns>
        public T OpenWindow<T>(WindowName Name) where T : WindowBase
        {
            WindowBase CurWindow;
            if (!m_WindowDic.TryGetValue(Name, out CurWindow))
            {
                GameObject curObj;
                lock (m_WindowPrefabDic)
                {
                    // 防止资源没有个加载，则现在再同步加载
                    if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out curObj))
                    {
                        curObj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.hc_prefabs,
                            Name.ToString());
                        // Cached under the enum name, so Init's later callback for the same asset
                        // finds the key and skips it.
                        m_WindowPrefabDic.Add(Name.ToString(), curObj);
                    }
                }
                CurWindow = Instantiate(curObj).GetComponent<WindowBase>();
                // The parent panel comes from the window's m_Depth cast to an index into UIRoot's
                // m_WindowPanels; false keeps the prefab's local layout.
                CurWindow.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)CurWindow.m_Depth], false);
                m_WindowDic.Add(Name, CurWindow);
                // 确保在打开窗口之前已经存储窗口基本信息
                CurWindow.Init(Name);
            }
            CurWindow.Open();
            // The cast throws InvalidCastException if T does not match the window's actual type.
            return (T)CurWindow;
        }

        /// <summary>
        /// 关闭窗体（SetActive）
        /// </summary>
        /// <param name="Name"></param>
        public void CloseWindow(WindowName Name)
        {
            WindowBase CurWindow;
            if (!m_WindowDic.TryGetValue(Name, out CurWindow))
            {
                // Unknown windows only log a warning.
                Debug.LogWarning("不存在可关闭窗口：" + Name.ToString()); return;
            }
            CurWindow.Close();
        }
        /// <summary>
        /// 获取已打开窗体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Name"></param>
        /// <returns></returns>
        public T GetWindow<T>(WindowName Name) where T : WindowBase
        {
            WindowBase CurWindow;

            if (!m_WindowDic.TryGetValue(Name, out CurWindow))
            {
                Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
                // Windows never created through OpenWindow give null.
                return null;
            }
            return (T)CurWindow;
        }
        #endregion
    }

}
