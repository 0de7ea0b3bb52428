/*
 * Runs the start-menu window. Init builds the looping knot, panel and light tweens, caches the
 * sound-button states and swaps in the flash image from the "Drak" prefab. Open then picks a
 * random character and a random background, syncs the sound icons and audio with the chosen
 * weather, and may show an unlock notice with a three-step guide. The button handlers play a click
 * sound and then start missions, open other windows, slide the extra panel, toggle sound or wipe
 * saved progress. m_nowRain is set by RandomWeather and read by ChargeSound, so the weather has to
 * be chosen before the sound is synced.
 */
namespace belnolor
{
    using DG.Tweening;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class Window_Start : WindowBase
    {
        public Image m_FlashImage;
        public Image m_StartImage;
        public Image m_ExtraImage;
        /// <summary>
        /// Starts at -1 so the first Open always differs from the language it forces and refreshes
        /// the localized images.
        /// </summary>
        private int m_NowLanguage = -1;
        public Image m_SoundImage;
        public Image m_SoundImage_ios;
        public Image m_LightImage;
        private Button m_SoundButton;
        private Button m_SoundButton_ios;
        /// <summary>
        /// Index 0 is the normal sprite shown on the image and index 1 becomes the button's pressed
        /// sprite in Init; the same holds for m_SoundOffSprites.
        /// </summary>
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
        public GameObject[] m_BgGos;
        public ParticleMask m_RainMask;
        public GameObject m_CnBtns;
        public GameObject m_IosGoogelBtns;
        public GameObject m_BanHaoGo;
        public GameObject m_DrakPrefab;
        public Transform m_DrakTrans;
        /// <summary>
        /// One cached character instance per ChacaterName value, created on first pick by
        /// RandomChacater and later only shown or hidden.
        /// </summary>
        private GameObject[] m_ChGos;
        private Tweener m_ExtraTweener;
        private Tweener m_ButtonTweener;
        private string[] m_ChacaterNames;
        /// <summary>
        /// True when RandomWeather picked background 0, the one that runs the Flash coroutine;
        /// ChargeSound reads it to play or pause the rain loop.
        /// </summary>
        private bool m_nowRain;

        private void Start()
        {
        }

        public void Btn_Extra()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Both tweeners are paused, non-auto-killed tweens built in Init, so the same pair can
            // be played forward here and backwards in Btn_ExtraBack as often as needed.
            this.m_ExtraTweener.PlayForward();
            this.m_ButtonTweener.PlayForward();
        }

