/*
 * Base data for spawned entities: an id, a type id, a position and a rotation, all read-only from
 * outside. The constructor sets only the two ids, so Position stays Vector3.zero and Rotation
 * stays Quaternion.identity as initialized.
 */
using UnityEngine;

namespace RepairMachine
{
    /// <summary>
    /// 实体数据
    /// </summary>
    public class EntityData
    {
        [SerializeField]
        private int m_Id = 0;//当前实体对象的ID编号

        [SerializeField]
        private int m_TypeId = 0;//类型ID用于标识当前对象类型

        /// <summary>
        /// 获取实体Id。
        /// </summary>
        public int ID
        {
            get
            {
                return m_Id;
            }
        }


        /// <summary>
        /// Type id given at construction; TaskFormData and TaskTriggerData pass an EntityID value
        /// cast to int.
        /// </summary>
        public int TypeID
        {
            get
            {
                return m_TypeId;
            }
        }

        /// <summary>位置的三维坐标</summary>
        [SerializeField]
        private Vector3 m_Postion = Vector3.zero;//位置三维坐标

        /// <summary>
        /// 旋转
        /// </summary>
        [SerializeField]
        private Quaternion m_Rotation = Quaternion.identity;

        /// <summary>
        /// 获取实体位置。
        /// </summary>
        public Vector3 Position
        {
            get
            {
                return m_Postion;
            }
        }
        /// <summary>
        /// 实体显示的旋转
        /// </summary>
        public Quaternion Rotation
        {
            get
            {
                return m_Rotation;
            }
        }

        /// <summary>
        /// Both ids are stored exactly as given; no range or uniqueness check is made.
        /// </summary>
        public EntityData(int entityId, int typeId)
        {
            m_Id = entityId;
            m_TypeId = typeId;
        }
    }
}
