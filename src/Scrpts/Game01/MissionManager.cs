/*
 * Drives the mission screens through one MonoBehaviour singleton on the GameManager object. Init
 * takes the mission and pop panels from UIRoot and starts an async preload of the last unlocked
 * mission's prefab. OpenMission creates a mission from that prefab cache, or loads the prefab
 * right away, and reuses instances by name. Panels are closed in stack order and pop-ups in list
 * order, with the last item being the topmost. After each pop change the UIRoot pop background is
 * shown if any open pop wants its foreground and is sized to the top pop. Init must run before
 * opening anything, because missions and pops are parented to the panels it sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts.Game01
{
    public class MissionManager : MonoBehaviour
    {
        private static MissionManager m_Instance;

        /// <summary>
        /// Bag pops keyed by the prefab name they were loaded from.
        /// </summary>
        Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
        /// <summary>
        /// Pops keyed by their GameObject name and registered on first open.
        /// </summary>
        Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();
        Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();
        /// <summary>
        /// Prefab cache keyed by asset name, which is the same text as the MissionName.
        /// </summary>
        Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();

        /// <summary>
        /// Panels in opening order, so ClosePanel always closes the most recently opened one.
        /// </summary>
        System.Collections.Generic.Stack<PanelBase> m_PanelCloseStacks = new System.Collections.Generic.Stack<PanelBase>();
        /// <summary>
        /// Open pops in opening order; the last entry is the topmost.
        /// </summary>
        List<PopBase> m_OpenedPops = new List<PopBase>();
        public static MissionManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // Created lazily, on first access, as a component on GameManager's GameObject.
                    m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
                }
                return m_Instance;
            }
        }

        public RectTransform m_MissionPanel { get; private set; }
        public RectTransform m_PopPanel { get; private set; }
        public MissionBase m_MissionNow { get; private set; }

        /// <summary>
        /// 初始化关卡管理器
        /// </summary>
        public void Init()
        {
            m_MissionPanel = UIRoot.Instance.m_MissionPanel;
            m_PopPanel = UIRoot.Instance.m_PopPanel;

            LoadFinishCallBack finishCallBack = (asset) =>
            {
                lock (m_MissionPrefabDic)
                {
                    // If OpenMission has already loaded this prefab directly, the async result is
                    // dropped instead of making Add throw on a duplicate key.
                    if (m_MissionPrefabDic.ContainsKey(asset.name))
                    {
                        return;
                    }
                    m_MissionPrefabDic.Add(asset.name, asset as GameObject);
                }
            };
            int missionNum = GameDataManager.LastMission;
            // Clamps the saved index into the enum range. With 5 missions, -1 becomes 0 and 7
            // becomes 4.
            if (missionNum < 0)
            {
                missionNum = 0;
            }
            var missions = System.Enum.GetNames(typeof(MissionName));
            if (missionNum >= missions.Length)
            {
                missionNum = missions.Length - 1;
            }
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.hc_prefabs, missions[missionNum], finishCallBack));
        }

        public void ClearAll()
        {
            // The prefab cache, m_MissionNow, m_OpenedPops and the panel stack are not cleared
            // here.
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
            m_BagPopDic.Clear();
            m_MissionDic.Clear();
            m_PopDic.Clear();
        }

        public void OpenMission(MissionName Name)
        {
            UIRoot.Instance.ShowLoading(true);
            if (m_MissionNow != null)
            {
                // Closes the current mission first; a mission flagged m_CloseDestroy is destroyed
                // at this point.
                CloseMissionNow();
            }
            MissionBase mission;
            if (!m_MissionDic.TryGetValue(Name, out mission))
            {
                GameObject MissionPrefab;
                lock (m_MissionPrefabDic)
                {
                    if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out MissionPrefab))
                    {
                        // Loads synchronously when the async preload has not finished or covered a
                        // different mission.
                        MissionPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.hc_prefabs, Name.ToString());
                        m_MissionPrefabDic.Add(Name.ToString(), MissionPrefab);
                    }
                }
                mission = Instantiate<GameObject>(MissionPrefab).GetComponent<MissionBase>();
                mission.transform.SetParent(m_MissionPanel, false);
                mission.Init(Name);
                m_MissionDic.Add(Name, mission);
            }

            // An instance is created once per name and reused until CloseMissionNow destroys it.
            m_MissionNow = mission;
            mission.Open();
        }

        public void CloseMissionNow()
        {
            if (m_MissionNow != null)
            {
                m_MissionNow.Close();
                // Removing the mission from m_MissionDic makes the next OpenMission build a fresh
                // instance from the cached prefab.
                if (m_MissionNow.m_CloseDestroy)
                {
                    m_MissionDic.Remove(m_MissionNow.m_MissionName);
                    Destroy(m_MissionNow.gameObject);
                }
                m_MissionNow = null;
            }
        }

        public void OpenPanel(PanelBase PanelBase)
        {
            m_PanelCloseStacks.Push(PanelBase);
            // Flag [0] makes the open happen inside a fade to black, and the black is hidden only
            // after Open runs.
            if (PanelBase.m_IsDrakOpenClose[0])
            {
                UIRoot.Instance.ShowBlack(false, delegate ()
                {
                    PanelBase.Open();
                    UIRoot.Instance.HideBlack(false, null);
                });
            }
            else
            {
                PanelBase.Open();
            }
        }

        public void ClosePanel()
        {
            // Stack.Pop throws if no panel is open.
            var panel = m_PanelCloseStacks.Pop();
            if (panel.m_IsDrakOpenClose[0])
            {
                UIRoot.Instance.ShowBlack(false, delegate ()
                {
                    panel.Close();
                    UIRoot.Instance.HideBlack(false, null);
                });
            }
            else
            {
                panel.Close();
            }
        }
        public void CloseAllPanel()
        {
            while (m_PanelCloseStacks.Count > 0)
            {
                // Closes the newest first and skips the black transition.
                m_PanelCloseStacks.Pop().Close();
            }
        }
        public void OpenPop(PopBase PopBase)
        {
            if (!m_PopDic.ContainsKey(PopBase.name))
            {
                m_PopDic.Add(PopBase.name, PopBase);
                PopBase.transform.SetParent(m_PopPanel, false);
            }
            // Remove then Add moves an already open pop to the top without adding it twice.
            m_OpenedPops.Remove(PopBase);
            m_OpenedPops.Add(PopBase);
            bool showFg = false;
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                // ORs over every open pop: pops with m_ShowFg false and true give true.
                showFg |= m_OpenedPops[i].m_ShowFg;
            }
            UIRoot.Instance.ShowPops(showFg, PopBase.GetComponent<RectTransform>().sizeDelta);
            PopBase.Open();
        }

        public void OpenBagPop(string BagPopName)
        {
            BagPopBase pop;
            // Bag pops are cached in m_BagPopDic, not in m_PopDic, and are set up once with their
            // prefab name.
            if (!m_BagPopDic.TryGetValue(BagPopName, out pop))
            {
                GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.hc_prefabs, BagPopName);
                pop = Instantiate<GameObject>(prefab).GetComponent<BagPopBase>();
                m_BagPopDic.Add(BagPopName, pop);
                pop.Init(new string[] { BagPopName });
                pop.transform.SetParent(m_PopPanel, false);
            }

            m_OpenedPops.Remove(pop);
            m_OpenedPops.Add(pop);
            bool showFg = false;
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                showFg |= m_OpenedPops[i].m_ShowFg;
            }
            UIRoot.Instance.ShowPops(showFg, pop.GetComponent<RectTransform>().sizeDelta);
            pop.Open();
        }

        public void ClosePop()
        {
            // Closes the topmost pop; an empty list makes the index -1 and throws.
            m_OpenedPops[m_OpenedPops.Count - 1].Close();
            m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
            if (m_OpenedPops.Count <= 0)
            {
                UIRoot.Instance.HidePops();
            }
            else
            {
                bool showFg = false;
                for (int i = 0; i < m_OpenedPops.Count; i++)
                {
                    showFg |= m_OpenedPops[i].m_ShowFg;
                }

                // Recomputes the foreground from the remaining pops and sizes it to the new top
                // pop.
                UIRoot.Instance.ShowPops(showFg, m_OpenedPops[m_OpenedPops.Count - 1].GetComponent<RectTransform>().sizeDelta);
            }
        }

        public void CloseAllPop()
        {
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                m_OpenedPops[i].Close();
            }
            m_OpenedPops.Clear();
            UIRoot.Instance.HidePops();
        }

        public void DestroyBagPop(string Name)
        {
            if (m_BagPopDic.ContainsKey(Name))
            {
                Destroy(m_BagPopDic[Name].gameObject);
                // The next OpenBagPop with this name instantiates the prefab again.
                m_BagPopDic.Remove(Name);
            }
        }
    }
}
