/*
 * Six-position code entry: number is the position being edited and its text blinks. Button 1
 * raises the digit, button 2 lowers it, and button 0 confirms and moves on. Confirming the sixth
 * position compares every digit with m_Key. On a match the lock opens; otherwise all digits are
 * cleared, editing returns to the first position and a fixed chat starts.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Game02
{
    public class LockClickSwitchNumber : LockBase
    {
        public Text[] m_Texts;
        protected int[] m_MyKey;
        public int[] m_Key;
        public int m_MaxKey = 10;
        int number;
        float timer;
        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            base.CloseInit();
        }
        private void Update()
        {
            // timer grows by 2 per second, so timer % 2 crosses 1 every half second: the current
            // text is hidden for 0.5 s, then shown for 0.5 s.
            timer += Time.deltaTime * 2;
            if(timer % 2 > 1)
            {
                m_Texts[number].InVisiable();
            }
            else
            {
                m_Texts[number].Visiable();
            }
        }
        public override void Btn_TriggerClick(int index)
        {
            // Makes the current text visible before number changes, so a position is not left
            // hidden when the blink moves on.
            m_Texts[number].Visiable();
            if (index == 0)
            {
                if (number < 6)
                {
                    number++;
                }
                if (number >= 6)
                {
                    for (int i = 0; i < m_MyKey.Length; i++)
                    {
                        if (m_MyKey[i] != m_Key[i])
                        {
                            for (int j = 0; j < m_MyKey.Length; j++)
                            {
                                m_MyKey[j] = 0;
                                m_Texts[j].text = m_MyKey[j].ToString();
                            }
                            number = 0;
                            Window_Chat.ChargeStartChat("PCM13_1282", false);
                            return;
                        }
                    }
                    LockOpen();
                    // Sets number back from 6 to 5, so Update and later clicks use the last
                    // position.
                    number = 5;
                }
            }
            else if (index == 1)
            {
                // Example with m_MaxKey 10: 9 goes to 0.
                m_MyKey[number] = ++m_MyKey[number] % m_MaxKey;
                m_Texts[number].text = m_MyKey[number].ToString();
            }
            else if (index == 2)
            {
                // Lowering wraps 0 to 9; any other value just drops by one.
                if(m_MyKey[number] == 0)
                {
                    m_MyKey[number] = 9;
                    m_Texts[number].text = m_MyKey[number].ToString();
                    return;
                }
                m_MyKey[number] = --m_MyKey[number] % m_MaxKey;
                m_Texts[number].text = m_MyKey[number].ToString();
            }
        }
    }
}
