/*
 * Turns the handle when the base item logic calls SmoothHandle. Raycast targets are disabled,
 * m_holeImage rotates to -30 degrees on Z over one second, and base.SmoothHandle runs afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// M17把手动画
    /// </summary>
    public class PCM17HandleSetItem : GetOrSetItem
    {
        public Image m_holeImage;
        public override void SmoothHandle()
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            
            Sequence seq = DOTween.Sequence();
            seq.Append(m_holeImage.rectTransform.DORotate(new Vector3(0, 0, -30), 1));
            seq.AppendCallback(()=> {
                base.SmoothHandle();
            });
        }
    }
}
