/*
 * Scores a tool selection. Toggles 4 and 7 are required; if either is off, the score is 0.
 * Otherwise each other checked toggle subtracts 0.2 from 1. The answer lists the selected tool
 * names in toggle order, separated by commas. The reselect button clears every toggle.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    public class CalibrationToolSelectTaskForm : MTaskUIFormLogic
    {
        public Toggle[] toolToggles;
        public Button reselect_btn, sub_btn, close_btn;
        private float score = 0;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            reselect_btn.OnClickAsObservable().Subscribe(_ =>
            {
                foreach (var toggle in toolToggles)
                {
                    toggle.isOn = false;
                }
            });
        }

        protected override System.Collections.Generic.List<QuestionAnswerInfo> SubQuestion()
        {

            if (!toolToggles[4].isOn || !toolToggles[7].isOn)
            {
                score = 0;
            }
            else
            {
                score = 1;
                // For example, both required toggles plus two extras give 1 - 0.4 = 0.6.
                for (var i = 0; i < toolToggles.Length; i++)
                {
                    switch (i)
                    {
                        case 4:
                        case 7: continue;
                    }

                    if (toolToggles[i].isOn)
                    {
                        score -= 0.2f;
                    }
                }
            }

            var answer = string.Empty;

            // Keeps the score in range; six extra tools would give -0.2, which becomes 0.
            score = Mathf.Clamp(score, 0, 1);

            // tools[i] names toggle i, so toolToggles must not have more than these eight entries.
            string[] tools = new string[]
            {
                    "示波器", "万用表", "网线检测仪", "标定板8*8", "标定板8*6", "标定板7*5", "标定板8*5",
                    "笔记本电脑",
            };
            for (var i = 0; i < toolToggles.Length; i++)
            {
                if (toolToggles[i].isOn)
                {
                    answer += tools[i] + ",";
                }
            }

            if (answer.Length > 0)
            {
                // Removes the trailing comma; when nothing is selected, the answer stays empty.
                answer = answer.Remove(answer.Length - 1);
            }
            var list = new System.Collections.Generic.List<QuestionAnswerInfo>();
            list.Add(new QuestionAnswerInfo("标定工具", answer, score.ToString(), GetResult(score)));
            return list;
        }
    }
}
