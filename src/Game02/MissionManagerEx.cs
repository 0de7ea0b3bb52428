using UnityEngine;

namespace Game02
{
    /// <summary>
    /// Memory upkeep around a new mission instance (the 5.4 rule: free what earlier missions left
    /// before a mission panel is built).
    /// </summary>
    public class MissionManagerEx
    {
        private static MissionManagerEx m_Instance;
        public static MissionManagerEx Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new MissionManagerEx();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Called before the new mission prefab is instantiated.
        /// </summary>
        public void ClearAll()
        {
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Called once the new mission sits under the mission panel.
        /// </summary>
        public void OpenMission()
        {
            System.GC.Collect();
        }
    }
}
