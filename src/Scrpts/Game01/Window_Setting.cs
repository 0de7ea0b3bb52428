/*
 * A settings window with localized titles, a language label and a sound switch whose knob slides
 * using a DOTween tweener. The tweener is built once in Init, played forward to turn sound off and
 * backward to turn it on, and clicks on the switch are blocked until either end is reached.
 * Opening the window relabels the texts only when the language has changed. Closing it clears
 * GameDataManager.OtherOpen so the HUD's guide hint countdown resumes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game;

namespace Scrpts.Game01
{
    public class Window_Setting : WindowBase
    {
        public Image m_SoundTrigger;
        public Text m_TitleText;
        public Text m_LanguageTitleText;
        public Text m_LanguageText;
        public Text m_SoundTitleText;
        public Text m_SoundText;

        public RectTransform m_MaskTrans;
        public RectTransform m_LanguageBgTrans;
        public RectTransform m_SoundBtnTrans;

        public GameObject m_HorizontalGo;
        public GameObject m_MoreGameGo;

        private int m_NowLanguage = -1;

        private Tweener m_SoundTweener;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            // Slides the knob's anchored X to 55 over 0.25 s. It is kept alive and paused so
            // clicks can play it either way, and reaching either end turns raycasts back on.
            m_SoundTweener = m_SoundBtnTrans.DOAnchorPosX(55, 0.25f).SetAutoKill(false).OnRewind(()=> {m_SoundTrigger.raycastTarget = true;}).OnComplete(()=> {m_SoundTrigger.raycastTarget = true;
            }).Pause();
            if (Game.DataManager.IsOpenSound)
            {
                m_SoundText.text = "ON";
            }
            else
            {
                m_SoundText.text = "OFF";
                // When sound starts off, jumping to the end puts the knob in the off position
                // without animating.
                m_SoundTweener.Complete();
            }
        }

        public override void Open()
        {
            base.Open();
            RefreshLanguage();
        }

        public void RefreshLanguage()
        {
            // Skips the rebuild when the cached language already matches; the field starts at -1,
            // so the first open always lays out.
            if (m_NowLanguage == GameDataManager.Language)
            {
                return;
            }
            m_TitleText.SetText(TextID.SettingTitle);
            m_LanguageTitleText.SetText(TextID.LanguageTitle);
            m_SoundTitleText.SetText(TextID.SoundTitle);
            m_LanguageText.SetText(TextID.Language);

            // The background width follows the label plus 50 units of padding, so a 120-wide label
            // gives 170.
            m_LanguageBgTrans.sizeDelta = new Vector2(m_LanguageText.preferredWidth + 50, m_LanguageBgTrans.sizeDelta.y);
            m_NowLanguage = GameDataManager.Language;

            // Passes the refresh on to the HUD window if it exists.
            Window_Common window = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if(window != null)
            {
                window.RefreshLanguageText();
            }

        }

        public void Btn_LanguageClick()
        {

        }
        public void Btn_SoundClick()
        {
            // Blocks further clicks until the tweener reaches an end and its callbacks enable the
            // switch again.
            m_SoundTrigger.raycastTarget = false;
            if (Game.DataManager.IsOpenSound)
            {
                Game.DataManager.IsOpenSound = false;
                m_SoundTweener.PlayForward();
                SoundManager.Instance.PauseBGM();
                m_SoundText.text = "OFF";
            }
            else
            {
                Game.DataManager.IsOpenSound = true;
                m_SoundTweener.PlayBackwards();
                SoundManager.Instance.PlayBGM();
                m_SoundText.text = "ON";
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
        }

        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
        }

        public void Btn_Store()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Game.WindowManager.Instance.OpenWindow<Game.Window_Store>(Game.WindowName.Window_Store);
            // Opens the store, then closes this window through the base class.
            Btn_CloseWindow();
        }
        public void Btn_Home()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            GameManager.Instance.BackToStart();
            Close();
        }

        public override void Close()
        {
            base.Close();
            GameDataManager.OtherOpen = false;
        }

        /// <summary>
        /// Static shortcut that opens the settings window through WindowManager and returns it.
        /// </summary>
        public static Window_Setting OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
        }

    }
}
