/*
 * Swings the hammer when the base item logic calls SmoothHandle. Raycast targets are disabled, the
 * hammer fades in and strikes twice, each strike rotating to -30 degrees in 0.2s and back to 0 in
 * 0.3s. It then fades out, and base.SmoothHandle runs about 3 seconds after the call.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// M18地下室锤子
    /// </summary>
    public class PCM18UndergroundOrItem : GetOrSetItem
    {
        public Image m_hammerImage;
        public override void SmoothHandle()
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }

            Sequence seq = DOTween.Sequence();
            seq.Append(m_hammerImage.DOFade(1, 1));
            seq.Append(m_hammerImage.transform.DORotate(new Vector3(0,0,-30),0.2f));
            seq.Append(m_hammerImage.transform.DORotate(new Vector3(0,0,0),0.3f));
            seq.Append(m_hammerImage.transform.DORotate(new Vector3(0, 0, -30), 0.2f));
            seq.Append(m_hammerImage.transform.DORotate(new Vector3(0, 0, 0), 0.3f));
            seq.Append(m_hammerImage.DOFade(0, 1));
            seq.AppendCallback(()=> {
                base.SmoothHandle();
            });
        }
    }
}
