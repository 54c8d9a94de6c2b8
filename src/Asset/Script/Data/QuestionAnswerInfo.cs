namespace RepairMachine
{
    /// <summary>
    /// 一个得分点的作答信息
    /// </summary>
    public class QuestionAnswerInfo
    {
        /// <summary> 得分点标题 </summary>
        public string title;
        /// <summary> 作答内容 </summary>
        public string answer;
        /// <summary> 得分 </summary>
        public string score;
        /// <summary> 结果（True/False） </summary>
        public string result;
        /// <summary> 题目类型（理论题为"the"） </summary>
        public string type;

        public QuestionAnswerInfo()
        {
        }

        public QuestionAnswerInfo(string title, string answer, string score, string result)
        {
            this.title = title;
            this.answer = answer;
            this.score = score;
            this.result = result;
        }

        public QuestionAnswerInfo(string title, string answer, string score, string result, string type)
            : this(title, answer, score, result)
        {
            this.type = type;
        }
    }
}
