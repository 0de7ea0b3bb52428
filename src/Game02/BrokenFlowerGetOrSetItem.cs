/*
 * Drops the flowerpot and reveals the key when the base item logic calls SmoothHandle. The pot
 * moves to local Y 0 and then falls to -140, and the break sound plays. The pot then fades out
 * while the broken pot and key fade in. Raycast targets are disabled first, and base.SmoothHandle
 * runs after a one-second wait.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Game02
{
    /// <summary>
    /// Mission2 抬高
    /// </summary>
    public class BrokenFlowerGetOrSetItem : GetOrSetItem
    {
        public Image m_flowerImage;
        public Image m_keyImage;
        public Image m_brokenFlowerImage;
        public override void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("OnPointerClick");
            base.OnPointerClick(eventData);
        }
        public override void SmoothHandle()
        {
            Debug.Log("SmoothHandle");
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            Sequence seq = DOTween.Sequence();
            seq.Append(m_flowerImage.transform.DOLocalMoveY(0,0.4f)); 
            seq.Append(m_flowerImage.transform.DOLocalMoveY(-140, 0.4f));
            seq.AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.flowerpotBroken);
            });
            // These fades are started inside a callback rather than appended, so they run
            // alongside the following one-second interval instead of lengthening the sequence.
            seq.AppendCallback(()=> { 
                m_flowerImage.DOFade(0, 0.5f);
                m_brokenFlowerImage.DOFade(1, 0.5f);
                m_keyImage.DOFade(1, 0.5f);
            }
            );
            seq.AppendInterval(1);
            seq.AppendCallback(()=> {
                base.SmoothHandle();
            });
        }
    }
}
