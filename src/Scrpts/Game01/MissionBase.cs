using UnityEngine;

namespace Scrpts.Game01
{
    /// <summary>
    /// Base of a mission scene (prefab named after its MissionName). MissionManager instantiates it
    /// under UIRoot.m_MissionPanel, calls Init once and Open on every open.
    /// </summary>
    public class MissionBase : MonoBehaviour
    {
        public MissionName m_MissionName { get; private set; }
        // Destroyed on close instead of kept for the next open
        public bool m_CloseDestroy;

        public virtual void Init(MissionName Name)
        {
            m_MissionName = Name;
        }

        public virtual void Open()
        {
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).RefreshName(this);
            // Opening a mission shows the loading cover (MissionManager.OpenMission); it ends here.
            UIRoot.Instance.CloseLoading();
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
            MissionManager.Instance.CloseAllPanel();
            MissionManager.Instance.CloseAllPop();
        }
    }
}
