using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 终端命令库：命令表的访问，以及命令库中被复制的当前命令（供终端粘贴）。
    /// </summary>
    public class CommandComponent : GameFrameworkComponent
    {
        private IDataTable<DRCommandLibrary> m_DTCommandLibrary;

        /// <summary>命令表（数据表加载后可用）。</summary>
        public IDataTable<DRCommandLibrary> DTCommandLibrary
        {
            get
            {
                if (m_DTCommandLibrary == null)
                {
                    m_DTCommandLibrary = GameEntry.DataTable.GetDataTable<DRCommandLibrary>();
                }

                return m_DTCommandLibrary;
            }
        }

        /// <summary>当前复制的命令。</summary>
        public DRCommandLibrary CurrentCommand { get; set; }

        /// <summary>是否已复制命令。</summary>
        public bool HasCommand
        {
            get
            {
                return CurrentCommand != null;
            }
        }

        /// <summary>
        /// 按编号取命令文本，表中没有时返回空串。
        /// </summary>
        public string GetCommandById(int id)
        {
            DRCommandLibrary command = DTCommandLibrary.GetDataRow(id);
            if (command == null)
            {
                Log.Warning("Can not find command '{0}' in CommandLibrary.", id);
                return string.Empty;
            }

            return command.CommandStr;
        }
    }
}
