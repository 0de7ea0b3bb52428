/*
 * Item whose handling is shown by filling m_keyImage to full over 1.5 s before base.SmoothHandle
 * runs. Input is blocked first so the fill cannot be restarted.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game02
{
    public class CopyKeyGetOrItem : GetOrSetItem
    {
        public Image m_keyImage;
        public Image m_touchImage;
        public override void Init()
        {
            // An m_Value of 1 restores the handled state at once: Handle runs and the image is set
            // fully filled with no animation.
            if(m_Value == 1)
            {
                Handle();
                m_keyImage.fillAmount = 1;
            }
        }
        public override void SmoothHandle()
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            m_keyImage.Visiable();
            m_touchImage.raycastTarget = false;
            Sequence moveSequence = DOTween.Sequence();
            moveSequence
                .Append(m_keyImage.DOFillAmount(1, 1.5f))
                .AppendCallback(() =>
                 {
                     base.SmoothHandle();
                 });
        }
    }
}
