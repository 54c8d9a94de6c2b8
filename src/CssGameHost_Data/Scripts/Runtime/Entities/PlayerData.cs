/*
 * Player entity data that adds nothing beyond the ids stored by EntityData.
 */
namespace RepairMachine
{
    public class PlayerData: EntityData
    {
        public PlayerData(int eneityId, int typeId) : base(eneityId, typeId)
        {
        }
    }
}
