/*
 * A dial lock where two triggers turn a dial by m_Power degrees either way and append '0' or '1'
 * to the entered sequence. Once finished turns include both directions and one direction at least
 * twice, any digit differing from m_Key rewinds the dial and clears the input. With isAuto, an
 * input as long as the key that matches it opens the lock.
 */
using DG.Tweening;
using UnityEngine;

namespace Game02
{
    public class SafeDepositBoxLock : LockBase
    {
        public RectTransform m_Trans;
        public string m_Key;
        /// <summary>
        /// Starts null; string concatenation treats that as empty, so the first click gives "0" or
        /// "1".
        /// </summary>
        string m_MyKey;

        public int m_Power;
        /// <summary>
        /// clickright counts index 0 turns and clickleft index 1; each rises only when its 0.1 s
        /// tween finishes, so the counts can lag quick clicks.
        /// </summary>
        int clickleft, clickright = 0;
        public bool isAuto = true;

        public override void Btn_TriggerClick(int index)
        {
            if (index == 0)
            {
                m_MyKey += index;
                m_Trans.DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd).OnComplete(() => { clickright++; });
            }
            else if (index == 1)
            {
                m_MyKey += index;
                m_Trans.DORotate(new Vector3(0, 0, -m_Power), 0.1f, RotateMode.LocalAxisAdd).OnComplete(() => { clickleft++; });
            }
            // Example: clicks 0,0,1 with the first two turns finished give clickright 2 and
            // clickleft 0, so the check waits for a later click.
            if ((clickleft >= 2 && clickright >= 1) || (clickright >= 2 && clickleft >= 1))
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    // A turn past the key's length is wrong as well.
                    if (i >= m_Key.Length || m_MyKey[i] != m_Key[i])
                    {
                        m_Triggers[0].raycastTarget = false;
                        m_Triggers[1].raycastTarget = false;
                        // The triggers stay off until the rewind to zero finishes.
                        m_Trans.DOComplete();
                        m_Trans.DORotate(new Vector3(0, 0, 0), 1f).OnComplete(() =>
                        {
                            m_Triggers[0].raycastTarget = true;
                            m_Triggers[1].raycastTarget = true;
                            m_MyKey = string.Empty;
                            clickleft = 0;
                            clickright = 0;
                        });
                        return;
                    }
                }
            }

            // Auto-open needs every entered digit to equal the key's; a mismatch just returns and
            // keeps the input.
            if (isAuto && m_MyKey.Length >= m_Key.Length)
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] != m_Key[i]) return;
                }
                LockOpen();
            }
        }

        public override void LockOpen()
        {
            m_Trans.DOComplete();
            m_Trans.DORotate(new Vector3(0, 0, 60), 0.2f);
            base.LockOpen();
        }

        public void IsManual()
        {
            m_Triggers[0].raycastTarget = false;
            m_Triggers[1].raycastTarget = false;
            m_Trans.DOComplete();
            m_Trans.DORotate(new Vector3(0, 0, 0), 1f).OnComplete(() =>
            {
                m_Triggers[0].raycastTarget = true;
                m_Triggers[1].raycastTarget = true;
                m_MyKey = string.Empty;
                clickleft = 0;
                clickright = 0;
            });
        }
    }

}
