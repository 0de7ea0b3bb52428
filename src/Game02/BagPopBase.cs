/*
 * Pop-up that can be tied to a bag item. Init takes the item name from its first parameter and
 * initialises every entry of both operation arrays. Close runs the base close and then checks
 * whether every m_Operations entry has m_Value equal to 1. If so, it removes the item from the bag
 * window and destroys its pop through the mission manager. Otherwise it only closes the bag pop,
 * and with no item name nothing beyond the base close happens.
 */
using UnityEngine;

namespace Game02
{
    public class BagPopBase : PopBase
    {
        /// <summary>
        /// 打开时需要修改的数据
        /// </summary>
        public OperationBase[] m_Operations;

        public OperationBaseNew[] m_OperationsNew;

        //在Operations的值都满足1时，Bag中的道具消失
        protected bool m_IsDelete;

        [HideInInspector]
        public string m_BagItemName { get; protected set; }

        public override void Init(params string[] paramter)
        {
            base.Init(paramter);
            // An empty parameter list leaves m_BagItemName at its previous value.
            if (paramter.Length > 0) m_BagItemName = paramter[0];

            for (int i = 0; i < m_Operations.Length; i++)
            {
                m_Operations[i].Init();
            }

            for (int i = 0; i < m_OperationsNew.Length; i++)
            {
                m_OperationsNew[i].Init();
            }
        }

        public override void Close()
        {
            base.Close();
            // Runs before the branch so m_IsDelete reflects the operation values at the moment of
            // closing.
            ChargeDelete();

            if (!string.IsNullOrEmpty(m_BagItemName))
            {
                if (m_IsDelete)
                {
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);
                    MissionManager.Instance.DestroyBagPop(m_BagItemName);
                }
                else
                {
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
                }
            }
        }

        public virtual void ChargeDelete()
        {
            // With no operations m_IsDelete keeps whatever value it already had.
            if (m_Operations == null || m_Operations.Length <= 0) { return; }

            for (int i = 0; i < m_Operations.Length; i++)
            {
                if (m_Operations[i].m_Value != 1)
                {
                    return;
                }
            }
            // Nothing here sets it back to false, so once set it stays set for this instance.
            m_IsDelete = true;
        }
    }
}
