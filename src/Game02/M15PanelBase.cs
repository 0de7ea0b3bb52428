using UnityEngine;

namespace Game02
{
    /// <summary>
    /// 任务15父类
    /// </summary>
    public class M15PanelBase : PanelBase
    {
    }
}
