/*
 * Click handler that swaps bag items back and forth. The first click, if the required item is
 * selected, gives m_GetItemNames, removes m_DeleteItemNames and sets m_Value to 1. The next click
 * reverses both lists and sets m_Value back to 0.
 */
using UnityEngine.EventSystems;

namespace Game02
{
    /// <summary>
    /// 客户端携带删除（需要选中方可交换）的道具操作类
    /// </summary>
    public class MazeOpertion : OperationBaseNew, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // m_Value 1 means the exchange is applied; any other value is treated as not yet
            // applied.
            if (m_Value==1)
            {
                for (int i = 0; i < m_GetItemNames.Length; i++)
                {
                    bag.DeleteItem(m_GetItemNames[i]);
                }

                for (int i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    bag.GetItem(GameDataManager.GetItemInfo(m_DeleteItemNames[i]), true, true);
                }
                m_Value = 0;
                FlipTween();
            }
            else
            {
                // Only the forward exchange requires a selected item; undoing it needs none. An
                // empty m_NeedSelectItemName skips the check.
                if (!string.IsNullOrEmpty(m_NeedSelectItemName) && !bag.IsSelect(m_NeedSelectItemName))
                {
                    if (!string.IsNullOrEmpty(m_FailedTopTextId))
                        UIRoot.Instance.ShowTop(m_FailedTopTextId);
                    return;
                }

                for (int i = 0; i < m_GetItemNames.Length; i++)
                {
                    bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true, true);
                }

                for (int i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    bag.DeleteItem(m_DeleteItemNames[i]);
                }

                CompleteTween();
                MoveToEnd();
            }
        }

        private void MoveToEnd()
        {
            m_Value = 1;
        }
    }
}
