/*
 * Runs a timing minigame. A car crosses the screen on a looping DOTween sequence while a triangle
 * marker follows it, and the player must stop it while the marker is inside a window. Init builds
 * the sequence and pauses it, so it plays only once Open runs, and Close pauses it again. Update
 * uses m_carType, which the sequence callback sets, to map the car's x to the marker's x. Stop
 * either succeeds through touchBreakCar or shows a failure message that TouchShadow clears to
 * retry. Success, or paying one gold in BreakButtonTouch, leads through the illustration window to
 * GoTo(6, true).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02 {
    public class CarGamePanel : MissionPanelBase
    {
        private Sequence carSeq;

        public Image m_triangleImage;
        public Image m_carImage;
        public Image m_shadowImage;
        public Text m_clewText;

        private bool is_gameOver;
        private bool is_succeed;

        public Image m_bgImage;

        public Image m_illustrationImage;
        public Image m_breakImage;
        public Sprite[] m_illustrationSprite;
        public Window_Illustration m_IllustrationObject;
        public GameObject m_buttonObject;

        private Window_Common common;
        private Window_Bag bag;

        private enum CarType {
            CarTypeNomal,
            CarTypeMotion,
            CarTypeEnter,
            CarTypeOut,
            CarTypeEnd,
        }

        /// <summary>
        /// Starts as CarTypeNomal, so Update moves nothing until the sequence's first callback
        /// switches to CarTypeMotion.
        /// </summary>
        private CarType m_carType = CarType.CarTypeNomal;

        public override void Init()
        {
            common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            base.Init();
         
            // carSeq is only created inside beginPlay, so this must run before the Pause below.
            beginPlay();
            
            carSeq.Pause();
        }

        public override void Open()
        {
            base.Open();
            carSeq.Play();
            common.HidePrompt();
            bag.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("6", true);
        }

        public override void Close()
        {
            base.Close();
            carSeq.Pause();
        }

        public void Update()
        {
            switch (m_carType) {
                case CarType.CarTypeNomal:
                    break;
                case CarType.CarTypeMotion:
                    // The marker follows the car at 1/7.5 scale plus 454: car x 1570 gives about
                    // 663, car x 0 gives 454, and car x -555 gives 380.
                    m_triangleImage.transform.localPosition = new Vector3(454 + m_carImage.transform.localPosition.x / 7.5f, m_triangleImage.transform.localPosition.y, 0);
                    // Past x -555 the slower mapping takes over; the callback at the start of each
                    // loop sets Motion again.
                    if (m_carImage.transform.localPosition.x < -555) {
                        m_carType = CarType.CarTypeOut;
                    }
                    break;
                case CarType.CarTypeOut:
                    // The marker now drifts only slightly: car x -1570 gives 380 - 1570/52.3,
                    // about 350.
                    m_triangleImage.transform.localPosition = new Vector3(380 + m_carImage.transform.localPosition.x / 52.3f, m_triangleImage.transform.localPosition.y, 0);
                    break;
            }
        }

        void beginPlay()
        {
            m_triangleImage.transform.localPosition = new Vector3(675, m_triangleImage.transform.localPosition.y, 0);
            carSeq = DOTween.Sequence();
            // Each loop begins by snapping the car to x 1570 and the marker to 668, playing the
            // whistle and re-entering Motion mode.
            carSeq.AppendCallback(delegate () {
                m_carImage.transform.localPosition = new Vector3(1570, m_carImage.transform.localPosition.y, 0);
                m_triangleImage.transform.localPosition = new Vector3(668, m_triangleImage.transform.localPosition.y, 0);
                SoundManager.Instance.PlayEffect(SoundName.carWhistle);
                m_carType = CarType.CarTypeMotion;
            });
            // The car then slides from 1570 to -1570 over 1.5 seconds, and SetLoops(-1) repeats
            // the callback and the move without end.
            carSeq.Append(m_carImage.transform.DOLocalMoveX(-1570f, 1.5f));

            carSeq.SetLoops(-1);
        }

        public void Stop()
        {
            carSeq.Pause();
            m_bgImage.raycastTarget = false;
            // The window is marker x strictly between 382 and 458, which under the Motion mapping
            // is car x between -540 and 30. In Out mode the marker stays below about 370, so a hit
            // needs Motion mode.
            if (m_triangleImage.transform.localPosition.x > 382 && m_triangleImage.transform.localPosition.x < 458)
            {
                touchBreakCar();
            }
            else
            {
                // On failure the common window is hidden and is_gameOver is set, which is what
                // lets TouchShadow restart the run.
                common.gameObject.SetActive(false);

                m_shadowImage.raycastTarget = true;
                is_gameOver = true;
                m_clewText.text = LanguageManager.Instance.GetText("1115");
                m_shadowImage.Show();
                m_clewText.Show();
            }
        }

        private void touchBreakCar() {
            m_breakImage.gameObject.SetActive(false);
            m_bgImage.raycastTarget = false;
            carSeq.Pause();
            // Kill ends carSeq for good. This path never sets is_gameOver, so TouchShadow's
            // Restart is not reached afterwards.
            carSeq.Kill();
            GameOver();
        }

        public void BreakButtonTouch() {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Skipping the timing costs one gold. With less than one, only the gold-shortage
            // window opens and nothing else changes.
            if (GameDataManager.Gold < 1) {
                Window_CW win = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                win.ShowGoldNotEnough();
                return;
            }
            GameDataManager.Gold -= 1;
            touchBreakCar();
        }

        public void TouchShadow() {
            if (is_gameOver && !is_succeed) {
                common.gameObject.SetActive(true);
                common.HidePrompt();
                m_shadowImage.Hide();
                m_clewText.Hide();
                m_shadowImage.raycastTarget = false;
                // Restart replays carSeq from its first callback, which repositions the car and
                // marker and re-enters Motion mode.
                carSeq.Restart();
                m_bgImage.raycastTarget = true;
                is_gameOver = false;
            }
        }

        private void GameOver() {
            m_clewText.Hide();
            m_IllustrationObject.Open();
            // GoTo(6, true) runs only when the illustration window calls this completion action.
            m_IllustrationObject.SetCompleteAction(OverIllustration);               
        }

        public void OverIllustration() {
            GameManager.Instance.GoTo(6, true);                                    
        }
    }
}
