/*
 * Drives the sink faucet, using two saved operation flags to decide whether a click reaches the
 * base item handling or only shows a hint. If the pipe flag is unset, the switch turns 90 degrees,
 * snaps back and top message 2200 appears. If the pipe flag is set but the second flag is not,
 * message 2205 is shown. When the base handling reaches SmoothHandle, the kettle shows, the switch
 * turns and the water fills, and the full-water image fades in. The left touch button stays
 * disabled until the sequence ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Game02
{
    /// <summary>
    /// Mission2水槽动画
    /// </summary>
    public class HandSinkGetOrSetItem : GetOrSetItem
    {
        //水槽水
        public Image m_hs_waterImage;
        //电热水壶
        public Image m_hs_electricKettleImage;
        //开关
        public Image m_hs_switchImage;
        //满水
        public Image m_hs_fullWaterImage;
        //灯
        public Image m_hs_libImage;
        public Button m_leftTouchButton;

        public override void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("OnPointerClick");
            Window_Bag _bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // The pipe flag is checked first, so the second flag is only consulted once the pipe
            // flag is set.
            if (GameDataManager.GetOpreationData("PCM2UserWaterPipelineLock"))
            {
                if (GameDataManager.GetOpreationData("PCM2TouchHandSinkButton"))
                {
                    base.OnPointerClick(eventData);
                }
                else
                {
                    noWater();
                }
            }
            else
            {
                waterBroken();
            }
        }

        /// <summary>
        /// 没修水管
        /// </summary>
        void waterBroken()
        {
            Sequence seq = DOTween.Sequence();
            SoundManager.Instance.PlayEffect(SoundName.rotateSwitch);
            seq.Append(m_hs_switchImage.transform.DOLocalRotate(new Vector3(0,0,90), 1));
            seq.AppendCallback(()=> {
                // The rotation is reset before the message so the switch can be turned again on a
                // later click.
                m_hs_switchImage.transform.localRotation = Quaternion.identity;
                UIRoot.Instance.ShowTop("2200");
            });
        }

        /// <summary>
        /// 没贴牌
        /// </summary>
        void noWater()
        {
            UIRoot.Instance.ShowTop("2205");
        }
        public override void SmoothHandle()
        {
            Debug.Log("SmoothHandle");
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            m_leftTouchButton.interactable = false;
            Sequence seq = DOTween.Sequence();
            m_hs_electricKettleImage.Show();
            SoundManager.Instance.PlayEffect(SoundName.rotateSwitch);
            seq.Append(m_hs_switchImage.transform.DOLocalRotate(new Vector3(0, 0, 90), 1));
            seq.AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.pourWater);
            });
            seq.Append(m_hs_waterImage.DOFillAmount(1, 1));
            seq.Append(m_hs_fullWaterImage.DOFade(1, 1));
            // A zero-duration tween empties the sink water fill once the full-water image has
            // faded in.
            seq.Append(m_hs_waterImage.DOFillAmount(0, 0));
            seq.AppendCallback(()=> {
                base.SmoothHandle();
                m_leftTouchButton.interactable = true;
                // The switch returns to identity rotation only after the base handling, ready for
                // a repeat.
                m_hs_switchImage.transform.localRotation = Quaternion.identity;
            });
        }
    }
}
