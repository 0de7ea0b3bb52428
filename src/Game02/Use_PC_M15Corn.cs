/*
 * When the item is used, blocks clicks on every image in m_RayCastFalseImages, then fades the
 * maize image in over one second, holds it for one second and fades it out over one second. Only
 * after that does it run the inherited SmoothHandle through BaseSmoothHandle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class Use_PC_M15Corn : GetOrSetItem
    {
        /// <summary>
        /// 植物1图片
        /// </summary>
        public Image m_maizeImage;

        public override void SmoothHandle()
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            Sequence s = DOTween.Sequence();
            s.Append(m_maizeImage.DOFade(1,1));
            s.AppendInterval(1);
            s.Append(m_maizeImage.DOFade(0, 1));
            s.AppendCallback(() =>
            {
                BaseSmoothHandle();
            });
        }

        void BaseSmoothHandle()
        {
            base.SmoothHandle();
        }
    }
}
