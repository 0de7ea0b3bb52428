/*
 * Runs the billiards animation when the base item logic calls SmoothHandle. Raycast targets are
 * disabled, Visiable is called on the arm image and the Animator state M16BallAnim plays. After a
 * fixed three-second wait the arm image is hidden and base.SmoothHandle runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// M16台球
    /// </summary>
    public class M16TouchBall : GetOrSetItem
    {
        /// <summary>
        /// 动画
        /// </summary>
        public Animator m_ballAnim;
        public Image m_ballArmImage;
        public override void SmoothHandle()
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            //声音
            PlayBilliards();
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(3f);
            seq.AppendCallback(() =>
            {
                m_ballArmImage.Hide();
                base.SmoothHandle();
            });
        }

        /// <summary>
        /// 台球动画
        /// </summary>
        public void PlayBilliards()
        {
            m_ballArmImage.Visiable();
            m_ballAnim.Play("M16BallAnim");
        }
    }
}
