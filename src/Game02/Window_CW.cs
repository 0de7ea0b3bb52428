/*
 * Shows one modal dialog that is reused for many notices and confirmations: connection failure,
 * the end-of-game congratulation, spending gold and running short of it, gold rewards, ad and
 * rating offers, deleting the save, and skipping. Each Show method fills the title and content
 * text and calls OpenCWOk or OpenCWYesNo to pick a one-button or two-button layout. It then stores
 * what the buttons should do in m_YesCallback and m_CancelCallback. Btn_CWYes and Btn_CWCancel
 * play a click sound, close the window and run the stored action. Both layout helpers wipe the
 * callbacks, so each Show method must assign its callbacks after calling one of them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Game;

namespace Game02
{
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
        /// Action run by Btn_CWYes; when null, the button only closes the dialog.
        /// </summary>
        private Action m_YesCallback;
        /// <summary>
        /// Only ShowCongratulation sets this; every other Show method leaves it null after the
        /// layout reset, so cancelling just closes the dialog.
        /// </summary>
        private Action m_CancelCallback;

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            // The mask is stretched to UIRoot's full screen size so it covers the whole screen
            // whatever the resolution.
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }

        public void Btn_CWYes()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // The window closes before the callback runs, which lets a callback reopen this window
            // with a new message, as ShowSkipConfirm's callback does with the gold shortage
            // dialog.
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
            m_CWYNGo.SetActive(false);
            m_CWOkGo.SetActive(true);
            m_CWOKText.SetText(TextID.BtnYes);
            // Clearing both callbacks drops any action left over from the last use of this reused
            // window; the caller assigns new ones afterwards.
            m_YesCallback = m_CancelCallback = null;
        }

        private void OpenCWYesNo()
        {
            m_CWYNGo.SetActive(true);
            m_CWOkGo.SetActive(false);
            m_CWYesText.SetText(TextID.BtnYes);
            m_CWNoText.SetText(TextID.BtnCancel);
            // Same reset as OpenCWOk, so a Yes/No dialog never inherits an old action.
            m_YesCallback = m_CancelCallback = null;
        }
        public void ShowConnectionFailed()
        {
            m_CWTitleText.SetText(TextID.ConnectionFailedTitle);
            m_CWContent.SetText(TextID.ConnectionFailedContent);
            // UIRoot's loading view is closed before the failure message is shown.
            UIRoot.Instance.CloseLoading(false);
            OpenCWOk();
        }

        public void ShowCongratulation(Action SelectFinishCallBack)
        {
            m_CWTitleText.SetText(TextID.CongratulationTitle);
            m_CWContent.SetText(TextID.CongratulationContent);
            OpenCWYesNo();
            m_YesCallback = () =>
            {
                Application.OpenURL(AppConst.LikeUrl);
            };
            m_CancelCallback = () =>
            {
                GameManager.Instance.BackToStart();
            };
            // Order matters here. SelectFinishCallBack joins the cancel chain first, and that
            // combined chain is then appended to yes. As a result Yes runs OpenURL, then
            // BackToStart, then SelectFinishCallBack, while Cancel runs only BackToStart and
            // SelectFinishCallBack.
            m_CancelCallback += SelectFinishCallBack;
            m_YesCallback += m_CancelCallback;
        }

        public void ShowUseGoldConfirm(int ConsumeNum,Action YesCallback)
        {
            // The test is strictly greater: with 10 gold, a cost of 10 still reaches the
            // confirmation, while a cost of 11 shows the shortage dialog and its store action
            // instead.
            if(ConsumeNum > GameDataManager.Gold)
            {
                ShowGoldNotEnough();
                return;
            }
            m_CWTitleText.text = string.Empty;
            // The localized text is fetched by the TextID's numeric string, and its [consume]
            // placeholder is replaced with the cost.
            m_CWContent.text= LanguageManager.Instance.GetText(((int)TextID.UseGoldContent).ToString()).Replace("[consume]", ConsumeNum.ToString());
            OpenCWYesNo();
            m_YesCallback = YesCallback;
            // This is appended after the caller's action, so YesCallback runs first. Gold is
            // deducted when Yes is clicked, not when the dialog is shown, and the Tips window's
            // gold label is refreshed only if that window exists.
            m_YesCallback += () =>
            {
                GameDataManager.Gold -= ConsumeNum;
                Window_Tips window = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
                if (window != null)
                {
                    window.m_GoldText.text = GameDataManager.Gold.ToString();
                }
            };
        }

        public void ShowGoldNotEnough()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.GoldNotEnough);
            OpenCWOk();
            // The OK action closes the Tips window if one exists, then opens the store.
            m_YesCallback = () =>
            {
                Window_Tips window = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
                if (window != null)
                {
                    window.Close();
                }
                Game.WindowManager.Instance.OpenWindow<Game.Window_Store>(Game.WindowName.Window_Store);
            };
            // This is set after OpenCWOk, which would otherwise leave the OK label on the plain
            // Yes text.
            m_CWOKText.SetText(TextID.BtnGetGold);
        }
        public void ShowRewardGold(int Num)
        {
            // The reward is credited as soon as this dialog is shown, before any button is
            // pressed, and the store window's gold label is written directly.
            GameDataManager.Gold += Num;
            Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
            m_CWTitleText.SetText(TextID.CongratulationTitle);
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.RewardGold).ToString()).Replace("[num]", Num.ToString());
            OpenCWOk();
        }

        public void ShowADConfirm(int Num)
        {
            m_CWTitleText.SetText(TextID.TrapedTitle);
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.AdRewardGold).ToString()).Replace("[num]", Num.ToString());
            OpenCWYesNo();
            m_YesCallback = () =>
            {
                // Gold, the ad count, the store's gold label and a floating message are all
                // updated inside the completion callback whenever ShowRewardAd invokes it; the
                // callback's argument is not consulted.
                AdManager.Instance.ShowRewardAd((isb) => {
                    GameDataManager.Gold += Num;
                    GameDataManager.AdCount++;
                    Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
                    UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText(((int)TextID.RewardGold).ToString()).Replace("[num]", Num.ToString()), true);
                });
            };
        }

        public void ShowAppraiseConfirm(int Num)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.ApriseContent).ToString()).Replace("[num]", Num.ToString());
            OpenCWYesNo();
            // Yes opens AppConst.LikeUrl, credits Num gold, sets IsAppraise and saves the
            // AppraiseGold operation flag.
            m_YesCallback = () =>
            {
                Application.OpenURL(AppConst.LikeUrl);
                GameDataManager.Gold += Num;
                GameDataManager.IsAppraise = true;
                Game.Window_Store window = Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store);
                window.m_GoldCount.text = GameDataManager.Gold.ToString();
                UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText(((int)TextID.RewardGold).ToString()).Replace("[num]", Num.ToString()), true);
                GameDataManager.SaveOperationData("AppraiseGold");
            };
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
            // Deletion is left to the Window_Start instance that this lambda captures.
            m_YesCallback = () =>
            {
                Window.DeleteSave();
            };
        }

        public void ShowSkipConfirm(int ConsumeNum, Action YesCallback)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.SkipContent).ToString()).Replace("[consume]", ConsumeNum.ToString());
            OpenCWYesNo();
            // This is set after OpenCWYesNo so the Skip label replaces the Yes label that
            // OpenCWYesNo writes.
            m_CWYesText.SetText(TextID.BtnSkip);
            // Gold is checked again at click time. With 3 gold and a cost of 5, the shortage
            // dialog opens and nothing runs. With enough gold, the caller's action runs first and
            // the cost is subtracted afterwards.
            m_YesCallback = () =>
            {
                if (GameDataManager.Gold < ConsumeNum)
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                }
                else
                {
                    YesCallback();
                    GameDataManager.Gold -= ConsumeNum;
                }
            };
        }

        public void ShowSkipIllustrationConfirm( Action YesCallback)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.IllustrationSkip);
            OpenCWYesNo();
            m_CWYesText.SetText(TextID.BtnSkip);
            // No gold is involved in this dialog; Yes simply forwards to YesCallback.
            m_YesCallback = () =>
            {
                    YesCallback();
             };
        }
    }
}
