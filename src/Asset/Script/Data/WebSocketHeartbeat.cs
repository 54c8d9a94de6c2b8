namespace RepairMachine
{
    /// <summary>
    /// WebSocket心跳消息（state 4）
    /// </summary>
    public class WebSocketHeartbeat
    {
        public string state;

        public WebSocketHeartbeat()
        {
        }

        public WebSocketHeartbeat(string state)
        {
            this.state = state;
        }
    }
}
