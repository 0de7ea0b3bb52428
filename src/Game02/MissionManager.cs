/*
 * Lazily created singleton component on GameManager's object that manages mission screens, a stack
 * of panels and a list of open pops. Init takes the panel roots from UIRoot and starts an async
 * preload of the last played mission's prefab into a name-keyed cache. OpenMission takes prefabs
 * from that cache, or loads them synchronously from the bundle, and keeps instances keyed by
 * MissionName. Only one mission is current at a time. Panels close in reverse opening order. Each
 * pop open or close recomputes the backdrop flag from every open pop's m_ShowFg and sends it to
 * UIRoot.ShowPops with the top pop's size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

using System;


namespace Game02
{
    public class MissionManager : MonoBehaviour
    {
        private static MissionManager m_Instance;
        public static MissionManager Instance
        {
            get
            {
                // First access attaches a new component to GameManager's game object, and later
                // calls return that same one.
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Mission面板 RectTransform类型
        /// </summary>
        public RectTransform m_MissionPanel
        {
            get;
            private set;
        }
        /// <summary>
        /// Pop面板 RectTransform类型
        /// </summary>
        public RectTransform m_PopPanel
        {
            get;
            private set;
        }
        /// <summary>
        /// Entries stay here after the pop closes, until DestroyBagPop or ClearAll removes them.
        /// </summary>
        private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();          //Pops的字典
        /// <summary>
        /// Keyed by the pop's GameObject name; OpenPop only adds to it and ClearAll destroys what
        /// it holds.
        /// </summary>
        private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();          //Pops的字典
        /// <summary>
        /// Missions are kept here between openings, and one with m_CloseDestroy set is removed when
        /// it closes.
        /// </summary>
        private Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();            //Mission字典
        public MissionBase m_MissionNow
        {
            get;
            private set;
        }      //现在select mission的名字
        /// <summary>
        /// Filled both by Init's async callback and by OpenMission's synchronous fallback, so every
        /// access to it is locked.
        /// </summary>
        private Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();
        private Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();        //Panel的关闭栈
        /// <summary>
        /// Kept in opening order: the last element is the topmost pop, and it is the one ClosePop
        /// closes.
        /// </summary>
        private List<PopBase> m_OpenedPops = new List<PopBase>();


       
        public void Init()
        {
            m_MissionPanel = UIRoot.Instance.m_MissionPanel;
            m_PopPanel = UIRoot.Instance.m_PopPanel;
            //根据最后一次玩的章节加载prefab
            LoadFinishCallBack callback = delegate (UnityEngine.Object asset)
            {
                lock (m_MissionPrefabDic)
                {
                    // Duplicate names are ignored, so the callback does nothing if OpenMission
                    // already cached the same prefab.
                    if (m_MissionPrefabDic.ContainsKey(asset.name))
                    {
                        return;
                    }
                    m_MissionPrefabDic.Add(asset.name, asset as GameObject);
                }
            };
            int lastMission = GameDataManager.LastMission;
            // Clamps the saved index into the enum's range. With 18 mission names, -1 becomes 0
            // and 20 becomes 17.
            if (lastMission < 0)
            {
                lastMission = 0;
            }

            // Enum names double as asset names, so the clamped index picks the prefab by its
            // position in the name array.
            var arrs = Enum.GetNames(typeof(MissionName));
            if (lastMission >= arrs.Length)
            {
                lastMission = arrs.Length - 1;
            }
            
                // The load is started but not awaited; if OpenMission needs the prefab first, it
                // loads it synchronously and this callback then hits the duplicate check.
                StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.tg_prefabs, arrs[lastMission], callback));
         
            // 如果已经加载过，则直接实例化  重复的话 直接进行return
        }
        /// <summary>
        /// 清理自身所有内存
        /// </summary>
        public void ClearAll()
        {
            // Destroys every bag pop, mission and registered pop; m_MissionNow, m_OpenedPops, the
            // panel stack and the prefab cache are left as they are.
            foreach (var item in m_BagPopDic)
            {
                Destroy(item.Value.gameObject);
            }
            foreach (var item in m_MissionDic)
            {
                Destroy(item.Value.gameObject);
            }
            foreach (var item in m_PopDic)
            {
                Destroy(item.Value.gameObject);
            }
            //清理字典
            m_BagPopDic.Clear();
            m_MissionDic.Clear();
            m_PopDic.Clear();
        }
        /// <summary>
        /// 打开章节面板
        /// </summary>
        /// <param name="Name"></param>
        public void OpenMission(MissionName Name)
        {
            Debug.Log("Open Mission:" + Name);
            UIRoot.Instance.ShowLoading(true);
            #region 先判定一下是不是销毁mission
            // Closing first keeps at most one mission current; a mission destroyed on close is
            // rebuilt when its name is opened again.
            if (m_MissionNow != null)
            {
                CloseMissionNow();
            }
            #endregion

            #region 判定一下是否之前已经有打开过mission
            MissionBase Mission;
            if (!m_MissionDic.TryGetValue(Name, out Mission))  //没打开过该章节
            {
                //从字典中取出prefab 如果没有则从AB包中读取
                GameObject prefab;
                lock (m_MissionPrefabDic)
                {
                    // A cache miss falls back to a synchronous bundle load, and the result is
                    // cached for later openings.
                    if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out prefab))
                    {
                        prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.tg_prefabs, Name.ToString());
                        m_MissionPrefabDic.Add(Name.ToString(), prefab);
                    }
                }
                //5.4版本要求  章节面板打开时 清理掉之前的东西 保证内存不爆
                MissionManagerEx.Instance.ClearAll();
                //将prefab实例化
                Mission = Instantiate(prefab).GetComponent<MissionBase>();
                // Passing false keeps the prefab's local layout under the mission panel.
                Mission.transform.SetParent(m_MissionPanel, false);
                MissionManagerEx.Instance.OpenMission();
                // Init runs only on a newly created instance; a cached mission goes straight to
                // Open.
                Mission.Init(Name);

                m_MissionDic.Add(Name, Mission);
            }
            #endregion
            #region 激活Mission，并赋值为现在正在打开的章节
            m_MissionNow = Mission;
            Mission.Open();
            #endregion
        }
        /// <summary>
        /// 关闭当前章节面板
        /// </summary>
        public void CloseMissionNow()
        {
            if (m_MissionNow != null)
            {
                //关闭当前Mission
                m_MissionNow.Close();
                // A mission without m_CloseDestroy stays hidden in m_MissionDic and is reused by
                // the next OpenMission with the same name.
                if (m_MissionNow.m_CloseDestroy)
                {
                    //在字典中移除Mission
                    m_MissionDic.Remove(m_MissionNow.m_MissionName);
                    //直接销毁游戏物体
                    GameObject.Destroy(m_MissionNow.gameObject);
                }
                m_MissionNow = null;
            }
        }

        /// <summary>
        /// 打开Panel
        /// </summary>
        /// <param name="PanelBase"></param>
        public void OpenPanel(PanelBase PanelBase)
        {
            // The panel is pushed before it opens, so it is already on top for ClosePanel even
            // while the fade is running.
            m_PanelCloseStacks.Push(PanelBase);
            //过渡动画
            if (PanelBase.m_IsDrakOpenClose[0])
            {
                // Open is deferred into ShowBlack's callback, and that callback then calls
                // HideBlack.
                UIRoot.Instance.ShowBlack(false, () => { PanelBase.Open(); UIRoot.Instance.HideBlack(false, null); });
            }
            else
            {
                PanelBase.Open();
            }
        }
        /// <summary>
        /// 关闭栈顶的Panel (因为和栈的push/pop 只能关闭栈顶的Panel)
        /// </summary>
        public void ClosePanel()
        {
            // Stack.Pop throws InvalidOperationException on an empty stack, so each ClosePanel
            // needs an earlier OpenPanel.
            PanelBase PanelBase = m_PanelCloseStacks.Pop();
            //过渡动画
            if (PanelBase.m_IsDrakOpenClose[0])
            {
                UIRoot.Instance.ShowBlack(false, () => { PanelBase.Close(); UIRoot.Instance.HideBlack(false, null); });
            }
            else
            {
                PanelBase.Close();
            }
        }
        /// <summary>
        /// 关闭所有Panel
        /// </summary>
        public void CloseAllPanel()
        {
            // Closes immediately, top first, with no fade transition.
            while (m_PanelCloseStacks.Count > 0)
            {
                m_PanelCloseStacks.Pop().Close();//pop后，栈元素减1
            }
        }
        /// <summary>
        /// 打开Pop弹窗面板
        /// </summary>
        /// <param name="PopBase"></param>
        public void OpenPop(PopBase PopBase)
        {
            // A name is registered only once; a different pop with the same name leaves the first
            // entry in place.
            if (!m_PopDic.ContainsKey(PopBase.name))
            {
                m_PopDic.Add(PopBase.name, PopBase);
            }

            PopBase.transform.SetParent(m_PopPanel, false);
            // Remove followed by Add moves an already open pop to the end, so reopening it brings
            // it to the top without a duplicate.
            m_OpenedPops.Remove(PopBase);
            m_OpenedPops.Add(PopBase);

            bool flag = false;
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                // The backdrop shows if any open pop sets m_ShowFg: for example, [A:false, B:true]
                // plus C:false gives true, sized to C.
                flag |= m_OpenedPops[i].m_ShowFg;
            }

            UIRoot.Instance.ShowPops(flag, PopBase.GetComponent<RectTransform>().sizeDelta);

            PopBase.Open();
        }
        public void OpenBagPop(string BagPopName)
        {
            BagPopBase BagPopBase;
            // The first request loads and instantiates the prefab and passes its name to Init;
            // later requests reuse that instance.
            if (!m_BagPopDic.TryGetValue(BagPopName, out BagPopBase))
            {
                GameObject prefab;
                prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.tg_prefabs, BagPopName);
                BagPopBase = Instantiate(prefab).GetComponent<BagPopBase>();
                m_BagPopDic.Add(BagPopName, BagPopBase);
                BagPopBase.Init(new string[] { BagPopName });
                BagPopBase.transform.SetParent(m_PopPanel, false);
            }
            // The current top pop is closed first, which may be this same bag pop, and then the
            // bag pop is placed on top.
            ClosePop();
            m_OpenedPops.Remove(BagPopBase);
            m_OpenedPops.Add(BagPopBase);

            bool flag = false;
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                flag |= m_OpenedPops[i].m_ShowFg;
            }

            UIRoot.Instance.ShowPops(flag, BagPopBase.GetComponent<RectTransform>().sizeDelta);

            BagPopBase.Open();
        }
        /// <summary>
        /// 关闭最近打开的Pop面板
        /// </summary>
        public void ClosePop()
        {
            // With no open pops the close step is skipped, but HidePops still runs.
            if (m_OpenedPops.Count > 0)
            {
                m_OpenedPops[m_OpenedPops.Count - 1].Close();
                m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
            }
            if (m_OpenedPops.Count <= 0)
            {
                UIRoot.Instance.HidePops();
                return;
            }
            else
            {
                // Recomputes the backdrop from the pops that remain and sizes it to the new top
                // pop.
                bool flag = false;
                for (int i = 0; i < m_OpenedPops.Count; i++)
                {
                    flag |= m_OpenedPops[i].m_ShowFg;
                }
                UIRoot.Instance.ShowPops(flag, m_OpenedPops[m_OpenedPops.Count - 1].GetComponent<RectTransform>().sizeDelta);
            }
        }
        /// <summary>
        /// 关闭全部Pop面板
        /// </summary>
        public void CloseAllPop()
        {
            // Closes pops bottom first, then empties the list; the pops stay registered and are
            // not destroyed.
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                m_OpenedPops[i].Close();
            }
            m_OpenedPops.Clear();
            UIRoot.Instance.HidePops();
        }




        /// <summary>
        /// 销毁商店背包Pop(Pop可以继续创建出来，记得在Pop下调用)
        /// </summary>
        /// <param name="Name"></param>
        public void DestroyBagPop(string Name)
        {
            // Removing the cache entry makes the next OpenBagPop load and initialize a fresh
            // instance.
            if (m_BagPopDic.ContainsKey(Name))
            {
                Destroy(m_BagPopDic[Name].gameObject);
                m_BagPopDic.Remove(Name);
            }
        }
    }
}
