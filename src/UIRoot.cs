/*
 * Holds the UI canvas as a singleton and adapts it to the screen in Init. Init also builds the
 * floating message tween and starts the purchase and ad managers, so it must run before Instance
 * or ShowFloatingText is used. ShowWindowStart restores the region panel to the size saved during
 * Init.
 */
using DG.Tweening;
using Game;
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }
    public Canvas m_Canvas { get; private set; }
    public RectTransform[] m_WindowPanels;
    public RectTransform RegionResolution;
    public Image  m_FloatingBg;
    public Text m_FloatingText;
    public GameLoading m_GameLoading;

    private RectTransform m_FloatingTrans;
    private Tweener m_LoadingSignTweener;
    private Tweener m_CloseLoadingTweener;
    private Tweener m_CloseBlackTweener;
    private Tweener m_PopScaleTweener;
    private Sequence m_FloatingTweener;
    public void Init()
    {
        Instance = this;

        m_Canvas = GetComponent<Canvas>();
        m_FloatingTrans = m_FloatingBg.rectTransform;

        CanvasScaler scaler = GetComponent<CanvasScaler>();
        float defaultScaleRate = scaler.referenceResolution.x / scaler.referenceResolution.y;
        float curScaleRate = (float)Screen.width / Screen.height;

        // Screens narrower than the reference ratio match width. Wider ones match height and scale
        // up. E.g. reference 1136x640 (1.775) on 1920x1080 (1.778) gives t = 1.6875, rate = 1920 /
        // 1917 ≈ 1.0016 and a size of about 1137.8x641.
        if (defaultScaleRate > curScaleRate)
        {
            scaler.matchWidthOrHeight = 0;
            m_FullScreenScale = Vector3.one;
            m_FullScreenSize = scaler.referenceResolution;
        }
        else
        {
            scaler.matchWidthOrHeight = 1;

            float t = Screen.height / 640f;
            float rate = Screen.width / (1136f * t);
            m_FullScreenScale = new Vector3(rate, rate, 1);
            m_FullScreenSize = new Vector2(1136f * rate, 640f * rate);

        }


        // Built once and paused, with auto-kill off so Restart can replay it. The bubble rises 200
        // units while background and text fade out over 3 seconds.
        m_FloatingTweener = DOTween.Sequence().Append(m_FloatingTrans.DOLocalMoveY(200, 3)).Insert(0, m_FloatingBg.DOFade(0, 3)).Insert(0, m_FloatingText.DOFade(0, 3)).SetAutoKill(false).Pause();
        IAPManager.Instance.Init();
        GameObject go = new GameObject("ADManager");
        go.AddComponent<AdManager>();
        DontDestroyOnLoad(go);
        // Saved so ShowWindowStart can restore this size later.
        DataManager.rSize = RegionResolution.sizeDelta; 

    }

    public void ShowFloatingText(string text, bool restart = true)
    {
        m_FloatingText.text = text;
        // Pads the background 50 units around the text's preferred size.
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
        // With restart false, only the text and size change and any running animation continues.
        if (restart)
        {
            m_FloatingTweener.Restart();
        }
    }

    internal Vector3 m_FullScreenScale;
    internal Vector2 m_FullScreenSize;

    public void ShowWindowStart()
    {
        // Stretches the region panel to full anchors with the saved size, then unloads unused
        // resources and bundle assets.
        Instance.RegionResolution.anchorMax = new Vector2(1, 1);
        Instance.RegionResolution.anchorMin = new Vector2(0, 0);
        Instance.RegionResolution.sizeDelta = DataManager.rSize;
        Resources.UnloadUnusedAssets();
        AssetBundleManager.Instance.UnloadAsset();
    }

    public void ShowHideBagForCommon(bool isShow)
    {
        // Only the tegong game type has these windows; other types ignore the call.
        if (DataManager.GameType == (int)GameType.tegong)
        {
            var win = Game02.WindowManager.Instance.GetWindow<Game02.Window_Bag>(Game02.WindowName.Window_Bag);
            win.gameObject.SetActive(isShow);
            var com = Game02.WindowManager.Instance.GetWindow<Game02.Window_Common>(Game02.WindowName.Window_Common);
            com.gameObject.SetActive(isShow);
        }
    }
}
