/*
 * Lock whose triggers each step through m_Sprites on click; it opens when every trigger's sprite
 * index equals m_Key at the same position. OpenInit shows the solution sprites, and CloseInit
 * starts all indices at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game02
{
    public class LockSpriteBase : LockBase
    {
        public Sprite[] m_Sprites;
        public int[] m_Key;
        protected int[] m_MyKey;
        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];
            }
            base.OpenInit();
        }
        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            base.CloseInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Example with three sprites: 0, 1, 2, then back to 0.
            m_MyKey[index] = ++m_MyKey[index] % m_Sprites.Length;
            m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                    return;
            }
            LockOpen();
        }

    }
}
