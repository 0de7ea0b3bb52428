using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// TeGong's start screen: the mission list (a mission is open once the setting "Mission" + index
    /// is saved; Mission0 always is), delete a mission's save, back to the hub.
    /// </summary>
    public class Window_Start : WindowBase
    {
        // Mission list, shown by Btn_OpenMissionSelect
        public RectTransform m_MissionSelectPanel;
        // One button per MissionName, in order
        public Button[] m_MissionBtns;

        private int m_SelectIndex;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            for (int i = 0; i < m_MissionBtns.Length; i++)
            {
                int index = i;
                m_MissionBtns[i].onClick.AddListener(() => { Btn_MissionClick(index); });
            }
        }

        public override void Open()
        {
            base.Open();
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            if (GameDataManager.LastMission != -1)
            {
                m_SelectIndex = GameDataManager.LastMission;
            }
            for (int i = 0; i < m_MissionBtns.Length; i++)
            {
                RefreshMission(i);
            }
        }

        public void RefreshMission(int MissionIndex)
        {
            if (MissionIndex < m_MissionBtns.Length)
            {
                m_MissionBtns[MissionIndex].interactable = GameDataManager.GetSetttingData("Mission" + MissionIndex, false);
            }
        }

        /// <summary>
        /// Clears the save of the selected mission (Window_CW.ShowDeleteSave's yes).
        /// </summary>
        public void DeleteSave()
        {
            GameDataManager.ClearMissionDatas(m_SelectIndex);
            MissionManager.Instance.ClearAll();
            // -1 makes the next StartMission reload the cleared data
            GameDataManager.LastMission = -1;
        }

        public void Btn_OpenMissionSelect()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MissionSelectPanel.gameObject.SetActive(true);
        }

        public void Btn_CloseMissionSelect()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MissionSelectPanel.gameObject.SetActive(false);
        }

        public void Btn_MissionClick(int MissionIndex)
        {
            SoundManager.Instance.PlayEffect(SoundName.missionButton);
            if (!GameDataManager.GetSetttingData("Mission" + MissionIndex, false))
            {
                return;
            }
            m_SelectIndex = MissionIndex;
            GameManager.Instance.StartMission(MissionIndex);
        }

        public void Btn_DeleteSave(int MissionIndex)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_SelectIndex = MissionIndex;
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowDeleteSave(this);
        }

        public void Btn_Back()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            GameManager.Instance.BackToFirst();
        }
    }
}
