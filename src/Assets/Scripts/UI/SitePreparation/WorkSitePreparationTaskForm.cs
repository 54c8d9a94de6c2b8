/*
 * Scores the item-placement and site-cleaning step when the task form submits. SubQuestion calls
 * GetScore, which compares the item name in each tool placement area with the area name expected
 * at the same index. GetScore then adds each rubbish controller's own score and answer text. The
 * combined slash-separated record and the total score become one QuestionAnswerInfo entry.
 */
namespace RepairMachine
{
    using GameFramework;
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;

    public class WorkSitePreparationTaskForm : MTaskUIFormLogic
    {
        /// <summary>
        /// 工具放置区域
        /// </summary>
        public VehicleConsultationGrid[] toolPlace;
        /// <summary>
        /// 表示垃圾物品的数组。
        /// </summary>
        public RubbishItemController[] rubbishs;
        /// <summary>
        /// 每个工具放置点对应的存放区域名称。
        /// </summary>
        private string[] answerParentName = new string[] { "工作台", "工具车", "零件车", "灭火器" };
        /// <summary>
        /// 用于评分的属性
        /// </summary>
        private float score;
        /// <summary>
        /// 保存回答的字符串
        /// </summary>
        private StringBuilder answer = new StringBuilder(10);
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        #region OnOpen&Close

        /// <summary>
        /// 当打开操作时，执行相关操作。
        /// 调用基类的OnOpen方法后，执行当前类的打开操作。
        /// </summary>
        /// <param name="userData">用户自定义的数据。</param>
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
        }

        /// <summary>
        /// 获取评分，根据工具放置位置和名称与指定答案进行匹配，并对每个垃圾物品的评分进行累加。
        /// </summary>
        private void GetScore()
        {
            //工具放置位置和名称评分
            for (int i = 0; i < toolPlace.Length; i++)
            {
                string itemName = toolPlace[i].GetItemName();
                answer.Append(Utility.Text.Format("{0}位置摆放:{1}/", answerParentName[i], itemName));
                // A match earns 0.125, so the four named areas give at most 0.5. For example, two
                // correct placements add 0.25. The order of toolPlace must line up with
                // answerParentName.
                if (answerParentName[i] == itemName)
                {
                    score += 0.125f;
                }
            }
            //垃圾物品评分
            for (int i = 0; i < rubbishs.Length; i++)
            {
                // Each rubbish item contributes 0.1 or nothing, depending on its button choice, so
                // items left unhandled add nothing.
                score += rubbishs[i].score;
                answer.Append(rubbishs[i].answer + "/");

            }
        }

        /// <summary>
        /// 提交子问题，并返回包含评分信息的列表。
        /// </summary>
        /// <returns>返回一个包含评分信息的列表。</returns>
        protected override System.Collections.Generic.List<QuestionAnswerInfo> SubQuestion()
        {
            GetScore();
            List<QuestionAnswerInfo> list = new List<QuestionAnswerInfo>();
            // G7 limits the output to seven significant digits, so a float sum such as 0.5 + 0.1 +
            // 0.1 prints as 0.7.
            list.Add(new QuestionAnswerInfo("物品摆放和场地清洁", answer.ToString(), score.ToString("G7"), GetResult(score)));
            return list;
        }
        #endregion
    }
}
