/*
 * Shows a spinning loading icon and a click-blocking mask while a purchase is pending; Awake also
 * loads IAPManager's config.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IAPLoading : MonoBehaviour
{
    public static IAPLoading Instance { get; private set; }

    public Image loadingIcon;
    Image maskImage;
    void Awake()
    {
        Instance = this;
        IAPManager.Instance.Init();
    }

    void Start()
    {
        maskImage = gameObject.GetComponent<Image>();
        maskImage.raycastTarget = false;

        // The tween is built once, paused and not auto-killed, so StartLoading can replay the same
        // endless one-second linear spin with DORestart.
        loadingIcon.transform.DORotate(new Vector3(0, 0, -360), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).SetAutoKill(false).Pause();
        loadingIcon.gameObject.SetActive(false);
    }
    public void StartLoading()
    {
        loadingIcon.gameObject.SetActive(true);
        loadingIcon.transform.DORestart(true);
        // Turning raycastTarget on lets the mask image swallow clicks until StopLoading runs.
        maskImage.raycastTarget = true;
    }
    public void StopLoading()
    {
        loadingIcon.gameObject.SetActive(false);
        loadingIcon.transform.DOPause();
        maskImage.raycastTarget = false;
    }
}
