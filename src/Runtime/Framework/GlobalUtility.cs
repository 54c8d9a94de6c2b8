using GameFramework;

namespace RepairMachine
{
    /// <summary>
    /// 全局常量与资源路径。
    /// </summary>
    public static class GlobalUtility
    {
        /// <summary>
        /// 请求地址在配置表中的键名。
        /// </summary>
        public static class RequestURL
        {
            public const string LoginURL = "LoginURL";
            public const string QuestionURL = "QuestionURL";
            public const string WebSocketURL = "WebSocketURL";
        }

        /// <summary>
        /// 考生信息：数据结点路径，也是上传表单的字段名。
        /// </summary>
        public static class StudentInfo
        {
            public const string token = "token";
        }

        /// <summary>
        /// 角色动画名。
        /// </summary>
        public static class PlayerAnimation
        {
            public const string Idle = "Idle";
            public const string Walk = "Walk";
        }

        /// <summary>
        /// 资源路径。
        /// </summary>
        public static class AssetURLUtility
        {
            public static string GetConfigAsset(string assetName)
            {
                return Utility.Text.Format("Assets/GameMain/Configs/{0}.txt", assetName);
            }

            public static string GetDataTableAsset(string assetName)
            {
                return Utility.Text.Format("Assets/GameMain/DataTables/{0}.txt", assetName);
            }

            public static string GetSceneAsset(string assetName)
            {
                return Utility.Text.Format("Assets/GameMain/Scenes/{0}.unity", assetName);
            }

            public static string GetUIFormAsset(string assetName)
            {
                return Utility.Text.Format("Assets/GameMain/UI/UIForms/{0}.prefab", assetName);
            }

            public static string GetEntityAsset(string assetName)
            {
                return Utility.Text.Format("Assets/GameMain/Entities/{0}.prefab", assetName);
            }

            public static string GetSpriteAtlas(string assetName)
            {
                return Utility.Text.Format("Assets/GameMain/UI/UISpriteAtlas/{0}.spriteatlas", assetName);
            }

            public static string GetAnimationAsset(string assetName)
            {
                return Utility.Text.Format("Assets/GameMain/Animations/{0}.anim", assetName);
            }
        }
    }
}
