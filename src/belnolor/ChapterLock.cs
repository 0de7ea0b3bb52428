/*
 * Serializable per-chapter lock lists, where each lock sets one image's click blocking and color
 * when it is initialized.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    [Serializable]
    //章节锁定
    public class ChapterLocks
    {
        public ChapterLock[] m_Locks;
    }
    [Serializable]
    //章节锁定
    public class ChapterLock
    {
        public Image m_Trigger; //触发条件
        public bool m_RayCast; //是否射线检测
        /// <summary>
        /// The default transparent white hides the image, and m_RayCast alone decides whether it
        /// still catches clicks.
        /// </summary>
        public Color m_Color = new Color(1, 1, 1, 0); //颜色

        public void Init() //初始化
        {
            m_Trigger.raycastTarget = m_RayCast;
            m_Trigger.color = m_Color;
        }
    }
}