        public void Btn_ExtraBack()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            this.m_ExtraTweener.PlayBackwards();
            this.m_ButtonTweener.PlayBackwards();
            // Closing the extra panel re-runs the unlock check, so a notice earned while the panel
            // was open appears on return.
            this.ChargeUnLock();
        }

        public void Btn_EnterExtra(int MissionIndex)
        {
            // The int from the button is cast directly to MissionName, so it must match a defined
            // enum value.
            GameManager.Instance.StartMission((MissionName) MissionIndex);
            base.Close();
        }

        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }

        public void Btn_ExchangeClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // The callback is set before the request so OnGetGiftInfo receives the result of this
            // exchange.
            ASCSDKInterface.Instance.OnGetGiftInfo = new ASCSDKInterface.GetGiftInfo(this.OnGetGiftInfo);
            ASCSDKInterface.Instance.ExchangeGift("0");
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }

        public void Btn_QuitGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Application.Quit();
        }

        public void Btn_Start()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Game.GameItemData firstItem = Game.DataManager.gameConfig.GetFirstItem();
            // When the first configured game item has this ID, a selection window opens instead of
            // a mission starting.
            if (firstItem.GameID == "HX_Game")
            {
                Game.WindowManager.Instance.OpenWindow<Game.Window_Select>(Game.WindowName.Window_Select);
            }
            else
            {
                // Otherwise the mission stored under the last-scene tag starts, read through
                // GetMissionData with 2 as its second argument.
                GameManager.Instance.StartMission((MissionName) GameDataManager.Instance.GetMissionData(AppConst.LastSceneTag, 2));
            }
        }

        public void Btn_SoundClick()
        {
            // Flips the saved flag first, because ChargeSound reads it to choose the icons and to
            // start or pause the music.
            GameDataManager.Instance.IsOpenSound = !GameDataManager.Instance.IsOpenSound;
            this.ChargeSound();
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }

        public void Btn_StoreClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Game.Window_Store.OpenWindow1();
        }

        public void Btn_RemoveAd()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).OpenAdRemove();
        }

        public void Btn_DeleteInfos()
        {
            // Language and sound are read before the reset and written back after InitSettingData,
            // so only these two settings survive the wipe.
            int language = GameDataManager.Instance.Language;
            bool isOpenSound = GameDataManager.Instance.IsOpenSound;
            // The bag window is cleared only if it already exists, so a cached window keeps no
            // items from the deleted save.
            Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (window != null)
            {
                window.Clear();
            }
            FileManager.DeleteFile(AppConst.MissionFile);
            FileManager.DeleteFile(AppConst.BagFile);
            FileManager.DeleteFile(AppConst.BagFile2);
            FileManager.DeleteFile(AppConst.PurchaseFile);
            FileManager.DeleteFile(AppConst.SettingFile);
            MissionManager.Instance.Clear();
            GameDataManager.Instance.InitMissionData();
            GameDataManager.Instance.m_BagData.Clear();
            GameDataManager.Instance.m_PurchaseDic.Clear();
            GameDataManager.Instance.InitSettingData();
            GameDataManager.Instance.ChapterIndex = 1;
            GameDataManager.Instance.Language = language;
            GameDataManager.Instance.IsOpenSound = isOpenSound;
            // Brings the sound icons and music back in line with the restored sound flag.
            this.ChargeSound();
        }

        /// <summary>
        /// Relies on Init having fetched both sound buttons and built the sprite states. When sound
        /// is on, the rain loop follows m_nowRain; when it is off, only the music is paused and the
        /// rain calls are skipped.
        /// </summary>
        private void ChargeSound()
        {
            if (GameDataManager.Instance.IsOpenSound)
            {
                this.m_SoundImage.sprite = this.m_SoundOnSprites[0];
                this.m_SoundImage_ios.sprite = this.m_SoundOnSprites[0];
                this.m_SoundButton.spriteState = this.m_SoundOnState;
                this.m_SoundButton_ios.spriteState = this.m_SoundOnState;
                GameDataManager.Instance.IsOpenSound = true;
                SoundManager.Instance.PlayBGM();
                if (this.m_nowRain)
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
                this.m_SoundImage.sprite = this.m_SoundOffSprites[0];
                this.m_SoundImage_ios.sprite = this.m_SoundOffSprites[0];
                this.m_SoundButton.spriteState = this.m_SoundOffState;
                this.m_SoundButton_ios.spriteState = this.m_SoundOffState;
                GameDataManager.Instance.IsOpenSound = false;
                SoundManager.Instance.PauseBGM();
            }
        }

        /// <summary>
        /// The else-if chain handles at most one of the three unlock stages per call, and only when
        /// its UnlockEndN flag is set and its GuideEndN flag is not. If the guide flag tested
        /// inside the branch is already set, just the notice is shown. Otherwise its close callback
        /// runs three chained guide clicks, and the last one passes that same flag key. Saving
        /// GuideEndN keeps the stage from showing again.
        /// </summary>
        public void ChargeUnLock()
        {
            if (GameDataManager.Instance.GetPurchaseInfo("UnlockEnd1") && !GameDataManager.Instance.GetPurchaseInfo("GuideEnd1"))
            {
                if (GameDataManager.Instance.GetPurchaseInfo("GuideEnd"))
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2058", null);
                    GameDataManager.Instance.SavePurchaseInfo("GuideEnd1");
                }
                else
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2058", delegate {
                        UIRoot.Instance.m_Guide.InitClick(new Vector2(300f, 80f), 65f, string.Empty, delegate {
                            UIRoot.Instance.m_Guide.InitClick(new Vector2(-285f, 0f), 79f, string.Empty, delegate {
                                UIRoot.Instance.m_Guide.InitClick(new Vector2(-190f, 0f), 79f, "GuideEnd", null, 0);
                                GameDataManager.Instance.SavePurchaseInfo("GuideEnd1");
                            }, 0);
                        }, 0);
                    });
                }
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("UnlockEnd2") && !GameDataManager.Instance.GetPurchaseInfo("GuideEnd2"))
            {
                if (GameDataManager.Instance.GetPurchaseInfo("GuideEnd_1"))
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2059", null);
                    GameDataManager.Instance.SavePurchaseInfo("GuideEnd2");
                }
                else
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2059", delegate {
                        UIRoot.Instance.m_Guide.InitClick(new Vector2(300f, 80f), 65f, string.Empty, delegate {
                            UIRoot.Instance.m_Guide.InitClick(new Vector2(-285f, 0f), 79f, string.Empty, delegate {
                                UIRoot.Instance.m_Guide.InitClick(Vector2.zero, 79f, "GuideEnd_1", null, 0);
                                GameDataManager.Instance.SavePurchaseInfo("GuideEnd2");
                            }, 0);
                        }, 0);
                    });
                }
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("UnlockEnd3") && !GameDataManager.Instance.GetPurchaseInfo("GuideEnd3"))
            {
                if (GameDataManager.Instance.GetPurchaseInfo("GuideEnd"))
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2060", null);
                    GameDataManager.Instance.SavePurchaseInfo("GuideEnd3");
                }
                else
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUnLock("2060", delegate {
                        UIRoot.Instance.m_Guide.InitClick(new Vector2(300f, 80f), 65f, string.Empty, delegate {
                            UIRoot.Instance.m_Guide.InitClick(new Vector2(-285f, 0f), 79f, string.Empty, delegate {
                                UIRoot.Instance.m_Guide.InitClick(new Vector2(190f, 0f), 79f, "GuideEnd", null, 0);
                                GameDataManager.Instance.SavePurchaseInfo("GuideEnd3");
                            }, 0);
                        }, 0);
                    });
                }
            }
        }

        private IEnumerator Flash()
        {
            // A random delay of 0 to 5 seconds before the first flash.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 5f));
            while (true)
            {
                // Each cycle fades over 0.1 to 1 second and then waits 0 to 20 seconds, so a 0.4 s
                // fade with a 12 s wait gives the next flash about 12 s later.
                float flashTime = UnityEngine.Random.Range(0.1f, 1f);
                float cd = UnityEngine.Random.Range(0f, 20f);
                // Kills any fade still running so that resetting to opaque white starts a fresh
                // fade to transparent.
                this.m_FlashImage.DOKill(false);
                this.m_FlashImage.color = Color.white;
                this.m_FlashImage.DOFade(0f, flashTime);
                SoundManager.Instance.PlayEffect(SoundName.effect_flash);
                yield return new WaitForSeconds(cd);
            }
        }

        public void Btn_TwoLv()
        {
            // The prompt appears only once: the operation flag is saved right after it is shown,
            // whether or not the player accepts.
            if (!GameDataManager.Instance.GetOpreationData("GoTwoLvTip"))
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowInfo("新的内容已解锁，是否开启二周目？", "前往|不去", delegate {
                    // Accepting starts the mission stored under the last-scene tag, the same way
                    // as the non-select path in Btn_Start.
                    GameManager.Instance.StartMission((MissionName) GameDataManager.Instance.GetMissionData(AppConst.LastSceneTag, 2));
                });
                GameDataManager.Instance.SaveOperationData("GoTwoLvTip");
            }
        }

        public void Btn_ThreeLv()
        {
            if (!GameDataManager.Instance.GetOpreationData("GoThreeLvTip"))
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowInfo("新的内容已解锁，是否开启三周目？", "前往|不去", delegate {
                    GameManager.Instance.StartMission((MissionName) GameDataManager.Instance.GetMissionData(AppConst.LastSceneTag, 2));
                });
                GameDataManager.Instance.SaveOperationData("GoThreeLvTip");
            }
        }

        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);
            // In match-height layouts the full-screen panel and mask take the root's scale and
            // size, and the rain mask is bounded horizontally by the root's match-width scale and
            // vertically by -1 to 1.
            if (UIRoot.Instance.m_MatchHeight)
            {
                this.m_FullScreenTrans.localScale = UIRoot.Instance.m_FullScreenScale;
                this.m_FullScreenMaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
                this.m_RainMask.Init(-UIRoot.Instance.m_MatchWidthSclae, UIRoot.Instance.m_MatchWidthSclae, -1f, 1f);
            }
            else
            {
                this.m_RainMask.Init();
            }
            // Character prefabs are loaded by enum name, so RandomChacater's index n refers to the
            // nth ChacaterName value.
            this.m_ChacaterNames = Enum.GetNames(typeof(ChacaterName));
            this.m_ChGos = new GameObject[this.m_ChacaterNames.Length];
            this.m_SoundOnState = new SpriteState();
            this.m_SoundOffState = new SpriteState();
            this.m_SoundOnState.pressedSprite = this.m_SoundOnSprites[1];
            this.m_SoundOffState.pressedSprite = this.m_SoundOffSprites[1];
            this.m_SoundButton = this.m_SoundImage.rectTransform.parent.GetComponent<Button>();
            this.m_SoundButton_ios = this.m_SoundImage_ios.rectTransform.parent.GetComponent<Button>();
            // The integer Range excludes its upper end, so this knot swings to 3 or 4 degrees and
            // the next to -5 or -4. Each swings back and forth without end over 1 to 3 seconds.
            this.m_KnotTrans[0].DORotate(new Vector3(0f, 0f, (float) UnityEngine.Random.Range(3, 5)), UnityEngine.Random.Range(1f, 3f), RotateMode.Fast).SetLoops<Tweener>(-1, LoopType.Yoyo).SetAutoKill<Tweener>(false).SetEase<Tweener>(Ease.Linear);
            this.m_KnotTrans[1].DORotate(new Vector3(0f, 0f, (float) UnityEngine.Random.Range(-5, -3)), UnityEngine.Random.Range(1f, 3f), RotateMode.Fast).SetLoops<Tweener>(-1, LoopType.Yoyo).SetAutoKill<Tweener>(false).SetEase<Tweener>(Ease.Linear);
            // Both panel tweens are built paused and not auto-killed: the extra panel slides to
            // x=0 and the button panel to x=800 over 0.25 s, for Btn_Extra and Btn_ExtraBack to
            // replay.
            this.m_ExtraTweener = this.m_ExtraPanel.DOAnchorPosX(0f, 0.25f, false).SetAutoKill<Tweener>(false).Pause<Tweener>();
            this.m_ButtonTweener = this.m_ButtonPanel.DOAnchorPosX(800f, 0.25f, false).SetAutoKill<Tweener>(false).Pause<Tweener>();
            // The light fade is built paused; RandomWeather starts it with DOPlay when a non-rain
            // background is chosen.
            this.m_LightImage.DOFade(0f, 5f).SetEase<Tweener>(Ease.InOutBounce).SetLoops<Tweener>(-1, LoopType.Yoyo).SetAutoKill<Tweener>(false).Pause<Tweener>();
            GameObject original = Resources.Load<GameObject>("Drak");
            // Replaces the m_FlashImage reference with the flash image of the instantiated prefab,
            // so Flash fades that image.
            this.m_FlashImage = UnityEngine.Object.Instantiate<GameObject>(original, this.m_DrakTrans).GetComponent<HX_Drak>().m_Flash;
        }

        private void OnGetGiftInfo(int propNumber, string msg, string type)
        {
            // A positive count is added to gold and reported; zero or a negative count is treated
            // as a failed exchange.
            if (propNumber > 0)
            {
                GameDataManager.Instance.GoldCount += propNumber;
                UIRoot.Instance.ShowFloatingText("兑换成功！获得" + propNumber + "个金币！", true);
                if (type == "Unlock")
                {
                    // An "Unlock" exchange also sets the BuyItem setting to 1.
                    Game.DataManager.SaveSetting("BuyItem", "1");
                }
            }
            else
            {
                UIRoot.Instance.ShowFloatingText("兑换失败！", true);
            }
        }

        public override void Open()
        {
            base.Open();
            // Character and weather are chosen before ChargeSound because ChargeSound reads
            // m_nowRain, which RandomWeather sets.
            this.RandomChacater();
            this.RandomWeather();
            this.ChargeSound();
            this.ChargeUnLock();
            SoundManager.Instance.PlayBGM(SoundName.bgm_mainmenu);
            this.m_BanHaoGo.SetActive(true);
            this.m_CnBtns.SetActive(true);
            this.m_IosGoogelBtns.SetActive(false);
            // Language is forced to 1 on each open, so the text refresh runs only when the cached
            // m_NowLanguage differs, as on the first open.
            GameDataManager.Instance.Language = 1;
            if (this.m_NowLanguage != GameDataManager.Instance.Language)
            {
                this.RefreshLanguageText();
            }
        }

        public void RandomChacater()
        {
            // Hides every cached character so only the one picked below is visible.
            for (int i = 0; i < this.m_ChGos.Length; i++)
            {
                if (this.m_ChGos[i] != null)
                {
                    this.m_ChGos[i].SetActive(false);
                }
            }
            // The pool grows with unlocks: 3 characters with UnLockBaiHu, else 2 with
            // UnLockXXYDemon, else 1. With a pool of 2, Range(0, 2) returns 0 or 1.
            int length = 1;
            if (GameDataManager.Instance.GetPurchaseInfo("UnLockBaiHu"))
            {
                length = 3;
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("UnLockXXYDemon"))
            {
                length = 2;
            }
            int index = UnityEngine.Random.Range(0, length);
            // The first time an index is picked, its prefab is loaded from the asset bundle and
            // instantiated; later picks only reactivate the cached object.
            if (this.m_ChGos[index] == null)
            {
                string name = this.m_ChacaterNames[index];
                GameObject original = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.belnolor_prefabs, name);
                this.m_ChGos[index] = UnityEngine.Object.Instantiate<GameObject>(original);
                // Passing false keeps the prefab's local layout values instead of its world
                // position under the new parent.
                this.m_ChGos[index].GetComponent<RectTransform>().SetParent(this.m_ChacaterParent, false);
            }
            else
            {
                this.m_ChGos[index].SetActive(true);
            }
        }

        public void RandomWeather()
        {
            for (int i = 0; i < this.m_BgGos.Length; i++)
            {
                this.m_BgGos[i].SetActive(false);
            }
            // Picks one background at random; index 0 is the rain scene with lightning flashes,
            // and any other index runs the light fade.
            int index = UnityEngine.Random.Range(0, this.m_BgGos.Length);
            this.m_BgGos[index].SetActive(true);
            if (index == 0)
            {
                base.StartCoroutine(this.Flash());
                this.m_nowRain = true;
            }
            else
            {
                this.m_LightImage.DOPlay();
                this.m_nowRain = false;
            }
        }

        public void RefreshLanguageText()
        {
            // Caches the language these images were drawn for, which Open compares before
            // refreshing again.
            this.m_NowLanguage = GameDataManager.Instance.Language;
            this.m_StartImage.SetSpriteText(SpriteTextId.Start);
            this.m_ExtraImage.SetSpriteText(SpriteTextId.Extra);
        }
    }
}
