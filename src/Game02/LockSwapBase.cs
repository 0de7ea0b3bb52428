/*
 * Swap puzzle where each trigger holds a number, starting at 1 through n in order. The first click
 * selects a trigger and greys it. The second click swaps the two numbers, deselects, and joins all
 * numbers into a string. The lock opens if that string equals any entry of m_Keys.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class LockSwapBase : LockBase
    {
        public Text[] m_Texts;
        public string[] m_Keys;
        int[] m_MyKey;
        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        public int m_NowSelect = -1;
        protected override void CloseInit()
        {
            base.CloseInit();
            m_MyKey = new int[m_Triggers.Length];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = i + 1;
                m_Texts[i].text = m_MyKey[i].ToString();
            }
        }
        /// <summary>
        /// OpenInit and LockOpen both hide the numbers, using two different calls.
        /// </summary>
        protected override void OpenInit()
        {
            base.OpenInit();
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].InVisiable();
            }
        }
        public override void LockOpen()
        {
            base.LockOpen();
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].Hide();
            }
        }

        public override void Btn_TriggerClick(int index)
        {
            // Example with three triggers showing "123": clicking 0 then 2 gives "321". Clicking
            // the selected trigger again swaps it with itself and only deselects.
            if (m_NowSelect == -1)
            {
                m_NowSelect = index;
                m_Triggers[index].color = Color.grey;
            }
            else
            {
                int a = m_MyKey[m_NowSelect];
                m_MyKey[m_NowSelect] = m_MyKey[index];
                m_MyKey[index] = a;
                m_Texts[m_NowSelect].text = m_MyKey[m_NowSelect].ToString();
                m_Texts[index].text = m_MyKey[index].ToString();
                m_Triggers[m_NowSelect].color = Color.white;
                m_NowSelect = -1;

                string joined = string.Empty;
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    // Numbers are joined with no separator, so from the tenth trigger on a number
                    // adds two characters.
                    joined += m_MyKey[i];
                }
                for (int i = 0; i < m_Keys.Length; i++)
                {
                    if (m_Keys[i] == joined)
                    {
                        LockOpen();
                        return;
                    }
                }
            }
        }
    }
}
