/*
 * Singleton root canvas component that owns shared overlays: the loading cover and spinner, a
 * floating message, a top message bar, and the pop-up panel with its mask and scale-in tween. Init
 * must run before any other member. It sets Instance, picks the canvas scaler's match mode from
 * the screen's aspect ratio, and computes the full-screen scale and size. It also prebuilds paused
 * tweens that are not auto-killed, which later methods restart, rewind or complete. Several
 * handlers branch on DataManager.GameType to choose which game's managers to call.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class UIRoot : MonoBehaviour
    {
        public static UIRoot Instance { get; private set; }

        public Image m_LoadingBg, m_LoadingSign, m_FloatingBg, m_TopMaskBg;
        public Text m_FloatingText, m_TopText;
        public RectTransform m_MissionPanel;
        public RectTransform[] m_WindowPanels;
        public GraphicRaycaster m_GraphicRaycast;
        public RectTransform RegionResolution;

        public Image m_PopCloseMask;
        public Image m_PopFg;
        public RectTransform m_PopPanel;
        public RectTransform m_PopScaleTrans;

        private RectTransform m_PopFgTrans;
        private RectMask2D m_PopCutOutMask;
        private RectTransform m_FloatingTrans;
        private Tweener m_LoadingSignTweener, m_CloseLoadingTweener, m_CloseBlackTweener, m_PopScaleTweener;
        private Sequence m_FloatingTweener;

        /// <summary>
        /// If the screen is narrower than the reference resolution, this is (1,1,1) and the size is
        /// the reference resolution; otherwise both are derived from a 1136x640 layout.
        /// </summary>
        internal Vector3 m_FullScreenScale;
        internal Vector2 m_FullScreenSize;

        public Canvas m_Canvas { get; private set; }

        public Guide m_Guide;

        public void Init()
        {
            Instance = this;
            m_Canvas = GetComponent<Canvas>();
            m_FloatingTrans = m_FloatingBg.rectTransform;
            m_PopFgTrans = m_PopFg.rectTransform;
            m_PopCutOutMask = m_PopPanel.GetComponent<RectMask2D>();

            //横屏
            CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
            // Worked case for a 2400x1080 screen whose reference ratio is below 2.22: scaleHeight
            // = 1080/640 = 1.6875, v = 2400/(1136*1.6875) ≈ 1.252, giving a full-screen size of
            // about 1422x801.
            float ScreenHeight = 640f;
            float referenceRatio = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
            float Ratio = (float)Screen.width / (float)Screen.height;
            // A screen narrower than the reference matches width (0) so the full width stays
            // visible; wider screens match height (1).
            if (referenceRatio > Ratio)
            {
                canvasScaler.matchWidthOrHeight = 0;
                m_FullScreenScale = Vector3.one; 
                m_FullScreenSize = canvasScaler.referenceResolution;
            }
            else
            {
                canvasScaler.matchWidthOrHeight = 1;
                float scaleHeight = Screen.height / ScreenHeight;

                float v = Screen.width / ( 1136 * scaleHeight);
                m_FullScreenScale = new Vector3(v, v, 1f);
                m_FullScreenSize = new Vector2(1136 * v, 640 * v);
            }
            // Spins the sign -360 degrees on z over 2 s linearly. OnPlay and OnPause toggle the
            // image so the sign is visible only while spinning; auto-kill is off so Restart and
            // Pause can reuse the tween.
            m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnPlay(() => { m_LoadingSign.enabled = true; }).OnPause(
                () => { m_LoadingSign.enabled = false; }).SetAutoKill(false).Pause();
            // Moves the floating message up 200 units while fading its background and text over
            // the same 3 s; ShowFloatingText restarts it.
            m_FloatingTweener = DOTween.Sequence().Append(m_FloatingTrans.DOLocalMoveY(200f, 3f)).Insert(0f, m_FloatingBg.DOFade(0f, 3f)).Insert(0f, m_FloatingText.DOFade(0f, 3f)).SetAutoKill(false).Pause();
            // 2 s fade of the cover to clear, played by CloseLoading(true).
            m_CloseLoadingTweener = m_LoadingBg.DOFade(0f, 2f).SetAutoKill(false).Pause();
            m_CloseBlackTweener = m_LoadingBg.DOFade(0f, 0.5f).SetAutoKill(false);
            // Completed at once so the tween rests at its end with the cover clear; ShowBlack
            // plays it backwards and HideBlack plays it forwards.
            m_CloseBlackTweener.Complete();
            m_LoadingBg.enabled = true;
            // Scale to 1 over 0.3 s, restarted by ShowPops and rewound by HidePops.
            m_PopScaleTweener = m_PopScaleTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutSine).SetAutoKill(false).Pause();
            m_LoadingBg.rectTransform.sizeDelta = m_FullScreenSize;
            m_PopCloseMask.rectTransform.sizeDelta = m_FullScreenSize;
            m_Guide.Init();
            // Stores the region size so ShowWindowStart can restore it.
            DataManager.rSize = RegionResolution.sizeDelta;
        }

        public void ShowWindowStart()
        {
            // Restores stretch anchors and the size saved by Init.
            Instance.RegionResolution.anchorMax = new Vector2(1, 1);
            Instance.RegionResolution.anchorMin = new Vector2(0, 0);
            Instance.RegionResolution.sizeDelta = DataManager.rSize;
            int count = m_MissionPanel.childCount;
            // Walks indices downwards so each GetChild index stays valid while children are
            // removed.
            for (int i = count - 1; i > -1; i--)
            {
                Destroy(m_MissionPanel.GetChild(i).gameObject);
            }
            count = m_PopPanel.childCount;
            for (int i = count - 1; i > -1; i--)
            {
                Destroy(m_PopPanel.GetChild(i).gameObject);
            }
            for (int i = 0; i < m_WindowPanels.Length; i++)
            {
                Transform ChildPanel = m_WindowPanels[i];
                count = ChildPanel.childCount;
                for (int z = count - 1; z > -1; z--)
                {
                    // Only instantiated copies, whose names contain "(Clone)", are removed;
                    // objects placed in the scene under the window panels stay.
                    if (ChildPanel.GetChild(z).gameObject.name.Contains("(Clone)"))
                        Destroy(ChildPanel.GetChild(z).gameObject);
                }
            }
            Game.WindowManager.Instance.OpenWindow<Game.Window_Start>(Game.WindowName.Window_Start);
            Resources.UnloadUnusedAssets();
            AssetBundleManager.Instance.UnloadAsset();
        }
        //跑远处的提示
        public void ShowFloatingText(string text, bool restart = true)
        {
            m_FloatingText.text = text;
            // Pads the background 50 units beyond the text's preferred size, e.g. text 300x40
            // gives 350x90.
            m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50f, m_FloatingText.preferredHeight + 50f);
            // With restart false only the text and size change and the tween keeps its current
            // state.
            if (restart)
                m_FloatingTweener.Restart();
        }
        public void ShowTop(string ID)
        {
            // The default branch only plays the button sound and leaves the text unchanged, but
            // the bar is still shown.
            switch (DataManager.GameType)
            {
                case (int)GameType.baixiaoquan:
                    m_TopText.text = Scrpts.Game01.LanguageManager.Instance.GetText(ID);
                    break;
                case (int)GameType.tegong:
                    m_TopText.text = LanguageManager.Instance.GetText(ID);
                    break;
                default:
                    Game.SoundManager.Instance.PlayEffect(Game.SoundName.button);
                    break;
            }
            m_TopMaskBg.enabled = m_TopText.enabled = true;
            // Hides the bar after 3 s through DelayHideText, registered under the key
            // "FloatingText".
            CoroutineManager.Instance.AddCoroutine("FloatingText", DelayHideText());
        }
        private System.Collections.IEnumerator DelayHideText()
        {
            yield return new WaitForSeconds(3f);
            m_TopText.enabled = m_TopMaskBg.enabled = false;
        }
        public void ShowTransLoading()
        {
            // A 40% black cover that blocks input while the spinner runs.
            m_LoadingBg.color = new Color(0, 0, 0, .4f);
            m_LoadingBg.raycastTarget = true;
            m_LoadingSignTweener.Restart();
        }
        public void ShowLoading(bool ShowLoadIcon = true)
        {
            // An opaque black cover; raycastTarget makes it swallow clicks.
            m_LoadingBg.color = Color.black;
            m_LoadingBg.raycastTarget = true;
            if (ShowLoadIcon)
            {
                m_LoadingSignTweener.Restart();
            }
        }
        public void CloseLoading(bool Fade = false)
        {
            // Pausing fires OnPause, which hides the spinner image.
            m_LoadingSignTweener.Pause();
            m_LoadingBg.raycastTarget = false;
            // Fade plays the 2 s tween; otherwise the cover clears immediately.
            if (Fade)
            {
                m_CloseLoadingTweener.Restart();
            }
            else
            { m_LoadingBg.color = Color.clear; }
        }
        public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
        {
            m_LoadingBg.color = Color.clear;
            // Forces any running 2 s fade to its end so it does not fight this method over the
            // cover colour.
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
                // The rewind callback fires when backward play reaches the start and replaces any
                // callback set earlier on this tween.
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
                {
                    FinishCallBack();
                }
            }
            else
            {
                // The complete callback fires when forward play ends and replaces any earlier one.
                m_CloseBlackTweener.OnComplete(FinishCallBack);
                m_CloseBlackTweener.PlayForward();
            }
        }
        public void ShowPops(bool MaskEnable, Vector2 Size)
        {
            // The scale-in plays only if no pop was showing, so opening one pop over another keeps
            // the panel at its current scale.
            if (!m_PopCloseMask.enabled)
            {
                m_PopScaleTweener.Restart();
            }
            m_PopCloseMask.enabled = true;
            // MaskEnable toggles the frame image and the RectMask2D clipping together.
            m_PopFg.enabled = m_PopCutOutMask.enabled = MaskEnable;
            if (MaskEnable)
            {
                m_PopPanel.sizeDelta = Size;
                // The frame is 40 units larger on every side, e.g. a 600x300 pop gets a 680x380
                // frame.
                m_PopFgTrans.sizeDelta = Size + new Vector2(80, 80);
            }
            else
            {
                // Without the mask the frame image is disabled but still sized to a fixed 700x400.
                m_PopFgTrans.sizeDelta = new Vector2(700, 400);
            }
        }
        public void HidePops()
        {
            m_PopCloseMask.enabled = false;
            // Rewinding returns the scale tween to its start so the next ShowPops replays the
            // scale-in.
            m_PopScaleTweener.Rewind();
        }

        public void Btn_ClosePop()
        {
            // Each game type closes the pop through its own managers; tegong also restarts the
            // common window's timer.
            switch (DataManager.GameType)
            {
                case (int)GameType.baixiaoquan:
                    Scrpts.Game01.SoundManager.Instance.PlayEffect(Scrpts.Game01.SoundName.button);
                    Scrpts.Game01.MissionManager.Instance.ClosePop();
                    break;
                case (int)GameType.tegong:
                    SoundManager.Instance.PlayEffect(SoundName.button);
                    MissionManager.Instance.ClosePop();
                    WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).StartTimer();
                    break;
                default:
                    Game.SoundManager.Instance.PlayEffect(Game.SoundName.button);
                    break;
            }

        }

        public void ShowTopItem(string ID)
        {
            // Behaves exactly like ShowTop, including the 3 s hide.
            ShowTop(ID);
        }
       
        private System.Collections.IEnumerator DelayHideTextItem()
        {
            // Hides the top bar after 1.5 s.
            yield return new WaitForSeconds(1.5f);
            m_TopText.enabled = m_TopMaskBg.enabled = false;
        }

        public Image m_bannerBg;
        public void CloseBanner()
        {
        }

        public void ShowHideBagForCommon(bool isShow)
        {
            // Only the tegong game type toggles both windows; other types leave them unchanged.
            if (DataManager.GameType == (int)GameType.tegong)
            {
                Window_Bag win = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                win.gameObject.SetActive(isShow);
                Window_Common window = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                window.gameObject.SetActive(isShow);
            }
        }
    }
}
