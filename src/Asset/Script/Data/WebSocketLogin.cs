namespace RepairMachine
{
    /// <summary>
    /// WebSocket状态消息（2：登录，3：退出，5：视频传输完成）
    /// </summary>
    public class WebSocketLogin
    {
        public string state;
        public string id;
        public string idNumber;
        public string exNumber;
        public string name;
        /// <summary> 客户端类型 </summary>
        public string type;
        public string group_id;
        public string verified;

        public WebSocketLogin()
        {
        }

        public WebSocketLogin(string state, string id, string idNumber, string exNumber, string name, string type, string group_id, string verified)
        {
            this.state = state;
            this.id = id;
            this.idNumber = idNumber;
            this.exNumber = exNumber;
            this.name = name;
            this.type = type;
            this.group_id = group_id;
            this.verified = verified;
        }
    }
}
