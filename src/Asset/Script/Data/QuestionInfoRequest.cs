using System.Collections.Generic;

namespace RepairMachine
{
    /// <summary>
    /// 提交一道题的答案
    /// </summary>
    public class QuestionInfoRequest
    {
        /// <summary> 三级标题 </summary>
        public string threeTitle;
        /// <summary> 四级标题 </summary>
        public string fourTitle;
        /// <summary> 题目ID </summary>
        public string id;
        /// <summary> 分值 </summary>
        public string fraction;
        /// <summary> 各得分点的作答 </summary>
        public List<QuestionAnswerInfo> answer;

        public QuestionInfoRequest()
        {
        }

        public QuestionInfoRequest(string threeTitle, string fourTitle, string id, string fraction, List<QuestionAnswerInfo> answer)
        {
            this.threeTitle = threeTitle;
            this.fourTitle = fourTitle;
            this.id = id;
            this.fraction = fraction;
            this.answer = answer;
        }
    }
}
