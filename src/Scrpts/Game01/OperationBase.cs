using UnityEngine;

namespace Scrpts.Game01
{
    /// <summary>
    /// One step of a bag pop or lock; its value is kept in the mission data under m_OperationName.
    /// </summary>
    public abstract class OperationBase : MonoBehaviour
    {
        public string m_OperationName = string.Empty;

        public abstract void Init();

        /// <summary>
        /// 0 when nothing is saved; every assignment is saved at once.
        /// </summary>
        public int m_Value
        {
            get
            {
                return GameDataManager.GetMissionData(m_OperationName, 0);
            }
            set
            {
                GameDataManager.SaveMissionData(m_OperationName, value.ToString());
            }
        }
    }
}
