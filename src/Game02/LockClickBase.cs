/*
 * A click-code lock: each trigger click appends its index as text to the entry, and once the entry
 * is as long as m_Key it is compared. A match calls LockOpen; a miss clears the entry and flashes
 * every trigger.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// 点击数字锁
    /// </summary>
	public class LockClickBase : LockBase
    {
        public string m_Key;
        string m_MyKey;

        public override void Btn_TriggerClick(int index)
        {
            // m_MyKey starts null, and null + index gives just the index text; an index of 10 or
            // more adds two characters.
            m_MyKey += index;
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_MyKey.Length >= m_Key.Length)
            {
                if (m_Key == m_MyKey)
                {
                    LockOpen();
                }
                else
                {
                    m_MyKey = string.Empty;
                    for (int i = 0; i < m_Triggers.Length; i++)
                    {
                        // Triggers stop taking clicks until their flash ends: 4 yoyo loops of 0.1
                        // s, i.e. two trips to black and back.
                        m_Triggers[i].raycastTarget = false;
                        // j is copied per iteration so each callback re-enables its own trigger.
                        int j = i;
                        m_Triggers[i].DOColor(Color.black, 0.1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                        {
                            m_Triggers[j].raycastTarget = true;
                        });
                    }
                }
            }
        }
    }
}
