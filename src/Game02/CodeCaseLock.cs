/*
 * Combination lock with the digit logic of LockTextBase, but its opening is animated. LockOpen
 * turns off raycasts on all triggers and listed images and plays the switch sound. It then slides
 * m_linkImage to x 334 over 0.4 s, then m_lib to y 85 over 0.8 s, and only after that runs the
 * base open. OpenInit places both images directly at those end positions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game02
{
    public class CodeCaseLock : LockTextBase
    {
        public Image m_linkImage;
        public Image m_lib;
        protected override void OpenInit()
        {
            m_linkImage.transform.localPosition = new Vector3(334, -86, 0);
            m_lib.transform.localPosition = new Vector3(0, 85, 0);
            base.OpenInit();
        }
        public override void LockOpen()
        {
            LockOpenInit();
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            Sequence moveSequence= DOTween.Sequence();
			SoundManager.Instance.PlayEffect(SoundName.openSwitch);
            moveSequence
                .Append(m_linkImage.transform.DOLocalMoveX(334, 0.4f))
                .Append(m_lib.transform.DOLocalMoveY(85, 0.8f))
                .AppendCallback(() =>
                 {
                     // Runs after both moves finish, about 1.2 s after the opening starts.
                     base.LockOpen();
                 });
        }
        public void ShowTip(string tipId)
        {
            // The tip appears only while the operation flag named by m_OpreationName is not yet
            // saved.
            if (!GameDataManager.GetOpreationData(m_OpreationName))
            {
                UIRoot.Instance.ShowTop(tipId);
            }
        }
    }
}
