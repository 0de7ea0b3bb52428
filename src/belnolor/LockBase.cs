/*
 * Pop-up lock whose open state is stored per m_OpreationName in GameDataManager: Init reads that
 * state and runs OpenInit or CloseInit, LockOpen saves it, and Close marks the bag item for
 * deletion once every item value equals 1.
 */
using UnityEngine;

namespace belnolor
{
    public class LockBase : BagPopBase
    {
        public string m_OpreationName;
        public ItemData[] m_ItemDatas;

        internal bool m_LockOpen;

        // 初始化光标操控信息
        public override void Init(params string[] itemName)
        {
            base.Init(itemName);
            for (int i = 0; i < m_ItemDatas.Length; i++)    // 初始化光标操控信息
                m_ItemDatas[i].Init();
            m_LockOpen = GameDataManager.Instance.GetOpreationData(m_OpreationName);   // 根据游戏数据中的操作数据确定是否打开
            if (m_LockOpen)
                OpenInit();
            else
                CloseInit();
        }
        public override void Close()
        {
            // Runs before base.Close so that BagPopBase.Close already sees the updated m_IsDelete.
            ChargeDelete(); // 获取是否需要删除当前光标信息并判断
            base.Close();
        }

        protected virtual void OpenInit()//打开初始化
        { }
        protected virtual void CloseInit()//关闭初始化
        { }
        protected virtual void LockOpen()//锁打开
        {
            GameDataManager.Instance.SaveOperationData(m_OpreationName);
            m_LockOpen = true;
        }
        public override void MakeLockOpen()
        {
            LockOpen();
        }
        //判断当前光标是否需要删除
        public virtual void ChargeDelete()
        {
            // With an empty array the check passes and the item is marked for deletion; this
            // method only ever sets the flag to true.
            for (int i = 0; i < m_ItemDatas.Length; i++)
                if (m_ItemDatas[i].m_Value != 1)
                    return;
            m_IsDelete = true;
        }
    }
}
