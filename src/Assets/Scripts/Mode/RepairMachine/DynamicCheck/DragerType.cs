namespace RepairMachine
{
    /// <summary>
    /// 拖拽物（表笔、表笔插头、示波器探头）类型。
    /// </summary>
    public enum DragerType
    {
        /// <summary>表笔一</summary>
        pen1,
        /// <summary>表笔二</summary>
        pen2,
        /// <summary>表笔一插头</summary>
        knob1,
        /// <summary>表笔二插头</summary>
        knob2,
        /// <summary>通道一红夹</summary>
        ch1Red,
        /// <summary>通道一黑夹</summary>
        ch1Black,
        /// <summary>通道二红夹</summary>
        ch2Red,
        /// <summary>通道二黑夹</summary>
        ch2Black,
    }
}
