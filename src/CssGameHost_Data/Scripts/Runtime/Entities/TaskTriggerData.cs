/*
 * Trigger entity data carrying a game task row and its own position field, which is separate from
 * the base Position.
 */
using UnityEngine;

namespace RepairMachine
{
    public class TaskTriggerData : EntityData
    {
        public DRGameTask drGameTask;
        public Vector3 position;
        public TaskTriggerData(int eneityId, EntityID typeId, DRGameTask drGameTask, Vector3 position) : base(eneityId, (int)typeId)
        {
            this.drGameTask = drGameTask;
            this.position = position;
        }
    }
}
