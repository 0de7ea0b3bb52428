/*
 * A UI panel component: Init initializes every operation in both operation arrays, Open shows the
 * panel and, when its string fields are set, starts a chat and saves operation data, and Close
 * hides it. Btn_Open does not show the panel itself but passes it to the mission manager.
 */
using UnityEngine;

namespace Game02
{
    public class PanelBase : MonoBehaviour
    {
        //局部参数
        public bool[] m_IsDrakOpenClose = new bool[2];
        public string m_DramaTextId;
        public string m_OpenPanelName;
        public OperationBase[] m_BaseOperations;
        public OperationBaseNew[] m_BaseNewOperations;


        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPanel(this);
        }
        public virtual void Init()
        {
            //这个地方触发机关的初始化行为
            for (int i = 0; i < m_BaseOperations.Length; i++)
            {
                m_BaseOperations[i].Init();
            }
            for (int i = 0; i < m_BaseNewOperations.Length; i++)
            {
                m_BaseNewOperations[i].Init();
            }
        }
        public virtual void Open()
        {
            this.gameObject.SetActive(true);
            // Each step is skipped when its string is null or empty, so a panel may have neither,
            // either or both.
            if (!string.IsNullOrEmpty(m_DramaTextId))
            {
                Window_Chat.ChargeStartChat(m_DramaTextId, true);
            }
            if (!string.IsNullOrEmpty(m_OpenPanelName))
            {
                GameDataManager.SaveOperationData(m_OpenPanelName);
            }
        }
        public virtual void Close()
        {
            this.gameObject.SetActive(false);
        }
    }
}
