/*
 * Slides one or more UI elements to target anchored positions when clicked, optionally requiring a
 * selected bag item. MoveInfo describes one element's target, start delay and duration. With
 * m_CanRewind the moves form one reusable sequence that each click plays forward or back, toggling
 * m_Value; without it the move happens once and later clicks stop early. Init restores the moved
 * positions when the saved m_Value is already 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

namespace Game02
{
    [System.Serializable]
    public class MoveInfo
    {
        public RectTransform m_Trans;
        public Vector2 m_TargetPos;
        public float m_Delay;
        public float m_Time = 1;
    }

    public class MoveItem : OperationBase, IPointerClickHandler
    {
        public MoveInfo[] m_MoveInfos;
        public bool m_CanRewind = false;
        private Sequence m_Tweener;


        public override void Init()
        {
            if (m_CanRewind)
            {
                // Not auto-killed, so the sequence survives completion and can be played
                // backwards; paused, so it does not start until clicked.
                m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
                for (int i = 0; i < m_MoveInfos.Length; i++)
                {
                    // Insert places each move at its own delay on a shared timeline, so moves
                    // overlap: delays 0 and 0.5 with times of 1 make the sequence 1.5 long.
                    m_Tweener.Insert(m_MoveInfos[i].m_Delay, m_MoveInfos[i].m_Trans.DOAnchorPos(m_MoveInfos[i].m_TargetPos, m_MoveInfos[i].m_Time));
                }
                if (m_Value == 1)
                {
                    // Jumps to the end without animating, so a saved state of 1 shows the elements
                    // already moved.
                    m_Tweener.Complete();
                }
            }
            else
            {
                if (m_Value == 1)
                {
                    for (int i = 0; i < m_MoveInfos.Length; i++)
                    {
                        m_MoveInfos[i].m_Trans.anchoredPosition = m_MoveInfos[i].m_TargetPos;
                    }
                }
            }
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (!string.IsNullOrEmpty(m_NeedItemName))
            {
                if (bag.IsSelect(m_NeedItemName))
                {
                    // Only used up when m_ItemDestroy is set, and not by a one-off move already made.
                    if (m_ItemDestroy && (m_CanRewind || m_Value == 0))
                        bag.UseItem(m_ItemDestroy);
                }
                else
                {
                    if (!string.IsNullOrEmpty(m_FloatingTextId))
                    {
                        UIRoot.Instance.ShowTop(m_FloatingTextId);
                    }
                    return;
                }
            }
            if (m_Value == 1)
            {
                if (!m_CanRewind)
                {
                    // A one-way move that is already done ignores further clicks.
                    return;
                }
                else
                {
                    m_Tweener.PlayBackwards();
                    m_Value = 0;
                }
            }
            else
            {
                if (m_CanRewind)
                {
                    m_Tweener.PlayForward();
                }
                else
                {
                    // A fresh sequence is built and not stored; DOTween starts it under its
                    // default settings, and m_Value becomes 1 right away rather than when the
                    // moves end.
                    Sequence tween = DOTween.Sequence();
                    for (int i = 0; i < m_MoveInfos.Length; i++)
                    {
                        tween.Insert(m_MoveInfos[i].m_Delay, m_MoveInfos[i].m_Trans.DOAnchorPos(m_MoveInfos[i].m_TargetPos, m_MoveInfos[i].m_Time));
                    }
                }
                m_Value = 1;
            }

        }

    }
}
