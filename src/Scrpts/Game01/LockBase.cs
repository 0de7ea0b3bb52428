/*
 * Drives pop-ups opened from a bag item and the locks built on them. BagPopBase records the item
 * name. On Close it deletes that item when every operation reports a value of 1, and otherwise
 * just closes its bag pop. LockBase checks whether saved game data already marks its operation
 * name as done, and then either shows the solved layout at once or wires up trigger clicks.
 * Subclasses override Btn_TriggerClick and call LockOpen when solved, which saves the operation,
 * raises the tip index, removes used items and switches images.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Scrpts.Game01;

namespace Scrpts.Game01
{
    public class BagPopBase : PopBase
    {
        /// <summary>
        /// Taken from the first Init parameter; when Init gets no parameters it stays unset, and
        /// Close then skips all bag handling.
        /// </summary>
        public string m_BagItemName { get; protected set; }
        public OperationBase[] m_Operations;

        protected bool m_IsDelete; // 操作完成，道具要被删除

        public override void Init(params string[] paramter)
        {
            base.Init(paramter);

            if (paramter.Length > 0)
                m_BagItemName = paramter[0];

            // Runs after the name is stored, so m_Operations must be assigned with no null entries
            // or this loop throws.
            for (int i = 0; i < m_Operations.Length; i++)
                m_Operations[i].Init(); ;
        }


        public override void Close()
        {
            base.Close();
            // ChargeDelete sets m_IsDelete just before the branch below reads it.
            ChargeDelete();

            if (!string.IsNullOrEmpty(m_BagItemName))
            {
                if (m_IsDelete)
                {
                    // Solved case: the item leaves the bag window and its pop is destroyed through
                    // MissionManager rather than merely closed.
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);
                    MissionManager.Instance.DestroyBagPop(m_BagItemName);
                }
                else
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
            }
        }
        public virtual void ChargeDelete()
        {
            // With a null or empty operations array the item is never marked for deletion.
            if (m_Operations == null || m_Operations.Length <= 0) return;

            // Every operation must hold exactly 1; values such as 1, 1, 0 return early and leave
            // m_IsDelete as it was.
            for (int i = 0; i < m_Operations.Length; i++)
                if (m_Operations[i].m_Value != 1)
                    return;

            m_IsDelete = true;
        }
    }

    public abstract class LockBase : BagPopBase
    {
        public string m_OpreationName;
        public bool m_CompleteClose;
        public string[] m_DeleteItemNames;
        public int m_TipIndex;

        public Image[] m_Triggers;
        public Image[] m_HideImages;
        public Image[] m_RayCastFalseImages;
        public Image[] m_ShowImages;
        public Image[] m_RayCastTrueImages;
        public Image[] m_InVisiableImages;
        public Image[] m_VisiableImages;

        internal bool m_LockOpend;

        /// <summary>
        /// The lock layout is set before base.Init, so images are already opened or closed when the
        /// operations initialise.
        /// </summary>
        public override void Init(params string[] itemName)
        {
            // 游戏数据中已经记录了开锁操作，直接开启锁
            if (GameDataManager.GetOpreationData(m_OpreationName))
                OpenInit();
            else
                CloseInit();
            base.Init(itemName);
        }

        /// <summary>
        /// Puts the lock straight into its solved layout on load, using InVisiable/Visiable where
        /// LockOpen uses Hide/Show, and binds no click listeners.
        /// </summary>
        protected virtual void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
                 m_Triggers[i].raycastTarget = false;

            for (int i = 0; i < m_HideImages.Length; i++)
                m_HideImages[i].InVisiable();

            for (int i = 0; i < m_ShowImages.Length; i++)
                m_ShowImages[i].Visiable();

            for (int i = 0; i < m_VisiableImages.Length; i++)
                m_VisiableImages[i].Visiable();

            for (int i = 0; i < m_InVisiableImages.Length; i++)
                m_InVisiableImages[i].InVisiable();

            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
                m_RayCastTrueImages[i].raycastTarget = true;

            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
                m_RayCastFalseImages[i].raycastTarget = false;

            m_LockOpend = true;
        }
        protected virtual void CloseInit()
        {
            Debug.Log("====LockBase CloseInit===="+gameObject.name);
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Per-iteration copy so each lambda keeps its own index; trigger i calls
                // Btn_TriggerClick(i) instead of sharing the loop counter's final value.
                int TempI = i;
                // Each trigger image needs a Button on the same object, and its array position is
                // the index subclasses receive.
                m_Triggers[i].GetComponent<Button>().onClick.AddListener(() => Btn_TriggerClick(TempI));
            }
        }

        public virtual void LockReset()
        {

        }
        public virtual void LockOpen()
        {
            // Saving first means the next Init of this lock takes the OpenInit path.
            GameDataManager.SaveOperationData(m_OpreationName);
            
            //  因大部分关卡前置条件会判断TipIndex，故不使用先调用函数存储m_TipIndex然后调用的方式
            //  而是将存储m_TipIndex的语句移动到此处
            if (m_TipIndex > GameDataManager.GetMissionData("TipIndex", 1))
            {
                // TipIndex only grows: the stored value defaults to 1, so m_TipIndex 3 over a
                // stored 2 saves "3", while 2 over a stored 3 saves nothing.
                GameDataManager.SaveMissionData("TipIndex", m_TipIndex.ToString());
            }

            // The bag window must already have been opened through WindowManager, since GetWindow
            // returns null otherwise.
            Window_Bag window_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
                window_bag.DeleteItem(m_DeleteItemNames[i]);

            for (int i = 0; i < m_Triggers.Length; i++)
                m_Triggers[i].raycastTarget = false;

            for (int i = 0; i < m_HideImages.Length; i++)
                m_HideImages[i].Hide();

            for (int i = 0; i < m_ShowImages.Length; i++)
                m_ShowImages[i].Show();

            for (int i = 0; i < m_VisiableImages.Length; i++)
                m_VisiableImages[i].Visiable();

            for (int i = 0; i < m_InVisiableImages.Length; i++)
                m_InVisiableImages[i].InVisiable();

            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
                m_RayCastTrueImages[i].raycastTarget = true;

            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
                m_RayCastFalseImages[i].raycastTarget = false;

            m_LockOpend = true;

            // When set, the pop is closed through MissionManager after the delay of 1 passed to
            // CoroutineManager.DelayStart.
            if (m_CompleteClose)
            {
                CoroutineManager.Instance.DelayStart
                    (1, () =>
                    {
                        MissionManager.Instance.ClosePop();
                    });
            }

            // Once solved, the common window's skip and reset buttons are hidden.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideResetBtn();
        }



        /// <summary>
        /// Empty by default; subclasses receive the clicked trigger's index here and decide when to
        /// call LockOpen.
        /// </summary>
        public virtual void Btn_TriggerClick(int index)
        {

        }
    }
}
