/*
 * A text-entry lock that, once opened, runs the same scene change as ColorLockMgr. When both lock
 * flags are saved, it hides, shows and retargets its image lists, closes the popup and starts chat
 * 267.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class NumberLockMgr : LockTextBase
    {
        public Image[] m_MyImageHide,m_MyImageShow,m_MyImageRaycastTrue, m_MyImageRaycastFalse;
        public GameObject m_MyPop;

        public override void LockOpen()
        {
            // Opening this lock while the color lock is unsolved leaves the scene unchanged beyond
            // base.LockOpen.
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

        public void IWantShowTip() 
        {
            UIRoot.Instance.ShowTop("21201");
        }
    }
}
