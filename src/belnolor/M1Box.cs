/*
 * Four-wheel combination box: each button click advances one digit and slides its marker, and when
 * the digits spell m_Key the lock opens, is saved, swaps its visuals and reports analytics steps.
 * Closing shows chat 64 followed by a guide tap if the lock is still shut, otherwise chat 65
 * unless WatchChat65 is already recorded.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    public class M1Box : LockBase
    {
        #region 场景数据
        public string m_Key = "2356";
        protected int[] m_myKey = new int[4];

        public Image[] m_Triggers;
        public RectTransform[] m_ItemTrans;
        public GameObject m_OpenGo;
        public GameObject m_SkipGo;
        #endregion

        protected override void OpenInit()
        {
            base.OpenInit();
            m_OpenGo.SetActive(true);
            m_SkipGo.SetActive(false);
        }
        protected override void CloseInit()
        {
            base.CloseInit();
            for (int i = 0; i < m_Triggers.Length; i++)   //为按钮添加功能
            {
                // Copying i into index gives each listener its own value; capturing the for-loop
                // variable directly would make every button share the final one.
                int index = i;
                m_Triggers[index].GetComponent<Button>().onClick.AddListener(() => { TriggerClick(index); });
                m_Triggers[i].raycastTarget = true;
            }
        }
        protected override void LockOpen()
        {
            base.LockOpen();
            for (int i = 0; i < m_Triggers.Length; i++)
                m_Triggers[i].raycastTarget = false;
            m_OpenGo.SetActive(true);
            m_SkipGo.SetActive(false);
            //跳转到下一步操作
            SoundManager.Instance.PlayEffect(SoundName.effect_opendoor);
            GameAnalysis.OnCompleted("2_打开盒子");
            GameAnalysis.OnBegin("3_拿到画笔");
        }
        
        //修改对应光标值
        public void TriggerClick(int index)
        {
            // Digits cycle from 0 to 7, so 7 plus one click becomes 0, and a key containing 8 or 9
            // can never match.
            m_myKey[index] = (m_myKey[index] += 1) % 8;
            // DOComplete finishes any running slide first so that rapid clicks do not stack
            // tweens; a digit of 3 puts the marker at -94 + 26.5 * 3 = -14.5.
            m_ItemTrans[index].DOComplete();
            m_ItemTrans[index].DOAnchorPosX(-94 + 26.5f * m_myKey[index], 0.1f);
            string temp = string.Empty;
            for (int i = 0; i < m_myKey.Length; i++)
                temp += m_myKey[i];
            if (temp.Equals(m_Key))
                LockOpen();
        }

        //关闭时的窗口情况
        public override void Close()
        {
            base.Close();
            if (!GameDataManager.Instance.GetOpreationData(m_OpreationName))
            {
                Window_Chat chat = Window_Chat.OpenWindow();
                chat.StartChat("64",false);
                chat.SetFinishCallBack(() => {
                    UIRoot.Instance.m_Guide.InitClick(new Vector2(-503.5f, 220), 30, "Guide20", () => { }, 0);
                });
            }
            else if (!GameDataManager.Instance.GetOpreationData("WatchChat65"))
            {
                Window_Chat chat = Window_Chat.OpenWindow();
                chat.StartChat("65", true);
            }
        }
    }
}
