/*
 * A rocker lock: AddMyKey receives each direction number and the tween that goes with it, and
 * appends the number. Once the entry is as long as m_Key it is compared. A match opens the lock; a
 * miss clears the entry and resets the rocker when that tween finishes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Game02
{
    public class LockRockerBase : LockBase
    {
        public RockerPart m_Rocker;
        public string m_Key;
        string m_MyKey;

        protected override void OpenInit()
        {
            base.OpenInit();
            m_Rocker.Init();
            m_Rocker.m_Trigger.raycastTarget = false;
        }
        protected override void CloseInit()
        {
            base.CloseInit();
            m_Rocker.Init();
        }

        public void AddMyKey(int Key,Tweener Tweener)
        {
            m_MyKey += Key;
            if (m_MyKey.Length >= m_Key.Length)
            {
                if (m_MyKey == m_Key)
                {
                    LockOpen();
                    // Removes any completion callback so the tween does nothing more after
                    // opening.
                    Tweener.OnComplete(null);
                }
                else
                {
                    m_MyKey = string.Empty;
                    Tweener.OnComplete(() =>
                    {
                        m_Rocker.ResetRocker();
                    });
                }
            }
        }
    }
}
