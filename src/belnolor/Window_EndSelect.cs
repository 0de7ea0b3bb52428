/*
 * Shows the ending-choice window. On open it reveals ending options according to two saved jigsaw
 * flags; its buttons either restart the Mission7 fight or record the chosen ending index and move
 * to Mission12.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    public class Window_EndSelect : WindowBase
    {
        public GameObject[] m_EndGos;

        public Window_EndSelect() :
            base()
        {
        }

        public override void Open()
        {
            base.Open();
            bool l_Finish1PartJigsaw = GameDataManager.Instance.GetOpreationData("CompleteJigsaw1Part");
            bool l_Finish2PartJigsaw = GameDataManager.Instance.GetOpreationData("CompleteJigsaw2Part");
            // Either finished jigsaw unlocks the first option, and both together also unlock the
            // second. Options are only ever switched on here, never off.
            if (l_Finish1PartJigsaw || l_Finish2PartJigsaw)
            {
                m_EndGos[0].SetActive(true);
            }
            if (l_Finish1PartJigsaw && l_Finish2PartJigsaw)
            {
                m_EndGos[1].SetActive(true);
            }
        }

        public void Btn_ReFight()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            MissionManager.Instance.OpenMission(MissionName.Mission7, null);
            ((Mission7)MissionManager.Instance.m_MissionNow).m_PanelFight.Open();
            Close();
        }

        public void Btn_EndSlect(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Close();
            // The chosen index is stored in m_EndIndex before the switch to Mission12.
            GameDataManager.Instance.m_EndIndex = index;
            GameManager.Instance.GoTo(MissionName.Mission12, false);
        }
    }
}
