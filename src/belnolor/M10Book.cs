/*
 * Flips a two-sided book between its pages with instant fades. Each button hides one page and
 * flashes that side's scroll image for 0.1 s. It then flashes the other side's scroll image for
 * 0.1 s and shows the matching page on that side. The shared m_Tweener holds the running flip, and
 * each new flip completes the old one first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace belnolor
{
    public class M10Book : BagPopBase
    {
        public Image[] m_LeftBookImages;
        public Image[] m_LeftScroolImages;
        public Image[] m_RightBookImages;
        public Image[] m_RightScroolImages;
        /// <summary>
        /// Completing with callbacks before replacing it makes a half-done flip finish at once, so
        /// its last page is shown and gets raycasts back before the next flip starts.
        /// </summary>
        private Sequence m_Tweener;
        #region CallBack
        public void Btn_LeftPage(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_book);
            // The clicked page stops taking raycasts so it can't start a second flip; the page the
            // flip ends on gets them back in the final callback.
            m_LeftBookImages[index].raycastTarget = false;
            m_Tweener.Complete(true);
            // Every fade takes 0 s, so the flip lasts only its two 0.1 s intervals, about 0.2 s;
            // the four image arrays are matched by index.
            m_Tweener = DOTween.Sequence().Append(m_LeftBookImages[index].DOFade(0, 0f))
                .Append(m_LeftScroolImages[index].DOFade(1, 0f))
                .AppendInterval(0.1f).Append(m_LeftScroolImages[index].DOFade(0, 0f))
                .Append(m_RightScroolImages[index].DOFade(1, 0f))
                .AppendInterval(0.1f).Append(m_RightScroolImages[index].DOFade(0, 0f))
                .Append(m_RightBookImages[index].DOFade(1, 0f))
                .AppendCallback(() =>
                {
                    m_RightBookImages[index].raycastTarget = true;
                });
        }
        public void Btn_RightPage(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_book);
            m_RightBookImages[index].raycastTarget = false;
            m_Tweener.Complete(true);
            m_Tweener = DOTween.Sequence().Append(m_RightBookImages[index].DOFade(0, 0f))
                .Append(m_RightScroolImages[index].DOFade(1, 0f))
                .AppendInterval(0.1f).Append(m_RightScroolImages[index].DOFade(0, 0f))
                .Append(m_LeftScroolImages[index].DOFade(1, 0f))
                .AppendInterval(0.1f).Append(m_LeftScroolImages[index].DOFade(0, 0f))
                .Append(m_LeftBookImages[index].DOFade(1, 0f))
                .AppendCallback(() =>
                {
                    m_LeftBookImages[index].raycastTarget = true;
                });
        }
        #endregion
    }
}
