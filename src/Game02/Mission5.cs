/*
 * Mission screen with a beam and key image. MoveBeamAnimation plays a machine sound and animates
 * both, while MoveBeam sets the same end positions at once. Btn_Next moves on with GoTo(5, true)
 * and saves completion data. ShowTip passes tips to the base only after both listed operations are
 * recorded.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class Mission5 : MissionBase
    {
        public Image m_beamImage2;
        public Image m_keyImage;

        public override void InitOperation()
        {
            base.InitOperation();
        }

        public void Btn_Next()
        {
            GameManager.Instance.GoTo(5, true);
            GameDataManager.SaveOperationData("M5Finish");
            GameDataManager.SaveSetting("Mission1Finish", "5");
        }

        public void MoveBeamAnimation()
        {
            SoundManager.Instance.PlayEffect(SoundName.machineStart);
            Sequence seq = DOTween.Sequence();
            seq.Append(m_beamImage2.transform.DOLocalMoveX(0f, 1f));
            // Insert at time 0 runs the key drop alongside the beam move, so both finish in one
            // second rather than two.
            seq.Insert(0f, m_keyImage.transform.DOLocalMoveY(-240f, 1f));
        }

        public void MoveBeam()
        {
            m_beamImage2.transform.localPosition = new Vector3(0, m_beamImage2.transform.localPosition.y, 0);
            m_keyImage.transform.localPosition = new Vector3(m_keyImage.transform.localPosition.x, -240f, 0);
        }

        public override void ShowTip(string tipId)
        {
            // Unless both items are recorded as obtained, the tip request is silently dropped.
            if (GameDataManager.GetOpreationData("GetM5rocker") && GameDataManager.GetOpreationData("GetM5LemonJuice"))
            {
                base.ShowTip(tipId);
            }
        }
        public void downBeamAnimationd()
        {
            
        } 
    }
}
