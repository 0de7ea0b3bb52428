/*
 * Popup base tied to the ad manager. Btn_Open and Btn_Close go through MissionManager, while Open
 * and Close show or hide this object directly. Each path plays the button sound and, when ads are
 * on, requests an interstitial. Opening can also start a chat, show a tip and save m_OpenPopName
 * as an operation flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class PopBase : MonoBehaviour
	{
		public string m_OpenChatId;
		public string m_OpenTipId;
		public string m_OpenPopName;
		/// <summary>
		/// When true, Open shows a banner; Close and Btn_Close hide the banner either way.
		/// </summary>
		public bool m_ShowFg=true;

        /// <summary>
        /// Empty hook for subclasses; the parameters go unused here.
        /// </summary>
        public virtual void Init(params string[] paramters) { }
		public virtual void Btn_Open()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
			MissionManager.Instance.OpenPop (this);
			// Btn_Open calls ShowInterstitialAd, while Open, Close and Btn_Close call
			// ShowInterstitialAd_WaitTime.
			if (AppConst.isPlayAd)
            {
				AdManager.Instance.ShowInterstitialAd();
			}
			if (!string.IsNullOrEmpty(m_OpenChatId))
            {
				Window_Chat.ChargeStartChat(m_OpenChatId);
			}
			if (!string.IsNullOrEmpty(m_OpenTipId))
            {
				UIRoot.Instance.ShowTop(m_OpenTipId);
			}
			if (!string.IsNullOrEmpty(m_OpenPopName))
            {
				// Saves a flag under m_OpenPopName, the same kind of flag GetOpreationData reads
				// elsewhere.
				GameDataManager.SaveOperationData(m_OpenPopName);
			}
		}
		public virtual void Btn_Close()
        {
			SoundManager.Instance.PlayEffect(SoundName.button);
			MissionManager.Instance.ClosePop();
			AdManager.Instance.HideBannerAd();
			if (AppConst.isPlayAd)
            {
				AdManager.Instance.ShowInterstitialAd_WaitTime();
			}
		}
        public virtual void Open()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
            if (m_ShowFg)
            {
                AdManager.Instance.ShowBannerAd();
            }
            if (AppConst.isPlayAd)
            {
                AdManager.Instance.ShowInterstitialAd_WaitTime();
            }
            if (!string.IsNullOrEmpty(m_OpenPopName))
            {
                GameDataManager.SaveOperationData(m_OpenPopName);
            }
        }
        public virtual void Close()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            gameObject.SetActive(false);
            AdManager.Instance.HideBannerAd();
            if (AppConst.isPlayAd)
            {
                AdManager.Instance.ShowInterstitialAd_WaitTime();
            }
        }
        public virtual void ShowTip(string tipId)
        {
            UIRoot.Instance.ShowTop(tipId);
        }
    }
}
