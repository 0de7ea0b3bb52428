/*
 * A sprite lock whose key is set in CloseInit. Once opened, it checks whether the number lock is
 * also solved. If so, it hides, shows and retargets the listed images, closes the popup and starts
 * chat 267. NumberLockMgr carries an identical block, so whichever of the two locks is solved last
 * triggers the change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class ColorLockMgr : LockSpriteBase
    {
        public Image[] m_MyImageHide,m_MyImageShow,m_MyImageRaycastTrue,m_MyImageRaycastFalse;
        public GameObject m_MyPop;
        protected override void CloseInit()
        {
            base.CloseInit();
            // Assigned after base.CloseInit, so this array is the one in place when CloseInit
            // returns.
            m_MyKey = new int[] { 4,2,1,0};


        }

        public void IWantShowTop() 
        {
            UIRoot.Instance.ShowTop("21200"); 
        }

        public override void LockOpen()
        {
            base.LockOpen();
            if (GameDataManager.GetOpreationData("PCM12ColorLockMgr") && GameDataManager.GetOpreationData("PCM12NumberLockMgr"))
            {
                for (int i = 0; i < m_MyImageHide.Length; i++)
                {
                    m_MyImageHide[i].Hide();
                }
                for (int i = 0; i < m_MyImageShow.Length; i++)
                {
                    m_MyImageShow[i].Show();
                }
                for (int i = 0; i < m_MyImageRaycastTrue.Length; i++)
                {
                    m_MyImageRaycastTrue[i].raycastTarget = true;
                }
                for (int i = 0; i < m_MyImageRaycastFalse.Length; i++)
                {
                    m_MyImageRaycastFalse[i].raycastTarget = false;
                }
                MissionManager.Instance.ClosePop();
                Window_Chat.ChargeStartChat("267", true);
            }
        }
    }
}
