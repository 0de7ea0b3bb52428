/*
 * A rotating gear lock in which each gear image turns by a fixed step of 360/m_MaxKey degrees,
 * m_MyKey counts the steps per gear, and the lock opens when every count equals m_Key.
 * Btn_TriggerClick advances one gear, while the left and right handlers are gated on the
 * "PCM5SetSudokuLock" operation and step particular key slots down or up. CloseInit allocates the
 * arrays and caches each trigger's RectTransform. Open resets rotations and counts unless this
 * lock's operation is already saved.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class GearLock : LockBase
    {

        //保存齿轮方向
        protected RectTransform[] m_Trans;

        //齿轮数
        public int m_MaxKey;

        //设置正确的值
        public int[] m_Key;

        //记录旋转角度
        protected int[] m_MyKey;

        //每格旋转角度
        protected int m_Power;


        protected override void OpenInit()
        {
            m_Trans = new RectTransform[m_Triggers.Length];
            // The step is negative, so it turns clockwise; with m_MaxKey 6 each step is -60
            // degrees. Integer division drops the remainder, so m_MaxKey 7 gives -51.
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Trans[i] = m_Triggers[i].rectTransform;
                // Turns each gear to its key position; triggers beyond the length of m_Key stay
                // unrotated.
                if (i < m_Key.Length)
                {
                    m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
                }

            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            m_Trans = new RectTransform[m_Triggers.Length];
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Trans[i] = m_Triggers[i].rectTransform;
            }
        }

        public override void Open()
        {
            if (!GameDataManager.GetOpreationData(m_OpreationName))
            {
                for (int i = 0; i < m_Trans.Length; i++)
                {
                    m_Trans[i].localRotation = Quaternion.identity;
                }

                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    m_MyKey[i] = 0;
                }
            }

            base.Open();
        }

        public override void Btn_TriggerClick(int index)
        {

            // The count wraps around, so with m_MaxKey 4 a count of 3 becomes 0.
            m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
            m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);

            Debug.Log(m_MyKey[index]);

            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();

        }

        public void Btn_TriggerLeftClick(int index)
        {
            rotateAction(index, 0);
        }

        public void Btn_TriggerRightClick(int index)
        {
            rotateAction(index, 1);
        }

        private void rotateAction(int index, int direction)
        {
            if (!GameDataManager.GetOpreationData("PCM5SetSudokuLock"))
            {
                UIRoot.Instance.ShowTop("2505");
                return;
            }

            if (m_LockOpend)
                return;

            SoundManager.Instance.PlayEffect(SoundName.turntable);

            // Left presses decrement slot 0 or 2 and right presses increment slot 1 or 3, so the
            // button index selects a slot pair and m_MyKey needs at least four entries.
            if (direction == 0)
            {
                if (index == 0)
                {
                    m_MyKey[0] = (m_MyKey[0] - 1) % m_MaxKey;
                }
                else
                {
                    m_MyKey[2] = (m_MyKey[2] - 1) % m_MaxKey;
                }
                // m_Power takes the sign for this direction before the rotation tween below uses
                // it.
                m_Power = 360 / m_MaxKey;
            }
            else
            {
                if (index == 0)
                {
                    m_MyKey[1] = (m_MyKey[1] + 1) % m_MaxKey;
                }
                else
                {
                    m_MyKey[3] = (m_MyKey[3] + 1) % m_MaxKey;
                }
                m_Power = -360 / m_MaxKey;
            }


            m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);

            Debug.Log(m_MyKey[index]);

            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();

            // Unlike Btn_TriggerClick, this path also closes the panel after opening when
            // m_CompleteClose is set.
            if (m_CompleteClose)
            {
                Close();
            }
        }

    }
}
