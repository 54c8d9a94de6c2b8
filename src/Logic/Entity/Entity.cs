using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 项目实体基类：显示时保存实体数据，供派生类读取。
    /// </summary>
    public abstract class Entity : EntityLogic
    {
        protected EntityData m_EntityData = null;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            m_EntityData = userData as EntityData;
            if (m_EntityData == null)
            {
                Log.Error("Entity data is invalid.");
            }
        }
    }
}
