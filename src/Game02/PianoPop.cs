/*
 * Piano popup. Each key press plays a note and is compared with the next entry of m_Key, and every
 * five presses are judged as one attempt. Five correct notes run chat 271 and then a timed chain.
 * RightOrder closes the popup and shows the dark box. Half a second later SilencerMove plays the
 * silencer animation, and a second after that CanGetSilence makes the silencer clickable and saves
 * PCM11GetSilence for Mission11. A wrong attempt instead shows the pressed-key images and blocks
 * input for 1.2 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class PianoPop : BagPopBase
    {
        public Image DarkBox;//黑色背景
        public Image Silencer;//消音器
        public Image GetSilenceBut;//获得消音器的按钮
        public Image m_PianoBut;//钢琴键盘
        public Image[] m_KeyDownImage;
        public Image[] m_PianoKey;//钢琴白色琴键
        public Image StopTouchBut;//按下音符后禁止触发按键
        public DOTweenAnimation m_MyAnimation;
        /// <summary>
        /// Only the first five entries are compared.
        /// </summary>
        public int[] m_Key;//钢琴音序
        private int IClickRightTimes = 0;
        private int IClickTimes = 0;

        public override void Btn_Open()
        {
            UIRoot.Instance.ShowTop("21100");
            base.Btn_Open();
        }

        public void IClickPianoKey(int a)
        {
            // Indexes 0–6 and 10–17 play notes. Indexes 3, 4 and 6 share one note, and 13, 14 and
            // 17 share another. Any other index is silent but still counts as a press.
            switch (a)
            {
                case 0:
                    SoundManager.Instance.PlayEffect(SoundName.Piano3);
                    break;
                case 1:
                    SoundManager.Instance.PlayEffect(SoundName.Piano5);
                    break;
                case 2:
                    SoundManager.Instance.PlayEffect(SoundName.Piano7);
                    break;
                case 3:
                    SoundManager.Instance.PlayEffect(SoundName.Piano2High);
                    break;
                case 4:
                    SoundManager.Instance.PlayEffect(SoundName.Piano2High);
                    break;
                case 5:
                    SoundManager.Instance.PlayEffect(SoundName.Piano5High);
                    break;
                case 6:
                    SoundManager.Instance.PlayEffect(SoundName.Piano2High);
                    break;
                case 10:
                    SoundManager.Instance.PlayEffect(SoundName.Piano2);
                    break;
                case 11:
                    SoundManager.Instance.PlayEffect(SoundName.Piano4);
                    break;
                case 12:
                    SoundManager.Instance.PlayEffect(SoundName.Piano6);
                    break;
                case 13:
                    SoundManager.Instance.PlayEffect(SoundName.Piano1High);
                    break;
                case 14:
                    SoundManager.Instance.PlayEffect(SoundName.Piano1High);
                    break;
                case 15:
                    SoundManager.Instance.PlayEffect(SoundName.Piano4High);
                    break;
                case 16:
                    SoundManager.Instance.PlayEffect(SoundName.Piano7High);
                    break;
                case 17:
                    SoundManager.Instance.PlayEffect(SoundName.Piano1High);
                    break;
            }
            // A wrong note does not end the attempt early, because IClickTimes still advances.
            // Example: four right notes and one wrong leave 4 of 5 right and take the reset
            // branch.
            if (a == m_Key[IClickTimes])
            {
                IClickRightTimes++;
            }
            IClickTimes++;
            if (IClickTimes == 5 && IClickRightTimes == 5)
            {
                Window_Chat.ChargeStartChat("271", true);
                Window_Chat.SetFinishCallBack(() =>
                 {
                RightOrder();
                 });
                
            }
            else if (IClickTimes == 5)
            {
                IClickRightTimes = 0;
                IClickTimes = 0;
                // During the 1.2-second pause every key-down image is shown, StopTouchBut catches
                // touches and the keys stop taking raycasts. HideImage reverses all three steps.
                for (int b = 0; b < m_KeyDownImage.Length; b++)
                {
                    m_KeyDownImage[b].gameObject.SetActive(true);
                }
                StopTouchBut.raycastTarget = true;
                Invoke("HideImage", 1.2f);
                for (int c = 0; c < m_PianoKey.Length; c++)
                {
                    m_PianoKey[c].raycastTarget = false;
                }
            }
        }
        private void HideImage()
        {
            for (int a = 0; a < m_KeyDownImage.Length; a++)
            {
                m_KeyDownImage[a].gameObject.SetActive(false);
            }
            for (int a = 0; a < m_PianoKey.Length; a++)
            {
                m_PianoKey[a].raycastTarget = true;
            }
            StopTouchBut.raycastTarget = false;
        }
        private void RightOrder()
        {
            // The piano button stops taking clicks, matching what Mission11.Init does once the
            // silencer has been taken.
            MissionManager.Instance.ClosePop();
            m_PianoBut.raycastTarget = false;
            DarkBox.Show();
            Invoke("SilencerMove",0.5f);
            this.gameObject.SetActive(false);
        }
        private void SilencerMove()
        {
            Silencer.Show();
            m_MyAnimation.DOPlayForward();
            Invoke("CanGetSilence", 1f);
        }
        private void CanGetSilence()
        {
            GetSilenceBut.raycastTarget = true;
            // The flag is saved only when the silencer becomes clickable, after the animation. So
            // Mission11.Init restores the silencer only once it could be taken.
            GameDataManager.SaveOperationData("PCM11GetSilence");
        }
    }
}
