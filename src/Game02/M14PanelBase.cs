using UnityEngine;

namespace Game02
{
    /// <summary>
    /// 任务14父类
    /// </summary>
    public class M14PanelBase : PanelBase
    {
    }
}
