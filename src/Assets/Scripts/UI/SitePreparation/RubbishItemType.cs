namespace RepairMachine
{
    /// <summary>
    /// 场地物品类型。
    /// </summary>
    public enum RubbishItemType
    {
        /// <summary>工具箱</summary>
        toolBox,
        /// <summary>杂物</summary>
        rubbish,
    }
}
