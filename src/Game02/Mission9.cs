/*
 * Mission 9 scene. On wake it shows the lighting panel until PCM9LightingPanel is saved. Btn_Next
 * calls GoTo(9), then saves M9Finish and sets Mission1Finish to 9.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class Mission9 : MissionBase
    {
        public GameObject m_MyPanel;
        private void Awake()
        {
            if (!GameDataManager.GetOpreationData("PCM9LightingPanel"))
            {
                m_MyPanel.gameObject.SetActive(true);
            }
        }

        public override void Init(MissionName Name)
        {
            base.Init(Name);
        }

        public void Btn_Next()
        {
            // GoTo runs before the saves here, whereas Mission8 saves M8Finish first.
            GameManager.Instance.GoTo(9, true);
            GameDataManager.SaveOperationData("M9Finish");
            GameDataManager.SaveSetting("Mission1Finish", "9");
        }
    }
}
