using System;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 构建信息。
    /// </summary>
    [Serializable]
    public class BuildInfo
    {
        /// <summary>游戏版本号，登录界面显示。</summary>
        public string GameVersion = "1.0.0";
    }

    /// <summary>
    /// 内置数据组件：随包发布、无需加载的数据。
    /// </summary>
    public class BuiltinDataComponent : GameFrameworkComponent
    {
        [SerializeField]
        private BuildInfo m_BuildInfo = new BuildInfo();

        public BuildInfo BuildInfo
        {
            get
            {
                return m_BuildInfo;
            }
        }
    }
}
