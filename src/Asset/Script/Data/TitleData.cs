using System.Collections.Generic;

namespace RepairMachine
{
    /// <summary>
    /// 题目目录树节点
    /// </summary>
    public class TitleData
    {
        /// <summary>
        /// Identifier and display name of this node; child nodes are held in son.
        /// </summary>
        public string id;
        public string name;
        /// <summary> 子节点 </summary>
        public List<TitleData> son;
    }
}
