/*
 * Grades a single-choice question from a toggle group: SubQuestion reads the selected index,
 * scores it and turns it into a label for one result entry.
 */
using GameFramework;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    public class ComponentpositioningForm : MTaskUIFormLogic
    {
        public Button sub_btn, close_btn;
        public ToggleGroupSelected groupSelected;
        private float score;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }


        protected override System.Collections.Generic.List<QuestionAnswerInfo> SubQuestion()
        {
            // Only index 2 scores 1; every other choice scores 0.
            score = 0;
            if (groupSelected.toggleIndex.Value == 2)
            {
                score = 1;
            }

            var answer = string.Empty;
            // Indices 0 to 3 map to fixed labels, and any other index leaves the answer empty.
            switch (groupSelected.toggleIndex.Value)
            {
                case 0:
                    answer += "GPS天线前"; break;
                case 1:
                    answer += "雷达"; break;
                case 2:
                    answer += "视觉传感器"; break;
                case 3:
                    answer += "GPS天线后"; break;
            }
            var list = new System.Collections.Generic.List<QuestionAnswerInfo>();
            list.Add(new QuestionAnswerInfo("选择需要标定的部件", answer, score.ToString(), GetResult(score)));
            return list;
        }


    }
}
