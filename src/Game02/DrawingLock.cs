/*
 * A swap puzzle in which clicking one trigger highlights it and clicking a second swaps their
 * sprites and their m_MyKey entries. When m_MyKey matches m_Key, the drawing image slides and the
 * lock opens. SwitchBreak is a paid alternative: it deducts gold, snaps every trigger to the key
 * sprites and runs the same slide before opening. chooseIndex holds the pending first pick, with
 * -1 meaning none.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Game02
{
    public class DrawingLock : LockBase
    {
        public Sprite[] m_Sprites;

        public int[] m_Key;

        public int[] m_MyKey;

        public Image[] m_shadow;

        public Image m_breakButton;

        public Image m_drawImage;

        private int chooseIndex = -1;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Indexing m_Sprites by the key gives each trigger the sprite of its solved
                // position.
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];
            }
            base.OpenInit();

            m_drawImage.transform.DOLocalMoveX(292, 0, false);

            m_breakButton.gameObject.SetActive(false);
        }

        protected override void CloseInit()
        {
            chooseIndex = -1;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Restores the triggers to the current m_MyKey arrangement; m_MyKey is public, so
                // its starting values are not set here.
                m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
            }
            base.CloseInit();

        }

        /// <summary>
        /// 按钮匹配操作
        /// </summary>
        /// <param name="index"></param>
        public override void Btn_TriggerClick(int index)
        {
            if (chooseIndex == -1)
            {
                chooseIndex = index;
                m_shadow[index].Shadow(0.5882353f);
            }
            else
            {
                // The second click clears the highlight, so clicking the same trigger twice only
                // cancels the pick.
                m_shadow[chooseIndex].Shadow(0);
                if (chooseIndex != index)
                {
                    Sprite tempImage = m_Triggers[chooseIndex].sprite;
                    m_Triggers[chooseIndex].sprite = m_Triggers[index].sprite;
                    m_Triggers[index].sprite = tempImage;

                    m_Triggers[chooseIndex].color = new Color(200, 200, 200, 255);

                    // m_MyKey is swapped too so that it stays in step with the displayed sprites,
                    // because completion is checked on m_MyKey and not on the images.
                    int temp = m_MyKey[chooseIndex];
                    m_MyKey[chooseIndex] = m_MyKey[index];
                    m_MyKey[index] = temp;
                }

                chooseIndex = -1;

            }

            // This check runs after every click, including a first pick, so a layout that already
            // matches m_Key opens on the next click.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }

            m_breakButton.gameObject.SetActive(false);

            Sequence seq = DOTween.Sequence();
            SoundManager.Instance.PlayEffect(SoundName.openCabinetSlide);
            seq.AppendInterval(0.3f);
            seq.Append(m_drawImage.transform.DOLocalMoveX(292, 1));

            // LockOpen runs only after the 0.3 s pause and the 1 s slide have finished.
            seq.AppendCallback(delegate ()
            {
                LockOpen();
            });

        }

        /// <summary>
        /// rePair break 
        /// </summary>
        public void SwitchBreak()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // breakGold[1] is the price of this skip. With too little gold, a window reports the
            // shortage and nothing else changes.
            if (GameDataManager.Gold < GameDataManager.breakGold[1])
            {
                Window_CW window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                window.ShowGoldNotEnough();
                return;
            }

            GameDataManager.Gold -= GameDataManager.breakGold[1];

            m_breakButton.gameObject.SetActive(false);

            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];
            }

            Sequence seq = DOTween.Sequence();
            SoundManager.Instance.PlayEffect(SoundName.openCabinetSlide);
            seq.Append(m_drawImage.transform.DOLocalMoveX(292, 1));

            seq.AppendCallback(delegate ()
            {
                m_breakButton.gameObject.SetActive(false);
                LockOpen();
            });

        }

    }
}
