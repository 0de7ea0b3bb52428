/*
 * A sequence lock with a confirm button: trigger clicks append their indices to the entry, and
 * Btn_StartClick compares it with m_Key in full. A match opens the lock, closes it when
 * m_CompleteClose is set, and starts the mission's beam animation; a miss clears the entry. Open
 * also clears the entry.
 */
using UnityEngine;

namespace Game02
{
    /// <summary>
    /// 点击顺序锁
    /// </summary>
    public class LockSequenceBase : LockBase
    {
        public string m_Key;
        string m_MyKey;

        public override void Open()
        {
            m_MyKey = string.Empty;
            base.Open();
        }

        public Mission5 m_mission;
        protected override void OpenInit()
        {
           
            m_mission.MoveBeam();
            base.OpenInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // No check here; a wrong sequence is only caught on confirm.
            m_MyKey += index;
        }
        public void Btn_StartClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_Key.Equals(m_MyKey))
            {
                LockOpen();
                if (m_CompleteClose)
                {
                    Close();
                }
                m_mission.MoveBeamAnimation();
            }
            else
            {
                m_MyKey = string.Empty;
            }
        }
    }
}
