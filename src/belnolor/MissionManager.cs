/*
 * Runs mission screens and popups under UIRoot's mission and popup panels. Init starts an async
 * load of one prefab per MissionName value into a cache keyed by asset name. StartMission reads
 * that cache, loads synchronously on a miss, and creates each mission instance once, reusing it
 * later unless the mission asks to be destroyed on close. Only one mission is current at a time,
 * and opening another first closes the current one. Bag popups are created by name and cached,
 * other popups are registered by GameObject name, and Clear destroys the instances in all three
 * dictionaries.
 */
namespace belnolor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class MissionManager : MonoBehaviour
    {

        /// <summary>
        /// Bag popup instances, keyed by the prefab name used to create them.
        /// </summary>
        Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
        /// <summary>
        /// Live mission instances, reused by StartMission until Clear or a destroy-on-close removes
        /// them.
        /// </summary>
        Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();
        /// <summary>
        /// Popups registered through OpenPop, keyed by GameObject name.
        /// </summary>
        Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();

        /// <summary>
        /// Prefab cache filled by Init's async loads and by StartMission's synchronous fallback.
        /// </summary>
        Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();
        public static MissionManager Instance { get; private set; }
        public RectTransform m_MissionPanel { get; private set; }
        public RectTransform m_PopPanel { get; private set; }
        public MissionBase m_MissionNow { get; private set; }
        public void Init()
        {
            Instance = this;
            m_MissionPanel = UIRoot.Instance.m_MissionPanel;
            m_PopPanel = UIRoot.Instance.m_PopPanel;
            // Keys are asset.name, so a prefab is found only if its asset name equals the
            // MissionName text. A repeated asset is ignored.
            LoadFinishCallBack callBack = delegate (UnityEngine.Object asset)
            {
                lock (m_MissionPrefabDic)
                {
                    if (m_MissionPrefabDic.ContainsKey(asset.name))
                        return;
                    m_MissionPrefabDic.Add(asset.name, asset as GameObject);
                }
            };
            string[] NameList = Enum.GetNames(typeof(MissionName));
            for (int i = 0; i < NameList.Length; i++)
            {
                StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.belnolor_prefabs, NameList[i], callBack));
            }
        }

        /// <summary>
        /// 清空关卡，返回到选择关卡界面调用
        /// </summary>
        public void Clear()
        {
            // Only instances are destroyed. The prefab cache stays, so later missions still skip
            // loading.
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

        public void OpenMission(MissionName Name, GameObject PreScene)
        {
            StartCoroutine(StartMission(Name, PreScene));
        }

        /// <summary>
        /// The first call for a name loads the prefab synchronously, creates it, calls Init with
        /// its name and parents it under the popup panel. Later calls reuse that instance.
        /// </summary>
        public void OpenBagPop(string Name)
        {
            BagPopBase pop = null;
            if (!m_BagPopDic.TryGetValue(Name, out pop))
            {
                GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.belnolor_prefabs, Name);
                if (prefab == null)
                {
                    Debug.LogError(AppConst.BagPopPath + "下不存在关卡预制体" + Name);
                    return;
                }
                pop = Instantiate(prefab).GetComponent<BagPopBase>();
                m_BagPopDic.Add(Name, pop);
                pop.Init(new string[] { Name });
                pop.transform.SetParent(Instance.m_PopPanel, false);
            }
            UIRoot.Instance.OpenPop(pop);
            pop.Open();
        }


        /// <summary>
        /// A different popup with a name already registered is not stored or re-parented, but it is
        /// still opened.
        /// </summary>
        public void OpenPop(PopBase Pop)
        {
            if (!m_PopDic.ContainsKey(Pop.name))
            {
                m_PopDic.Add(Pop.name, Pop);
                Pop.transform.SetParent(Instance.m_PopPanel, false);
            }
            UIRoot.Instance.OpenPop(Pop);
            Pop.Open();
        }

        public void DestroyBagPop(string Name)
        {
            if (m_BagPopDic.ContainsKey(Name))
            {
                Destroy(m_BagPopDic[Name].gameObject);
                m_BagPopDic.Remove(Name);
            }

        }
        /// <summary>
        /// Requires m_MissionNow to be set. Destroy-on-close missions are dropped from the instance
        /// cache so the next open rebuilds them from the prefab; other missions stay cached.
        /// </summary>
        public void CloseMissionNow()
        {
            m_MissionNow.Close();
            if (m_MissionNow.m_CloseDestroy)
            {
                m_MissionDic.Remove(m_MissionNow.m_MissionName);
                Destroy(m_MissionNow.gameObject);
            }
            m_MissionNow = null;
        }

        /// <summary>
        /// With a PreScene, a snapshot crossfade is used and input is blocked. Without one, only
        /// the black loading screen is shown.
        /// </summary>
        IEnumerator StartMission(MissionName Name, GameObject PreScene)
        {
            if (PreScene != null)
            {
                TransitionManager.Instance.Transation();
                UIRoot.Instance.m_LoadImage.raycastTarget = true;
                // Waiting one frame lets TransitionManager capture the old scene at the end of
                // this frame before PreScene is hidden.
                yield return 0;
                PreScene.SetActive(false);
                UIRoot.Instance.ShowBlackLoading();
                if (m_MissionNow != null)
                {
                    CloseMissionNow();
                }
            }
            else
            {
                UIRoot.Instance.ShowBlackLoading();
                if (m_MissionNow != null)
                {
                    CloseMissionNow();
                }
            }

            MissionBase mission = null;
            if (!m_MissionDic.TryGetValue(Name, out mission))
            {
                GameObject Prefab;
                lock (m_MissionPrefabDic)
                {
                    if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out Prefab))
                    {
                        Prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.belnolor_prefabs, Name.ToString());
                        if (Prefab == null)
                        {
                            Debug.LogError(AppConst.MissionPath + "下不存在关卡预制体" + Name.ToString());
                            // Ends the coroutine with the loading screen still shown, and the
                            // previous mission already closed.
                            yield break;
                        }
                        m_MissionPrefabDic.Add(Name.ToString(), Prefab);
                    }
                }

                mission = Instantiate(Prefab).GetComponent<MissionBase>();
                mission.transform.SetParent(Instance.m_MissionPanel, false);
                // Init runs before the instance is cached and opened.
                mission.Init(this, Name);
                m_MissionDic.Add(Name, mission);
            }

            m_MissionNow = mission;
            mission.Open();

            if (PreScene != null)
            {
                UIRoot.Instance.CloseLoading(false);
                UIRoot.Instance.m_LoadImage.raycastTarget = true;
                // Lets TransitionManager capture the new mission frame and start the fade. Input
                // stays blocked until the fade ends and TransitionManager clears raycastTarget.
                TransitionManager.Instance.m_NextSceneReady = true;

                SoundManager.Instance.PlayEffect(SoundName.effect_change);
            }
            else
            {
                UIRoot.Instance.CloseLoading(true);
            }


            yield return null;
        }
    }
}
