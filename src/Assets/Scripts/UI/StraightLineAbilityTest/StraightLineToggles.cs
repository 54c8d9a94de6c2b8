namespace RepairMachine
{
    /// <summary>
    /// 自适应巡航开关位置。
    /// </summary>
    public enum switchTogles
    {
        Off = 0,
        Open = 1,
    }

    /// <summary>
    /// 点火开关档位（与档位 Toggle 的序号一致）。
    /// </summary>
    public enum lockerToggles
    {
        Lock = 0,
        Acc = 1,
        On = 2,
        Start = 3,
    }
}
