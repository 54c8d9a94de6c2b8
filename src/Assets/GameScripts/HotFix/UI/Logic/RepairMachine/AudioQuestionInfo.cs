using System.Collections.Generic;
using System.Linq;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 问诊的问题信息：当前问题的关键词、标准问法、分值，以及每段语音的匹配结果
    /// </summary>
    public class AudioQuestionInfo : GameFrameworkComponent
    {
        private string[] keywords = new string[0];
        private string question;
        private int score;
        private readonly SortedDictionary<int, string> answers = new SortedDictionary<int, string>();
        private readonly Dictionary<int, float> scores = new Dictionary<int, float>();

        /// <summary>
        /// 各段语音的识别结果
        /// </summary>
        public string Answer => string.Join("/", answers.Values);
        /// <summary>
        /// 各段语音得分之和（满分1）
        /// </summary>
        public float Score => scores.Values.Sum();

        /// <summary>
        /// 设置当前问题
        /// </summary>
        /// <param name="keywords">关键词，用“/”隔开</param>
        /// <param name="question">标准问法</param>
        /// <param name="score">本题分值，十分制（5即0.5）</param>
        public void SetParseAudio(string keywords, string question, int score)
        {
            this.keywords = keywords.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
            this.question = question;
            this.score = score;
        }

        /// <summary>
        /// 第index段语音识别出的句子与当前问题的关键词匹配，按命中的关键词比例得分
        /// </summary>
        public void Match(int index, string sentence)
        {
            int hit = keywords.Count(k => sentence.Contains(k));
            float got = keywords.Length == 0 ? 0 : score / 10f * hit / keywords.Length;
            answers[index] = sentence;
            scores[index] = got;
            Log.Info("问题“{0}”：说了“{1}”，命中关键词{2}/{3}，得分{4}", question, sentence, hit, keywords.Length, got);
        }
    }
}
