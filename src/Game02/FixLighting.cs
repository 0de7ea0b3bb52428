/*
 * Dark-room overlay that pulses from wake on. The lighting fades in over 2.5 s while the
 * background drops to 0.76 alpha, then both swing back over 0.8 s, so each cycle takes 4 s.
 * CancelInvokeFunction stops the cycle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class FixLighting : PopBase 
    {
        public Image Lighting;
        public Image  m_BG;

        private void Awake()
        {
            ShowImage();
            Window_Chat.ChargeStartChat("220",true);
        }

        void HideShow()
        {
            Lighting.DOFade(0, 0.8f);
            m_BG.DOFade(1, 0.8f);
            // Invoke finds methods by name, so renaming ShowImage or HideShow breaks the loop
            // without a compile error.
            Invoke("ShowImage", 1.5f);
        }

        void ShowImage()
        {
            Lighting.DOFade(1, 2.5f);
            m_BG.DOFade(0.76f, 2.5f);
            Invoke("HideShow", 2.5f);
        }

        public void CancelInvokeFunction()
        {
            CancelInvoke();
        }

        public void NeedFixedLight()
        {
            Window_Chat.ChargeStartChat("273",false);
        }
    }
}
