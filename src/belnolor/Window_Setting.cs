/*
 * Drives the settings panel and its ad-removal page. Init builds the slide-in sequence, the
 * pressed-sprite states and the label sizes, and Open replays the slide and syncs the sound
 * button. Sound changes go through ChargeSound, which reads GameDataManager.IsOpenSound and
 * updates both sound buttons, the music and the rain. Other buttons cycle the language, return to
 * the start scene, open the store, redeem a gift through an SDK callback or buy ad removal.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    public class Window_Setting : WindowBase
    {
        public Text m_TitleText;
        public Text m_LanguageText;
        public Text m_BackText;

        // 音效按钮图片
        public Image m_SoundImage;
        // ios音效按钮图片
        public Image m_SoundImage_ios;
        public Button m_SoundButton;
        public Button m_SoundButton_ios;
        public Sprite[] m_SoundOnSprites;
        public Sprite[] m_SoundOffSprites;
        private SpriteState m_SoundOnState;
        private SpriteState m_SoundOffState;

        public RectTransform m_LanguageBgTrans;
        public RectTransform m_BackStartBgTrans;

        public RectTransform m_ScroolTrans;
        public RectTransform m_ScroolLeft, m_ScroolRight;

        public GameObject m_BtnLanguageGameGo;
        public GameObject m_BtnRemoveAdGo;
        public GameObject m_BtnRestoreGo;

        public GameObject m_SetttingGo;
        public GameObject m_AdRemoveGo;

        private Sequence m_OpenTweener;
        public Text m_RemoveAdPrice;

        public GameObject m_IosGooleBtnsGo;
        public GameObject m_CnBtnsGo;

        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);

            // The sequence is kept paused with auto-kill off so that each Open can Restart it. The
            // three moves share a start time of 0 and a length of 0.25 s.
            m_OpenTweener = DOTween.Sequence()
                .Append(m_ScroolLeft.DOAnchorPosX(-640, 0.25f))
                .Insert(0, m_ScroolRight.DOAnchorPosX(563.60f, 0.25f))
                .Insert(0, m_ScroolTrans.DOAnchorPosX(-322, 0.25f))
                .SetAutoKill(false)
                .Pause();

            m_SoundOnState = new SpriteState();
            m_SoundOffState = new SpriteState();

            // Only the pressed sprite is set. Index 1 of each array is the pressed look, and index
            // 0 is the normal one shown on the image.
            m_SoundOnState.pressedSprite = m_SoundOnSprites[1];
            m_SoundOffState.pressedSprite = m_SoundOffSprites[1];

            RefreshLanuageText();
        }

        public override void Open()
        {
            base.Open();
            m_OpenTweener.Restart();
            // Only the first sound image and button are synced here; ChargeSound updates the _ios
            // pair as well.
            if (GameDataManager.Instance.IsOpenSound)
            {
                m_SoundImage.sprite = m_SoundOnSprites[0];
                m_SoundButton.spriteState = m_SoundOnState;
            }
            else
            {
                m_SoundImage.sprite = m_SoundOffSprites[0];
                m_SoundButton.spriteState = m_SoundOffState;
            }

            // Each Open forces m_CnBtnsGo on, m_IosGooleBtnsGo off and the language button hidden.
            m_CnBtnsGo.SetActive(true);
            m_IosGooleBtnsGo.SetActive(false);
            m_BtnLanguageGameGo.SetActive(false);
        }

        public void OpenSettting()
        {
            m_SetttingGo.SetActive(true);
            m_AdRemoveGo.SetActive(false);
            ChargeSound();
        }

        public void OpenAdRemove()
        {
            m_SetttingGo.SetActive(false);
            m_AdRemoveGo.SetActive(true);
            // A recorded BuyAd purchase hides the remove-ad button, and nothing in this window
            // shows it again.
            if (GameDataManager.Instance.GetPurchaseInfo("BuyAd"))
            {
                m_BtnRemoveAdGo.SetActive(false);
            }
        }

        public void RefreshLanuageText()
        {
            m_TitleText.SetText(TextID.Setting);
            m_LanguageText.SetText(TextID.Language);
            m_BackText.SetText(TextID.BackToStart);

            // 设置背景条的宽度
            float l_BgWidth = Mathf.Max(m_BackText.preferredWidth + 10, 244);

            m_LanguageBgTrans.sizeDelta = m_BackStartBgTrans.sizeDelta = new Vector2(l_BgWidth, 54);
        }

        private void ChargeSound()
        {
            if (GameDataManager.Instance.IsOpenSound)
            {
                m_SoundImage.sprite = m_SoundOnSprites[0];
                m_SoundImage_ios.sprite = m_SoundOnSprites[0];
                m_SoundButton.spriteState = m_SoundOnState;
                m_SoundButton_ios.spriteState = m_SoundOnState;
                // This writes back the value just read, so a call only applies the current state
                // to the UI and audio.
                GameDataManager.Instance.IsOpenSound = true;
                SoundManager.Instance.PlayBGM();
                int l_Mission = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
                // Rain plays only for odd mission values below 12: 7 plays it, while 8 and 13 do
                // not.
                if (l_Mission % 2 == 1 && l_Mission < 12)
                {
                    SoundManager.Instance.PlayRain();
                }
            }
            else
            {
                m_SoundImage.sprite = m_SoundOffSprites[0];
                m_SoundImage_ios.sprite = m_SoundOffSprites[0];
                m_SoundButton.spriteState = m_SoundOffState;
                m_SoundButton_ios.spriteState = m_SoundOffState;
                GameDataManager.Instance.IsOpenSound = false;
                SoundManager.Instance.PauseBGM();
            }
        }

        // 语言改变 +1 To the right -1 To the left
        public void Btn_ChangeLanguage(int Value)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);

            // Steps through languages 1 to 7 and wraps at both ends: 7 with +1 gives 1, 1 with -1
            // gives 7, and 3 with +1 gives 4.
            GameDataManager.Instance.Language = (GameDataManager.Instance.Language + Value + 6) % 7 + 1;
            // 设置界面语言
            LanguageManager.Instance.ChangeLanguage(() =>
            {
                RefreshLanuageText();
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).RefreshLanguageText();
            });
        }

        public void Btn_BackToStart()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Close();
            // 退出到开始场景
            GameManager.Instance.BackToStart();
        }

        public void Btn_Sound()
        {
            // The flag is flipped first so that ChargeSound applies the new state.
            GameDataManager.Instance.IsOpenSound = !GameDataManager.Instance.IsOpenSound;
            ChargeSound();
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }

        #region 开始场景菜单栏按钮

        public void Btn_StoreClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Game.Window_Store.OpenWindow1();
            Close();
        }

        public void Btn_ExchangeClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // The handler is assigned rather than added, so it replaces any earlier one. It is set
            // before ExchangeGift so that the result reaches OnGetGiftInfo.
            ASCSDKInterface.Instance.OnGetGiftInfo = OnGetGiftInfo;
            ASCSDKInterface.Instance.ExchangeGift("0");
        }

        // 获取兑换结果
        private void OnGetGiftInfo(int propNumber, string msg, string type)
        {
            // Any positive count is added to GoldCount, and zero or less counts as failure. An
            // Unlock type also saves the BuyItem setting as 1.
            if (propNumber > 0)
            {
                GameDataManager.Instance.GoldCount += propNumber;
                UIRoot.Instance.ShowFloatingText("兑换成功！获得" + propNumber + "个碧玉！", true);
                if (type == "Unlock")
                {
                    Game.DataManager.SaveSetting("BuyItem", "1");
                }
            }
            else
            {
                UIRoot.Instance.ShowFloatingText("兑换失败！", true);
            }
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }

        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }

        public void Btn_RemoveAdClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Unlike OpenAdRemove, this does not check for an earlier purchase before showing the
            // page.
            m_SetttingGo.SetActive(false);
            m_AdRemoveGo.SetActive(true);
        }

        // 去广告
        public void Btn_RemoveAd()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            IAPManager.Instance.BuyProduct(belnolor.IAPItem.BuyAd, (isSucc, iapResult) =>
            {
                if (isSucc)
                {
                    // On success the purchase is recorded in two places. Then the remove-ad button
                    // is hidden on the Window_Setting registered with WindowManager, after a null
                    // check.
                    GameDataManager.Instance.SavePurchaseInfo("BuyAd");
                    // The hub's AdManager reads its own "BuyAd" setting.
                    AdManager.IsBuyAd = true;
                    Window_Tips l_BuyOrNot = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
                    Window_Setting window_setting = WindowManager.Instance.GetWindow<Window_Setting>(WindowName.Window_Setting);
                    if (window_setting != null)
                    {
                        window_setting.m_BtnRemoveAdGo.SetActive(false);
                    }
                }
            });
        }

        // 恢复购买
        public void Btn_RestorePurchase()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }

        #endregion
    }
}
