/*
 * Slides the cabinet door open when the base item logic calls SmoothHandle. The slide sound plays,
 * raycast targets are disabled and the door moves to local X -88 over 1.5s, after which
 * base.SmoothHandle runs. Clicks are logged and passed straight to the base handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Game02
{
    /// <summary>
    /// Mission2打开柜子门
    /// </summary>
    public class OpenDresserDoor : GetOrSetItem
    {
        //柜子门
        public Image m_doorImage;

        public override void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("OnPointerClick");
            base.OnPointerClick(eventData);
        }

        public override void SmoothHandle()
        {
            Debug.Log("SmoothHandle");
            SoundManager.Instance.PlayEffect(SoundName.openCabinetSlide);
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            Sequence seq = DOTween.Sequence();
            seq.Append(m_doorImage.transform.DOLocalMoveX(-88,1.5f));
            seq.AppendCallback(()=> {
                base.SmoothHandle();
            });
        }
    }
}
