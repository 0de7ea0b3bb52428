using UnityEngine;
using UnityEngine.Events;

namespace Game02
{
    /// <summary>
    /// 任务14管理
    /// </summary>
    public class Mission14 : MissionBase
    {
    }
}
