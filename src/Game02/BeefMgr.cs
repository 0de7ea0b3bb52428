/*
 * Runs a small ordering puzzle. With the M10Spoon item selected in the bag, clicking any of five
 * beef images slides it to a set spot over half a second and makes it unclickable. Each click
 * handler raises ClickIndex, but it raises RightClickIndex only when that piece is next in the
 * required order: Beef2, Beef4, Beef1, Beef5, Beef3. Every handler then calls IsNeedReset, which
 * does nothing until the fifth move. At the fifth move it either finishes the puzzle or sends all
 * pieces back through ResetBeef.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class BeefMgr : MonoBehaviour
    {
        public Image[] m_NeedHideImage;
        public Image[] m_NeedShowImage;
        public Image[] m_RaycastTargetTrue;

        public Image m_Beef1, m_Beef2, m_Beef3, m_Beef4, m_Beef5;

        /// <summary>
        /// Looked up once in Awake; every handler uses it to check for the spoon, and IsNeedReset
        /// uses it to remove the spoon.
        /// </summary>
        Window_Bag bag;

        /// <summary>
        /// ClickIndex counts the pieces moved. RightClickIndex counts how far the right order has
        /// gone, and it only goes up when the next piece in that order is clicked.
        /// </summary>
        int ClickIndex;
        int RightClickIndex;

        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public void IClickBeef1()
        {
            if (bag.IsSelect("M10Spoon"))
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                m_Beef1.transform.DOLocalMove(new Vector2(23f, 42.65f), .5f);
                // With raycasts off, a moved piece cannot be clicked again, so ClickIndex gains
                // exactly one per piece.
                m_Beef1.raycastTarget = false;
                ClickIndex++;
                // Beef1 is third in the required order, so it counts only after two correct pieces
                // came before it.
                if (RightClickIndex == 2)
                {
                    RightClickIndex++;
                }
                IsNeedReset();
            }
        }
        public void IClickBeef2()
        {
            if (bag.IsSelect("M10Spoon"))
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                m_Beef2.transform.DOLocalMove(new Vector2(-20.5f, 46.7f), .5f);
                m_Beef2.raycastTarget = false;
                ClickIndex++;
                if (RightClickIndex == 0)
                {
                    RightClickIndex++;
                }
                IsNeedReset();
            }
        }
        public void IClickBeef3()
        {
            if (bag.IsSelect("M10Spoon"))
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                m_Beef3.transform.DOLocalMove(new Vector2(45.5f, 9.6f), .5f);
                m_Beef3.raycastTarget = false;
                ClickIndex++;
                if (RightClickIndex == 4)
                {
                    RightClickIndex++;
                }
                IsNeedReset();
            }

        }
        public void IClickBeef4()
        {
            if (bag.IsSelect("M10Spoon"))
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                m_Beef4.transform.DOLocalMove(new Vector2(65.83f, 34f), .5f);
                m_Beef4.raycastTarget = false;
                ClickIndex++;
                if (RightClickIndex == 1)
                {
                    RightClickIndex++;
                }
                IsNeedReset();
            }
        }
        public void IClickBeef5()
        {
            if (bag.IsSelect("M10Spoon"))
            {
                SoundManager.Instance.PlayEffect(SoundName.button);
                m_Beef5.transform.DOLocalMove(new Vector2(25.8f, 95.6f), .5f);
                m_Beef5.raycastTarget = false;
                ClickIndex++;
                if (RightClickIndex == 3)
                {
                    RightClickIndex++;
                }
                IsNeedReset();
            }

        }
        //检查是否需要重置
        public void IsNeedReset()
        {
            // Under five moves nothing happens; success needs all five moves, each one made in its
            // turn.
            if (ClickIndex == 5 && RightClickIndex == 5)
            {
                for (int i = 0; i < m_NeedHideImage.Length; i++)
                {
                    m_NeedHideImage[i].Hide();
                }
                for (int i = 0; i < m_NeedShowImage.Length; i++)
                {
                    m_NeedShowImage[i].Show();
                }
                for (int i = 0; i < m_RaycastTargetTrue.Length; i++)
                {
                    m_RaycastTargetTrue[i].raycastTarget = true;
                }
                bag.DeleteItem("M10Spoon");
                GameDataManager.SaveOperationData("PCM10GetBridSeed");
            }
            else if (ClickIndex == 5 && RightClickIndex != 5)
            {
                // Once a piece is clicked early, the count stalls for good: the piece that was due
                // is still waiting, but the early piece is now disabled. Example: Beef2 then Beef1
                // leaves the count at 1, the best it can reach after five clicks is 2, and so
                // ResetBeef runs.
                ResetBeef();
            }
        }

        public void ResetBeef()
        {
            // Zeroing both counters starts a new round; each piece moves to a fixed spot and
            // becomes clickable again.
            ClickIndex = 0;
            RightClickIndex = 0;
            m_Beef1.transform.DOLocalMove(new Vector2(-14, 88.8f), .5f);
            m_Beef1.raycastTarget = true;
            m_Beef2.transform.DOLocalMove(new Vector2(75.6f, 29.7f), .5f);
            m_Beef2.raycastTarget = true;
            m_Beef3.transform.DOLocalMove(new Vector2(64.6f, -37.7f), .5f);
            m_Beef3.raycastTarget = true;
            m_Beef4.transform.DOLocalMove(new Vector2(-42.5f, -55.8f), .5f);
            m_Beef4.raycastTarget = true;
            m_Beef5.transform.DOLocalMove(new Vector2(-42.5f, 21.335f), .5f);
            m_Beef5.raycastTarget = true;
        }


    }
}
