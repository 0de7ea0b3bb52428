using UnityEngine;

namespace belnolor
{
    /// <summary>
    /// The operations of one chapter, set up when the mission reaches that chapter.
    /// </summary>
    [System.Serializable]
    public class ChapterOperationDatas
    {
        public ItemData[] m_ChapterOperationDatas;
    }

    /// <summary>
    /// One operation of a scene or lock. Its value is saved in the mission data under
    /// m_OperationName; a lock's item is used up when all its operations hold 1.
    /// </summary>
    public class ItemData : MonoBehaviour
    {
        public string m_OperationName = string.Empty;

        public int m_Value
        {
            get { return GameDataManager.Instance.GetMissionData(m_OperationName, 0); }
            set { GameDataManager.Instance.SaveMissionData(m_OperationName, value); }
        }

        // Sets the operation up from its saved value; scene operations override it.
        public virtual void Init()
        {
        }
    }
}
