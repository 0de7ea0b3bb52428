/*
 * Drives the in-game settings panel. Init builds a reusable slide-in sequence and the
 * pressed-sprite states for the sound button, and Open replays the slide and shows the icon that
 * matches the saved sound flag. The sound, language and navigation buttons write to
 * GameDataManager and then call SoundManager, LanguageManager or WindowManager. ChargeSound turns
 * the stored sound flag into the icon, button state and music, so Btn_Sound flips the flag before
 * calling it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Setting : WindowBase
{
    #region 文本
    public Text m_TitleText;
    public Text m_LanguageText;
    public Text m_BackText;
    #endregion

    #region 音频按钮
    public Image m_SoundImage;
    public Button m_SoundButton;
    /// <summary>
    /// Index 0 of each sound array is the normal icon and index 1 the pressed one, so both arrays
    /// need at least two entries.
    /// </summary>
    public Sprite[] m_SoundOnSprites;
    public Sprite[] m_SoundOffSprites;
    private SpriteState m_SoundOnState;
    private SpriteState m_SoundOffState;
    #endregion

    #region UI界面
    public RectTransform m_LanguageBgTrans;
    public RectTransform m_BackStartBgTrans;
    public RectTransform m_ScroolTrans;
    public RectTransform m_ScroolLeft;
    public RectTransform m_ScroolRight;
    #endregion

    #region 动画
    private Sequence m_OpenTweener;
    #endregion

    public override void Init(WindowManager manager, WindowName name)
    {
        base.Init(manager, name);

        // Append plus Insert at 0 makes all three moves run together over 0.25 s.
        // SetAutoKill(false) keeps the paused sequence alive so Open can Restart it on every
        // opening.
        m_OpenTweener = DOTween.Sequence()
            .Append(m_ScroolLeft.DOAnchorPosX(-640, 0.25f))
            .Insert(0,m_ScroolRight.DOAnchorPosX(563.6f, 0.25f))
            .Insert(0,m_ScroolTrans.DOAnchorPosX(-322,0.25f))
            .SetAutoKill(false)
            .Pause();

        m_SoundOnState = new SpriteState();
        m_SoundOffState = new SpriteState();

        m_SoundOnState.pressedSprite = m_SoundOnSprites[1];
        m_SoundOffState.pressedSprite = m_SoundOffSprites[1];

        RefreshLanuageText();
    }

    public override void Open()
    {
        base.Open();

        m_OpenTweener.Restart();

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
    }

    public void RefreshLanuageText()
    {
        m_TitleText.SetText(TextID.Setting);
        m_LanguageText.SetText(TextID.Language);
        m_BackText.SetText(TextID.BackToStart);

        // Both background strips take the back button's text width plus 10, never less than 244,
        // so they stay the same size: a 300-wide text gives 310, a 200-wide text gives 244.
        float BackWidth = Mathf.Max(m_BackText.preferredWidth + 10, 244);

        m_LanguageBgTrans.sizeDelta = 
        m_BackStartBgTrans.sizeDelta = new Vector2(BackWidth, 54);
    }

    #region 按钮事件
    private void ChargeSound()
    {
        if (GameDataManager.Instance.IsOpenSound)
        {
            m_SoundImage.sprite = m_SoundOnSprites[0];
            m_SoundButton.spriteState = m_SoundOnState;

            GameDataManager.Instance.IsOpenSound = true;

            SoundManager.Instance.PlayBGM();

            int MissionInt = (int)MissionManager.Instance.m_MissionNow.m_MissionName;

            // Rain resumes only for odd mission enum values below 12, that is 1, 3, 5, 7, 9 or 11.
            if (MissionInt % 2 == 1 && MissionInt < 12)
            {
                SoundManager.Instance.PlayRain();
            }
        }
        else
        {
            m_SoundImage.sprite = m_SoundOffSprites[0];
            m_SoundButton.spriteState = m_SoundOffState;

            GameDataManager.Instance.IsOpenSound = false;

            SoundManager.Instance.PauseBGM();
        }
    }

    public void Btn_ChangeLanguage(int Value)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        // Steps the language by Value and wraps within 1..7: from 7 with +1, (7+1+6)%7+1 = 1; from
        // 1 with -1, (1-1+6)%7+1 = 7. The +6 keeps the left operand non-negative for Value down to
        // -7 when Language is at least 1.
        GameDataManager.Instance.Language = ( GameDataManager.Instance.Language + Value + 6) % 7 + 1;
        // The callback runs once LanguageManager has switched, refreshing this window and the
        // shared Window_Common.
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
        GameManager.Instance.BackToStart();
    }

    public void Btn_Sound()
    {
        // The flag is flipped first because ChargeSound reads it to choose the icon and the music.
        GameDataManager.Instance.IsOpenSound = !GameDataManager.Instance.IsOpenSound;
        ChargeSound();
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
    }

    public void Btn_StoreClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        Close();
    }

    public void Btn_ExchangeClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_Exchange>(WindowName.Window_Exchange);
        Close();
    }
    #endregion
}
