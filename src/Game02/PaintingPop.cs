/*
 * A click lock of six lights that must be lit in order 0 to 5 to move the painting aside. Each
 * light can be lit once. When all six are lit, the lock opens if the order was right; otherwise
 * every light goes dark and the sequence restarts. Opening slides the painting to x 182.3 and
 * hides its backdrop, and Init sets the same end state when M12PaintingPop is saved.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class PaintingPop : LockClickBase
    {
        private bool[] m_LightOpen = new bool[6];
        public Image m_MyPainting;
        public Image m_PaintingBg;
        public Image[] m_Lighting;
        /// <summary>
        /// Counts lights clicked in sequence; it grows only when the clicked index equals its
        /// current value. Example: clicks 0, 1, 3, 2 give 1, 2, 2, 3, so the order is already
        /// broken.
        /// </summary>
        private int IClickRightBut = 0;
        private int NumberOfLight = 0;

        public override void Init(params string[] itemName)
        {
            if (GameDataManager.GetOpreationData("M12PaintingPop")) 
            {
                m_MyPainting.transform.localPosition = new Vector3(182.3f,0,0);
                m_PaintingBg.gameObject.SetActive(false);
            }

            base.Init(itemName);
            
        }

        public override void Btn_Open()
        {
            UIRoot.Instance.ShowTop("21203");
            base.Btn_Open();
        }

        public override void LockOpen()
        {
            base.LockOpen();
            m_PaintingBg.gameObject.SetActive(false);
            m_MyPainting.transform.DOLocalMoveX(182.3f, 0.8f);


        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_LightOpen[index] == true)
            {
                return;
            }

            m_LightOpen[index] = true;
            m_Lighting[index].Show();
            if (IClickRightBut == index) 
            {
                IClickRightBut++;
            }

            // The lit count is recomputed from m_LightOpen on each click and cleared while fewer
            // than six are lit.
            for (int i = 0; i < m_LightOpen.Length; i++) 
            {
                if (m_LightOpen[i] == true) 
                {
                    NumberOfLight++;
                }
            }

            if (NumberOfLight == 6) 
            {
                if (IClickRightBut == 6)
                {
                    LockOpen();
                }
                else 
                {
                    for (int i = 0; i < m_Lighting.Length; i++)
                    {
                        m_Lighting[i].Hide();
                        m_LightOpen[i] = false;
                        IClickRightBut = 0;
                    }
                }
            }
            else 
            {
                NumberOfLight = 0;
            }

           



        }
        protected override void LockOpenInit()
        {
            for (int i = 0; i < m_Lighting.Length; i++)
            {
                m_Lighting[i].gameObject.SetActive(false);
            }
            base.LockOpenInit();
        }

    }
}
