/*
 * A full-screen loading window with two modes sharing one progress bar. ShowLoading with callbacks
 * runs a timed fill over m_TotalLoadingTime seconds, calls the begin callback near the end and the
 * end callback after fading out. StartLoading instead lets callers raise a cap through
 * ShowLoading(float) while Update moves the bar toward it and hides the window once the bar
 * reaches 1. Both fade in first and start counting only after the fade completes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameLoading : WindowBase
{
    /// <summary>
    /// The instance is held by UIRoot, not set by this class.
    /// </summary>
    public static GameLoading Instance { get { return UIRoot.Instance.m_GameLoading; } }

    private CanvasGroup m_CanvasGroup { get { return gameObject.GetComponent<CanvasGroup>(); } }

    /// <summary>
    /// Finds the child named "ProgressBar" anew each time the property is read.
    /// </summary>
    private ProgressBar m_ProgressBar { get { return this.transform.Find("ProgressBar").gameObject.GetComponent<ProgressBar>(); } }

    private Image m_LogoImage;

    /// <summary>
    /// 当前加载所用时间
    /// </summary>
    private float m_NowLoadingTime;

    /// <summary>
    /// 总加载时间
    /// </summary>
    private float m_TotalLoadingTime = 2;

    /// <summary>
    /// 是否正在加载
    /// </summary>
    private bool m_IsLoading;

    /// <summary>
    /// 加载动画开始回调
    /// </summary>
    private Action m_BeginCall;

    /// <summary>
    /// 加载动画结束回调
    /// </summary>
    private Action m_EndCall;


    private void Awake()
    {

    }

    float maxValue;//加载最大的值

    private bool m_IsTimedLoading;
    private void Update()
    {
        if (m_IsTimedLoading)//用于loading动画
        {
            if (m_IsLoading)
            {
                if (m_NowLoadingTime > 0)
                {
                    m_NowLoadingTime -= Time.deltaTime;

                    // Begin fires once when remaining time drops below 15% of the total: with 2 s
                    // total, once less than 0.3 s remains.
                    if (m_NowLoadingTime < m_TotalLoadingTime * 0.15f && m_BeginCall != null)
                    {
                        m_BeginCall();
                        m_BeginCall = null;
                    }
                }
                // Clamping to 0 lets the exact check below fire and leaves the bar at 1.
                if (m_NowLoadingTime < 0f)
                {
                    m_NowLoadingTime = 0;
                }
                if (m_NowLoadingTime == 0)
                {
                    m_IsLoading = false;
                    HideLoading();
                }
                // Example: 0.5 s left of 2 s gives Value 0.75.
                m_ProgressBar.Value = 1 - m_NowLoadingTime / m_TotalLoadingTime;
            }
        }
        else if (m_IsLoading)
        {
            float value = m_ProgressBar.Value;
            if (value < maxValue)
            {
                // Fills at 0.5 per second up to maxValue; going from 0 to 0.85 takes 1.7 s.
                m_ProgressBar.Value = Math.Min(value + 0.5f * Time.deltaTime, maxValue);
            }

            // Checks the value read before this frame's step, so hiding comes one frame after the
            // bar reaches 1, and only if maxValue is at least 1.
            if (value >= 1)
            {
                m_IsLoading = false;
                HideLoading();
            }
        }
    }

    public void ShowLoading(Action Begin, Action End = null)
    {
        m_IsTimedLoading = true;
        m_ProgressBar.Value = 0;
        m_BeginCall = Begin;
        m_EndCall = End;
        m_CanvasGroup.blocksRaycasts = true;
        m_CanvasGroup.alpha = 0;
        m_CanvasGroup.DOFade(1, 0.5f).OnComplete(() =>
        {
            m_IsLoading = true;
            m_NowLoadingTime = m_TotalLoadingTime;
            m_ProgressBar.SetActive(true);
        });
    }

    /// <summary>
    /// With startAlpha 1 the window is fully visible at once and the fade changes nothing.
    /// </summary>
    public void StartLoading(float startAlpha = 1)
    {
        m_IsTimedLoading = false;
        m_ProgressBar.Value = 0;
        maxValue = 0;
        m_CanvasGroup.blocksRaycasts = true;
        m_CanvasGroup.alpha = startAlpha;
        m_CanvasGroup.DOFade(1, 0.5f).OnComplete(() =>
        {
            m_IsLoading = true;
            m_NowLoadingTime = m_TotalLoadingTime;
            m_ProgressBar.SetActive(true);
        });
    }

    public void ShowLoading(float value)
    {
        // Raises the cap used in StartLoading mode; the timed mode ignores it.
        maxValue = value;
    }

    private void HideLoading()
    {
        m_IsTimedLoading = false;
        // Input is released at once; the end callback runs after the 0.3 s fade and is cleared so
        // it fires only once.
        m_CanvasGroup.blocksRaycasts = false;
        m_CanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
        {
            m_CanvasGroup.blocksRaycasts = false;
            m_IsLoading = false;
            if (m_EndCall != null)
            {
                m_EndCall();
                m_EndCall = null;
            }

        });
    }
}
