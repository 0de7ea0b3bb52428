/*
 * Dial lock in which clicking one dial turns every other dial one notch. The lock opens as soon as
 * each dial's position equals the code held in m_Key.
 */
using DG.Tweening;
using UnityEngine;

namespace Game02
{
    public class Locked : LockRotateBase
    {
        public override void Btn_Open()
        {
            Window_Chat.ChargeStartChat("221",true);
            base.Btn_Open();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.rotateSwitch);
            if (Input.GetKeyDown(KeyCode.B))
            {
                LockOpen();
            }
            #region
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (i != index)
                {
                    // The value is incremented, then wrapped: with m_MaxKey 4, a dial at 3 becomes
                    // 4 % 4 = 0, while the transform turns one more m_Power step.
                    m_MyKey[i] = ++m_MyKey[i] % m_MaxKey;
                    m_Trans[i].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
                }
            }
            #endregion  
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                //如果不正确直接返回
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            //代码走到这打开界面
            LockOpen();
        }

        public override void LockReset()
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_Trans[i].DORotate(new Vector3(0, 0, 0), 0.1f, RotateMode.Fast);
            }
            // A fresh array sets every position to 0, matching the dials rotated back to zero
            // above.
            m_MyKey = new int[m_Key.Length];
            base.LockReset();
        }
    }
}
