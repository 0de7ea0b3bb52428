/*
 * Singleton UI root: Init fits the canvas scaler to the screen and builds reusable paused tweens,
 * and the other methods drive the shared load image as a fading black or dim overlay, a floating
 * message, a stack of panels and a list of pop-ups. Panels open and close in stack order,
 * optionally behind a fade to black. OpenPop keeps a single pop at a time, and ClosePop removes
 * the most recent one. Init must run before anything reads Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 该脚本在UIRoot项目中实现相关显示与内容
/// </summary>

namespace belnolor
{
    public class UIRoot : MonoBehaviour
    {
        /// <summary>
        /// Set in Init, so any read before Init sees null.
        /// </summary>
        public static UIRoot Instance { get; private set; } // UIRoot脚本实例

        public Canvas m_Canvas { get; private set; } // UIRoot的Canvas组件

        public Image m_LoadImage;//读取图片
        public Text m_FloatingText;//页面显示文本
        public RectTransform m_MissionPanel; // 任务显示界面
        public RectTransform[] m_WindowPanels; // 窗口列表
        /// <summary>
        /// The last opened panel is on top, and ClosePanel and CloseAllPanel pop from here.
        /// </summary>
        public Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>(); // 面板关闭列表

        public RectMask2D m_GameMask; // 页面遮罩

        public Image m_PopFgImage; // 弹出菜单遮罩
        public RectTransform m_PopPanel; // 弹出菜单实例
        public RectTransform m_PopScaleTrans; // 缩放象征
        public GameObject m_PopsGo; // (添加和弹出菜单一样)弹出菜单
        public RectMask2D m_PopMask; // 弹窗遮罩
        /// <summary>
        /// Kept in opening order, so the last entry is the topmost pop.
        /// </summary>
        private List<PopBase> m_OpenedPops = new List<PopBase>(); // 打开的弹出菜单列表

        /// <summary>
        /// These are only filled in when Init chooses height matching.
        /// </summary>
        internal bool m_MatchHeight; // 是否为全屏缩放
        internal Vector3 m_FullScreenScale; // 全屏缩放比
        internal Vector2 m_FullScreenSize; // 全屏分辨率
        internal float m_MatchWidthSclae; // 长度与指定长度的缩放比
        internal float m_MatchHeightScale; // 长度于指定模式的缩放比

        public RectTransform m_FloatingTrans; // FloatingText上下移动的容器
        public GameObject m_LoadIconGo; // 读取界面的图片
        public GraphicRaycaster m_GraphicRaycast; //读取界面的遮罩

        private Tweener m_LoadFadeYoYoTweener;//全屏页面快慢渐变
        private Tweener m_LoadFadeTweener;//全屏页面渐变
        private Tweener m_CloseBlackTweener; //关闭简单黑屏页面
        private Tweener m_CloseLoadingTweener; //关闭读取页面
        private Sequence m_FloatingTweener; //页面的手动操作移动区域

        public Game.Guide m_Guide; // 2D引导脚本实例

        public void Init()
        {
            Instance = this; // UIRoot脚本实例设置为本脚本
            m_Canvas = GetComponent<Canvas>(); // 新增UIRoot的Canvas组件
            CanvasScaler scaler = GetComponent<CanvasScaler>();
            //修改宽高比设置匹配模式以实现全屏缩放
            float targetaspect = scaler.referenceResolution.x / scaler.referenceResolution.y;
            float windowaspect = (float)Screen.width / (float)Screen.height;
            // Screens wider than the reference match height. For example, with a 1136x640
            // reference on a 2340x1080 screen, 1.775 < 2.167, so height is matched:
            // m_MatchHeightScale = 1.6875, s = 2340 / (1136 * 1.6875) ≈ 1.22, and the load image
            // is sized about 1387 x 781 to cover the full width. Narrower screens match width and
            // leave these fields at their defaults.
            if (targetaspect > windowaspect)
                scaler.matchWidthOrHeight = 0;
            else
            {// match height
                m_MatchHeight = true;
                m_MatchWidthSclae = (float)Screen.width / 1136;
                m_MatchHeightScale = (float)Screen.height / 640;
                float s = Screen.width / (1136 * m_MatchHeightScale);
                m_FullScreenScale = new Vector3(s, s, 1);
                m_FullScreenSize = new Vector2(1136 * s, 640 * s);
                scaler.matchWidthOrHeight = 1;
                m_LoadImage.rectTransform.sizeDelta = m_FullScreenSize;
            }

            m_Guide.Init(); // 2D引导脚本实例初始化

            //设置悬浮样式并修改参数
            m_FloatingTweener = DOTween.Sequence()
                .Append(m_FloatingTrans.DOLocalMoveY(200, 3, false))
                .Insert(0,m_FloatingTrans.GetComponent<Image>().DOFade(0, 3))
                .Insert(0,m_FloatingText.DOFade(0, 3))
                .SetAutoKill(false).Pause();
            m_LoadFadeTweener = m_LoadImage.DOFade(0, 2).SetEase(Ease.Linear).SetAutoKill(false).Pause();
            // Completing the paused fade jumps it to its end, leaving the load image transparent
            // from the start.
            m_LoadFadeTweener.Complete();
            m_LoadFadeYoYoTweener = m_LoadImage.DOFade(1, 0.5f).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
            m_LoadImage.enabled = true;
            m_LoadImage.color = Color.clear;
            // This scale-in tween stays attached to m_PopScaleTrans and is replayed by DORestart
            // in OpenPop.
            m_PopScaleTrans.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).SetAutoKill(false).Pause();
        }

        /// <summary>
        /// 显示悬浮界面
        /// </summary>
        /// <param name="textId">表记录的内容</param>
        /// <param name="restart">悬浮界面的开始页面</param>
        public void ShowFloatingText(TextID textId, bool restart = true)
        {
            //修改显示文本
            m_FloatingText.SetText(textId);
            // The background box is sized to the text plus 50 units of padding on each axis;
            // passing restart as false only changes the text and size.
            m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
            if (restart)
                m_FloatingTweener.Restart(true, -1);
        }
        /// <summary>
        /// 显示悬浮界面
        /// </summary>
        /// <param name="text">显示文本</param>
        /// <param name="restart">悬浮界面的开始页面</param>
        public void ShowFloatingText(string text, bool restart = true)
        {//<<多重载>>：表记录与字符串通用
            // Works like the TextID overload but assigns the string directly.
            m_FloatingText.text = text;
            m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
            if (restart)
                m_FloatingTweener.Restart(true, -1);
        }

        /// <summary>
        /// 进入加载的过渡界面
        /// </summary>
        public void ShowTransLoading()
        {
            // The 40% black dims the screen and catches raycasts, so input stays blocked until
            // CloseLoading.
            m_LoadImage.color = new Color(0, 0, 0, 0.4f);
            m_LoadImage.raycastTarget = true;
            m_LoadIconGo.SetActive(true);
        }
        /// <summary>
        /// 进入加载的黑色界面
        /// </summary>
        public void ShowBlackLoading()
        {
            // Same as ShowTransLoading but fully opaque, hiding the scene while loading.
            m_LoadImage.color = Color.black;
            m_LoadImage.raycastTarget = true;
            m_LoadIconGo.SetActive(true);
        }

        public void Btn_showBack()
        {
            // Passing false fades over 1 second instead of switching at once.
            ShowBlack(false);    //开启阻挡
        }
        public void Btn_CloseBack()
        {
            // Fades back to transparent over 0.5 seconds, after which input is unblocked.
            HideBlack(false);    //关闭阻挡
        }

        /// <summary>
        /// 逐渐显示界面
        /// </summary>
        /// <param name="RightNow">是否马上处理</param>
        /// <param name="FinishCallBack">处理完成回调</param>
        public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
        {
            // Starts from transparent and blocks input at once, so clicks are stopped during the
            // 1-second fade; with RightNow the callback runs synchronously.
            m_LoadImage.color = Color.clear;
            m_LoadImage.raycastTarget = true;
            if (RightNow)
            {
                m_LoadImage.color = Color.black;
                if (FinishCallBack != null)
                    FinishCallBack();
            }
            else
            {
                m_LoadImage.DOFade(1, 1).OnComplete(() =>
                {
                    m_LoadImage.color = Color.black;
                    m_LoadImage.raycastTarget = true;
                    if (FinishCallBack != null)
                        FinishCallBack();
                });
            }
        }
        /// <summary>
        /// 隐藏逐渐消失界面
        /// </summary>
        /// <param name="RightNow">是否马上处理</param>
        /// <param name="FinishCallBack">处理完成回调</param>
        public void HideBlack(bool RightNow, TweenCallback FinishCallBack = null)
        {
            // Always fades from full black.
            m_LoadImage.color = Color.black;
            // The 0.5-second fade keeps blocking input until it ends, when raycasts are turned off
            // and the callback runs.
            if (RightNow)
            {
                m_LoadImage.color = Color.clear;
                m_LoadImage.raycastTarget = false;
                if (FinishCallBack != null)
                    FinishCallBack();
            }
            else
            {
                m_LoadImage.DOFade(0, 0.5f).OnComplete(() =>
                {
                    m_LoadImage.color = Color.clear;
                    m_LoadImage.raycastTarget = false;
                    if (FinishCallBack != null)
                        FinishCallBack();
                });
            }
        }

        /// <summary>
        /// 关闭界面加载
        /// </summary>
        /// <param name="Fade">是否渐隐</param>
        public void CloseLoading(bool Fade = false)
        {
            m_LoadImage.raycastTarget = false;
            m_LoadIconGo.SetActive(false);
            // Fade replays the 2-second linear fade to transparent; input is already unblocked, so
            // the screen is usable while it fades.
            if (Fade)
                m_LoadFadeTweener.Restart(true, -1);
            else
                m_LoadImage.color = Color.clear;
        }

        /// <summary>
        /// 打开面板
        /// </summary>
        /// <param name="PanelBase">面板资源</param>
        public void OpenPanel(PanelBase PanelBase)
        {
            // The panel is pushed at once, even when opening is delayed behind the black fade.
            m_PanelCloseStacks.Push(PanelBase);     //新打开的界面推入列表
            Debug.Log("OpenPanel");
            // Flag 0 asks for a black transition on open: 1 second to black, then the panel opens,
            // then 0.5 seconds back; ClosePanel uses flag 1 the same way.
            if (PanelBase.m_IsDrakOpenClose[0])
            {
                Instance.ShowBlack(false, () =>
                {
                    PanelBase.Open();
                    Instance.HideBlack(false);
                });
            }
            else
                PanelBase.Open();
        }
        //关闭已经打开的面板
        public void ClosePanel()
        {
            // Needs a panel on the stack, because Stack.Pop throws InvalidOperationException when
            // the stack is empty.
            PanelBase PanelBase = m_PanelCloseStacks.Pop();
            Debug.Log("ClosePanel");
            if (PanelBase.m_IsDrakOpenClose[1])
            {
                Instance.ShowBlack(false, () =>
                {
                    PanelBase.Close();
                    Instance.HideBlack(false);
                });
            }
            else
                PanelBase.Close();
        }

        //关闭已经打开的所有面板
        public void CloseAllPanel()
        {
            //迭代面板列表，关闭未弹出的面板
            while (m_PanelCloseStacks.Count > 0)
                m_PanelCloseStacks.Pop().Close();
        }

        /// <summary>
        /// 打开并显示弹出物体
        /// </summary>
        /// <param name="PopBase"></param>
        public void OpenPop(PopBase PopBase)
        {
            //迭代窗口列表，关闭未弹出的面板
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                // Only one pop stays open, so every earlier one is closed and dropped before the
                // new one is recorded.
                m_OpenedPops[i].Close();
            }
            m_OpenedPops.Clear();
            m_OpenedPops.Add(PopBase);
            // 判断该弹出物体是否需要遮罩背景
            bool wantpopfg = PopBase.m_ShowFg;
            // A single assignment drives both the dark background and the mask from the new pop's
            // m_ShowFg.
            m_PopFgImage.enabled = m_PopMask.enabled = wantpopfg;
            if (!m_PopsGo.activeInHierarchy)
                m_PopsGo.SetActive(true);
            // Replays the 0.15-second OutBack scale-in built in Init.
            m_PopScaleTrans.DORestart();
        }

        /// <summary>
        /// 关闭弹出物体
        /// </summary>
        public void ClosePop()
        {
            // Needs at least one open pop, or indexing at -1 throws.
            m_OpenedPops[m_OpenedPops.Count - 1].Close();//迭代窗口列表，关闭已弹出的面板
            m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
            if (m_OpenedPops.Count <= 0)
                m_PopsGo.SetActive(false);
            else
            {
                // When pops remain, the background stays on if any of them wants it.
                bool wantpopfg = false;
                for (int i = 0; i < m_OpenedPops.Count; i++)
                {
                    wantpopfg |= m_OpenedPops[i].m_ShowFg;
                }
                m_PopFgImage.enabled = m_PopMask.enabled = wantpopfg;
            }
        }

        //获取UIRoot上最上层显示的弹窗
        public PopBase GetLastPop()
        {
            // Returns null when no pop is open.
            if (m_OpenedPops.Count > 0)
            {
                return m_OpenedPops[m_OpenedPops.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// 关闭所有
        /// </summary>
        public void CloseAllPop()
        {
            //迭代窗口列表，关闭未弹出的面板
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                m_OpenedPops[i].Close();
            }
            m_OpenedPops.Clear();
            // Unlike ClosePop, this hides the container even if the list was already empty.
            m_PopsGo.SetActive(false);
        }
        /// <summary>
        /// 关闭已经打开的面板
        /// </summary>
        public void Btn_PanelClose()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            ClosePanel();
        }
        /// <summary>
        /// 关闭已弹出物体
        /// </summary>
        public void Btn_PopClose()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            ClosePop();
        }
    }
}
