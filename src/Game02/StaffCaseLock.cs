/*
 * Note-entry lock. Each trigger plays a piano note and writes its index into the next slot of
 * m_MyKey, showing m_Sprites[index] on the next staff image, until m_Key.Length entries are made.
 * After each entry the whole input is compared with m_Key, and the lock opens on a full match.
 * Btn_Delete removes the last entry and Btn_Clear removes all of them. Both do nothing once the
 * operation is recorded. OpenInit and LockOpen both show the solution sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class StaffCaseLock : LockSpriteBase
    {
        public Image[] m_staffImage;
        private int m_index;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Key.Length; i++)
            {
                m_staffImage[i].sprite = m_Sprites[m_Key[i]];
                m_staffImage[i].Visiable();
            }
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            // Once every slot is filled, further notes are ignored until Delete or Clear frees a
            // slot.
            if (m_index >= m_Key.Length)
            {             
                return;
            }
            // Indices 0 to 11 each map to a note below; any other index keeps pianoG.
            SoundName soundName = SoundName.pianoG;
            switch (index) {
                case 0:
                    soundName = SoundName.pianoC;
                    break;
                case 1:
                    soundName = SoundName.pianoD;
                    break;
                case 2:
                    soundName = SoundName.pianoE;
                    break;
                case 3:
                    soundName = SoundName.piano_E;
                    break;
                case 4:
                    soundName = SoundName.pianoF;
                    break;
                case 5:
                    soundName = SoundName.piano_F;
                    break;
                case 6:
                    soundName = SoundName.pianoG;
                    break;
                case 7:
                    soundName = SoundName.piano_G;
                    break;
                case 8:
                    soundName = SoundName.pianoA;
                    break;
                case 9:
                    soundName = SoundName.piano_A;
                    break;
                case 10:
                    soundName = SoundName.pianoB;
                    break;
                case 11:
                    soundName = SoundName.piano_B;
                    break;
            }
            SoundManager.Instance.PlayEffect(soundName);
            // m_index is the next empty slot. For example, pressing trigger 3 at m_index 0 stores
            // 3 in slot 0 and shows m_Sprites[3] on the first staff image.
            m_MyKey[m_index] = index;
            m_staffImage[m_index].sprite = m_Sprites[index];
            m_staffImage[m_index].Show();
            m_index++;
            if (m_index > m_Key.Length)
            {
                m_index = m_Key.Length;
            }
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }

        public void Btn_Delete()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (GameDataManager.GetOpreationData(m_OpreationName))
            {
                return;
            }
            if (m_index > 0)
            {
                // Zeroes the last filled slot and hides its image, then steps m_index back so the
                // next note overwrites that slot.
                m_MyKey[m_index - 1] = 0;
                m_staffImage[m_index - 1].Hide();
                m_index--;
            }
        }

        public void Btn_Clear()
        {
            if (GameDataManager.GetOpreationData(m_OpreationName))
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_index = 0;
            for (int i = 0; i < m_staffImage.Length; i++)
            {
                m_staffImage[i].Hide();
                // m_staffImage may be longer than m_MyKey. Every image is hidden, but only indices
                // inside m_MyKey are reset.
                if (i < m_MyKey.Length)
                {
                    m_MyKey[i] = 0;
                }
            }
        }

        public override void LockOpen()
        {
            // Puts the solution sprites on the staff images before the base lock-open logic runs.
            for (int i = 0; i < m_Key.Length; i++)
            {
                m_staffImage[i].sprite = m_Sprites[m_Key[i]];
                m_staffImage[i].Visiable();
            }
            base.LockOpen();
        }
    }
}
