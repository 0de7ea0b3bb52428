/*
 * Combination lock whose triggers each step one digit from 0 to m_MaxKey-1, shown in two text
 * sets; it opens when every digit equals m_Key. Opening fades m_lib out, slides m_keyImage to
 * (-12, -36) and only then runs the base LockOpen. Btn_Open puts the key straight at that spot
 * when GetOpreationData is true for m_OpreationName.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class M6WallCaseLock : LockBase
    {
        public Image m_keyImage;
        public Image m_lib;
        public Text[] m_main_Texts;
        public Text[] m_Texts;
        public int[] m_Key;
        protected int[] m_MyKey;
        public int m_MaxKey = 10;
        public override void Init(params string[] itemName)
        {
            base.Init(itemName);

        }

        public override void Btn_Open()
        {
            if (GameDataManager.GetOpreationData(m_OpreationName))
            {
                m_keyImage.transform.DOLocalMove(new Vector3(-12, -36, 0f), 0f);
            }
            base.Btn_Open();
        }

        protected override void CloseInit()
        {
            // Gives a fresh zeroed entry per key digit; Btn_TriggerClick indexes this array, so it
            // must exist before any click.
            m_MyKey = new int[m_Key.Length];
            base.CloseInit();
        }

        public override void LockOpen()
        {
            LockOpenInit();
            // Turns off raycasts on the triggers and listed images, so no input reaches the lock
            // while it animates open.
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].Hide();
            }
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].Hide();
            }
            SoundManager.Instance.PlayEffect(SoundName.openSwitch);
            Sequence seq = DOTween.Sequence();
            seq.Append(m_lib.DOFade(0f, 1f));
            seq.Append(m_keyImage.transform.DOLocalMove(new Vector3(-12, -36, 0f), 0.5f));
            // base.LockOpen runs only after the 1-second fade and the 0.5-second key move, 1.5
            // seconds in.
            seq.AppendCallback(delegate ()
            {
                base.LockOpen();
            });
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Wraps at m_MaxKey: with 10, a digit at 9 goes to 0.
            m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
            m_Texts[index].text = m_MyKey[index].ToString();
            m_main_Texts[index].text = m_MyKey[index].ToString();
            // Every digit is compared on each click, so the lock opens on whichever click
            // completes the match.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }
    }
}
