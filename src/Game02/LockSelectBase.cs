/*
 * A pick-the-right-set lock: each click toggles one trigger in or out of the selection, greying
 * the selected triggers. The lock opens when the selection has as many entries as m_Key and each
 * one is in m_Key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
namespace Game02
{
    /// <summary>
    /// 选中
    /// </summary>
    public class LockSelectBase : LockBase
    {
        public List<int> m_Key;
        List<int> m_MyKey = new List<int>();
        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Grey marks a selected trigger, so this shows every trigger as chosen.
                m_Triggers[i].color = Color.grey;
            }
            base.OpenInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            if(m_MyKey.Contains(index))
            {
                m_MyKey.Remove(index);
                m_Triggers[index].color = Color.white;
            }
            else
            {
                m_MyKey.Add(index);
                m_Triggers[index].color = Color.grey;
            }
            // m_MyKey never holds duplicates, so with a duplicate-free m_Key, equal counts plus
            // containment means the same set, whatever the click order.
            if(m_MyKey.Count == m_Key.Count)
            {
                for (int i = 0; i < m_MyKey.Count; i++)
                {
                    if(!m_Key.Contains(m_MyKey[i]))
                    {
                        return;
                    }
                }
                LockOpen();
            }
        }
    }
}
