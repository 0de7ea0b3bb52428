/*
 * Before the inherited item handling runs, this disables raycasts on the listed images and
 * cross-fades the lock image out and the open-lock image in over one second. base.SmoothHandle
 * runs only when the fade finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Game02
{
    public class OpenLarderGetOrSetItem : GetOrSetItem
    {

        public Image m_lockImage;

        public Image m_openLockImage;

        public override void SmoothHandle()
        {
            var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }

            Sequence seq = DOTween.Sequence();
            seq.Append(m_lockImage.DOFade(0, 1));
            seq.Insert(0, m_openLockImage.DOFade(1, 1));

            seq.AppendCallback(delegate ()
            {
                base.SmoothHandle();
            });
        }

    }
}
