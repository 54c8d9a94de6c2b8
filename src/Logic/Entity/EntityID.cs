namespace RepairMachine
{
    /// <summary>
    /// 实体类型编号，与实体表 Entity 的 Id 一致。
    /// </summary>
    public enum EntityID
    {
        /// <summary>玩家角色</summary>
        Player = 1,

        /// <summary>任务点</summary>
        TaskTrigger = 2,

        /// <summary>指令测试车辆</summary>
        TestInstructionCarModel = 3,

        /// <summary>动态检查车辆</summary>
        Dynamiccheck_Car = 4,

        /// <summary>直线行驶道路</summary>
        StraightLineAbilityTest_road = 5,

        /// <summary>基础检查车辆</summary>
        BasicInspectionModel = 6,

        /// <summary>单目摄像头</summary>
        MonocularCamera = 7,

        /// <summary>摄像头检查车辆</summary>
        CameraCheckModel = 8,

        /// <summary>传感器底座</summary>
        SensorBaseModel = 9,

        /// <summary>部件选择车辆</summary>
        PartsSelectionTaskModel = 10,

        /// <summary>部件选择车辆二</summary>
        PartsSelectionTwoTaskModel = 11,

        /// <summary>车辆防护</summary>
        ProtectCarTaskModel = 12,

        /// <summary>拆除车辆防护</summary>
        UnProtectCarTaskModel = 13,

        /// <summary>油液检查</summary>
        ViewOilTaskModel = 14,
    }
}
