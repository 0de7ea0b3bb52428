using UnityEngine;

namespace Game02
{
    /// <summary>
    /// 任务13父类
    /// </summary>
    public class M13PanelBase : PanelBase
    {
    }
}
