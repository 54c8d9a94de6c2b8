/*
 * Task-form entity data that takes its type as an EntityID and stores it as an int.
 */
using UnityEngine;

namespace RepairMachine
{
    /// <summary>
    /// 工作台任务 任务单数据
    /// </summary>
    public class TaskFormData: EntityData
    {
        public TaskFormData(int eneityId, EntityID typeId) : base(eneityId, (int)typeId)
        {

        }
    }
}
