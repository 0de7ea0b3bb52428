/*
 * Unity panel base class: Btn_Open hands this panel to UIRoot, Open activates the GameObject and
 * requests a timed interstitial ad, and Close deactivates it; subclasses override the virtual
 * hooks.
 */
using UnityEngine;

namespace belnolor
{
    public class PanelBase : MonoBehaviour
    {
        public bool[] m_IsDrakOpenClose = new bool[2];

        public bool m_IsOver
        {
            set
            {
                // Only a true value on an active panel asks UIRoot to close; false, or an inactive
                // panel, does nothing.
                if (value && this.gameObject.activeInHierarchy)
                {
                    UIRoot.Instance.ClosePanel();
                }
            }
        }

        private void Awake()
        {
            m_IsDrakOpenClose = new bool[2];
        }

        public virtual void Btn_Open()
        {
            UIRoot.Instance.OpenPanel(this);
        }

        public virtual void Init()
        {

        }

        public virtual void Open()
        {
            this.gameObject.SetActive(true);
            AdManager.Instance.ShowInterstitialAd_WaitTime();
        }

        public virtual void Close()
        {
            this.gameObject.SetActive(false);
        }
    }
}
