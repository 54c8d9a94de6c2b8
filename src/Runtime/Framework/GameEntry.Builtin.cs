using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 游戏入口：框架内置组件。
    /// </summary>
    public partial class GameEntry
    {
        /// <summary>获取配置组件。</summary>
        public static ConfigComponent Config { get; private set; }

        /// <summary>获取数据结点组件。</summary>
        public static DataNodeComponent DataNode { get; private set; }

        /// <summary>获取数据表组件。</summary>
        public static DataTableComponent DataTable { get; private set; }

        /// <summary>获取实体组件。</summary>
        public static EntityComponent Entity { get; private set; }

        /// <summary>获取事件组件。</summary>
        public static EventComponent Event { get; private set; }

        /// <summary>获取流程组件。</summary>
        public static ProcedureComponent Procedure { get; private set; }

        /// <summary>获取资源组件。</summary>
        public static ResourceComponent Resource { get; private set; }

        /// <summary>获取场景组件。</summary>
        public static SceneComponent Scene { get; private set; }

        /// <summary>获取界面组件。</summary>
        public static UIComponent UI { get; private set; }

        /// <summary>获取网络请求组件。</summary>
        public static WebRequestComponent WebRequest { get; private set; }

        private static void InitBuiltinComponents()
        {
            Config = UnityGameFramework.Runtime.GameEntry.GetComponent<ConfigComponent>();
            DataNode = UnityGameFramework.Runtime.GameEntry.GetComponent<DataNodeComponent>();
            DataTable = UnityGameFramework.Runtime.GameEntry.GetComponent<DataTableComponent>();
            Entity = UnityGameFramework.Runtime.GameEntry.GetComponent<EntityComponent>();
            Event = UnityGameFramework.Runtime.GameEntry.GetComponent<EventComponent>();
            Procedure = UnityGameFramework.Runtime.GameEntry.GetComponent<ProcedureComponent>();
            Resource = UnityGameFramework.Runtime.GameEntry.GetComponent<ResourceComponent>();
            Scene = UnityGameFramework.Runtime.GameEntry.GetComponent<SceneComponent>();
            UI = UnityGameFramework.Runtime.GameEntry.GetComponent<UIComponent>();
            WebRequest = UnityGameFramework.Runtime.GameEntry.GetComponent<WebRequestComponent>();
        }
    }
}
