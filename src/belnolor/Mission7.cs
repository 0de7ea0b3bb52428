using UnityEngine;

namespace belnolor
{
    /// <summary>
    /// The fight scene. m_IsFight is true while its fight panel is open.
    /// </summary>
    public class Mission7 : MissionBase
    {
        public PanelFight m_PanelFight;

        public bool m_IsFight { get; internal set; }
    }

    /// <summary>
    /// The fight panel of Mission7; its failure panel offers a retry or a skip.
    /// </summary>
    public class PanelFight : PanelBase
    {
        public GameObject m_FaildGo;

        public override void Open()
        {
            base.Open();
            m_FaildGo.SetActive(false);
            GetComponentInParent<Mission7>().m_IsFight = true;
        }

        public override void Close()
        {
            base.Close();
            GetComponentInParent<Mission7>().m_IsFight = false;
        }

        public void ShowFaildPanel()
        {
            m_FaildGo.SetActive(true);
        }
    }
}
