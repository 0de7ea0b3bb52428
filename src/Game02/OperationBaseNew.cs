using System.Reflection;

namespace Game02
{
    /// <summary>
    /// Operation that exchanges items between the bag and the scene. m_Value 1 means the exchange
    /// is done; CompleteTween and FlipTween are the forward and backward results, calling the
    /// mission's public method m_OperationName + "1" / + "0" when it has one.
    /// </summary>
    public class OperationBaseNew : OperationBase
    {
        // Items put into the bag by the exchange
        public string[] m_GetItemNames;
        // Items taken from the bag by the exchange
        public string[] m_DeleteItemNames;
        // Item that must be selected in the bag before the exchange
        public string m_NeedSelectItemName;
        // Top text shown when that item is not selected
        public string m_FailedTopTextId;

        /// <summary>
        /// The state lives in m_Value; subclasses restore their own visuals.
        /// </summary>
        public override void Init()
        {
        }

        public virtual void CompleteTween()
        {
            CallMission(m_OperationName + 1);
        }

        public virtual void FlipTween()
        {
            CallMission(m_OperationName + 0);
        }

        private void CallMission(string MethodName)
        {
            // At Init the mission is not yet the open one; its own Init restores its state.
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            if (mission == null)
            {
                return;
            }
            MethodInfo m = mission.GetType().GetMethod(MethodName);
            if (m != null)
            {
                m.Invoke(mission, null);
            }
        }
    }
}
