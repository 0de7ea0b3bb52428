/*
 * Plays a timed boiling sequence once the base item logic calls SmoothHandle. The power line fades
 * in, then the boiling sound plays and the boiled-water images show. The steam images show, the
 * mirror text fades in, and the steam hides again. For the whole run, the left touch button and
 * the listed raycast targets are disabled, and the button is re-enabled only after
 * base.SmoothHandle runs in the final callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// Mission2烧水动画
    /// </summary>
    public class BoilGetOrSetItem : GetOrSetItem
    {
        public Image m_lineImage;
        public Image m_kettleImage;
        public Image m_waterImage;
        public Image m_libImage;
        public Image m_openLibImage;
        public Image m_boiledWaterImage;
        public Image m_boiledWaterImage2;
        public Image m_steamLeftImage;
        public Image m_steamRightImage;
        public Image m_mirrorWordImage;
        public Button m_leftTouchButton;
        public override void SmoothHandle()
        {
            Window_Bag _bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            m_leftTouchButton.interactable = false;
            Debug.Log("SmoothHandle");
            // When m_ItemDestroy is set, the power line is deleted from the bag before any
            // animation starts.
            if (m_ItemDestroy)
            {
                _bag.DeleteItem("M2PowerLine");
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            Sequence seq = DOTween.Sequence();
            seq.Append(m_lineImage.DOFade(1f, 1));
            seq.AppendCallback(()=> {
                SoundManager.Instance.PlayEffect(SoundName.boil);
                m_boiledWaterImage.Show();
                m_boiledWaterImage2.Show();
            });
            // Timing is a 1s line fade, a 1s wait, a 1s wait and then a 1s mirror fade, so
            // base.SmoothHandle runs about 4 seconds after the call.
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                m_steamLeftImage.Show();
                m_steamRightImage.Show();
            });
            seq.AppendInterval(1);
            seq.Append(m_mirrorWordImage.DOFade(1f, 1));
            seq.AppendCallback(()=> {
                m_steamLeftImage.Hide();
                m_steamRightImage.Hide();
            });
            // Base handling is deferred to the very end so it follows the animation, and the
            // button unlock comes after it.
            seq.AppendCallback(() =>
            {
                base.SmoothHandle();
                m_leftTouchButton.interactable = true;
            });
        }
    }
}
