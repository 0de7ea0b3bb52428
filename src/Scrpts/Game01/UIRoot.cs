/*
 * Holds the scene's UI layers and shared overlays: the loading and black cover, a spinning loading
 * sign, floating and top text, and the pop-up frame. Init must run first. It sets the singleton,
 * caches components, picks the CanvasScaler match mode for the screen ratio and builds reusable
 * DOTween tweens. Later calls restart, pause, rewind or complete those tweens instead of
 * recreating them. Several methods branch on Game.DataManager.GameType to send text, sound and pop
 * closing to the Game01 or Game02 managers.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Scrpts.Game01;

namespace Scrpts.Game01
{
    public class UIRoot : MonoBehaviour
    {
        public static UIRoot Instance { get; private set; }
        public Image m_LoadingBg;
        public Image m_LoadingSign;
        public Image m_FloatingBg;
        public Image m_TopMaskBg;
        public Text m_FloatingText;
        public Text m_TopText;

        public RectTransform m_MissionPanel;
        public RectTransform[] m_WindowPanels;

        public GraphicRaycaster m_GraphicRaycast;

        public RectTransform RegionResolution;

        public Canvas m_Canvas { get; private set; }
        // 包含弹窗遮罩
        public Image m_PopCloseMask;
        // 弹窗底图
        public Image m_PopFg;
        public RectTransform m_PopPanel;
        public RectTransform m_PopScaleTrans;
        private RectTransform m_PopFgTrans;
        // 弹窗剪裁Mask
        private RectMask2D m_PopCutOutMask;

        #region//浮动液晶文本
        private RectTransform m_FloatingTrans;
        private Tweener m_LoadingSignTweener, m_CloseLoadingTweener, m_CloseBlackTweener, m_PopScaleTweener;
        private Sequence m_FloatingTweener;
        #endregion
        /// <summary>
        /// Scale and size that cover the whole screen under the chosen match mode; Init applies the
        /// size to the black cover and the pop mask.
        /// </summary>
        internal Vector3 m_FullScreenScale;
        internal Vector2 m_FullScreenSize;

        public void Init()
        {
            Instance = this;
            m_Canvas = GetComponent<Canvas>();

            m_FloatingTrans = m_FloatingBg.rectTransform;
            m_PopFgTrans = m_PopFg.rectTransform;
            m_PopCutOutMask = m_PopPanel.GetComponent<RectMask2D>();

            CanvasScaler c = GetComponent<CanvasScaler>();
            // Comparing the two aspect ratios decides which axis the scaler matches.
            float RefRatio = c.referenceResolution.x / c.referenceResolution.y;
            float ScreenRatio = (float)Screen.width / Screen.height;

            // Screen narrower than the reference ratio: match width, so the reference size already
            // covers the screen.
            if (RefRatio > ScreenRatio)
            {
                c.matchWidthOrHeight = 0f;
                m_FullScreenScale = Vector3.one;
                m_FullScreenSize = c.referenceResolution;
            }
            else
            {
                // Wider screen: match height and widen using the 1136x640 numbers. For a 2436x1125
                // screen, sh = 1125/640 ≈ 1.758 and scale = 2436/(1136*1.758) ≈ 1.22, giving a
                // full-screen size of about 1386x781.
                c.matchWidthOrHeight = 1f;
                float sh = Screen.height / 640f;
                float scale = Screen.width / (1136f * sh);
                m_FullScreenScale = new Vector3(scale, scale, 1f);

                m_FullScreenSize = new Vector2(1136f * scale,
                    640f * scale);
            }

            // Spins the sign once every 2 seconds. Its enabled flag follows play and pause, so
            // pausing also hides the sign, and auto-kill is off so the same tween can be
            // restarted.
            m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate(new Vector3(0, 0, -360), 2f,
                RotateMode.FastBeyond360)
                .OnPlay(() => { m_LoadingSign.enabled = true; })
                .OnPause(() => { m_LoadingSign.enabled = false; })
                .SetEase(Ease.Linear)
                .SetAutoKill(false)
                .Pause();

            // Over 3 seconds the floating box rises to local y 200 while its background and text
            // fade out together.
            m_FloatingTweener = DOTween.Sequence()
                .Append(m_FloatingTrans.DOLocalMoveY(200, 3f))
                .Insert(0, m_FloatingBg.DOFade(0f, 3f))
                .Insert(0, m_FloatingText.DOFade(0f, 3f))
                .SetAutoKill(false)
                .Pause();

            m_CloseLoadingTweener = m_LoadingBg.DOFade(0, 2f)
                .SetAutoKill(false)
                .Pause();

            // Completing it at once leaves the cover at alpha 0 while still enabled; ShowBlack
            // plays it backwards and HideBlack forwards again.
            m_CloseBlackTweener = m_LoadingBg.DOFade(0, 0.5f)
                .SetAutoKill(false);
            m_CloseBlackTweener.Complete();
            m_LoadingBg.enabled = true;

            // Pops grow to full scale with an overshoot over 0.3 seconds, starting from the scale
            // the tween records as its start value.
            m_PopScaleTweener = m_PopScaleTrans.DOScale(Vector3.one, 0.3f)
                .SetEase(Ease.OutBack)
                .SetAutoKill(false)
                .Pause();

            //适配黑色遮罩和弹窗遮罩的大小
            // The cover and the pop-up mask take the full-screen size computed above, so they fill
            // the screen under either match mode.
            m_LoadingBg.rectTransform.sizeDelta = m_FullScreenSize;
            m_PopCloseMask.rectTransform.sizeDelta = m_FullScreenSize;


            m_Guide.Init();
        }

        public void ShowWindowStart()
        {
            // Stretches the region over its parent, with Game.DataManager.rSize as the size
            // offset.
            UIRoot.Instance.RegionResolution.anchorMax = new Vector2(1, 1);
            UIRoot.Instance.RegionResolution.anchorMin = new Vector2(0, 0);
            UIRoot.Instance.RegionResolution.sizeDelta = Game.DataManager.rSize;

            #region//销毁掉上一关的物品
            // Clears everything left from the previous level in the mission and pop panels.
            int count = m_MissionPanel.childCount;
            for (int i = count - 1; i > -1; i--)
                Destroy(m_MissionPanel.GetChild(i).gameObject);
            count = m_PopPanel.childCount;
            for (int i = count - 1; i > -1; i--)
                Destroy(m_PopPanel.GetChild(i).gameObject);
            for (int i = 0; i < m_WindowPanels.Length; i++)
            {
                Transform temp = m_WindowPanels[i];
                count = temp.childCount;
                for (int j = count - 1; j > -1; j--)
                {
                    // In window panels only objects whose names contain "(Clone)", which Unity's
                    // Instantiate adds, are destroyed, so objects placed in the scene stay.
                    if (temp.GetChild(j).gameObject.name.Contains("(Clone)"))
                        Destroy(temp.GetChild(j).gameObject);
                }
            }


            #endregion
            Game.WindowManager.Instance.OpenWindow<Game.Window_Start>(Game.WindowName.Window_Start);

            Resources.UnloadUnusedAssets();
        }

        public void ShowFloatingText(string text, bool restart = true)
        {
            m_FloatingText.text = text;
            // The background is padded by 50 on each axis around the text's preferred size; with
            // restart false only the text and size change.
            m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50f,
                m_FloatingText.preferredHeight + 50f);
            if (restart)
                m_FloatingTweener.Restart();
        }

        #region//上飘文字
        public void ShowTop(string ID)
        {
            // The text source depends on the game type; for any other type only a button sound
            // plays and the previous text is shown again.
            if (Game.DataManager.GameType == (int)Game.GameType.baixiaoquan)
            {
                m_TopText.text = LanguageManager.Instance.GetText(ID);
            }
            else if (Game.DataManager.GameType == (int)Game.GameType.tegong)
            {
                m_TopText.text = Game02.LanguageManager.Instance.GetText(ID);
            }
            else
            {
                Game.SoundManager.Instance.PlayEffect(Game.SoundName.button);
            }
            m_TopMaskBg.enabled = m_TopText.enabled = true;
            // Both are hidden after 3 seconds by a coroutine registered as FloatingText.
            CoroutineManager.Instance.AddCoroutine("FloatingText", DelayHideText());
        }

        IEnumerator DelayHideText()
        {
            yield return new WaitForSeconds(3f);
            m_TopText.enabled = m_TopMaskBg.enabled = false;
        }
        #endregion
        #region//转场动画
        public void ShowTransLoading()
        {
            // Translucent 40% black cover that blocks clicks while the sign spins.
            this.m_LoadingBg.color = new Color(0, 0, 0, 0.4f);
            this.m_LoadingBg.raycastTarget = true;
            m_LoadingSignTweener.Restart();
        }
        
        public void ShowLoading(bool ShowLoadIcon = true)
        {
            // Opaque cover; raycastTarget stops clicks from reaching the UI below.
            m_LoadingBg.color = Color.black;
            m_LoadingBg.raycastTarget = true;
            if (ShowLoadIcon)
                m_LoadingSignTweener.Restart();
        }

        public void CloseLoading(bool Fade = false)
        {
            // Pausing also disables the sign through the OnPause callback.
            m_LoadingSignTweener.Pause();
            m_LoadingBg.raycastTarget = false;

            // Fade uses the 2-second tween; otherwise the cover turns clear at once.
            if (Fade)
                m_CloseLoadingTweener.Restart();
            else
                m_LoadingBg.color = Color.clear;
        }

        public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
        {
            m_LoadingBg.color = Color.clear;
            // Completes any running 2-second fade so it cannot overwrite the colour set here.
            m_CloseLoadingTweener.Complete();
            m_LoadingBg.raycastTarget = true;

            if (RightNow)
            {
                m_LoadingBg.color = Color.black;

                if (FinishCallBack != null)
                    FinishCallBack();
            }
            else
            {
                // OnRewind replaces any earlier callback, so only the latest caller is notified
                // when the backward play ends.
                m_CloseBlackTweener.OnRewind(FinishCallBack);
                m_CloseBlackTweener.PlayBackwards();
            }
        }
        public void HideBlack(bool RightNow, TweenCallback FinishCallBack = null)
        {
            m_CloseLoadingTweener.Complete();
            m_LoadingBg.raycastTarget = false;

            if (RightNow)
            {
                m_LoadingBg.color = Color.clear;

                if (FinishCallBack != null)
                    FinishCallBack();
            }
            else
            {
                // OnComplete likewise replaces the callback given by a previous HideBlack.
                m_CloseBlackTweener.OnComplete(FinishCallBack);
                m_CloseBlackTweener.PlayForward();
            }
        }
        #endregion

        #region//弹窗

        public void ShowPops(bool MaskEnable, Vector2 Size)
        {
            // The scale animation only starts when no pop is shown, so resizing an open pop does
            // not replay it.
            if (!m_PopCloseMask.enabled)
                m_PopScaleTweener.Restart();

            m_PopCloseMask.enabled = true;
            m_PopFg.enabled = m_PopCutOutMask.enabled = MaskEnable;

            // Without the mask the frame is hidden and sized 700x400, and the panel keeps its
            // previous size.
            if (MaskEnable)
            {
                m_PopPanel.sizeDelta = Size;
                // The frame is 80 larger than the clipped panel; Size (600,400) gives a 600x400
                // panel and a 680x480 frame.
                m_PopFgTrans.sizeDelta = Size + new Vector2(80f, 80f);
            }
            else
                m_PopFgTrans.sizeDelta = new Vector2(700, 400);
        }

        public void HidePops()
        {
            m_PopCloseMask.enabled = false;
            // Rewinding puts the scale back to the tween's start value for the next ShowPops.
            m_PopScaleTweener.Rewind(true);
        }
        #endregion

        public RectTransform m_Hollow;

        [SerializeField]
        public Game.Guide m_Guide;

        /// <summary>
        /// Only baixiaoquan and tegong close a pop, and tegong also restarts the common window's
        /// timer; other types just play the click sound.
        /// </summary>
        public void Btn_ClosePop()
        {
            if (Game.DataManager.GameType == (int)Game.GameType.baixiaoquan)
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                MissionManager.Instance.ClosePop();
            }
            else if (Game.DataManager.GameType == (int)Game.GameType.tegong)
            {
                Game02.SoundManager.Instance.PlayEffect(Game02.SoundName.button);
                Game02.MissionManager.Instance.ClosePop();
                Game02.Window_Common w = Game02.WindowManager.Instance.
                    GetWindow<Game02.Window_Common>(Game02.WindowName.Window_Common);
                w.StartTimer();
            }
            else
            {
                Game.SoundManager.Instance.PlayEffect(Game.SoundName.button);
            }
        }

        #region//我要走侧边栏上漂
        public void ShowTopItem(string ID)
        {
            // Delegates to ShowTop, so these items also hide after 3 seconds.
            ShowTop(ID);
        }
        IEnumerator DelayHideTextItem()
        {
            yield return new WaitForSeconds(1.5f);
            m_TopText.enabled = m_TopMaskBg.enabled = false;
        }
        #endregion

        #region//广告图

        [SerializeField]
        public Image m_bannerBg;

        public void CloseBanner()
        {
        }

          /// <summary>
          /// 处理侧边表情栏
          /// </summary>
          /// <param name="isShow"></param>
          
    public void ShowHideBagForCommon(bool isShow)
        {
            
            // Only tegong toggles its bag and common windows; other game types ignore the call.
            if (Game.DataManager.GameType == (int)Game.GameType.tegong)
            {
                Game02.Window_Bag w = Game02.WindowManager.Instance.
                    GetWindow<Game02.Window_Bag>(Game02.WindowName.Window_Bag);
                w.gameObject.SetActive(isShow);
                Game02.Window_Common w2 = Game02.WindowManager.Instance.
                    GetWindow<Game02.Window_Common>(Game02.WindowName.Window_Common);
                w2.gameObject.SetActive(isShow);
            }

          
          
          
        }


        #endregion
    }

}
