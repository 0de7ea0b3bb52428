/*
 * Creates, caches and shows UI windows keyed by the WindowName enum. Init starts one asynchronous
 * prefab load per enum name from the startprefabs bundle and fills a name-to-prefab cache.
 * OpenWindow falls back to a synchronous load when a prefab is not cached yet. It instantiates
 * each window once, parents it under the UIRoot panel for its depth, and keeps the instance, so
 * later opens reuse the same object. CloseWindow and GetWindow only look up instances that already
 * exist and log a warning when there is none.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
    /// <summary>
    ///窗口管理类脚
    /// </summary>
    public class WindowManager : MonoBehaviour
    {
        #region 单例
        private static WindowManager m_Instance;
        /// <summary>
        ///窗口管理类实例
        /// </summary>
        public static WindowManager Instance
        {
            get
            {
                // On first access the manager adds itself as a component on the GameManager
                // object, so GameManager must already exist.
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
                }
                return m_Instance;
            }
        }
        #endregion

        //存储打开窗口的字典
        private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
        //存储窗口prefabs的字典
        private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

        public void Init()
        {
            
            // Prefabs are keyed by asset name, which must equal the enum name for OpenWindow's
            // lookup to find them. A second load of the same name is ignored.
            LoadFinishCallBack callBack = ((Object asset) =>
            {
                lock (m_WindowPrefabDic)
                {
                    if (m_WindowPrefabDic.ContainsKey(asset.name))
                        return;
                    m_WindowPrefabDic.Add(asset.name, asset as GameObject);
                }
            });
            // The enum's names double as the prefab asset names inside the bundle.
            string[] assetsNames = System.Enum.GetNames(typeof(WindowName));

            for (int i = 0; i < assetsNames.Length; i++)
            {
                StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.startprefabs, assetsNames[i], callBack));
            }
        }

        /// <summary>
        ///根据枚举打开响应窗口
        /// </summary>
        /// <param name="Name">想要打开窗口的名称</param>
        /// <returns>返回想要打开的窗口</returns>
        public T OpenWindow<T>(WindowName Name) where T : WindowBase
        {
            WindowBase temp;
            if (!m_WindowDic.TryGetValue(Name, out temp))
            {
                GameObject tempObj;
                lock (m_WindowPrefabDic)
                {
                    // If the asynchronous load for this window has not finished yet, the prefab is
                    // loaded synchronously here instead.
                    if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out tempObj))
                    {
                        tempObj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.startprefabs, Name.ToString());
                        // A late asynchronous callback for the same name hits the ContainsKey
                        // check in Init and is skipped, so this Add is not repeated.
                        m_WindowPrefabDic.Add(Name.ToString(), tempObj);
                    }
                }
                
                temp = Instantiate(tempObj).GetComponent<WindowBase>();
                // The depth value, cast to int, indexes m_WindowPanels, so the Depth enum order
                // must match the order of the panel array.
                temp.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)temp.m_Depth], false);
                m_WindowDic.Add(Name, temp);
                temp.Init(Name);
            }
            // Open runs on every call, including reuse of a window that already exists, so a
            // hidden window is shown again and moved to the front.
            temp.Open();
            // The cast throws if T does not match the component on the prefab.
            return (T)temp;
        }

        /// <summary>
        /// 根据枚举关闭响应窗口
        /// </summary>
        /// <param name="Name">想要关闭窗口的名称</param>
        public void CloseWindow(WindowName Name)
        {
            WindowBase temp;
            if (!m_WindowDic.TryGetValue(Name, out temp))
            {
                Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
                return;
            }
            temp.Close();
        }

        /// <summary>
        /// 根据枚举返回想要的窗口，不打开/关闭窗口
        /// </summary>
        /// <param name="Name">想要返回窗口的名称</param>
        /// <returns></returns>
        public T GetWindow<T>(WindowName Name) where T : WindowBase
        {
            WindowBase temp;
            // Closed windows stay in the dictionary, so this also returns windows that are
            // currently hidden.
            if (!m_WindowDic.TryGetValue(Name, out temp))
            {
                Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
                return null;
            }
            return (T)temp;
        }
    }
}
