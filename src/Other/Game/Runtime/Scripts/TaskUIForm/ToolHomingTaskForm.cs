/*
 * Tracks how long a tool-return task has been open and grades it by how many grid slots were
 * emptied. OnOpen starts a one-second counter and passes three tool names to the tool box panel.
 * SubQuestion reads the counter and the grid states through GetScore and GetAnswer.
 */
using System;
using GameFramework;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    public class ToolHomingTaskForm : MTaskUIFormLogic
    {
        public StepGrid[] grids;
        /// <summary>
        /// Assigning a new subscription here disposes the previous one, so reopening the form
        /// restarts the counter instead of running two counters.
        /// </summary>
        SerialDisposable disposable = new SerialDisposable();
        int time;
        public ToolBoxPanel toolBoxPanel;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            time = 0;
            disposable.Disposable = Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_=>
            {
                time++;
            }).AddTo(this);
            toolBoxPanel.SetDelName(new string[] { "棘轮扳手", "六角套筒", "转向接杆"});
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
        }

        protected override System.Collections.Generic.List<QuestionAnswerInfo> SubQuestion()
        {
            float score = GetScore();
            var answer = GetAnswer();
            var list = new System.Collections.Generic.List<QuestionAnswerInfo>();
            list.Add(new QuestionAnswerInfo("工具归位", answer, score.ToString("G7"),
                GetResult(score)));
            return list;
        }

        private float GetScore()
        {
            float score = 0;
            for (int i = 0; i < grids.Length; i++)
            {
                if (grids[i].isEmpty)
                {
                    score += 0.3f;
                }
            }

            // The bonus needs three empty slots (0.3 each) within 30 seconds; the sum is compared
            // approximately because float sums are inexact. For example, three empty slots at 25
            // seconds give 1.0.
            if (time <= 30 && Mathf.Approximately(score, 0.9f))
            {
                score += 0.1f;
            }

            return score;
        }

        private string GetAnswer()
        {
            string answer = "";
            for (int i = 0; i < grids.Length; i++)
            {
                if (!grids[i].isEmpty)
                {
                    // Each slot that still holds an item adds its sprite name, so the text lists
                    // what was left unreturned.
                    answer += "/" + grids[i].GetChildItem().GetComponent<Image>().sprite.name + "-没有归位";
                }
            }

            // The elapsed seconds go after the list, so a run with every slot emptied in 25
            // seconds yields an empty list followed by /25.
            answer = Utility.Text.Format("{0}/{1}秒内完成", answer, time);
            return answer;
        }
    }

}
