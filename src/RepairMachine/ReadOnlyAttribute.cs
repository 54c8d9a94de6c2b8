using UnityEngine;

namespace RepairMachine
{
    /// <summary>
    /// 检视面板中只读显示的字段。
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
