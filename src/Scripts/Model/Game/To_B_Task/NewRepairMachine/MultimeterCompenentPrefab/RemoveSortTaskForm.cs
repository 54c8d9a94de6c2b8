/*
 * Scores a removal-ordering task. SubQuestion reports the order result from sortResult, plus a
 * switch-state choice read from a toggle group.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework.Event;
using UnityEngine.UI;
using UniRx;

namespace RepairMachine
{
    public class RemoveSortTaskForm : MTaskUIFormLogic
    {
        public Button exitBtn;
        public Button subBtn;
        public ToggleGroupSelected selected;

        public removeSortResult sortResult;

        string str;
        float score = 0;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
         

        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            // -1 means nothing is selected; in that case str keeps whatever it held before, which
            // is null on the first call.
            if (selected.toggleIndex.Value != -1)
            {
               str= selected.toggles[selected.toggleIndex.Value].GetComponentInChildren<Text>().text;
            }
            score = 0;
            // Only toggle index 2 scores 0.5; every other choice gives 0.
            if (selected.toggleIndex.Value == 2)
            {
                score = selected.toggleIndex.Value == 2 ? 0.5f : 0;
            }

            List<QuestionAnswerInfo> questionAnsweres = new List<QuestionAnswerInfo>();

            // The order row counts as correct when sortResult.GetScore() is non-zero, shown as the
            // text of the bool.
            questionAnsweres.Add(new QuestionAnswerInfo("步骤顺序", sortResult.GetContent(), sortResult.GetScore().ToString(), (sortResult.GetScore() != 0).ToString()));

            questionAnsweres.Add(new QuestionAnswerInfo("开关状态（选择）", str, score.ToString(), GetResult(score)));

            return questionAnsweres;
        }
    }
}
