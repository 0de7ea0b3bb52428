/*
 * Drives the first mission. Init either plays the opening illustration and its chats for a new
 * player or resumes the step-by-step guide from saved flags, and it keeps the fan spinning until
 * the broom has been used on it. The guide is a chain of private guidNN methods; most hide the
 * guide, start a chat and, when the chat ends, point the guide at a screen spot whose click calls
 * the next step. broomStopFan stops the fan, saves UseBroomDoFan and joins the chain at guid14,
 * which ends by closing the fan panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
namespace Game02
{
    public class Mission1 : MissionBase
    {
        public Image m_fan_fanImage;
        public Sequence m_featureFanSeq;

        public Image m_fanGridsImage;
        public Image m_fan_broomImage, m_fan_shoveImage;

        public Sequence m_fanSeq;
        public string[] dialogueId;
        public Image m_fanImage;
        public Window_Illustration m_IllustrationObject;
        public Image[] m_IllustrationImage;
        public Image m_blackImage, m_m_IllustrationBg;
        public Text m_IllustrationText;

        public MissionPanelBase m_fanPanel;

        public override void Init(MissionName Name)
        {
            base.Init(Name);

            // On a first run, the intro chain IllustrationOver, beginGame, guid01_1 runs instead
            // of RunGuid; beginGame saves PlayIllustration, so later calls to Init take the else
            // branch.
            if (!GameDataManager.GetQuidData("PlayIllustration"))
            {
                m_IllustrationObject.Open();
                m_IllustrationObject.SetCompleteAction(IllustrationOver);
            }
            else
            {
                RunGuid();
            }

            // The fan state is rebuilt from this saved flag on every Init, whichever guide branch
            // ran above.
            if (!GameDataManager.GetOpreationData("UseBroomDoFan"))
            {
                Debug.Log("UseBroomDoFan 风扇转动");
                fanOpenAnimation();
                // The grid takes raycasts only while the fan still spins; broomStopFan turns them
                // off again.
                m_fanGridsImage.raycastTarget = true;
            }
            else
            {
                m_fanGridsImage.raycastTarget = false;
            }

        }

        /// <summary>
        /// Completion callback of the illustration window: chat 11 plays, then beginGame runs.
        /// </summary>
        public void IllustrationOver()
        {
            Window_Chat.ChargeStartChat("11", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                beginGame();
            }));
        }

        /// <summary>
        /// 开始背景介绍完毕后期游戏
        /// </summary>
        private void beginGame()
        {
            // The fade is started on its own rather than appended, so it runs alongside the
            // sequence; the sequence holds only a callback, which fires as soon as the sequence
            // starts, not after the fade.
            Sequence seq = DOTween.Sequence();
            m_blackImage.DOFade(0, 1);
            seq.AppendCallback(() =>
            {
                Window_Chat.ChargeStartChat("1", false);
                Window_Chat.SetFinishCallBack(new Action(() =>
                {
                    guid01_1();
                }));
                // The bag and common windows are switched on here, after the intro and before the
                // guide begins.
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                bag.gameObject.SetActive(true);
                Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                common.gameObject.SetActive(true);
                GameDataManager.SaveQuidData("PlayIllustration");
            });
        }

        /// <summary>
        /// 是否要去掉萝卜
        /// </summary>
        public void CutM1Brand()
        {
            // Calls UseItem(true) on the bag only when CutM1Turnip has been saved; otherwise
            // nothing happens.
            if (GameDataManager.GetOpreationData("CutM1Turnip"))
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).UseItem(true);
            }
        }

        /// <summary>
        /// Moves to mission index 1 before saving the finish flag.
        /// </summary>
        public void Btn_Next()
        {
            GameManager.Instance.GoTo(1, true);
            GameDataManager.SaveSetting("Mission1Finish", "1");
        }

        public void broomStopFan()
        {
            Debug.Log("broomStopFan");
            // Only a selected M1Broom acts. The item is used, the flag is saved and both fan
            // images stop taking raycasts before the animation starts.
            if (m_Bag.IsSelect("M1Broom"))
            {
                SoundManager.Instance.PlayEffect(SoundName.fightFan);
                m_Bag.UseItem(true);
                GameDataManager.SaveOperationData("UseBroomDoFan");
                m_fan_shoveImage.raycastTarget = false;
                m_fanGridsImage.raycastTarget = false;
                m_fan_broomImage.gameObject.SetActive(true);
                m_fan_broomImage.transform.localPosition = new Vector3(392, -598, 0);

                // Broom path: 0.5 s in to (150,-236), where the fan stops; a 0.2 s jab to
                // (203.6,-316) and 0.1 s back; then 0.5 s out to (392,-598), 1.3 s in all. Only
                // then does the shovel image take clicks again and guid14 start.
                Sequence seq = DOTween.Sequence();
                seq.Append(m_fan_broomImage.transform.DOLocalMove(new Vector3(150, -236, 0), 0.5f));
                seq.AppendCallback(() =>
                {
                    fanStopAnimation();
                });
                seq.Append(m_fan_broomImage.transform.DOLocalMove(new Vector3(203.6f, -316, 0), 0.2f));
                seq.Append(m_fan_broomImage.transform.DOLocalMove(new Vector3(150, -236, 0), 0.1f));
                seq.Append(m_fan_broomImage.transform.DOLocalMove(new Vector3(392, -598, 0), 0.5f));
                seq.AppendCallback(() =>
                {
                    m_fan_broomImage.gameObject.SetActive(false);
                    m_fan_shoveImage.raycastTarget = true;

                    guid14();
                });
            }
            else
            {
                // The hint shows only while the fan still runs; once the fan has been stopped, a
                // click without the broom shows nothing.
                if (!GameDataManager.GetOpreationData("UseBroomDoFan"))
                {
                    UIRoot.Instance.ShowTop("2001");
                }
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// 风扇转动动画
        /// </summary>

        public void fanOpenAnimation()
        {
            // Each sequence is two linear 0.1 s half turns, to -180 and then -360 degrees, making
            // one full turn every 0.2 s. SetLoops(-1) repeats it forever, and both sequences are
            // kept in fields so fanStopAnimation can kill them.
            m_fanSeq = DOTween.Sequence();
            m_fanSeq.Append(m_fanImage.transform.DORotate(new Vector3(0, 0, -180), 0.1f).SetEase(Ease.Linear));
            m_fanSeq.Append(m_fanImage.transform.DORotate(new Vector3(0, 0, -360), 0.1f).SetEase(Ease.Linear));
            m_fanSeq.SetLoops(-1);

            m_featureFanSeq = DOTween.Sequence();
            m_featureFanSeq.Append(m_fan_fanImage.transform.DORotate(new Vector3(0, 0, -180), 0.1f).SetEase(Ease.Linear));
            m_featureFanSeq.Append(m_fan_fanImage.transform.DORotate(new Vector3(0, 0, -360), 0.1f).SetEase(Ease.Linear));
            m_featureFanSeq.SetLoops(-1);
        }
        /// <summary>
        /// 风扇停止动画
        /// </summary>
        public void fanStopAnimation()
        {
            // Kill(false) stops the loops where they are without jumping to their end. The feature
            // fan then spins 720 degrees once in 0.5 s, with FastBeyond360 letting it pass 360
            // instead of taking the shortest route; the main fan gets no wind-down.
            m_fanSeq.Kill(false);
            m_featureFanSeq.Kill(false);
            m_featureFanSeq = DOTween.Sequence();
            m_featureFanSeq.Append(m_fan_fanImage.transform.DORotate(new Vector3(0, 0, 720), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        }


        /// <summary>
        /// Resumes the guide at the first unfinished stage by reading saved guide flags in order;
        /// when guid14 is saved, nothing runs. Example: guid02 and guid05 saved but guid06 not
        /// gives guid04, whose click then skips to guid06. The guid13 and guid14 checks both start
        /// at guid11, which picks guid14 or guid12 by the guid13 flag.
        /// </summary>
        private void RunGuid()
        {
            if (!GameDataManager.GetQuidData("guid02"))
            {
                guid01();
            }
            else if (!GameDataManager.GetQuidData("guid05") || !GameDataManager.GetQuidData("guid06"))
            {
                guid04();
            }
            else if (!GameDataManager.GetQuidData("guid09"))
            {
                guid08();
            }
            else if (!GameDataManager.GetQuidData("guid13"))
            {
                guid11();
            }
            else if (!GameDataManager.GetQuidData("guid14"))
            {
                guid11();
            }

        }

        /// <summary>
        /// Called from beginGame: same guide point as guid01 but without its chat, and it always
        /// continues to guid02.
        /// </summary>
        private void guid01_1()
        {
            UIRoot.Instance.m_Guide.InitClick(new Vector2(UIRoot.Instance.m_FullScreenSize.x / 2 - 160, 280), 40, "guid01", new Action(() =>
            {
                guid02();
            }));
        }

        private void guid01()
        {
            Window_Chat.ChargeStartChat("100", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(UIRoot.Instance.m_FullScreenSize.x / 2 - 160, 280), 40, "guid01", new Action(() =>
                {
                    // A player who already got the free gold skips chat 101 by way of guid2_1 and
                    // goes straight to the same guide step.
                    if (!GameDataManager.GetQuidData("GetFreeGold"))
                    {
                        guid02();
                    }
                    else
                    {
                        guid2_1();
                    }


                }));
            }));

        }

        private void guid02()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("101", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                // The gift is guarded by the setting, so a repeat of this step does not pay the 3
                // gold again; both the guide flag and the setting are saved.
                if (!GameDataManager.GetSetttingData("GetFreeGold", false))
                {
                    GameDataManager.Gold += 3;
                    UIRoot.Instance.ShowFloatingText("获得赠送金币x3", true);
                    GameDataManager.SaveQuidData("GetFreeGold");
                    GameDataManager.SaveSetting("GetFreeGold", "1");
                }
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(60, -87.5f), 60, "guid02", new Action(() =>
                {
                    guid03();
                }));
            }));

        }
        private void guid2_1()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            UIRoot.Instance.m_Guide.InitClick(new Vector2(60, -87.5f), 60, "guid02", new Action(() =>
            {
                guid03();
            }));
        }

        private void guid03()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("102", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(60, -272), 60, "guid03", new Action(() =>
                {
                    guid04();
                }));
            }));

        }

        private void guid04()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("103", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(447, -130), 60, "guid04", new Action(() =>
                {
                    // Skips whichever of guid05 and guid06 is already saved; when both are saved,
                    // the chain stops here.
                    if (!GameDataManager.GetQuidData("guid05"))
                    {
                        guid05();
                    }
                    else if (!GameDataManager.GetQuidData("guid06"))
                    {
                        guid06();
                    }

                }));
            }));

        }

        private void guid05()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            UIRoot.Instance.m_Guide.InitClick(new Vector2(99, -24), 60, "guid05", new Action(() => {
                guid06();
            }));
        }

        private void guid06()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            UIRoot.Instance.m_Guide.InitClick(new Vector2(-226, -163), 60, "guid06", new Action(() =>
            {
                guid07();
            }));

        }

        private void guid07()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("104", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(-UIRoot.Instance.m_FullScreenSize.x / 2 + 110, -270), 60, "guid07", new Action(() =>
                {
                    guid08();
                }));
            }));

        }

        private void guid08()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("105", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                // Points at the same spot, with the same radius and key, as guid01.
                UIRoot.Instance.m_Guide.InitClick(new Vector2(UIRoot.Instance.m_FullScreenSize.x / 2 - 160, 280), 40, "guid01", new Action(() =>
                {
                    guid09();
                }));
            }));
        }


        private void guid09()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("106", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(460, 0), 60, "guid09", new Action(() =>
                {
                    guid10();
                }));
            }));
        }

        private void guid10()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("107", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(60, -272), 60, "guid10", new Action(() =>
                {
                    guid11();
                }));
            }));

        }
        private void guid11()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("108", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(196, 252), 50, "guid11", new Action(() =>
                {
                    // When guid13 is saved, the chain goes on to guid14; otherwise it goes to
                    // guid12.
                    if (GameDataManager.GetQuidData("guid13"))
                    {
                        guid14();
                    }
                    else
                    {
                        guid12();
                    }
                }));
            }));
        }

        private void guid12()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("109", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(UIRoot.Instance.m_FullScreenSize.x / 2 - 10, 250), 45, "guid12", new Action(() =>
                {
                    guid13();
                }));
            }));
        }

        private void guid13()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(true);
            // The click callback is empty, so the chain does not continue from here; guid14 is
            // reached through broomStopFan or guid11.
            UIRoot.Instance.m_Guide.InitClick(new Vector2(100, 80), 100, "guid13", new Action(() =>
            {
            }));
        }

        private void guid14()
        {
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("110", false);
            Window_Chat.SetFinishCallBack(new Action(() =>
            {
                UIRoot.Instance.m_Guide.gameObject.SetActive(true);
                UIRoot.Instance.m_Guide.InitClick(new Vector2(60, -78), 60, "guid14", new Action(() =>
                {
                    guid15();
                }));
            }));
        }

        private void guid15()
        {
            // Last step: closes the fan panel and starts chat 111 with the guide hidden and no
            // finish callback set.
            m_fanPanel.Close();
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Window_Chat.ChargeStartChat("111", false);
        }

    }
}
