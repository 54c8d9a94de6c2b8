namespace RepairMachine
{
    /// <summary>
    /// 提示类型。
    /// </summary>
    public enum TipType
    {
        Undefined,
        /// <summary>工具说明</summary>
        Tip,
        /// <summary>手持工具图片</summary>
        ToolImg,
    }
}
