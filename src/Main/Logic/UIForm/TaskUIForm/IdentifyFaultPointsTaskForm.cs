/*
 * Grades a single-choice fault-location question from one toggle group. Index 0, option A (视觉传感器),
 * is the only choice worth 1; every other index, including no choice, scores 0. SubQuestion builds
 * one row whose last field is the bool text True or False derived from the score, not from
 * GetResult.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameFramework.Event;
using UnityGameFramework.Runtime;
using UniRx;

namespace RepairMachine
{
    public class IdentifyFaultPointsTaskForm : MTaskUIFormLogic
    {
        public ToggleGroupSelected toggleGroupSelected;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            toggleGroupSelected.toggleIndex
                .Skip(1)
                .Subscribe((index) =>
                {
                 
                });

        }

        private float GetScore()
        {
            // The score is computed as an int and returned as float, so the row shows 1 or 0.
            int score;
            if (toggleGroupSelected.toggleIndex.Value != 0)
            {
                score = 0;
            }
            else
                 score = 1;

            return score;
        }

        private string GetContent()
        {
            string content =string.Empty;
            // -1 (no choice) and any index above 2 fall through to 无.
            switch (toggleGroupSelected.toggleIndex.Value)
            {
                case 0:
                    content += "A、视觉传感器";
                    break;
                case 1:
                    content += "B、线束";
                    break;
                case 2:
                    content += "C、控制模块";
                    break;
                default:
                    content += "无";
                    break;
            }
            return content;
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
        }
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> questionAnswerInfos = new List<QuestionAnswerInfo>();
            questionAnswerInfos.Add(new QuestionAnswerInfo("确认故障点答案", GetContent(), GetScore().ToString(), (( GetScore()==0)?false:true).ToString()));
            return questionAnswerInfos;
        }
    }
}
