/*
 * Mission root for the Game02 screens, plus serializable per-chapter trigger settings. Init stores
 * the mission name, caches the common and bag windows, initialises the pops and panels, starts the
 * mission's drama chat and plays the game music. Open re-initialises chapter-dependent state when
 * the chapter has changed, brings the mission to the front and refreshes the shared windows. Close
 * hides it and closes all panels and pops. Btn_NextMission records progress and moves on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game02
{
    [System.Serializable]
    public class ChapterLocks
    {
        public ChapterLock[] m_Locks;
    }
    /// <summary>
    /// Applies a stored raycast flag and colour to one trigger image.
    /// </summary>
    [System.Serializable]
    public class ChapterLock
    {
        public Image m_Trigger;
        public bool m_RayCast;
        /// <summary>
        /// The default colour is white with zero alpha, so the trigger is invisible yet still takes
        /// clicks when m_RayCast is true.
        /// </summary>
        public Color m_Color = new Color(1, 1, 1, 0);
        public void Init()
        {
            m_Trigger.raycastTarget = m_RayCast;
            m_Trigger.color = m_Color;
        }
    }

    public class MissionBase : MonoBehaviour
    {
        [HideInInspector]
        public ChapterOperationDatas[] m_OperationDatas;
        [HideInInspector]
        public ChapterLocks[] m_ChapterLocks;
        public MissionName m_MissionName { get; private set; }
        public bool m_CloseDestroy;
        public PopBase[] m_Pops;
        public PanelBase[] m_Panels;
        /// <summary>
        /// The chapter index seen at the last InitOperation; Open compares it with the current one.
        /// </summary>
        private int m_ChapterIndex;
        public Window_Common m_Common { get; private set; }
        public Window_Bag m_Bag { get; private set; }
        public string m_DramaTextId;
        public virtual void Init(MissionName Name)
        {
            m_MissionName = Name;
            m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            // Pops and panels are optional: a null array is skipped, but a null element is not.
            if(m_Pops != null)
            {
                for (int i = 0; i < m_Pops.Length; i++)
                {
                    m_Pops[i].Init();
                }
            }
            if(m_Panels != null)
            {
                for (int i = 0; i < m_Panels.Length; i++)
                {
                    m_Panels[i].Init();
                }
            }
            if (!string.IsNullOrEmpty(m_DramaTextId))
            {
                Window_Chat.ChargeStartChat(m_DramaTextId);
            }
            SoundManager.Instance.PlayBGM(SoundName.gameBgm);
        }
        public virtual void ShowTip(string tipId)
        {
            UIRoot.Instance.ShowTop(tipId);
        }
        /// <summary>
        /// Derived missions can extend this; the base only records the current chapter.
        /// </summary>
        public virtual void InitOperation()
        {
            m_ChapterIndex = GameDataManager.ChapterIndex;
        }
        public virtual void Open()
        {
            // m_ChapterIndex starts at 0, so before any InitOperation the first Open
            // re-initialises only when the current chapter is not 0.
            if (m_ChapterIndex != GameDataManager.ChapterIndex)
            {
                InitOperation();
            }
            // As the last sibling it draws on top of its siblings in the UI.
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).RefreshName(this);
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).InitSetring();
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).ResetBagInfo();
            UIRoot.Instance.CloseLoading();
        }
        public virtual void Close()
        {
            gameObject.SetActive(false);
            MissionManager.Instance.CloseAllPanel();
            MissionManager.Instance.CloseAllPop();
        }

        #region Button Event
        public void Btn_ClosePanel()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            MissionManager.Instance.ClosePanel();
        }
        public void Btn_GoToMission(int Missionindex)
        {
            GameManager.Instance.GoTo(Missionindex);
        }
        public void Btn_NextMission()
        {
            // Example: LastMission 3 becomes 4, the flag "M4Finish" is saved and GoTo(4) is
            // called. The flag name uses the new number.
            GameDataManager.LastMission++;
            string opreationName = "M" + GameDataManager.LastMission + "Finish";
            GameDataManager.SaveOperationData(opreationName);
            GameManager.Instance.GoTo(GameDataManager.LastMission);

        }
        #endregion
    }
}
