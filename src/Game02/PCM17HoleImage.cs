/*
 * Reveals the sliding grate when the base item logic calls SmoothHandle. The image fades in and
 * moves to local Y -10. After a one-second hold, base.SmoothHandle runs and the PC_M17Dagger item
 * info is passed to the bag's GetItem.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// M17栅栏滑动
    /// </summary>
    public class PCM17HoleImage : GetOrSetItem
    {
        public Image m_holeImage;
        public override void SmoothHandle()
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            
            Sequence seq = DOTween.Sequence();
            seq.Append(m_holeImage.DOFade(1f, 1));
            seq.Append(m_holeImage.rectTransform.DOLocalMoveY(-10, 1));
            seq.AppendInterval(1);
            seq.AppendCallback(()=> {
                base.SmoothHandle();
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo("PC_M17Dagger"), true, true);
            });
        }
    }
}
