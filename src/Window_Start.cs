/*
 * Runs the main menu. Init sizes the full-screen layers and the rain mask for the screen fit,
 * caches character names and sound sprite states, and starts or prepares the decorative tweens.
 * Each Open rerolls the character and the weather, then syncs sound (which depends on the weather
 * roll), shows any pending unlock notice and guide, and refreshes the button images when the
 * language has changed. Buttons start or enter missions, slide the extra panel in and out, open
 * the store and exchange windows, toggle sound, or wipe saved progress while keeping the language
 * and sound choices.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    #region 渲染组件
    public Image m_FlashImage;
    public Image m_StartImage;
    public Image m_ExtraImage;
    public Image m_SoundImage;
    public Image m_LightImage;

    private Button m_SoundButton;

    public Sprite[] m_SoundOnSprites;
    public Sprite[] m_SoundOffSprites;

    private SpriteState m_SoundOnState;
    private SpriteState m_SoundOffState;

    public RectTransform m_FullScreenTrans;
    public RectTransform m_FullScreenMaskTrans;

    public RectTransform[] m_KnotTrans;
    public RectTransform m_ChacaterParent;

    public RectTransform m_ButtonPanel;
    public RectTransform m_ExtraPanel;
    #endregion

    #region 预制体
    public GameObject[] m_BgGos;
    public ParticleMask m_RainMask;

    /// <summary>
    /// One slot per ChacaterName entry, filled lazily by RandomChacater and reused on later
    /// openings.
    /// </summary>
    private GameObject[] m_ChGos;
    #endregion

    #region 动画
    private Tweener m_ExtraTweener;
    private Tweener m_ButtonTweener;
    #endregion

    #region 数据组件
    /// <summary>
    /// Starts at -1 so the first Open refreshes the button images unless Language is also -1.
    /// </summary>
    private int m_NowLanguage = -1;
    private string[] m_ChacaterNames;

    /// <summary>
    /// Set by RandomWeather and read by ChargeSound to decide whether the rain loop plays or
    /// pauses.
    /// </summary>
    private bool m_nowRain;
    #endregion

    public override void Init(WindowManager manager, WindowName name)
    {
        base.Init(manager, name);

        // When the screen fits by height, the full-screen layers take UIRoot's scale and size and
        // the rain mask is bounded by the width scale; otherwise the mask uses its default bounds.
        if (UIRoot.Instance.m_MatchHeight)
        {
            m_FullScreenTrans.localScale = UIRoot.Instance.m_FullScreenScale;
            m_FullScreenMaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            m_RainMask.Init(-UIRoot.Instance.m_MatchWidthSclae, UIRoot.Instance.m_MatchWidthSclae, -1, 1);
        }
        else
        {
            m_RainMask.Init();
        }


        m_ChacaterNames = Enum.GetNames(typeof(ChacaterName));
        m_ChGos = new GameObject[m_ChacaterNames.Length];

        m_SoundOnState = new SpriteState();
        m_SoundOffState = new SpriteState();

        m_SoundOnState.pressedSprite = m_SoundOnSprites[1];
        m_SoundOffState.pressedSprite = m_SoundOffSprites[1];

        // The sound button is looked up on the icon's parent, so the icon must sit directly under
        // a Button.
        m_SoundButton = m_SoundImage.rectTransform.parent.GetComponent<Button>();

        // The two knots swing forever in opposite directions, between their start angle and a
        // random 3 or 4 (or -4 or -3) degrees, because integer Range excludes its upper bound.
        // Each swing takes 1 to 3 s.
        m_KnotTrans[0].DORotate(new Vector3(0, 0, UnityEngine.Random.Range(3, 5)), UnityEngine.Random.Range(1f, 3f))
        .SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).SetEase(Ease.Linear);

        m_KnotTrans[1].DORotate(new Vector3(0, 0, UnityEngine.Random.Range(-5, -3)), UnityEngine.Random.Range(1f, 3f))
        .SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).SetEase(Ease.Linear);

        // Both tweens are paused and never killed. Btn_Extra plays them forward and Btn_ExtraBack
        // backward, so the panels move between their start positions and x = 0 and x = 800.
        m_ExtraTweener = m_ExtraPanel.DOAnchorPosX(0, 0.25f).SetAutoKill(false).Pause();
        m_ButtonTweener = m_ButtonPanel.DOAnchorPosX(800, 0.25f).SetAutoKill(false).Pause();

        // Kept paused here; RandomWeather starts it with DOPlay when the background is not the
        // rainy one.
        m_LightImage.DOFade(0, 5f).SetEase(Ease.InOutBounce).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
    }

    public override void Open()
    {
        base.Open();

        // Back on the menu the rain mask takes the width-based bounds again (see Btn_Start).
        if (UIRoot.Instance.m_MatchHeight)
        {
            m_RainMask.Init(-UIRoot.Instance.m_MatchWidthSclae, UIRoot.Instance.m_MatchWidthSclae, -1, 1);
        }

        #region 天气,背景,按钮选项
        // RandomWeather must run before ChargeSound, which reads the m_nowRain it sets.
        RandomChacater();

        RandomWeather();

        ChargeSound();

        ChargeUnLock();

        SoundManager.Instance.PlayBGM(SoundName.bgm_mainmenu);
        #endregion

        if (m_NowLanguage != GameDataManager.Instance.Language)
        {
            RefreshLanguageText();
        }
    }

    public void ChargeUnLock()
    {
        // Each call handles only the first unlock whose guide flag is still unsaved. With GuideEnd
        // already saved, the notice is shown and the flag saved at once. Otherwise the notice's
        // callback starts a three-step click guide, and the flag is saved when the third step is
        // set up. The three branches differ only in notice id and final click position.
        if (GameDataManager.Instance.GetPurchaseInfo("UnlockEnd1") && !GameDataManager.Instance.GetPurchaseInfo("GuideEnd1"))
        {
            if (GameDataManager.Instance.GetPurchaseInfo("GuideEnd"))
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2058");
                GameDataManager.Instance.SavePurchaseInfo("GuideEnd1");
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2058",
                () =>
                {
                    UIRoot.Instance.m_Guide.InitClick(new Vector2(300f, 80f), 65f, string.Empty,
                    () =>
                    {
                        UIRoot.Instance.m_Guide.InitClick(new Vector2(-285f, 0f), 79f, string.Empty, () =>
                        {
                            UIRoot.Instance.m_Guide.InitClick(new Vector2(-190f, 0f), 79f, "GuideEnd", null);
                            GameDataManager.Instance.SavePurchaseInfo("GuideEnd1");
                        }
                        );
                    }
                   );
                }

               );
            }
        }

        else if (GameDataManager.Instance.GetPurchaseInfo("UnlockEnd2") && !GameDataManager.Instance.GetPurchaseInfo("GuideEnd2"))
        {
            if (GameDataManager.Instance.GetPurchaseInfo("GuideEnd"))
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2059");
                GameDataManager.Instance.SavePurchaseInfo("GuideEnd2");
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2059",
                () =>
                {
                    UIRoot.Instance.m_Guide.InitClick(new Vector2(300f, 80f), 65f, string.Empty,
                          () =>
                          {
                              UIRoot.Instance.m_Guide.InitClick(new Vector2(-285f, 0f), 79f, string.Empty, () =>
                             {
                                 UIRoot.Instance.m_Guide.InitClick(Vector2.zero, 79f, "GuideEnd", null);
                                 GameDataManager.Instance.SavePurchaseInfo("GuideEnd2");
                             }
                              );
                          }
                         );
                }

                );
            }
        }

        else if (GameDataManager.Instance.GetPurchaseInfo("UnlockEnd3") && !GameDataManager.Instance.GetPurchaseInfo("GuideEnd3"))
        {
            if (GameDataManager.Instance.GetPurchaseInfo("GuideEnd"))
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2060");
                GameDataManager.Instance.SavePurchaseInfo("GuideEnd3");
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2060",
                () =>
                {
                    UIRoot.Instance.m_Guide.InitClick(new Vector2(300f, 80f), 65f, string.Empty,
                    () =>
                    {
                        UIRoot.Instance.m_Guide.InitClick(new Vector2(-285f, 0f), 79f, string.Empty, () =>
                         {
                             UIRoot.Instance.m_Guide.InitClick(new Vector2(190f, 0f), 79f, "GuideEnd", null);
                             GameDataManager.Instance.SavePurchaseInfo("GuideEnd3");
                         }
                        );
                    }
                   );
                }

               );
            }
        }
    }

    public void RefreshLanguageText()
    {
        // Recording the language first lets Open skip this refresh until the language changes
        // again.
        m_NowLanguage = GameDataManager.Instance.Language;
        #region 菜单按钮文本
        m_StartImage.SetSpriteText(SpriteTextId.Start);

        m_ExtraImage.SetSpriteText(SpriteTextId.Extra);
        #endregion
    }

    #region 事件
    public void RandomChacater()
    {
        // Every instantiated character is hidden before one is chosen, so at most one shows.
        for (int i = 0; i < m_ChGos.Length; i++)
        {
            if (m_ChGos[i] != null)
            {
                m_ChGos[i].SetActive(false);
            }
        }

        //决定角色范围大小
        int Num = 1;

        //解锁角色数量量
        if (GameDataManager.Instance.GetPurchaseInfo("UnLockBaiHu")) Num = 3;
        else if (GameDataManager.Instance.GetPurchaseInfo("UnLockXXYDemon")) Num = 2;

        // Integer Range excludes Num: with BaiHu unlocked, Num = 3 picks 0, 1 or 2; with only the
        // demon unlocked, it picks 0 or 1; otherwise it always picks 0. The index also selects the
        // prefab name, so the ChacaterName order must follow this ranking.
        int ChNum = UnityEngine.Random.Range(0, Num);

        // The first pick of a character loads and instantiates its prefab under m_ChacaterParent;
        // later picks just reactivate the cached instance.
        if (m_ChGos[ChNum] == null)
        {
            string ChacaterName = m_ChacaterNames[ChNum];
            GameObject Ch = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, ChacaterName);
            m_ChGos[ChNum] = UnityEngine.Object.Instantiate(Ch);
            RectTransform ChTrans = m_ChGos[ChNum].GetComponent<RectTransform>();
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position.
            ChTrans.SetParent(m_ChacaterParent, false);
        }
        else
        {
            m_ChGos[ChNum].SetActive(true);
        }
    }

    public void RandomWeather()
    {
        for (int i = 0; i < m_BgGos.Length; i++)
        {
            m_BgGos[i].SetActive(false);
        }

        // Each background is equally likely; background 0 is the rainy one, which starts the
        // lightning flashes and the rain sound.
        int BgNum = UnityEngine.Random.Range(0, m_BgGos.Length);
        m_BgGos[BgNum].SetActive(true);

        if (BgNum == 0)
        {
            StartCoroutine(Flash());
            m_nowRain= true;
        }
        else
        {
            // DOPlay resumes the light fade tween created paused in Init.
            m_LightImage.DOPlay();
            m_nowRain = false;
        }
    }

    private void ChargeSound()
    {
        if (GameDataManager.Instance.IsOpenSound)
        {
            m_SoundImage.sprite = m_SoundOnSprites[0];
            m_SoundButton.spriteState = m_SoundOnState;

            GameDataManager.Instance.IsOpenSound = true;

            SoundManager.Instance.PlayBGM();

            // Rain follows the last weather roll and pauses when the background is dry.
            if (m_nowRain)
            {
                SoundManager.Instance.PlayRain();
            }
            else
            {
                SoundManager.Instance.PauseRain();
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
    #endregion

    #region 按钮事件
    public void Btn_Start()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        Close();
        UIRoot.Instance.m_GameMask.enabled = true;
        // The mission comes from the saved last-scene entry, read with 2 as the second argument
        // and cast to MissionName.
        GameManager.Instance.StartMission((MissionName)GameDataManager.Instance.GetMissionData(AppConst.LastSceneTag,2));

        // In height-fit mode the rain mask switches to height-scale bounds for play; Open puts the
        // width-scale bounds back.
        if(UIRoot.Instance.m_MatchHeight)
        {
            m_RainMask.Init(-UIRoot.Instance.m_MatchHeightScale, UIRoot.Instance.m_MatchHeightScale, -1, 1);
        }
    }

    public void Btn_Extra()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        m_ExtraTweener.PlayForward();
        m_ButtonTweener.PlayForward();
    }

    public void Btn_EnterExtra(int MissionIndex)
    {
        // Unlike Btn_Start, extra missions open with the game mask off and go straight through
        // MissionManager.
        UIRoot.Instance.m_GameMask.enabled = false;
        MissionManager.Instance.OpenMission((MissionName)MissionIndex);
        Close();
    }

    public void Btn_ExtraBack()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        m_ExtraTweener.PlayBackwards();
        m_ButtonTweener.PlayBackwards();

        // Re-runs the unlock check on leaving the extra panel, so pending notices show then.
        ChargeUnLock();
    }

    public void Btn_SoundClick()
    {
        GameDataManager.Instance.IsOpenSound = !GameDataManager.Instance.IsOpenSound;
        ChargeSound();
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
    }

    public void Btn_StoreClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    public void Btn_ExchangeClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_Exchange>(WindowName.Window_Exchange);
    }

    public void Btn_QuitGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Application.Quit();
    }

    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        SDKManager.Instance.Evaluation();
    }

    public void Btn_DeleteInfos()
    {
        // Language and sound are read before the wipe and written back after InitSettingData, so
        // those two choices survive the reset while mission, bag, purchase and setting files and
        // their in-memory data are cleared.
        int language = GameDataManager.Instance.Language;
        bool IsOpenSound = GameDataManager.Instance.IsOpenSound;
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag != null)
        {
            // The bag window is cleared only if it already exists.
            bag.Clear();
        }

        FileManager.DeleteFile(AppConst.MissionFile);
        FileManager.DeleteFile(AppConst.BagFile);
        FileManager.DeleteFile(AppConst.BagFile2);
        FileManager.DeleteFile(AppConst.PurchaseFile);
        FileManager.DeleteFile(AppConst.SettingFile);

        MissionManager.Instance.Clear();
        GameDataManager.Instance.m_MissionDic.Clear();
        GameDataManager.Instance.m_BagData.Clear();
        GameDataManager.Instance.m_PurchaseDic.Clear();

        GameDataManager.Instance.InitSettingData();

        GameDataManager.Instance.ChapterIndex = 1;
        GameDataManager.Instance.Language = language;
        GameDataManager.Instance.IsOpenSound = IsOpenSound;
        // Re-applies the restored sound flag to the icon and the music.
        ChargeSound();
    }
    #endregion

    IEnumerator Flash()
    {
        // Waits a random 0 to 5 s before the first flash; after that the loop runs until the
        // coroutine is stopped.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f,5f));

        while (true)
        {
            float flashtime = UnityEngine.Random.Range(0.1f, 1f);
            float cd = UnityEngine.Random.Range(0f, 20f);

            // DOKill stops any fade still running so the reset to opaque white is not overwritten.
            // Each flash fades over 0.1 to 1 s, with 0 to 20 s between flashes.
            m_FlashImage.DOKill();
            m_FlashImage.color = Color.white;
            m_FlashImage.DOFade(0, flashtime);

            SoundManager.Instance.PlayEffect(SoundName.effect_flash);

            yield return new WaitForSeconds(cd);
        }
    }
}
