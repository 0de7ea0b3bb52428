/*
 * Presses the button and brings up the screen when the base item logic calls SmoothHandle. Raycast
 * targets are disabled, then the button image and loading image fade in, and after a 1s pause the
 * screen image fades in. base.SmoothHandle runs at the end, about 4 seconds in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// M17 按钮按下
    /// </summary>
    public class M17UButton : GetOrSetItem
    {
        public Image m_uImage;
        public Image m_screenLoading;
        public Image m_screenImage;
        public override void SmoothHandle()
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            
            Sequence seq = DOTween.Sequence();
            seq.Append(m_uImage.DOFade(1f, 1));
            seq.Append(m_screenLoading.DOFade(1f, 1));
            seq.AppendInterval(1);
            seq.Append(m_screenImage.DOFade(1f, 1));
            seq.AppendCallback(()=> {
                base.SmoothHandle();
            });
        }
    }
}
