/*
 * Base pop-up: Btn_Open routes through MissionManager, Open raises the pop and shows a banner ad,
 * and Close hides it along with the banner.
 */
using DG.Tweening;
using UnityEngine;

namespace belnolor
{
    public class PopBase : MonoBehaviour
    {
        /// <summary>
        /// Write-only; setting it true while this pop is active closes the topmost pop on UIRoot,
        /// which need not be this one.
        /// </summary>
        public bool m_IsOver { set { if (value && gameObject.activeInHierarchy) UIRoot.Instance.ClosePop(); } }
        public bool m_ShowFg = true; // 添加标识，决定是否需要背景

        public virtual void Init(params string[] paramters)
        {
        }

        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPop(this);
        }

        public virtual void Open()
        {
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
            AdManager.Instance.ShowBannerAd();
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
            AdManager.Instance.HideBannerAd();
        }
        //自添加函数，解除锁定
        public virtual void MakeLockOpen()
        {
        }

    }
}
