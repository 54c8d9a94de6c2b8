namespace RepairMachine
{
    /// <summary>
    /// 放置区（插孔、端子）类型。
    /// </summary>
    public enum DorperType
    {
        /// <summary>万用表 VΩ 插孔</summary>
        VΩ,
        /// <summary>万用表 COM 插孔</summary>
        COM,
        /// <summary>正极</summary>
        Positive,
        /// <summary>负极</summary>
        Negetive,
        /// <summary>表笔一</summary>
        pen1,
        /// <summary>表笔二</summary>
        pen2,
        /// <summary>信号端子</summary>
        Signal,
        /// <summary>CAN 高</summary>
        CAN_H,
        /// <summary>CAN 低</summary>
        CAN_L,
    }
}
