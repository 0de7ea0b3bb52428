/*
 * Base behaviour for UI panels: Btn_Open hands the panel to MissionManager to open, Open shows its
 * GameObject, and Close plays the button sound, hides the panel and starts the timed interstitial
 * ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Scrpts.Game01
{
    public class PanelBase : MonoBehaviour
    {
        public bool[] m_IsDrakOpenClose=new bool[2];//关闭，打开
        #region 打开关闭
        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPanel(this);
        }

        /// <summary>
        /// Does nothing here; derived panels can override it.
        /// </summary>
        public virtual void Init()
        { 
        }
        /// <summary>
        /// 打开
        /// </summary>
        public virtual void Open()
        {
            this.gameObject.SetActive(true);
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public virtual void Close()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            this.gameObject.SetActive(false);
            AdManager.Instance.ShowInterstitialAd_WaitTime();//计时插屏
        }
        #endregion
    }
}
