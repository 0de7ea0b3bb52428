/*
 * Pop-up for one bag item: Init records the item name, and Close then either deletes that item and
 * its pop or only closes its bag pop.
 */
using DG.Tweening;
using UnityEngine;

namespace belnolor
{
    public class BagPopBase : PopBase
    {
        public string m_BagItemName { get; protected set; }

        protected bool m_IsDelete;

        public override void Init(params string[] paramter)
        {
            if (paramter.Length > 0)
                m_BagItemName = paramter[0];
        }
        public override void Close()
        {
            base.Close();
            if (!string.IsNullOrEmpty(m_BagItemName))   //防空
            {
                // Subclasses set m_IsDelete before calling this Close, and Window_Bag must already
                // be registered in WindowManager.
                if (m_IsDelete) //显示并更新物体位置
                {
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);
                    MissionManager.Instance.DestroyBagPop(m_BagItemName);
                }
                else
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
            }
        }
    }
}
