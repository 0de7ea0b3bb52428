using UnityEngine;

namespace Scrpts.Game01
{
    /// <summary>
    /// HuangCun's root (on "HC_GameManager", added by HC_Game once the hc_* bundles are in):
    /// builds UIRoot and the managers, opens the start window or a mission.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }

        private void Awake()
        {
            // Set before Init: the managers add themselves to this object through Instance.
            Instance = this;
            Init();
        }

        public void Init()
        {
            // UIRoot first: GameDataManager reports broken saves through it.
            GameObject UIRootPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.hc_prefabs, "UIRoot");
            Instantiate(UIRootPrefab, transform).GetComponent<UIRoot>().Init();
            GameDataManager.Init();
            // The last mission's bag and flags are in before any window: Window_Start's reset clears them.
            GameDataManager.GetMissionDatas(Mathf.Max(GameDataManager.LastMission, 0));
            WindowManager.Instance.Init();
            MissionManager.Instance.Init();
            SoundManager.Instance.Init();
            LanguageManager.Instance.Init();
        }

        /// <summary>
        /// 显示开始界面
        /// </summary>
        public void ShowStartWindow()
        {
            // With anchors stretched to the parent, sizeDelta is added to the parent's size.
            UIRoot.Instance.RegionResolution.anchorMax = new Vector2(1, 1);
            UIRoot.Instance.RegionResolution.anchorMin = new Vector2(0, 0);
            UIRoot.Instance.RegionResolution.sizeDelta = Game.DataManager.rSize;

            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        }

        /// <summary>
        /// 开始游戏: goes on with the last mission reached (the first when none is).
        /// </summary>
        public void StartGame()
        {
            StartMission(Mathf.Max(GameDataManager.LastMission, 0));
        }

        /// <summary>
        /// 开始游戏玩法
        /// </summary>
        public void StartMission(int MissionIndex)
        {
            Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // The data is loaded on the first start, after a reset dropped it
            // (Window_Start.Btn_DeleteInfos) or for another mission; the same mission keeps its bag.
            if (Bag == null || GameDataManager.m_MissionDic == null || MissionIndex != GameDataManager.LastMission)
            {
                GameDataManager.DeleteMissionDic();
                GameDataManager.GetMissionDatas(MissionIndex);
                GameDataManager.LastMission = MissionIndex;
                if (Bag != null)
                {
                    Bag.ResetBagInfo();
                }
            }

            WindowManager.Instance.CloseWindow(WindowName.Window_Start);
            WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
            WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);

            MissionManager.Instance.OpenMission((MissionName)MissionIndex);
        }

        /// <summary>
        /// 返回开始界面
        /// </summary>
        public void BackToStart()
        {
            MissionManager.Instance.CloseMissionNow();
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
            MissionManager.Instance.ClearAll();
        }
    }
}
