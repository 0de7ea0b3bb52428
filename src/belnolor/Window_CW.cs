/*
 * Drives a single confirm/notice dialog that slides in with a short sequence and slides back out
 * before it acts on a button press. A caller opens the window first and then calls one of the Show
 * methods, because Open clears both callbacks. Each Show method fills the title and body text,
 * picks the single-button or two-button layout, and stores what the Yes and Cancel buttons should
 * run. The button handlers play the sequence in reverse and only then close the window and run the
 * stored callback. Gold changes happen in some Show methods and some callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
namespace belnolor
{
    public class Window_CW : WindowBase
    {
        public Image m_Mask;

        public Text m_CWTitleText;
        public Text m_CWContent;
        public Text m_CWOKText;
        public Text m_CWYesText;
        public Text m_CWNoText;

        public RectTransform m_MaskTrans;

        public RectTransform m_ScroolTrans;
        public RectTransform m_ScroolLeft;
        public RectTransform m_ScroolRight;


        public GameObject m_CWYNGo;
        public GameObject m_CWOkGo;

        Sequence m_CWTweener;

        /// <summary>
        /// Both callbacks are set by the Show methods after Open has reset them, and are run only
        /// once the closing animation finishes. Either may stay null, which the button handlers
        /// allow for.
        /// </summary>
        Action m_YesCallback;
        Action m_CancelCallback;
        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);

            // When the UI matches screen height, the mask is stretched to the full screen size so
            // it covers the whole view.
            if (UIRoot.Instance.m_MatchHeight)
            {
                m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            }

            // The three moves all start at time 0 and last 0.25 s, so the scroll and both of its
            // ends move together. The sequence is kept alive and paused so it can be replayed on
            // every Open and reversed on every button press.
            m_CWTweener = DOTween.Sequence()
                .Append(m_ScroolLeft.DOAnchorPosX(-640, 0.25f))
                .Insert(0, m_ScroolRight.DOAnchorPosX(563.6f, 0.25f))
                .Insert(0, m_ScroolTrans.DOAnchorPosX(-322f, 0.25f))
                .SetAutoKill(false)
                .Pause();
        }

        public override void Open()
        {
            // Open runs before the Show method that sets the callbacks, so callbacks left from an
            // earlier dialog are dropped here. The mask is made to block clicks again because
            // ShowSkipFight may have turned that off.
            m_YesCallback = m_CancelCallback = null;
            m_Mask.raycastTarget = true;
            base.Open();

            // Restart(true) plays the slide-in from the beginning each time, even if a previous
            // run was left part way.
            m_CWTweener.Restart(true);
        }
        public void Btn_CWYes()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);

            // The handler is attached before the reverse play starts, so it fires when the
            // sequence reaches its start. It closes the window before running the callback, so the
            // callback can open other windows, including this one.
            m_CWTweener.OnRewind(() =>
                {
                    Close();
                    if (m_YesCallback != null)
                    {
                        m_YesCallback();
                    }
                    // The handler removes itself so a later rewind of the same sequence does not
                    // close the window or run the callback again.
                    m_CWTweener.OnRewind(null);
                });
            // Complete jumps to the fully open state first, so PlayBackwards always plays the
            // whole slide-out, even if the button was pressed while the slide-in was still
            // running.
            m_CWTweener.Complete();
            m_CWTweener.PlayBackwards();
        }
        public void Btn_CWCancel()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // This follows the same rewind-then-close steps as Btn_CWYes, but runs the cancel
            // callback instead.
            m_CWTweener.OnRewind(() =>
            {
                Close();
                if (m_CancelCallback != null)
                {
                    m_CancelCallback();
                }
                m_CWTweener.OnRewind(null);
            });
            m_CWTweener.Complete();
            m_CWTweener.PlayBackwards();
        }



        /// <summary>
        /// This layout shows only the single OK button and hides the Yes/No pair. Several Show
        /// methods then relabel that button.
        /// </summary>
        void OpenCWOk()
        {
            m_CWOKText.SetText(TextID.Yes);
            m_CWOkGo.SetActive(true);
            m_CWYNGo.SetActive(false);
        }

        void OpenCWYesNo()
        {
            m_CWYesText.SetText(TextID.Yes);
            m_CWNoText.SetText(TextID.Cancel);
            m_CWOkGo.SetActive(false);
            m_CWYNGo.SetActive(true);
        }
        public  void ShowCongratulation()
        {
            m_CWTitleText.SetText(TextID.CongratulationsTitle);
            m_CWContent.SetText(TextID.CongratulationsContent);
            OpenCWYesNo();
            // Yes runs CongratulationYesCallback, which opens the configured link and then returns
            // to the start as the No path does.
            m_YesCallback = CongratulationYesCallback;
            m_CancelCallback = CongratulationNoCallback;
        }

        void CongratulationYesCallback()
        {
            Application.OpenURL(AppConst.LikeUrl);
            CongratulationNoCallback();
        }
        void CongratulationNoCallback()
        {
            GameManager.Instance.BackToStart();
        }


        public void ShowAppraiseConfirm(int Num,Action AppraiseYesCallback)
        {
            m_CWTitleText.text=string.Empty;
            // The "[num]" placeholder in the localized text is replaced with Num. The cancel
            // callback stays null from Open, so Cancel only closes.
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.Appraise).ToString()).Replace("[num]", Num.ToString());
            OpenCWYesNo();
            m_YesCallback = AppraiseYesCallback;
        }

        public void ShowADConfirm(int Num,Action AdFinishCallback)
        {
            m_CWTitleText.SetText(TextID.TrappedTitle);
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.TrappedContent).ToString()).Replace("[num]", Num.ToString());
            OpenCWYesNo();
            m_YesCallback = () =>
            {
                // The reward callback runs only for a watched ad.
                AdManager.Instance.ShowRewardAd((issucceed) =>
                {
                    if (issucceed)
                    {
                        AdFinishCallback();
                    }
                });
            };
           
        }

        /// <summary>
        /// The localized tip shows ConsumeNum in place of "[consume]".
        /// </summary>
        public void ShowUseGoldConfirm(int ConsumeNum,Action YesCallback)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.ConfirmUseTip).ToString()).Replace("[consume]", ConsumeNum.ToString()); ;
            OpenCWYesNo();
            m_YesCallback = YesCallback;
            // The deduction is added to the multicast delegate after YesCallback, so it runs after
            // that callback and only on Yes. For example, with ConsumeNum 30 and 100 gold, Yes
            // leaves 70. If YesCallback is null, the deduction is the only thing that runs.
            m_YesCallback += () => { GameDataManager.Instance.GoldCount -= ConsumeNum; };
        }

        public void ShowSkipConfirm(int ConsumeNum, Action YesCallback)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.IsSkipPuzzles).ToString()).Replace("[consume]", ConsumeNum.ToString()); 
            OpenCWYesNo();
            // The Yes label is set after OpenCWYesNo, which would otherwise reset it to the plain
            // Yes text.
            m_CWYesText.SetText(TextID.BtnSkipPuzzles);
            m_YesCallback = YesCallback;
            m_YesCallback += () => { GameDataManager.Instance.GoldCount -= ConsumeNum; };
        }



        public void ShowRewardGold(int Num)
        {
            // Gold is added as soon as the notice is shown, not when the button is pressed. No
            // callbacks are set, so the button only closes the window.
            GameDataManager.Instance.GoldCount += Num;
            m_CWTitleText.SetText(TextID.CongratulationsTitle);
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.RewardGold).ToString()).Replace("[num]", Num.ToString());
            OpenCWOk();
        }

        public void ShowGoldNotEnough(Action CancelCallback = null)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.GoldNotEnough).ToString());
            OpenCWOk();
            // The Yes callback opens the store window, and the optional CancelCallback runs on the
            // cancel path. The OK label is relabelled after OpenCWOk, which would otherwise set
            // the plain Yes text.
            m_YesCallback = () =>
            {
                Game.WindowManager.Instance.OpenWindow<Game.Window_Store>(Game.WindowName.Window_Store1);
            };
            m_CancelCallback = CancelCallback;
            m_CWOKText.SetText(TextID.BtnBuyGold);
        }
        public void ShowGoldNotEnough2(Action goBuy = null)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.GoldNotEnough).ToString());
            OpenCWOk();
            // Here the caller decides what the buy path does, and the cancel path runs nothing.
            m_YesCallback = goBuy;
            m_CancelCallback = null;
            m_CWOKText.SetText(TextID.BtnBuyGold);
        }

        public void ShowConnectionFailed()
        {
            m_CWTitleText.SetText(TextID.ConnectionFailTitle);
            m_CWContent.SetText(TextID.ConnectionFialContent);
            // The loading indicator is closed before the message is shown.
            UIRoot.Instance.CloseLoading(false);
            OpenCWOk();
        }

        public void ShowUseMap(Action FinishCallBack)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText("2071");
            OpenCWOk();
            // The same callback is stored for both paths, so FinishCallBack runs whichever button
            // handler is used.
            m_CancelCallback=m_YesCallback = FinishCallBack;
        }

        public void ShowSkipFight(int ConsumeNum, Action YesCallback, Action CancelCallback)
        {
            m_CWTitleText.text = LanguageManager.Instance.GetText("2063");
            m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.IsSkipPuzzles).ToString()).Replace("[consume]", ConsumeNum.ToString()); ;
            OpenCWYesNo();
            // This comes after Open, so the mask stops catching clicks only for this dialog. The
            // next Open sets it back.
            m_Mask.raycastTarget = false;
            m_YesCallback = YesCallback;
            m_CancelCallback = CancelCallback;
            // Both labels are set after OpenCWYesNo so its default texts are overwritten.
            m_CWYesText.SetText(TextID.BtnSkipPuzzles);
            m_CWNoText.SetText(TextID.BtnRetry);
        }

        public void ShowUnLock(string ContentTextId,Action YesCallback)
        {
            m_CWTitleText.SetText(TextID.UnLockTitle);
            m_CWContent.text = LanguageManager.Instance.GetText(ContentTextId);
            OpenCWOk();
            m_YesCallback = YesCallback;
        }


        public void ShowAdEnough()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.AdLimited);
            OpenCWOk();
        }
        public void ShowAdNotReady()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.NoAd);
            OpenCWOk();
        }

        public void ShowInfo(string Str)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = Str;
            OpenCWOk();
        }
        /// <summary>
        /// BtnTxt is split on '|'. For "A|B", A labels Yes and B labels Cancel in the two-button
        /// layout. For "A", the OK layout is used with label A. Parts after the second one are
        /// ignored, and an empty string yields one empty OK label. Only the Yes callback is set.
        /// </summary>
        public void ShowInfo(string content, string BtnTxt, Action YesAcion)
        {
            string[] btnTxts = BtnTxt.Split('|');
            if(btnTxts.Length>1)
            {
                OpenCWYesNo();
                m_CWYesText.text = btnTxts[0];
                m_CWNoText.text = btnTxts[1];
            }
            else
            {
                OpenCWOk();
                m_CWOKText.text = btnTxts[0];
      
            }
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = content;
            m_YesCallback =  YesAcion;

        }

        public void ShowChange()
        {
            OpenCWYesNo();
            m_CWTitleText.text = string.Empty;
            m_CWYesText.text = "不在显示";
            m_CWNoText.text = "关闭";
            m_CWContent.SetText("2083");
            // Yes sets the saved CloseChange flag and disables the mail icon on the common window.
            // Window_Common.Open reads that flag to keep the icon disabled.
            m_YesCallback = () => {
                GameDataManager.Instance.CloseChange = true;
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).m_ChangeMail.enabled = false;
            };

        }

        public void ShowChange2()
        {
            // This shows the same content in the single-button layout with no callbacks, so the
            // button only closes the window.
            OpenCWOk();
            m_CWOKText.text = "关闭";
            m_CWContent.SetText("2083");
        }
    }
}
