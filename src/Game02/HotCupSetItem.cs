/*
 * Pours from the cup when the base item logic calls SmoothHandle. Raycast targets are disabled,
 * the pour image fades in over 1s, holds 0.5s and fades out over 1s. base.SmoothHandle then runs
 * about 2.5 seconds after the call.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// M18保温杯动画
    /// </summary>
    public class HotCupSetItem : GetOrSetItem
    {
        public Image m_pourImage;
        public override void SmoothHandle()
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            
            Sequence seq = DOTween.Sequence();
            seq.Append(m_pourImage.DOFade(1f, 1));
            seq.AppendInterval(0.5f);
            seq.Append(m_pourImage.DOFade(0f, 1));
            seq.AppendCallback(()=> {
                base.SmoothHandle();
            });
        }
    }
}
