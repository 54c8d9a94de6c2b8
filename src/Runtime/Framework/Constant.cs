namespace RepairMachine
{
    /// <summary>
    /// 常量。
    /// </summary>
    public static partial class Constant
    {
        /// <summary>
        /// 层。
        /// </summary>
        public static class Layer
        {
            /// <summary>可被鼠标射线检测的层（地面、任务点）。</summary>
            public const int RayableLayerId = 8;

            /// <summary>小地图显示的层。</summary>
            public const int MapLayerId = 9;
        }

        /// <summary>
        /// 资源加载优先级。
        /// </summary>
        public static class AssetPriority
        {
            public const int DataTableAsset = 100;
            public const int SceneAsset = 0;
            public const int UIFormAsset = 50;
        }
    }
}
