namespace RepairMachine
{
    /// <summary>
    /// 换装消息（MessageBroker）
    /// </summary>
    public class PlayerClothData
    {
    }
}
