/*
 * Base component for clickable puzzle operations: a concrete subclass implements Init, and m_Value
 * reads and saves its state through GameDataManager under m_OperationName, so operations with the
 * same name share one value. ChapterOperationDatas groups operations into an array.
 */
using Game02;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    #region 依赖关系设置
    [System.Serializable]
    public class ChapterOperationDatas
    {
        public OperationBase[] m_ChapterOperationDatas;
    }
    #endregion

    public abstract class OperationBase : MonoBehaviour
    {
        // 操作的名字
        public string m_OperationName = string.Empty;
        public abstract void Init();
        /// <summary>
        /// 操作需要的信息,本操作依赖
        /// </summary>
        public int m_Value
        {
            get
            {
                return GameDataManager.GetMissionData(m_OperationName, 0);
            }
            set
            {
                // Converts the int to a string for storage.
                GameDataManager.SaveMissionData(m_OperationName, value + "");
            }
        }
        public string m_NeedItemName;//触发道具依赖
        public string m_FloatingTextId;//飘出来的文本描述

        public string m_FloatingChatTextId;//吃货聊天文本描述

        public bool m_ItemDestroy = false;//拿出道具时候是否销毁物品
    }


}
