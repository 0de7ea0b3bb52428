/*
 * Runs a wiring puzzle with five switches and a line that grows across four barriers. Clicking a
 * switch toggles it, and opening one closes the switch opened before it, unless the line has
 * already passed through that one. Clicking the first barrier and then barriers 0 to 3 extends
 * m_MyLine only while the next switch in order is open. If that switch is closed, a short line is
 * drawn and the board resets after 0.5 s. Passing all five saves PCM12GreenMgr and opens the
 * lighting popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class GreenMgr : LockBase
    {
        public LightingPop m_LightPop;
        public Image m_Light, m_MyFixBut, m_MyLine, m_FristBarrie;
        public Image[] m_MyImage, m_MyOpneImage, m_MyBarrier, m_MyBarrierBut;
        /// <summary>
        /// Which of the five switches currently shows its open image.
        /// </summary>
        private bool[] m_MyImageIsOpen = new bool[5];
        /// <summary>
        /// Set once the line has passed switch i. A passed switch cannot be closed, and clicking it
        /// resets the whole board.
        /// </summary>
        private bool[] m_IsIThroughImage = new bool[5];
        /// <summary>
        /// Index of the switch last opened, or 6 when none is open; 6 is the value every branch
        /// below tests against.
        /// </summary>
        private int m_OpenSwitch = 6;
        /// <summary>
        /// The five click handlers share one pattern. Example for switch 0 after switch 2 was
        /// opened: m_OpenSwitch is 2, so HideItem(2) closes it, then switch 0 opens and
        /// m_OpenSwitch becomes 0. A second click on switch 0 closes it and sets 6.
        /// </summary>
        public void IClickBut0()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Touching a switch the line already runs through restarts the puzzle.
            if (m_IsIThroughImage[0])
            {
                ResetGreen();
                return;
            }

            if (m_OpenSwitch != 6 && m_OpenSwitch != 0)
            {
                HideItem(m_OpenSwitch);
            }
            else if (m_OpenSwitch == 0)
            {
                m_MyImage[0].Show();
                m_MyImageIsOpen[0] = false;
                m_MyOpneImage[0].Hide();
                m_OpenSwitch = 6;
                return;
            }
            m_MyImage[0].Hide();
            m_MyOpneImage[0].Show();
            m_MyImageIsOpen[0] = true;
            m_OpenSwitch = 0;
        }

        public void IClickBut1()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_IsIThroughImage[1])
            {
                ResetGreen();
                return;
            }

            if (m_OpenSwitch != 6 && m_OpenSwitch != 1)
            {
                HideItem(m_OpenSwitch);
            }
            else if (m_OpenSwitch == 1)
            {
                m_MyImage[1].Show();
                m_MyImageIsOpen[1] = false;
                m_MyOpneImage[1].Hide();
                m_OpenSwitch = 6;
                return;
            }
            m_MyImage[1].Hide();
            m_MyOpneImage[1].Show();
            m_MyImageIsOpen[1] = true;
            m_OpenSwitch = 1;
        }

        public void IClickBut2()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            if (m_IsIThroughImage[2])
            {
                ResetGreen();
                return;
            }

            if (m_OpenSwitch != 6 && m_OpenSwitch != 2)
            {
                HideItem(m_OpenSwitch);
            }
            else if (m_OpenSwitch == 2)
            {
                m_MyImage[2].Show();
                m_MyImageIsOpen[2] = false;
                m_MyOpneImage[2].Hide();
                m_OpenSwitch = 6;
                return;
            }
            m_MyImage[2].Hide();
            m_MyOpneImage[2].Show();
            m_MyImageIsOpen[2] = true;
            m_OpenSwitch = 2;
        }

        public void IClickBut3()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_IsIThroughImage[3])
            {
                ResetGreen();
                return;
            }

            if (m_OpenSwitch != 6 && m_OpenSwitch != 3)
            {
                HideItem(m_OpenSwitch);
            }
            else if (m_OpenSwitch == 3)
            {
                m_MyImage[3].Show();
                m_MyImageIsOpen[3] = false;
                m_MyOpneImage[3].Hide();
                m_OpenSwitch = 6;
                return;
            }
            m_MyImage[3].Hide();
            m_MyOpneImage[3].Show();
            m_MyImageIsOpen[3] = true;
            m_OpenSwitch = 3;
        }

        public void IClickBut4()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_IsIThroughImage[4])
            {
                ResetGreen();
                return;
            }

            if (m_OpenSwitch != 6 && m_OpenSwitch != 4)
            {
                HideItem(m_OpenSwitch);
            }
            else if (m_OpenSwitch == 4)
            {
                m_MyImage[4].Show();
                m_MyOpneImage[4].Hide();
                m_MyImageIsOpen[4] = false;
                m_OpenSwitch = 6;
                return;
            }
            m_MyImage[4].Hide();
            m_MyOpneImage[4].Show();
            m_MyImageIsOpen[4] = true;
            m_OpenSwitch = 4;
        }

        /// <summary>
        /// Closes switch a unless the line has passed it, so switches already used stay open while
        /// the player opens the next one. Example: the line passes switch 0, the player clicks
        /// switch 1, m_OpenSwitch is 0, and HideItem(0) returns without closing it.
        /// </summary>
        private void HideItem(int a)
        {
            if (a == 0 && m_IsIThroughImage[0])
            {
                return;
            }
            if (a == 1 && m_IsIThroughImage[1])
            {
                return;
            }
            if (a == 2 && m_IsIThroughImage[2])
            {
                return;
            }
            if (a == 3 && m_IsIThroughImage[3])
            {
                return;
            }
            m_MyImage[a].Show();
            m_MyOpneImage[a].Hide();
            m_MyImageIsOpen[a] = false;

        }

        /// <summary>
        /// Each barrier click tests the switch the line would cross next. The first barrier tests
        /// switch 0, barrier 0 tests switch 1, and so on up to barrier 3, which tests switch 4.
        /// </summary>
        public void IClickFristBarrier() 
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_FristBarrie.Hide();
            m_FristBarrie.raycastTarget = false;
            if (m_MyImageIsOpen[0] == true)
            {
                m_MyBarrier[0].Show();
                // Each click disables the barrier just used, and only the barrier just revealed
                // accepts taps, which forces the barriers to be clicked in order.
                m_MyBarrierBut[0].raycastTarget = true;
                // Line widths are set directly for each step. The widths for an open switch run
                // 102.3, 176.2, 247.4, 322.16 and 405.01, and each failure width stops short of
                // the matching pass width.
                m_MyLine.rectTransform.sizeDelta = new Vector2(102.3f, 10);
                m_IsIThroughImage[0] = true;
            }
            else 
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(58.72f, 10);
                // Invoke looks the method up by name, so renaming ResetGreen breaks these delayed
                // resets without a compile error.
                Invoke("ResetGreen",0.5f);
            }
        }

        public void IClickBarrier0() 
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyBarrierBut[0].raycastTarget = false;
            m_MyBarrier[0].Hide();
            if (m_MyImageIsOpen[1] == true)
            {
                m_MyBarrier[1].Show();
                m_MyBarrierBut[1].raycastTarget = true;
                m_MyLine.rectTransform.sizeDelta = new Vector2(176.2f, 10);
                m_IsIThroughImage[1] = true;
            }
            else
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(132.5f, 10);
                Invoke("ResetGreen", 0.5f);
            }
        }

        public void IClickBarrier1()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyBarrierBut[1].raycastTarget = false;
            m_MyBarrier[1].Hide();
            if (m_MyImageIsOpen[2] == true)
            {
                m_MyBarrier[2].Show();
                m_MyBarrierBut[2].raycastTarget = true;
                m_MyLine.rectTransform.sizeDelta = new Vector2(247.4f, 10);
                m_IsIThroughImage[2] = true;
            }
            else
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(207.8f, 10);
                Invoke("ResetGreen", 0.5f);
            }
        }

        public void IClickBarrier2()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyBarrierBut[2].raycastTarget = false;
            m_MyBarrier[2].Hide();
            if (m_MyImageIsOpen[3] == true)
            {
                m_MyBarrier[3].Show();
                m_MyBarrierBut[3].raycastTarget = true;
                m_MyLine.rectTransform.sizeDelta = new Vector2(322.16f, 10);
                m_IsIThroughImage[3] = true;
            }
            else
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(275.21f, 10);
                Invoke("ResetGreen", 0.5f);
            }
        }

        public void IClickBarrier3()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyBarrierBut[3].raycastTarget = false;
            m_MyBarrier[3].Hide();
            if (m_MyImageIsOpen[4] == true)
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(405.01f, 10);
                m_IsIThroughImage[4] = true;
                // NextLevel runs 0.3 s later and, like ResetGreen, is called by name.
                Invoke("NextLevel", 0.3f);
            }
            else
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(361.34f, 10);
                Invoke("ResetGreen", 0.5f);
            }
        }

        /// <summary>
        /// Returns every switch, barrier and the line to the start state. LockReset calls it, as do
        /// the failure delays and any click on a passed switch.
        /// </summary>
        public void ResetGreen() 
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyLine.rectTransform.sizeDelta = new Vector2(12,10);
            m_FristBarrie.Show();
            m_FristBarrie.raycastTarget = true;
            // Every switch closes, so none is the open one.
            m_OpenSwitch = 6;
            for (int a = 0; a < 5; a++)
            {
                m_MyImage[a].Show();
                m_MyOpneImage[a].Hide();
                m_MyImageIsOpen[a] = false;
                m_IsIThroughImage[a] = false;
                // Only barriers 0 to 3 are used, so the loop returns at index 4 after resetting
                // that switch and before touching the barrier arrays.
                if (a == 4)
                {
                    return;
                }
                m_MyBarrier[a].Hide();
                m_MyBarrierBut[a].raycastTarget = false;
            }



        }

        /// <summary>
        /// Shared by the puzzle win, ICostGold and LockOpen. The flag it saves is what
        /// LightingPop.Init checks to show the light on later visits.
        /// </summary>
        private void NextLevel() 
        {
            Window_Chat.ChargeStartChat("265", true);
            if (!GameDataManager.GetOpreationData("PCM12GreenMgr"))
            {
                GameDataManager.SaveOperationData("PCM12GreenMgr");
            }

            MissionManager.Instance.ClosePop();
            m_LightPop.Btn_Open();
            m_Light.Show();
            m_MyFixBut.raycastTarget = false;
        }

        /// <summary>
        /// Pays breakGold[4] instead of solving the puzzle. With too little gold, it opens the
        /// gold-not-enough window and changes nothing.
        /// </summary>
        private void ICostGold() 
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (GameDataManager.Gold < GameDataManager.breakGold[4])
            {
                var window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                window.ShowGoldNotEnough();
                return;
            }

            GameDataManager.Gold -= GameDataManager.breakGold[4];
            
            NextLevel();
        }

        public override void LockReset()
        {
            ResetGreen();
        }

        /// <summary>
        /// Skips the puzzle straight to NextLevel, then runs the base opening.
        /// </summary>
        public override void LockOpen()
        {
            NextLevel();
            base.LockOpen();
        }
    }
}
