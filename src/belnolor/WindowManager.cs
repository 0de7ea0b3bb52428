/*
 * Singleton registry of windows. Init starts async loads of window prefabs into a cache keyed by
 * asset name. OpenWindow instantiates each window once, parents it under a UIRoot layer chosen by
 * its depth, and reuses it afterwards. GetWindow and CloseWindow act only on windows already
 * instantiated, and closed windows stay registered, so reopening one reuses the same instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace belnolor
{
    public class WindowManager : MonoBehaviour
    {
        //加载所有窗口预设
        public static WindowManager Instance { get;private set; }

        //存储打开窗口的字典dic
        private Dictionary<WindowName, WindowBase> m_windowDic = new Dictionary<WindowName, WindowBase>();
        //存储预设物体的字典dic
        private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

        public void Init()
        {
            Instance = this;

            //查询窗口情况，创建字典
            LoadFinishCallBack calllback = (asset) =>
            {
                // The lock and the ContainsKey check let this callback and OpenWindow share the
                // cache without adding a name twice.
                lock (m_WindowPrefabDic)
                {
                    if (m_WindowPrefabDic.ContainsKey(asset.name))
                        return;
                    m_WindowPrefabDic.Add(asset.name, asset as GameObject);
                }
            };
            string[] WindowNames = Enum.GetNames(typeof(WindowName));   //查询枚举窗口
            // Enum.GetNames lists names in value order, and only names from position 11 onward are
            // preloaded; the rest are loaded on demand in OpenWindow.
            for (int i = 11; i < WindowNames.Length; i++)   //加载所有枚举窗口
                StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.belnolor_prefabs, WindowNames[i], calllback));
        }

        /// <summary>
        /// 根据需求打开窗口，在UIRoot自组建字典
        /// </summary>
        /// <typeparam name="T">窗口脚本</typeparam>
        /// <param name="name">窗口名称</param>
        public T OpenWindow<T>(WindowName name) where T : WindowBase
        {
            WindowBase window;
            if (!m_windowDic.TryGetValue(name, out window))
            {
                GameObject go;
                lock (m_WindowPrefabDic)
                {//没找到字典中对应的预设就从资源包寻找，找到添加，没找到报错
                    // A prefab not yet delivered by the async preload is loaded synchronously
                    // here, and a missing prefab logs an error and returns null.
                    if (!m_WindowPrefabDic.TryGetValue(name.ToString(), out go))
                    {
                        go = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.belnolor_prefabs, name.ToString());
                        if (go == null)
                        {
                            Debug.LogError(AppConst.WindowPath + "下不存在窗口预制体" + name.ToString());
                            return default(T);
                        }
                        m_WindowPrefabDic.Add(name.ToString(), go);
                    }
                }
                window = Instantiate(go).GetComponent<WindowBase>();
                // The window's m_Depth, cast to int, indexes UIRoot.m_WindowPanels, so every depth
                // value needs a matching panel; false keeps the prefab's local layout.
                window.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)window.m_Depth], false);
                // Registering the window before Init means GetWindow already finds it while its
                // Init runs.
                m_windowDic.Add(name, window);
                window.Init(this, name);
            }
            // Open runs on every call, for new and reused windows alike, and a T that does not
            // match the window's type yields null.
            window.Open();
            return window as T;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseWindow(WindowName name)
        {
            WindowBase window;
            if (!m_windowDic.TryGetValue(name, out window))
            {
                Debug.LogError("不存在可关闭窗口：" + name.ToString());
                return;
            }
            // The window stays in the dictionary after closing.
            window.Close();
        }

        /// <summary>
        /// 获取窗口基类
        /// </summary>
        public T GetWindow<T>(WindowName name) where T : WindowBase
        {
            WindowBase window;
            if (!m_windowDic.TryGetValue(name, out window))
            {
                Debug.LogWarning("不存在已打开窗口：" + name.ToString());
                // Returns null for windows never opened, while closed windows are still returned.
                return null;
            }
            return window as T;
        }

    }
}
