/*
 * Scores the repair-tool preparation step by checking which tool item sits in each work-site grid.
 * When the task form submits, SubQuestion calls GetAnswer, which builds a slash-separated record
 * of each grid's content. GetAnswer also adds a quarter point for each grid whose tool name equals
 * the expected name at the same index. The record and the score are then packed into one
 * QuestionAnswerInfo entry.
 */
namespace RepairMachine
{
    using GameFramework;
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;
    public class RepairToolPrepareTaskForm : MTaskUIFormLogic
    {
        #region MyRegion
        /// <summary>
        /// 工作现场格子组数组。
        /// </summary>
        public WorkSiteGrid[] workSiteGrids;
        /// <summary>
        /// 点数 用于显示评分
        /// </summary>
        private float score;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        /// <summary>
        /// 提交子问题并返回相关的问答信息
        /// </summary>
        /// <returns>返回一个包含相关问答信息的列表</returns>
        protected override System.Collections.Generic.List<QuestionAnswerInfo> SubQuestion()
        {
            // GetAnswer has to run first, because it fills the answer text and score that the
            // entry below reads.
            GetAnswer();
            List<QuestionAnswerInfo> list = new List<QuestionAnswerInfo>();
            list.Add(new QuestionAnswerInfo("维修工具准备", answer.ToString(), score.ToString(), GetResult(score)));
            return list;
        }

        /// <summary>
        /// 存储各个工具箱格子中工具名称
        /// </summary>
        private StringBuilder answer = new StringBuilder(10);
        /// <summary>
        /// 工具名称数组。
        /// </summary>
        private string[] toolsName = new string[] { "棘轮扳手", "普通扳手", "万向节", "偏口钳" };

        /// <summary>
        /// 计算工具箱格子中工具名称和得分。
        /// </summary>
        private void GetAnswer()
        {
            for (int i = 0; i < workSiteGrids.Length; i++)
            {
                // Empty grids are recorded as empty and earn nothing.
                if (workSiteGrids[i].GetChildItem() == null)
                {
                    answer.Append(i + ": 空/");
                    continue;
                }
                string toolName = workSiteGrids[i].GetChildItem()?.GetComponent<ToolBoxItem>().ItemName;

                answer.Append(Utility.Text.Format("{0}:{1}/", i, toolName));
                // Grid i is compared with toolsName[i], so the order of workSiteGrids decides
                // which tool is expected where. For example, with all four grids matching, the
                // score reaches 1.0.
                if (toolName == toolsName[i])
                {
                    score += 0.25f;
                }
            }
        }
        #endregion
    }
}
