/*
 * Implements a sealed door panel that accepts either fingerprint tape or a magnetic card.
 * FingerprintCardOrItem restores or animates the fingerprint step, then makes either the door or
 * the card button clickable depending on the saved "PCM3OpenM3Door" flag. FingerprintLock's
 * recorder button sends a click to the fingerprint or card handler based on which bag item is
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{

    public class FingerprintCardOrItem : GetOrSetItem
    {
        public Image m_fingerprintPackagingImage;
        public Image m_doorImage;
        public Image m_cardButton;

        public override void Init()
        {
            // Only when m_Value is 1 is the finished state rebuilt at init: the base Handle runs,
            // and the door or the card button is made clickable again to match the saved flag.
            if (m_Value == 1)
            {
                Handle();
                if (GameDataManager.GetOpreationData("PCM3OpenM3Door"))
                {
                    m_doorImage.Show();
                    m_doorImage.raycastTarget = true;
                }
                else
                {
                    m_cardButton.raycastTarget = true;
                }
            }
        }



        public override void SmoothHandle()
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            Sequence s = DOTween.Sequence();
            s.Append(m_fingerprintPackagingImage.DOFade(1, 0.5f));
            // The packaging image fades in over 0.5 s, holds for 0.5 s and fades out over 0.5 s,
            // so the callback fires after about 1.5 s.
            s.AppendInterval(0.5f);
            s.Append(m_fingerprintPackagingImage.DOFade(0, 0.5f));
            s.AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.entranceGuard);
                base.SmoothHandle();
                // The door flag is read after base.SmoothHandle has run. With it set, the door
                // opens up and the pop-up closes; otherwise the card button becomes the next step.
                if (GameDataManager.GetOpreationData("PCM3OpenM3Door"))
                {
                    m_doorImage.Show();
                    m_doorImage.raycastTarget = true;
                    UIRoot.Instance.Btn_ClosePop();
                }
                else
                {
                    m_cardButton.raycastTarget = true;
                }
            });
        }
    }


    #region 指纹封条+磁卡
    /// <summary>
    /// 指纹封条+磁卡
    /// </summary>
    public class FingerprintLock : BagPopBase
    {
        #region 变量

        public FingerprintCardOrItem fingerprintItem;
        public SwipingCardGetOrSetItem cardItem;
        #endregion



        public void OnClickRecorderButton()
        {
            // Once either flag is saved, the recorder button does nothing.
            if (!GameDataManager.GetOpreationData("PCM3OpenM3Door") && !GameDataManager.GetOpreationData("PCM3SetM3FingerprintImage"))
            {
                var window_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                if (window_bag.IsSelect("M3FingerprintAdhesiveTape"))
                {
                    // The handlers receive null event data here, so the code they reach must not
                    // read it.
                    fingerprintItem.OnPointerClick(null);
                }
                else if (window_bag.IsSelect("M3Magcard"))
                {
                    cardItem.OnPointerClick(null);
                }
                else
                {
                    UIRoot.Instance.ShowTop("2311");
                }
            }
        }
    }
    #endregion
}
