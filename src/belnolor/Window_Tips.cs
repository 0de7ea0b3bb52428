/*
 * Shows hint pictures one step at a time and lets the player buy the next one with gold. A hint
 * counts as bought when the purchase flag "UnLockTip" plus its step number is set. Its price is
 * Texts[1] of that step's row in the TipConsume table loaded by Init, so Init must run before Open
 * or any button. Open picks the step, ShowTip loads the picture and sets the arrows, price, tick
 * and scroll arrow, and Btn_Next charges gold for a new hint.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

namespace belnolor
{
    public class Window_Tips : WindowBase
    {
        public Image m_TipImage;
        public Image m_NextImage1;
        public Image m_NextImage2;
        public Image m_PrevImage;
        public Text m_ConsumeText;
        public RectTransform m_TipPicContent;
        public AspectRatioFitter m_AspectRatioFitter;
        public Image m_TipDownImage;
        public Image m_OkImage;

        private int m_NowTipIndex = -1;

        /// <summary>
        /// Rows are indexed by step number. Texts[0] names the hint in analytics, and Texts[1] is
        /// its gold price.
        /// </summary>
        private LanguageInfos m_TipConsume;

        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);

            var textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.belnolor_gamedata, "TipConsume");
            m_TipConsume = UnityEngine.JsonUtility.FromJson<LanguageInfos>(textAsset.text);
        }
        public override void Open()
        {
            //提示解锁逻辑
            if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + GameDataManager.Instance.StepNow))
            {
                //提示正常显示
                ShowTip(GameDataManager.Instance.StepNow);
            }
            else
            {
                // Walks back from StepNow to 1 and shows the newest tip already unlocked. Index 0
                // is never checked.
                for (int i = GameDataManager.Instance.StepNow; i > 0; i--)
                {
                    if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + i))
                    {
                        ShowTip(i);
                        // The early return skips the shared calls at the end, so the window is
                        // opened and the banner hidden here as well.
                        base.Open();
                        AdManager.Instance.HideBannerAd();
                        return;
                    }
                }
                //首次需要消耗金币的提示
                GameDataManager.Instance.GoldCount -= int.Parse(m_TipConsume.Infos[GameDataManager.Instance.StepNow].Texts[1]);
                // Saving the flag after charging means that later opens at this step find the hint
                // bought and take the first branch, without charging again.
                GameDataManager.Instance.SavePurchaseInfo("UnLockTip" + GameDataManager.Instance.StepNow);
                GameAnalysis.OnUse("HX_" + m_TipConsume.Infos[GameDataManager.Instance.StepNow].Texts[0], 1);
                //提示正常显示
                ShowTip(GameDataManager.Instance.StepNow);
                
            }

            base.Open();
            AdManager.Instance.HideBannerAd();
        }

        /// <summary>
        /// Loads the sprite "Tip" plus the index and sets the frame to its shape: a sprite 720 wide
        /// and 1440 tall gives aspect ratio 0.5. The content returns to its starting position,
        /// which undoes any Btn_MoveDown scroll.
        /// </summary>
        private void ShowTip(int index)
        {
            m_NowTipIndex = index;

            #region 更新图片内容
            var sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.belnolor_textures, "Tip" + index);
            m_TipImage.sprite = sprite;
            m_AspectRatioFitter.aspectRatio = sprite.textureRect.width / sprite.textureRect.height;
            m_TipPicContent.anchoredPosition = new Vector2(0,0);
            #endregion 

            #region 按钮显示 
            // Step 1 is the lowest step Btn_Prev can reach, so the previous arrow is hidden there.
            if (m_NowTipIndex <= 1)
            {
                m_PrevImage.enabled = false;
            }
            else
            {
                m_PrevImage.enabled = true;
            }

            // Last hint step: 96 in Mission13; otherwise 94 up to chapter 5, 105 in chapter 6 and
            // 114 beyond that.
            int tipMaxIndex = 0;
            if(MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission13)
            {
                tipMaxIndex = 96;
            }
            else if(GameDataManager.Instance.ChapterIndex <= 5)
            {
                tipMaxIndex = 94;
            }
            else if(GameDataManager.Instance.ChapterIndex <= 6)
            {
                tipMaxIndex = 105;
            }
            else
            {
                tipMaxIndex = 114;
            }

            if (m_NowTipIndex >= tipMaxIndex)
            {
                m_NextImage1.enabled = m_NextImage2.enabled = m_ConsumeText.enabled = false;
            }
            else
            {
                // If a hint after this one, below the last step, is already bought, the next move
                // is free, so the plain arrow shows without a price.
                bool isFind = false;
                int nextIndex = m_NowTipIndex + 1;
                for (int i = nextIndex; i < tipMaxIndex; i++)
                {
                    if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + i))
                    {
                        m_NextImage1.enabled = m_ConsumeText.enabled = false;
                        m_NextImage2.enabled = true;
                        isFind = true;
                        break;
                    }
                }
                if (!isFind)
                {
                    if (nextIndex <= GameDataManager.Instance.StepNow)
                    {
                        for (; nextIndex <= GameDataManager.Instance.StepNow; nextIndex++)
                        {
                            if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + nextIndex))
                            {
                                m_NextImage1.enabled = m_ConsumeText.enabled = false;
                                m_NextImage2.enabled = true;
                                break;
                            }
                        }
                        m_ConsumeText.text = string.Format("X {0}", m_TipConsume.Infos[Mathf.Clamp(nextIndex - 1, 2, tipMaxIndex)].Texts[1]);
                        m_NextImage1.enabled = m_ConsumeText.enabled = true;
                        m_NextImage2.enabled = false;
                    }
                    else if (nextIndex < m_TipConsume.Infos.Length)
                    {
                        // For a step beyond StepNow, the price label shows the next row's price.
                        m_ConsumeText.text = string.Format("X {0}", m_TipConsume.Infos[nextIndex].Texts[1]);
                        m_NextImage1.enabled = m_ConsumeText.enabled = true;
                        m_NextImage2.enabled = false;
                    }
                    else
                    {
                        m_NextImage2.enabled = false;
                    }
                }
            }
            #endregion

            #region 勾显示
            // The tick marks hints for steps already passed, those below StepNow.
            if (m_NowTipIndex < GameDataManager.Instance.StepNow)
            {
                m_OkImage.SetActive(true);
            }
            else
            {
                m_OkImage.SetActive(false);
            }
            #endregion

            #region 箭头显示
            // The arrow is hidden first. The content height is read 0.1 s later, once the layout
            // has resized it for the new sprite. Above 556, the visible height used by
            // Btn_MoveDown, the arrow appears.
            m_TipDownImage.SetActive(false);
            CoroutineManager.Instance.DelayAction(0.1f,()=> {

                float picH =m_TipPicContent.sizeDelta.y;
                if (picH > 556)
                {
                    m_TipDownImage.SetActive(true);
                }
                
            });
            #endregion


        }

        /// <summary>
        /// Moves to the nearest bought hint up to StepNow. If there is none, the target is StepNow
        /// when the player is behind it, or else the next step, bought with gold if needed.
        /// Example: at step 3 with StepNow 5 and nothing bought at 4 or 5, the target is 5 at row
        /// 5's price.
        /// </summary>
        public void Btn_Next()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);

            for (int i = m_NowTipIndex + 1; i <= GameDataManager.Instance.StepNow; i++)
            {
                if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + i))
                {
                    ShowTip(i);
                    return;
                }
            }

            int nextTipIndex = 0;
            if (m_NowTipIndex < GameDataManager.Instance.StepNow)
            {
                nextTipIndex = GameDataManager.Instance.StepNow;
            }
            else
            {
                nextTipIndex = m_NowTipIndex + 1;
            }
            if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + nextTipIndex))
            {
                ShowTip(nextTipIndex);
            }
            else
            {
                // Gold equal to the price is enough, because the check is strictly less than. If
                // gold is short, the gold-not-enough window opens and nothing changes.
                if (GameDataManager.Instance.GoldCount < int.Parse(m_TipConsume.Infos[nextTipIndex].Texts[1]))
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                }
                else
                {
                    GameDataManager.Instance.SavePurchaseInfo("UnLockTip" + nextTipIndex);
                    GameDataManager.Instance.GoldCount -= int.Parse(m_TipConsume.Infos[nextTipIndex].Texts[1]);
                    GameAnalysis.OnUse("HX_" + m_TipConsume.Infos[nextTipIndex].Texts[0], 1);
                    ShowTip(nextTipIndex);
                }
            }
        }

        /// <summary>
        /// Shows the nearest bought hint below the current one, stopping above 0. If there is none,
        /// the view stays where it is.
        /// </summary>
        public void Btn_Prev()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);

            for (int i = m_NowTipIndex - 1; i > 0; i--)
            {
                if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + i))
                {
                    ShowTip(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Scrolls the picture by 100 units and clamps so the 556-unit view does not pass the
        /// content's end. With height 800 and y 200, y becomes 300; then 300 + 556 &gt; 800 clamps
        /// it to 244 and hides the arrow.
        /// </summary>
        public void Btn_MoveDown()
        {
            Rect rect=m_TipPicContent.rect;
            Vector2 now=m_TipPicContent.anchoredPosition;

            now.y += 100;

            if (now.y + 556 > rect.height)
            {
                now.y = rect.height - 556;
                m_TipDownImage.SetActive(false);
            }

            m_TipPicContent.anchoredPosition = now;
            

        }

        public override void Close()
        {
            base.Close();

            // Only while the "OpenM1Box" flag is not set, on first entry, and with no other popup
            // open, does chat "63" start; its finish sets up the "Guide21" click.
            if (!GameDataManager.Instance.GetOpreationData("OpenM1Box") && GameDataManager.Instance.IsFirstIn)
            {
                var lastPop = UIRoot.Instance.GetLastPop();
                if (lastPop == null)
                {
                    var chat= Window_Chat.OpenWindow();
                    chat.StartChat("63");
                    chat.SetFinishCallBack(() =>
                    {
                        UIRoot.Instance.m_Guide.InitClick(new Vector2(502, 87), 40, "Guide21");
                    });
                }
            }

        }
    }
}
