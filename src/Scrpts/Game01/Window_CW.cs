/*
 * Drives one shared confirmation dialog that shows either a single OK button or a Yes/Cancel pair,
 * with its title and body set from localized text. Each Show method fills the text, then calls
 * OpenCWOk or OpenCWYesNo, which clear both stored callbacks, and only after that assigns new
 * callbacks, so that order must be kept. The button handlers play the click sound, close the
 * window and then run the stored callback. Gold is read and changed through GameDataManager.Gold,
 * and the gold labels on Window_Tips and Window_Store are rewritten directly after a change.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts.Game01
{
    // Confirmation_window
    public class Window_CW : WindowBase
    {
        public Text m_CWTitleText;
        public Text m_CWContent;
        public Text m_CWOKText;
        public Text m_CWYesText;
        public Text m_CWNoText;
        public GameObject m_CWYNGo;
        public GameObject m_CWOkGo;
        public RectTransform m_MaskTrans;

        /// <summary>
        /// Run by Btn_CWYes after the dialog closes; when null the button only closes the dialog.
        /// </summary>
        private Action m_YesCallback;
        /// <summary>
        /// Run by Btn_CWCancel after the dialog closes; when null the button only closes the
        /// dialog.
        /// </summary>
        private Action m_CancelCallback;


        public override void Init(WindowName Name)
        {
            base.Init(Name);
            // Stretches the mask to the full screen size reported by UIRoot so it spans the whole
            // screen behind the dialog.
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }
        public void Btn_CWYes()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Closing comes before the callback, so a callback that opens another dialog, such as
            // the gold shortfall notice from ShowSkipConfirm, is not closed again by this call.
            Close();
            if (m_YesCallback != null)
            {
                m_YesCallback();
            }
        }
        public void Btn_CWCancel()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Close();
            if (m_CancelCallback != null)
            {
                m_CancelCallback();
            }
        }

        private void OpenCWOk()
        {
            m_CWOKText.SetText(TextID.BtnYes);
            m_CWOkGo.SetActive(true);
            m_CWYNGo.SetActive(false);
            // Clearing both callbacks drops any left over from an earlier use of this shared
            // dialog; callers must assign theirs after this call or they are lost.
            m_YesCallback = m_CancelCallback = null;
        }
        private void OpenCWYesNo()
        {
            m_CWYesText.SetText(TextID.BtnYes);
            m_CWNoText.SetText(TextID.BtnCancel);
            m_CWOkGo.SetActive(false);
            m_CWYNGo.SetActive(true);
            m_YesCallback = m_CancelCallback = null;
        }

        public void ShowConnectionFailed()
        {
            m_CWTitleText.SetText(TextID.ConnectionFailedTitle);
            m_CWContent.SetText(TextID.ConnectionFailedContent);
            // Closes the loading overlay before the failure notice is shown.
            UIRoot.Instance.CloseLoading(false);
            OpenCWOk();
        }

        public void ShowCongratulation(Action SelectFinishCallBack)
        {
            m_CWTitleText.SetText(TextID.CongratulationTitle);
            m_CWContent.SetText(TextID.CongratulationContent);
            OpenCWYesNo();
            m_CancelCallback = () =>
            {
                GameManager.Instance.BackToStart();
            };
            // Cancel runs BackToStart and then SelectFinishCallBack. Adding that chain to the yes
            // slot, which OpenCWYesNo left null, makes both buttons do the same two steps.
            m_CancelCallback += SelectFinishCallBack;
            m_YesCallback += m_CancelCallback;
        }


        public void ShowUseGoldConfirm(int ConsumeNum, Action YesCallback)
        {
            // Gold is checked when the dialog opens. A cost above the balance shows the shortfall
            // notice instead, while an equal cost is allowed: with 50 gold, a cost of 50 proceeds
            // and a cost of 51 does not.
            if (ConsumeNum > GameDataManager.Gold)
            {
                ShowGoldNotEnough();
            }
            else
            {
                m_CWTitleText.text = string.Empty;
                m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.UseGoldContent).ToString()).Replace("[consume]", ConsumeNum.ToString());
                OpenCWYesNo();
                m_YesCallback = YesCallback;
                // Appended after the caller's action, so YesCallback runs first and the deduction
                // follows; the Window_Tips gold label is updated only if that window exists.
                m_YesCallback += () =>
                {
                    GameDataManager.Gold -= ConsumeNum;
                    Window_Tips window = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
                    if (window != null)
                    {
                        window.m_GoldCountText.text = GameDataManager.Gold.ToString();
                    }
                };

            }

        }

        public void ShowGoldNotEnough()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.GoldNotEnough);
            OpenCWOk();
            // Here the OK button closes the tips window if it is open and then opens the store.
            m_YesCallback = () =>
            {
                Window_Tips window = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
                if (window != null)
                {
                    window.Close();
                }

                Game.WindowManager.Instance.OpenWindow<Game.Window_Store>(Game.WindowName.Window_Store);
            };
            // Set after OpenCWOk, which writes the default yes label, so the button shows the
            // get-gold text instead.
            m_CWOKText.SetText(TextID.BtnGetGold);
        }

        public void ShowRewardGold(int Num)
        {
            // The reward is added first, then the new total is written straight into the store
            // window's gold label.
            GameDataManager.Gold += Num;
            Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
            m_CWTitleText.SetText(TextID.CongratulationTitle);
            // The [num] placeholder gets the amount; a reward of 100 shows the reward message with
            // 100.
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.RewardGold).ToString()).Replace("[num]", Num.ToString());
            OpenCWOk();
        }


        public void ShowADConfirm(int Num)
        {
        }

        public void ShowAppraiseConfirm(int Num)
        {
        }

        public void ShowAdEnough()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.AdEnough);
            OpenCWOk();
        }
        public void ShowAdNotReady()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.AdNotReady);
            OpenCWOk();
        }


        public void ShowDeleteSave(Window_Start Window)
        {
            m_CWContent.SetText(TextID.DeleteSaveContent);
            m_CWTitleText.text = string.Empty;
            OpenCWYesNo();
            // Yes asks the given start window to delete the save of its selected mission.
            m_YesCallback = () =>
            {
                Window.DeleteSave();
            };
        }

        public void ShowSkipConfirm(int ConsumeNum,Action YesCallback)
        {
            m_CWTitleText.text = string.Empty;
            // The SkipContent text has its [consume] placeholder replaced with the cost, e.g. 30
            // gives the skip message showing 30.
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.SkipContent).ToString()).Replace("[consume]", ConsumeNum.ToString());
            OpenCWYesNo();
            // Relabels yes as skip; this must follow OpenCWYesNo, which sets the default yes text.
            m_CWYesText.SetText(TextID.BtnSkip);
            m_YesCallback = () =>
            {
                // Gold is checked again at click time. If it is short, a separate shortfall dialog
                // opens and nothing is spent. Otherwise the caller's skip action runs and then the
                // cost is deducted, so 100 gold and a cost of 30 leaves 70.
                if (GameDataManager.Gold < ConsumeNum)
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                    return;
                }
                YesCallback();
                GameDataManager.Gold -= ConsumeNum;
            };
        }

        public void ShowResetConfirm(Action YesCallback)
        {
            // Runs the reset action at once, without filling in or showing any dialog content.
            YesCallback();
        }
    }
}
