/*
 * Scores an ordering task by joining the names of the items placed in the step grids, in grid
 * order, and comparing the result with the accepted sequences. SubQuestion returns one answer row
 * with that text and its score.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RepairMachine
{
    public class InstallationStepsTaskForm : MTaskUIFormLogic
    {
        public StepGrid[] stepGrids;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            string answer = GetAnswer();
            float score = GetScore(answer);
            List<QuestionAnswerInfo> answers = new List<QuestionAnswerInfo>()
            {
                new QuestionAnswerInfo("安装顺序步骤", answer,score.ToString(), GetResult(score)),

            };
            return answers;
        }

        string GetAnswer()
        {
            string answer = "";
            for (int i = 0; i < stepGrids.Length; i++)
            {
                answer += GetItemName(stepGrids[i]);
            }
            return answer;
        }
        /// <summary>
        /// An empty grid adds nothing, so the answer string just gets shorter.
        /// </summary>
        string GetItemName(StepGrid stepGrid)
        {
            return stepGrid.GetChildItem() != null ? stepGrid.GetChildItem().name : "";
        }

        float GetScore(string answer)
        {
            // Full score is given only for "1234" or "2134", so the first two steps may swap. For
            // example, an empty third grid gives "124", which scores 0.
            if (answer == "1234" || answer == "2134")
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
