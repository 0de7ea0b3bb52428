/*
 * Recipe book popup that shows one page of m_Recipe at a time. Each arrow hides the current page
 * and shows the neighbouring one. Their raycast targets are switched so the left arrow is off on
 * page 0 and the right arrow is off on page 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class RecipePop : PopBase
    {
        public Image m_LeftBut;
        public Image m_RightBut;
        public Image[] m_Recipe;
        private int Page = 0;
        public override void Btn_Open()
        {
            UIRoot.Instance.ShowTop("21007");
            base.Btn_Open();
        }
        public void IClickLeftBut()
        {
            SoundManager.Instance.PlayEffect(SoundName.PageTurning);
         
                m_Recipe[Page].gameObject.SetActive(false);
                Page--;
                m_Recipe[Page].gameObject.SetActive(true);
            // Reaching page 0 turns the left arrow off, and stepping back from 3 to 2 turns the
            // right arrow on again.
            switch (Page)
            {
                case 2:
                    m_RightBut.raycastTarget = true;
                    break;
                case 0:
                    m_LeftBut.raycastTarget = false;
                    break;
            }
        
           
           
        }
        public void IClickRightBut()
        {
            SoundManager.Instance.PlayEffect(SoundName.PageTurning);
            m_Recipe[Page].gameObject.SetActive(false);
            Page++;
            m_Recipe[Page].gameObject.SetActive(true);
            // Reaching page 1 turns the left arrow back on. Reaching page 3 turns the right arrow
            // off and saves PCM10PageBottom.
            switch (Page)
            {
                case 1:
                    m_LeftBut.raycastTarget = true;
                    break;
                case 3:
                    m_RightBut.raycastTarget = false;
                    GameDataManager.SaveOperationData("PCM10PageBottom");
                    break;
            }
        }
    }
}
