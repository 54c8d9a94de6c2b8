/*
 * Extension methods on the entity component for serial ids, typed lookup, hiding and showing. The
 * specific show methods fix a priority (80 for triggers and task forms, 90 for the player) and
 * pass the entity asset path builder to the generic ShowEntity. That method looks up the DREntity
 * row by TypeID and shows the entity under the data's ID and the row's entity group.
 */
using UnityGameFramework.Runtime;
using GameFramework.Event;
using UnityEngine;
using GameFramework;

namespace RepairMachine
{
    public static class EntityExtension
    {
        /// <summary>
        /// Shared counter that counts down, giving -1, -2, -3 and so on, so generated ids stay
        /// below zero.
        /// </summary>
        public static int s_SerialId = 0;
        public static int GenerateSerialId(this EntityComponent entityComponent)
        {
            return --s_SerialId;
        }

        public static Entity GetGameEntity(this EntityComponent entityComponent, int entityId)
        {
            var entity = entityComponent.GetEntity(entityId);
            if (entity == null)
            {
                return null;
            }

            // Casts the entity's logic to Entity; a logic of another type throws.
            return (Entity)entity.Logic;
        }

        public static void HideEntity(this EntityComponent entityComponent, Entity entity)
        {
            // Hides through the wrapped framework entity.
            entityComponent.HideEntity(entity.Entity);
        }

        public static void ShowTriggerAreaEntity(this EntityComponent entityComponent, TaskTriggerData data)
        {
            entityComponent.ShowEntity<TaskTrigger>(80, GlobalUtility.AssetURLUtility.GetEntityAsset, data);
        }       
        public static void ShowTaskFormEntity<T>(this EntityComponent entityComponent, TaskFormData data) where T: EntityLogic
        {
            entityComponent.ShowEntity<T>(80, GlobalUtility.AssetURLUtility.GetEntityAsset, data);
        }
        public static void ShowPlayerEntity(this EntityComponent entityComponent, PlayerData playerData)
        {
            entityComponent.ShowEntity<PlayerController>(90, GlobalUtility.AssetURLUtility.GetEntityAsset, playerData);
        }

        public static void ShowEntity<T>(this EntityComponent entityComponent, int priority,
        System.Func<string, string> func, EntityData entityData) where T : EntityLogic
        {
            // Null data, or a TypeID with no table row, logs a warning and shows nothing.
            if (entityData == null)
            {
                Log.Warning("EntityData is Invalid");
                return;
            }
            var entityConfig = GameEntry.DataTable.GetDataTable<DREntity>().GetDataRow(entityData.TypeID);
            if (entityConfig == null)
            {
                Log.Warning("Can not load Entity id:'{0}' from DataTable", entityData.TypeID);
                return;
            }
            // func turns the row's AssetName into the load path, for example through
            // GetEntityAsset.
            GameEntry.Entity.ShowEntity<T>(entityData.ID, func.Invoke(entityConfig.AssetName), entityConfig.EntityGroup, priority, entityData);
        }
    }
}
