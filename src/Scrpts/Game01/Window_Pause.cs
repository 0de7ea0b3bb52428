/*
 * A pause overlay sized to the full screen; its mask is switched on whenever it opens, and closing
 * it with the mask on also hides the ad through AdManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts.Game01
{
    public class Window_Pause : WindowBase
    {
        public Image m_MaskImage;
        public RectTransform m_BgTrans;
        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_BgTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }
        public override void Open()
        {
            base.Open();
            m_MaskImage.enabled = true;
        }
        public override void Close()
        {
            base.Close();
            if (m_MaskImage.enabled)
            {
                AdManager.Instance.Hiden();
            }
        }

        public void Btn_AdClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Opens a fixed store listing in the browser after the click sound.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.norvario.room12.ggplay");
        }
    }
}
