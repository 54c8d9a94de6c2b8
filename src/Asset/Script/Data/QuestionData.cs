namespace RepairMachine
{
    /// <summary>
    /// 服务器下发的试题信息
    /// </summary>
    public class QuestionData
    {
        /// <summary> 试题记录ID </summary>
        public int id;
        /// <summary> 题目类型（1：实操题，2：理论题） </summary>
        public int qType;
        /// <summary> 题目ID（实操题为GameTask表ID） </summary>
        public string qid;
        /// <summary> 题目名称 </summary>
        public string name;
        /// <summary> 分值 </summary>
        public string fraction;
        /// <summary> 理论题题号，以'|'分隔 </summary>
        public string scene;
    }
}
