/*
 * Grid slot used by the step task; its startup is left to GridBase.
 */
using UnityEngine;

namespace RepairMachine
{
    public class StepGrid : GridBase
    {
        protected override void Start()
        {
            base.Start();
        }
    }
}
