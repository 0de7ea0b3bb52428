/*
 * Card reader that animates a swipe and then makes either the door or the fingerprint button
 * clickable. Init restores a finished state without animation through Handle. SmoothHandle runs
 * the card fade, the move to m_cardMoveY and the entrance sound before calling base.SmoothHandle.
 * Both paths apply the same door rule, only for the PCM3OpenM3Door operation and only when a door
 * image is assigned.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Game02
{
    /// <summary>
    /// Mission3刷卡
    /// </summary>
    public class SwipingCardGetOrSetItem : GetOrSetItem
    {
        public Image m_cardImage;
        public Image m_entranceGuardOnImage;
        public Image m_doorImage;
        public Image m_fingerprintButton;
        public float m_cardMoveY = -175;
        public override void Init()
        {
            // Only when m_Value is 1 does Init restore state, calling Handle instead of replaying
            // the swipe animation.
            if (m_Value == 1)
            {
                Handle();
                if (m_doorImage != null && m_OperationName.Equals("PCM3OpenM3Door"))
                {
                    // If the fingerprint step is already done, the door shows and takes clicks.
                    // Otherwise the fingerprint button becomes clickable so that step can be done
                    // next.
                    if (GameDataManager.GetOpreationData("PCM3SetM3FingerprintImage"))
                    {
                        m_doorImage.Show();
                        m_doorImage.raycastTarget = true;
                    }
                    else
                    {
                        m_fingerprintButton.raycastTarget = true;
                    }
                }
            }
        }
        public override void SmoothHandle()
        {
            Debug.Log("SmoothHandle");
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            Sequence seq = DOTween.Sequence();
            seq.Append(m_cardImage.DOFade(1, 1));
            // The card moves to local Y m_cardMoveY, which is -175 unless set otherwise, over half
            // a second.
            seq.Append(m_cardImage.rectTransform.DOLocalMoveY(m_cardMoveY, 0.5f));
            seq.AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.entranceGuard);
                m_cardImage.Hide();
                m_entranceGuardOnImage.Show();
            });
            seq.AppendInterval(1);
            seq.AppendCallback(()=> {
                base.SmoothHandle();
                if (m_doorImage != null && m_OperationName.Equals("PCM3OpenM3Door"))
                {
                    if (GameDataManager.GetOpreationData("PCM3SetM3FingerprintImage"))
                    {
                        m_doorImage.Show();
                        m_doorImage.raycastTarget = true;
                        // Unlike the Init path, a live swipe that reveals the door also calls
                        // Btn_ClosePop.
                        UIRoot.Instance.Btn_ClosePop();
                    }
                    else
                    {
                        m_fingerprintButton.raycastTarget = true;
                    }
                }
            });
        }
    }
}
