using UnityEngine;
using GameFramework;
using GameFramework.Entity;
using UnityGameFramework.Runtime;
using static RepairMachine.Constant;
using UnityEngine.UI;

namespace RepairMachine
{
    /// <summary>
    /// 可以瞄准的对象
    /// </summary>
    public class TargetableObject : Entity
    {
    }
}
