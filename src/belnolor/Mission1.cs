/*
 * Drives one scene: its ambient tweens, a chain of story chats and a step-by-step tutorial, all
 * keyed off saved operation and purchase flags in GameDataManager. Init creates looping tweens
 * paused, Open resumes them and Close pauses them. While m_ChargeChat is true, Update calls
 * ChargeChat and then ChargeGuide every frame. Each method checks flags in a fixed order and acts
 * on the first unmet one, so progress comes from saved data rather than from fields here. Delayed
 * work clears m_ChargeChat to hold these checks until it ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace belnolor
{
    public class Mission1 : MissionBase
    {
        /// <summary>
        /// Init and DrawM1Paint turn raycasts on here once the paint has been drawn.
        /// </summary>
        public Image m_ForeTrigger;
        public Image m_LightMainImage;
        public Image m_LightBedImage;
        public Image m_FGMoveCursor;
        public Image m_DoorOpenImage;
        public Image m_PenImage;
        public Image m_RealBg;

        public RectTransform m_LaternTrans;
        public RectTransform m_LeaveTrans;
        public RectTransform m_ModTrans;
        public RectTransform m_ButterFlyTrans;

        public PanelBase m_PanelBed;
        public PopBase m_PopVase;
        public PopBase m_PopBoombo;
        public PopBase m_PopTable;

        /// <summary>
        /// Set active only in ChargeChat's end-time branch and set inactive again on Close.
        /// </summary>
        public GameObject m_MainMemoeyGo;
        public override void Init(MissionManager Manager, MissionName Name)
        {
            // Each tween below loops forever, is created paused with auto-kill off, and is found
            // again by its target: Open resumes it with DOPlayForward, Close halts it with
            // DOPause.
            base.Init(Manager, Name);
            //飘动
            m_ButterFlyTrans.DOShakePosition(10f, 5f, 1, 90f, false, true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
            //探出馆灯左右摆动
            m_LaternTrans.DORotate(new Vector3(0,0,3),3).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo).SetAutoKill(false).Pause();
            m_LeaveTrans.DOShakeRotation(2f, 8f, 0, 90f, true).SetAutoKill(false).SetLoops(-1, LoopType.Yoyo).Pause();
            //桌灯-灯光
            m_LightMainImage.DOFade(0.8f, 5f).SetEase(Ease.InOutBounce).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
            //床灯-灯光
            m_LightBedImage.DOFade(0.8f, 10f).SetEase(Ease.InOutBounce).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
            // When the paint was drawn on an earlier visit, this restores the trigger, cursor and
            // door that DrawM1Paint's delayed callback sets up, without replaying the pen
            // animation.
            if (GameDataManager.Instance.GetOpreationData("DrawM1Paint"))
            {
                m_ForeTrigger.raycastTarget = true;
                m_FGMoveCursor.GetComponent<Image>().Visiable();
                m_DoorOpenImage.Visiable();
            }
        }
        public override void Open()
        {
            base.Open();
            m_ButterFlyTrans.DOPlayForward();
            m_LaternTrans.DOPlayForward();
            m_LeaveTrans.DOPlayForward();
            m_LightMainImage.DOPlayForward();
            m_LightBedImage.DOPlayForward();
            SoundManager.Instance.PauseRain();
            //第3张过场CG
            if (GameDataManager.Instance.GetOpreationData("WatchCh3") == false && GameDataManager.Instance.GetOpreationData("WatchChat16"))
            {
                // This runs once, after chat 16 and before WatchCh3 is saved. Clearing
                // m_ChargeChat stops Update's chat and guide checks for the 3 s the black screen
                // is up. The callback then saves chapter 3 and WatchCh3, which makes this branch
                // false on later Opens, and lets the checks resume.
                m_ChargeChat = false;
                m_Common.ShowBlackScreen(SpriteTextId.Ch3);
                CoroutineManager.Instance.DelayStart(3f, () =>
                {
                    GameDataManager.Instance.SaveMissionData("ScriptChapter", 3);
                    GameDataManager.Instance.SaveOperationData("WatchCh3");
                    m_Common.HideBlackScreen(false);
                    m_ChargeChat = true;
                });
            }
        }
        public override void Close()
        {
            base.Close();
            m_ButterFlyTrans.DOPause();
            m_MainMemoeyGo.SetActive(false);
            m_LaternTrans.DOPause();
            m_LeaveTrans.DOPause();
            m_LightMainImage.DOPause();
            m_LightBedImage.DOPause();
        }
        protected override void Update()
        {
            // The flag is read a second time because ChargeChat can clear it, which keeps the
            // guide from starting on the same frame as the shake and chat 5. A guide step on show
            // is left to finish (its callback may show the next one).
            if (m_ChargeChat)
            {
                ChargeChat();
            }
            if (m_ChargeChat && !UIRoot.Instance.m_Guide.gameObject.activeSelf)
            {
                ChargeGuide();
            }
        }

        #region Chat
        /// <summary>
        /// Each branch that starts a chat or is still waiting on a flag returns, so only the first
        /// unmet step acts in a frame. The later gates are DrawM1Paint, WatchChat5, WatchChat7,
        /// WatchChat17 and m_IsEndTime, read in that order.
        /// </summary>
        public override void ChargeChat()
        {
            // When chat 3 starts, its music and black screen go with it, and the remaining checks
            // wait for a later frame.
            if (m_Chat.StartChat("3", true))
            {
                SoundManager.Instance.PlayBGM(SoundName.bgm_stardream);
                m_Common.ShowBlackScreen(true);
                return;
            }
            else
            if (m_ChapterIndex < 4)
            {
                // Before chapter 4 the dream music plays and from chapter 4 on the real-scene
                // music, e.g. m_ChapterIndex 3 picks bgm_dreamscene.
                SoundManager.Instance.PlayBGM(SoundName.bgm_dreamscene);
            }
            else
            {
                SoundManager.Instance.PlayBGM(SoundName.bgm_realscene);
            }
            if (m_Chat.StartChat("4", true))
            {
                // Chat 4 starts over a black screen that is hidden straight away, with the bed
                // panel opened behind it.
                m_Common.ShowBlackScreen(true);
                m_Common.HideBlackScreen(false);
                m_PanelBed.Btn_Open();
                return;
            }
            else
                if (m_PanelBed.gameObject.activeInHierarchy == false && m_Chat.StartChat("45", true))
            {
                // Chat 45 is only tried while the bed panel is closed; starting it ends this
                // frame's checks.
                return;
            }
            else
                if (GameDataManager.Instance.GetOpreationData("DrawM1Paint") == false)
            {
                // Nothing below runs until the DrawM1Paint flag has been saved.
                return;
            }
            if (GameDataManager.Instance.GetOpreationData("WatchChat5") == false)
            {
                // The flag is cleared before the 1 s delay so no chat or guide starts during the
                // shake. The camera shake lasts 0.25 s and yoyos twice, about 0.5 s. m_RealBg is
                // shown and takes raycasts for that time.
                m_ChargeChat = false;
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    m_RealBg.enabled = m_RealBg.raycastTarget = true;
                    Camera.main.DOShakePosition(0.25f, 5f, 100, 90f, false).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                    {
                        m_RealBg.enabled = m_RealBg.raycastTarget = false;
                        // With a chat or guide on show chat 5 cannot start; the checks run again and retry it.
                        if (!m_Chat.StartChat("5", true))
                        {
                            m_ChargeChat = true;
                        }
                    });
                });
                return;
            }
            else
                if (GameDataManager.Instance.GetOpreationData("WatchChat7") == false)
            {
                // With &=, check stays true only if all three flags are true, e.g. two of three
                // gives false; the return keeps later steps waiting until chat 7 is watched.
                bool check = true;
                check &= GameDataManager.Instance.GetOpreationData("GetM2YanTai");
                check &= GameDataManager.Instance.GetOpreationData("GetM1XuanPaper");
                check &= GameDataManager.Instance.GetOpreationData("GetM3InkStick");
                if (check)
                {
                    m_Chat.StartChat("7", true);
                }
                return;
            }
            // Chat 18 and the ending both wait for WatchChat17.
            if (!GameDataManager.Instance.GetOpreationData("WatchChat17"))
            {
                return;
            }
            if (m_Chat.StartChat("18", true))
            {
                m_PanelBed.Btn_Open();
                return;
            }
            // At the end time the memory object is shown, chat 36 starts, and its finish callback
            // moves the game to Mission5.
            if (!GameDataManager.Instance.m_IsEndTime)
            {
                return;
            }
            m_MainMemoeyGo.SetActive(true);
            m_Chat.StartChat("36", false);
            m_Chat.SetFinishCallBack(() =>
            {
                GameManager.Instance.GoTo(MissionName.Mission5, false, null);
            });
        }
        /// <summary>
        /// Sets up the first tutorial step whose Guide purchase key is still false, in order from
        /// Guide1 to Guide18, but only after chat 4 is watched. Each branch first opens the panel
        /// or pop holding its target if it is not active. It then calls InitClick with an anchor
        /// position and radius, either at once or from a chat's finish callback. Steps from Guide5
        /// on also wait for WatchChat45.
        /// </summary>
        public void ChargeGuide()
        {
            if (GameDataManager.Instance.GetOpreationData("WatchChat4") == false)
            {
                return;
            }
            //引导
            if (GameDataManager.Instance.GetPurchaseInfo("Guide1") == false)
            {
                if (m_PanelBed.gameObject.activeInHierarchy == false)
                {
                    m_PanelBed.Btn_Open();
                }
                m_Chat.StartChat("54", false);
                m_Chat.SetFinishCallBack(() =>
                {
                    UIRoot.Instance.m_Guide.InitClick(new Vector2(-332, 150), 51f, "Guide1", null);
                });
                // Tutorial analytics begin here and end in Guide18's callback.
                GameAnalysis.OnBegin("1_引导");
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide2") == false)
            {
                if (m_PanelBed.gameObject.activeInHierarchy == false)
                {
                    m_PanelBed.Btn_Open();
                }
                if (m_PopVase.gameObject.activeInHierarchy == false)
                {
                    m_PopVase.Btn_Open();
                }
                UIRoot.Instance.m_Guide.InitClick(new Vector2(-128f, 15f), 50f, "Guide2", null);
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide3") == false)
            {
                if (m_PanelBed.gameObject.activeInHierarchy == false)
                {
                    m_PanelBed.Btn_Open();
                }
                if (m_PopVase.gameObject.activeInHierarchy == false)
                {
                    m_PopVase.Btn_Open();
                }
                m_Chat.StartChat("55", false);
                m_Chat.SetFinishCallBack(() =>
                {
                    UIRoot.Instance.m_Guide.InitClick(new Vector2(350f, 0f), 100f, "Guide3", null);
                });
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide4") == false)
            {
                if (m_PanelBed.gameObject.activeInHierarchy == false)
                {
                    m_PanelBed.Btn_Open();
                }
                m_Chat.StartChat("56", false);
                m_Chat.SetFinishCallBack(() =>
                {
                    UIRoot.Instance.m_Guide.InitClick(new Vector2(-518f, 0f), 50f, "Guide4", null);
                });
            }
            else if (GameDataManager.Instance.GetOpreationData("WatchChat45") == false)
            {
                return;
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide5") == false)
            {
                UIRoot.Instance.m_Guide.InitClick(new Vector2(-353f, -26.5f), 36f, "Guide5", null);
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide6") == false)
            {
                if (m_PopBoombo.gameObject.activeInHierarchy == false)
                {
                    m_PopBoombo.Btn_Open();
                }
                UIRoot.Instance.m_Guide.InitClick(new Vector2(-166f, -71f), 39f, "Guide6", null);
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide7") == false)
            {
                if (m_PopBoombo.gameObject.activeInHierarchy == false)
                {
                    m_PopBoombo.Btn_Open();
                }
                UIRoot.Instance.m_Guide.InitClick(new Vector2(-465f, 0f), 100f, "Guide7", null);
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide8") == false)
            {
                UIRoot.Instance.m_Guide.InitClick(new Vector2(-335f, -130f), 70f, "Guide8", null);
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide9") == false)
            {
                if (m_PopTable.gameObject.activeInHierarchy == false)
                {
                    m_PopTable.Btn_Open();
                }
                UIRoot.Instance.m_Guide.InitClick(new Vector2(-280f, 133f), 60f, "Guide9", null);
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide11") == false)
            {
                if (m_PopTable.gameObject.activeInHierarchy == false)
                {
                    m_PopTable.Btn_Open();
                }
                m_Chat.StartChat("57", false);
                // Guide10 starts Guide11 from its callback, but only Guide11 is checked. If the
                // pair is left after Guide10, chat 57 and Guide10 are shown again.
                m_Chat.SetFinishCallBack(() =>
               {
                   UIRoot.Instance.m_Guide.InitClick(new Vector2(505f, -32f), 42f, "Guide10", () =>
                  {
                      UIRoot.Instance.m_Guide.InitClick(new Vector2(-150f, 96f), 85f, "Guide11", null);
                  });
               });
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide13") == false)
            {
                if (m_PopTable.gameObject.activeInHierarchy == false)
                {
                    m_PopTable.Btn_Open();
                }
                // As with Guide10 and Guide11, only Guide13 is checked, so Guide12 is shown again
                // until Guide13 is done.
                UIRoot.Instance.m_Guide.InitClick(new Vector2(505f, 83f), 42f, "Guide12", () =>
                {
                    UIRoot.Instance.m_Guide.InitClick(new Vector2(-112f, 114f), 33f, "Guide13", null);
                });
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide14") == false)
            {
                m_Chat.StartChat("58", false);
                m_Chat.SetFinishCallBack(() =>
                {
                    UIRoot.Instance.m_Guide.InitClick(new Vector2(-503.5f, 220f), 30f, "Guide14", null);
                });
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide17") == false)
            {
                // The tips window opens, and the finger's current tweens are completed and killed.
                // The new sequence moves the finger to y 200 over 1 s and fades it out from 0.5 s
                // to 1 s, restarting forever.
                WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
                UIRoot.Instance.m_Guide.InitClick(Vector2.zero, 250f, "Guide17", null, 1);
                UIRoot.Instance.m_Guide.m_FingerTrans.DOComplete();
                UIRoot.Instance.m_Guide.m_FingerTrans.DOKill();
                UIRoot.Instance.m_Guide.m_Tweener = DOTween.Sequence().Append(UIRoot.Instance.m_Guide.m_FingerTrans.DOAnchorPosY(200, 1f))
                   .Insert(0.5f, UIRoot.Instance.m_Guide.m_FingerImage.DOFade(0, 0.5f))
                   .SetLoops(-1, LoopType.Restart);
            }
            else if (GameDataManager.Instance.GetPurchaseInfo("Guide18") == false)
            {
                UIRoot.Instance.m_Guide.InitClick(new Vector2(-503.5f, 220f), 30f, "Guide18", () =>
                {
                    // IsFirstIn makes the 3-gold gift, floating text and analytics switch happen
                    // once, even if this callback runs again.
                    if (GameDataManager.Instance.IsFirstIn == false)
                    {
                        GameDataManager.Instance.IsFirstIn = true;
                        GameDataManager.Instance.GoldCount += 3;
                        UIRoot.Instance.ShowFloatingText("获得赠送碧玉x3", true);
                        GameAnalysis.OnCompleted("1_引导");
                        GameAnalysis.OnBegin("2_打开盒子");
                    }

                    // Guide19 is started from chat 63's callback; this method checks no key after
                    // Guide18.
                    m_Chat.StartChat("63", false);
                    m_Chat.SetFinishCallBack(() =>
                    {
                        UIRoot.Instance.m_Guide.InitClick(new Vector2(502f, 87f), 40, "Guide19", null);
                    });
                });
            }
        }

        #endregion
        #region Callback
        /// <summary>
        /// The pen turns opaque white, moves to (-121, 132) in 0.5 s, then fades out over 0.5 s.
        /// The 1 s delay matches the end of both, after which all pops close and the trigger,
        /// cursor and door are shown.
        /// </summary>
        public void DrawM1Paint()
        {
            m_PenImage.color = Color.white;
            m_PenImage.rectTransform.DOAnchorPos(new Vector2(-121f, 132f), 0.5f, false).OnComplete(() =>
          {
              m_PenImage.DOFade(0f, 0.5f);
          });
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                UIRoot.Instance.CloseAllPop();
                m_ForeTrigger.raycastTarget = true;
                m_FGMoveCursor.GetComponent<Image>().Show();
                m_DoorOpenImage.Show();
            });
        }
        public void SetM1Vase()
        {
            // Punches m_ModTrans by (8, 8) over 1 s with 5 vibrations and elasticity 1.
            m_ModTrans.DOPunchAnchorPos(new Vector2(8f, 8f), 1f, 5, 1f, false);
        }
        public void GetM1Abacus()
        {
            // Step 51 is set only if GetM6TableBox is already recorded.
            if (GameDataManager.Instance.GetOpreationData("GetM6TableBox"))
            {
                GameDataManager.Instance.StepNow = 51;
            }
        }
        /// <summary>
        /// This method and GetM1PaintBlock4 each check the other's flag, so whichever block is
        /// collected second sets step 58, in either order.
        /// </summary>
        public void GetM1PaintBlock3()
        {
            if (GameDataManager.Instance.GetOpreationData("GetM1PaintBlock4"))
            {
                GameDataManager.Instance.StepNow = 58;
            }
        }
        public void GetM1PaintBlock4()
        {
            if (GameDataManager.Instance.GetOpreationData("GetM1PaintBlock3"))
            {
                GameDataManager.Instance.StepNow = 58;
            }
        }
        #endregion
    }
}
