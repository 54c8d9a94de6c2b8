using UnityEngine;

namespace RepairMachine
{
    /// <summary>
    /// 游戏入口。挂在 Launch 场景的 GameEntry 物体上，Start 时取出框架组件与项目组件，供各处以 GameEntry.X 访问。
    /// </summary>
    public partial class GameEntry : MonoBehaviour
    {
        private void Start()
        {
            InitBuiltinComponents();
            InitCustomComponents();
        }
    }
}
