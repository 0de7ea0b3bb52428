/*
 * Wiring puzzle that switches off the dark-room effect. Each side button steps its line upward
 * through five heights and then wraps back, and pressing the switch checks both lines. When both
 * sides sit on step 3, the puzzle stops and hides the FixLighting loop on m_MyDarkRoom, saves
 * PCM9LightingPanel, closes the popup and deactivates itself. Otherwise the lines drop back and
 * the switch flips off again. LockOpen runs the same success sequence through the LockBase route.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class LightingPanel : LockBase
    {
        public GameObject m_LeftLine;
        public Image m_MyLeftBut;

        public GameObject m_RightLine;
        public Image m_MyRightBut;

        public GameObject m_MyDarkRoom;
        public Image m_SwitchOn;
        public Image m_SwitchOff;
        /// <summary>
        /// Counts clicks on the left button from 0 to 5; step 5 wraps back to 0 after its tween.
        /// </summary>
        private int m_LeftStep; 
        private int m_RightStep;
        public void IClickLeftBut()
        {
            SoundManager.Instance.PlayEffect(SoundName.rotateSwitch);
            // The button stays unclickable for 0.5 s, longer than the 0.4 s tween and the 0.4 s
            // ResetLeft delay, so a click cannot land mid-move or push the step past 5 before it
            // wraps.
            m_MyLeftBut.raycastTarget = false;
            Invoke("ShowLeft", 0.5f);
            m_LeftStep++;
            switch (m_LeftStep)
            {
                case 1:
                    // Three clicks leave the line at local Y 58.5 with m_LeftStep at 3, the count
                    // IsFixed accepts.
                    m_LeftLine.transform.DOLocalMoveY(19.6f, 0.4f, false);
                    break;
                case 2:
                    m_LeftLine.transform.DOLocalMoveY(37.5f, 0.4f, false);
                    break;
                case 3:
                    m_LeftLine.transform.DOLocalMoveY(58.5f, 0.4f, false);
                    break;
                case 4:
                    m_LeftLine.transform.DOLocalMoveY(74.13f, 0.4f, false);
                    break;
                case 5:
                    m_LeftLine.transform.DOLocalMoveY(89.98f, 0.4f, false);
                    // Once the tween to the top finishes, the line snaps to its start and the
                    // count returns to 0.
                    Invoke("ResetLeft", 0.4f);
                    break;
                default:
                    break;
            } 
        }

        public void IClickRightBut()
        {
            SoundManager.Instance.PlayEffect(SoundName.rotateSwitch);
            m_MyRightBut.raycastTarget = false;
            Invoke("ShowRight", 0.5f);
            m_RightStep++;
            switch (m_RightStep)
            {
                case 1:
                    m_RightLine.transform.DOLocalMoveY(20.77f, 0.4f, false);
                    break;
                case 2:
                    m_RightLine.transform.DOLocalMoveY(38.4f, 0.4f, false);
                    break;
                case 3:
                    m_RightLine.transform.DOLocalMoveY(54.07f, 0.4f, false);
                    break;
                case 4:
                    m_RightLine.transform.DOLocalMoveY(72.55f, 0.4f, false);
                    break;
                case 5:
                    m_RightLine.transform.DOLocalMoveY(88.7f, 0.4f, false);
                    Invoke("ResetRight", 0.4f);
                    break;
                default:
                    break;
            }
        }

        void ResetLeft()
        {
            m_LeftLine.transform.localPosition = new Vector3(0,0,0);
            m_LeftStep = 0;
        }

        void ResetRight()
        {
            // The right line rests at a nonzero local X, so this reset restores that offset; the
            // Y-only tweens elsewhere leave X untouched.
            m_RightLine.transform.localPosition = new Vector3(-4.059982f, 0, 0);
            m_RightStep = 0;
        }

        public void ShowLeft()
        {
            m_MyLeftBut.raycastTarget = true;
        }

        public void ShowRight()
        {
            m_MyRightBut.raycastTarget = true;
        }

        public void IsFixed()
        {
           
            m_SwitchOff.gameObject.SetActive(false);
            m_SwitchOn.gameObject.SetActive(true);
            // Only the step counts are checked, not where the lines actually are.
            if (m_LeftStep==3 && m_RightStep == 3)
            {
                m_MyDarkRoom.GetComponent<FixLighting>().CancelInvokeFunction();
                m_MyDarkRoom.gameObject.SetActive(false);
                GameDataManager.SaveOperationData("PCM9LightingPanel");
                MissionManager.Instance.ClosePop();
                UIRoot.Instance.ShowTop("2902");
                gameObject.SetActive(false);
            }
            else
            {
                // A wrong attempt drops both lines to Y 0 and clears both counts, so the next
                // attempt starts again from step 1 on each side.
                m_LeftLine.transform.DOLocalMoveY(0, 0.4f, false);
                m_RightLine.transform.DOLocalMoveY(0, 0.4f, false);
                m_RightStep = 0;m_LeftStep = 0;
                // The switch image returns to off only after the 0.4 s drop has finished.
                Invoke("ControlSwitch", 0.4f);
            }
        }

        public override void LockOpen()
        { 
            base.LockOpen();
            m_MyDarkRoom.GetComponent<FixLighting>().CancelInvokeFunction();
            m_MyDarkRoom.gameObject.SetActive(false);
            GameDataManager.SaveOperationData("PCM9LightingPanel");
            MissionManager.Instance.ClosePop();

            UIRoot.Instance.ShowTop("2902");
            gameObject.SetActive(false);

        }

        private void ControlSwitch()
        {
            m_SwitchOn.gameObject.SetActive(false);
            m_SwitchOff.gameObject.SetActive(true);
        }
    }
}
