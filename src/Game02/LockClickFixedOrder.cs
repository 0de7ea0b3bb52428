/*
 * Lock where trigger i must be clicked exactly m_Key[i] times, one trigger at a time: a trigger's
 * clicks must all be made before another is started. Clicking a different trigger mid-count, or
 * going past a count, calls ResetCount, which flashes the triggers and zeroes every count. The
 * lock opens once every count matches its key.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game02
{
    public class LockClickFixedOrder : LockBase
    {
        public int[] m_Key;
        int[] clickNumber;
        bool[] isClick;
        public string m_failChatId;
        public bool m_isFailChatRepetition;
        protected override void CloseInit()
        {
            base.CloseInit();
            isClick = new bool[m_Key.Length];
            for (int i = 0; i < m_Key.Length; i++)
            {
                isClick[i] = false;
            }
            clickNumber = new int[m_Key.Length];
        }
        public override void Btn_TriggerClick(int index)
        {
            // Example with m_Key {2, 1}: clicks 0, 0, 1 open the lock; clicks 0, 1 reset, because
            // trigger 0 is still in progress when 1 is clicked.
            if (!isClick[index])
            {
                for (int i = 0; i < clickNumber.Length; i++)
                {
                    if (i != index && isClick[i])
                    {
                        ResetCount();
                        return;
                    }
                }
                isClick[index] = true;
            }
            clickNumber[index]++;
            // Reaching the count ends this trigger's turn, so the next click may start another
            // trigger.
            if (clickNumber[index] == m_Key[index])
            {
                isClick[index] = false;
            }

            // Clicking a finished trigger again starts a new turn and pushes its count past the
            // key, which also resets.
            if (clickNumber[index] > m_Key[index])
            {
                ResetCount();
            }
            for (int i = 0; i < m_Key.Length; i++)
            {
                if (clickNumber[i] != m_Key[i])
                    return;
            }
            LockOpen();
        }

        /// <summary>
        /// Counts are zeroed only as each flash ends, and the triggers stay unclickable until then,
        /// so no click sees half-reset counts.
        /// </summary>
        private void ResetCount()
        {
            for (int i = 0; i < clickNumber.Length; i++)
            {
                isClick[i] = false;
            }
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
                int j = i;
                // Four 0.1 s yoyo loops go to black and back twice, ending on the starting colour.
                m_Triggers[i].DOColor(Color.black, 0.1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                {
                    clickNumber[j] = 0;
                    m_Triggers[j].raycastTarget = true;
                });
            }
            if (!string.IsNullOrEmpty(m_failChatId))
            {
                Window_Chat.ChargeStartChat(m_failChatId, m_isFailChatRepetition);
            }
        }

    }
}
