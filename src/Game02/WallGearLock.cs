/*
 * Holds two lock puzzles. WallGearLock cycles each trigger through m_Sprites and mirrors the
 * choice onto a matching main-form image; when every index equals m_Key, it disables the triggers,
 * tweens m_slassImage and calls the base LockOpen. WaterPipelineLock rotates pipe segments one
 * fixed step per click and accepts a second orientation for straight pipes. On a solve it fades
 * the flow images in one by one before opening, and SwitchBreak instead spends gold to turn every
 * pipe to its key and run the same flow.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
#region 墙纸类
namespace Game02
{
    public class WallGearLock : LockSpriteBase
    {
        #region 变量
        public Image m_slassImage;
        public Image[] m_mainFormImages;
        public Image m_mainSlassImages;
        #endregion

        protected override void OpenInit()
        {
            // Both slide images are placed before base.OpenInit runs.
            m_slassImage.transform.localPosition = new Vector3(m_slassImage.transform.localPosition.x, 158f, 0);
            m_mainSlassImages.transform.localPosition = new Vector3(m_mainSlassImages.transform.localPosition.x, 204f, 0);
            base.OpenInit();
            // After the base setup, the main-form images show the key's sprites; m_mainFormImages
            // and m_Key need at least m_Triggers.Length entries.
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_mainFormImages[i].sprite = m_Sprites[m_Key[i]];
            }
        }

        #region 锁开启函数
        /// <summary>
        /// 锁开启函数
        /// </summary>
        public override void LockOpen()
        {
            // Triggers stop receiving clicks first, so the key cannot change during the tween.
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }
            SoundManager.Instance.PlayEffect(SoundName.openCabinetSlide);
            
            DG.Tweening.Sequence s = DG.Tweening.DOTween.Sequence();
            s.Append(m_slassImage.transform.DOLocalMoveY(158f, 1f));
            m_mainSlassImages.transform.localPosition = new Vector3(m_mainSlassImages.transform.localPosition.x, 204f, 0);
            // base.LockOpen is deferred to the sequence callback, so it runs only after the
            // one-second move ends.
            s.AppendCallback(() => { base.LockOpen(); });
        }

        #endregion

        public override void Btn_TriggerClick(int index)
        {
            // The pre-increment is wrapped by the sprite count: with 4 sprites, a value of 3
            // becomes 4 % 4 = 0, cycling back to the first sprite.
            m_MyKey[index] = ++m_MyKey[index] % m_Sprites.Length;
            m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
            m_mainFormImages[index].sprite = m_Sprites[m_MyKey[index]];
            // Any index off its key returns early; only a full match opens the lock.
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


    #region 透明管道类。
    /// <summary>
    /// 透明管道类。
    /// </summary>
    public class WaterPipelineLock : LockRotateBase
    {
        #region 变量
        public bool[] isStraightPipe;
        public Button m_breakButton;
        public Image[] m_flowImage;

        #endregion

        #region 初始化

        protected override void OpenInit()
        {
            m_breakButton.gameObject.SetActive(false);

            base.OpenInit();

        }


        #endregion

        #region 开启效果

        /// <summary>
        /// 开启效果
        /// </summary>
        public override void Btn_TriggerClick(int index)
        {
            // Triggers past the key length still rotate and play the sound but leave the state
            // untouched.
            if (index < m_MyKey.Length)
            {
                m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
                Debug.Log(m_MyKey[index]);
            }
            
            SoundManager.Instance.PlayEffect(SoundName.button);
            // LocalAxisAdd adds m_Power degrees to the current rotation, so the visual angle and
            // m_MyKey advance together by one step per click.
            m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    // A straight pipe also counts as solved two steps past the key, wrapped by
                    // m_MaxKey (with a max of 4, key 2 is also solved at 0).
                    if (isStraightPipe[i] && m_MyKey[i] == (m_Key[i] + 2) % m_MaxKey)
                    {
                        continue;
                    }
                    else
                    {
                        return;
                    }

                }

            }
            // Solved: input is shut off, and each flow image fades in over 0.1 s in turn before
            // LockOpen.
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }

            DG.Tweening.Sequence s = DG.Tweening.DOTween.Sequence();
            for (int g = 0; g < m_flowImage.Length; g++)
            {
                s.Append(m_flowImage[g].DOFade(1, 0.1f));

            }
            s.AppendCallback(() => { LockOpen(); });
        }


        #endregion

        #region 是否需要突破

        public void SwitchBreak()
        {
            // Without enough gold, the currency window shows its shortfall message and nothing
            // else changes.
            if (GameDataManager.Gold < GameDataManager.breakGold[0])
            {
                Window_CW CW = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                CW.ShowGoldNotEnough();
            }
            else
            {
                GameDataManager.Gold -= GameDataManager.breakGold[0];
                m_breakButton.gameObject.SetActive(false);
                m_Trans = new RectTransform[m_Triggers.Length];
                // Integer division gives the step angle; with m_MaxKey 4 it is -90, so a key of 2
                // turns the pipe -180 degrees from identity.
                m_Power = -360 / m_MaxKey;
                for (int t = 0; t < m_Triggers.Length; t++)
                {
                    m_Trans[t] = m_Triggers[t].rectTransform;

                    if (t < m_Key.Length)
                    {
                        // Rotation is reset to identity before adding m_Power times the key, so
                        // each pipe lands on its solved angle whatever it showed before; triggers
                        // beyond m_Key.Length keep their rotation.
                        m_Trans[t].localRotation = Quaternion.identity;
                        m_Trans[t].DORotate(new Vector3(0, 0, m_Power * m_Key[t]), 0.1f, RotateMode.LocalAxisAdd);
                    }

                }
                for (int i = 0; i < m_Triggers.Length; i++)
                {
                    m_Triggers[i].raycastTarget = false;
                }

                Sequence s = DOTween.Sequence();
                for (int g = 0; g < m_flowImage.Length; g++)
                {

                    s.Append(m_flowImage[g].DOFade(1, 0.1f));


                }
                // Ends with the same flow animation and LockOpen as a solved puzzle.
                s.AppendCallback(() => { LockOpen(); });

            }
        }
        #endregion
    }
    #endregion
}
#endregion
