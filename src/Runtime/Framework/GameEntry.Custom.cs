namespace RepairMachine
{
    /// <summary>
    /// 游戏入口：项目自定义组件。
    /// </summary>
    public partial class GameEntry
    {
        /// <summary>内置数据（版本号）。</summary>
        public static BuiltinDataComponent BuiltinData { get; private set; }

        /// <summary>考生信息与考试计时。</summary>
        public static UserComponent User { get; private set; }

        /// <summary>考试任务流程。</summary>
        public static GameTaskComponent Task { get; private set; }

        /// <summary>成绩上传。</summary>
        public static HttpComponent Http { get; private set; }

        /// <summary>考试状态长连接。</summary>
        public static WebSocketComponent WebSocket { get; private set; }

        /// <summary>录屏与视频上传。</summary>
        public static RecordVideoComponent RecordVideo { get; private set; }

        /// <summary>场景射线检测。</summary>
        public static RayManagerComponent Ray { get; private set; }

        /// <summary>终端命令库。</summary>
        public static CommandComponent Command { get; private set; }

        /// <summary>背包工具。</summary>
        public static BackpackComponent Backpack { get; private set; }

        /// <summary>录音。</summary>
        public static RecordAudio RecordAudio { get; private set; }

        /// <summary>语音问诊的关键词匹配。</summary>
        public static AudioQuestionInfo AudioQuestionInfo { get; private set; }

        /// <summary>语音识别。</summary>
        public static ParseSpeech ParseSpeech { get; private set; }

        private static void InitCustomComponents()
        {
            BuiltinData = UnityGameFramework.Runtime.GameEntry.GetComponent<BuiltinDataComponent>();
            User = UnityGameFramework.Runtime.GameEntry.GetComponent<UserComponent>();
            Task = UnityGameFramework.Runtime.GameEntry.GetComponent<GameTaskComponent>();
            Http = UnityGameFramework.Runtime.GameEntry.GetComponent<HttpComponent>();
            WebSocket = UnityGameFramework.Runtime.GameEntry.GetComponent<WebSocketComponent>();
            RecordVideo = UnityGameFramework.Runtime.GameEntry.GetComponent<RecordVideoComponent>();
            Ray = UnityGameFramework.Runtime.GameEntry.GetComponent<RayManagerComponent>();
            Command = UnityGameFramework.Runtime.GameEntry.GetComponent<CommandComponent>();
            Backpack = UnityGameFramework.Runtime.GameEntry.GetComponent<BackpackComponent>();
            RecordAudio = UnityGameFramework.Runtime.GameEntry.GetComponent<RecordAudio>();
            AudioQuestionInfo = UnityGameFramework.Runtime.GameEntry.GetComponent<AudioQuestionInfo>();
            ParseSpeech = UnityGameFramework.Runtime.GameEntry.GetComponent<ParseSpeech>();
        }
    }
}
