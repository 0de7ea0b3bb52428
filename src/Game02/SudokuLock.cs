/*
 * Number lock whose triggers cycle each cell from 1 to m_MaxKey-1, mirrored in m_Texts and
 * m_LockTexts; it opens once all cells match m_Key. BreakButton spends breakGold[2] gold to fill
 * in the answer and open the lock. ResetButton blanks the cells and zeroes the entries. Both
 * buttons are hidden in OpenInit and when the lock is solved.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class SudokuLock : LockTextBase
    {
        public Text[] m_LockTexts;
        public Button m_breakButton;
        public Button m_resetButton;

        public void BreakButton() {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // With less gold than breakGold[2], only the shortage window opens and no gold is
            // spent.
            if (GameDataManager.Gold < GameDataManager.breakGold[2]) {
                Window_CW win = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                win.ShowGoldNotEnough();
                return;
            }
            GameDataManager.Gold -= GameDataManager.breakGold[2];
            // Writes the answer into the displayed cells; this method leaves m_MyKey as it was
            // entered.
            for (int i = 0; i < m_Texts.Length; i++) {
                m_Texts[i].text = m_Key[i].ToString();
            }
            LockOpen();
            m_breakButton.gameObject.SetActive(false);
            m_resetButton.gameObject.SetActive(false);
        }

        public void ResetButton() {
            SoundManager.Instance.PlayEffect(SoundName.button);
            for (int i = 0; i < m_Texts.Length; i++) {
                m_Texts[i].text = string.Empty;
                m_LockTexts[i].text = string.Empty;
            }
            for (int i = 0; i < m_MyKey.Length; i++) {
                m_MyKey[i] = 0;
            }
        }

        protected override void OpenInit() {
            m_breakButton.gameObject.SetActive(false);
            m_resetButton.gameObject.SetActive(false);
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Cycling skips 0: with m_MaxKey 10, a cell at 9 wraps to 0 and is raised to 1, so
            // clicks go 1 to 9.
            m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
            if (m_MyKey[index] == 0)
            {
                m_MyKey[index] ++;
            }
            m_Texts[index].text = m_MyKey[index].ToString();
            m_LockTexts[index].text = m_MyKey[index].ToString();
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            m_breakButton.gameObject.SetActive(false);
            m_resetButton.gameObject.SetActive(false);
            LockOpen();
        }
    }
}
