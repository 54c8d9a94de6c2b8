/*
 * Scores a two-question result confirmation, each question worth 0.5. If either toggle group
 * reports index 5, submission is refused: a tip is shown and null is returned in place of answers.
 * Otherwise each question's chosen index is checked against a fixed correct index and turned into
 * a QuestionAnswerInfo entry.
 */
using Cysharp.Threading.Tasks;
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class TestresultsconfirmedForm : MTaskUIFormLogic
    {
        
        public ToggleGroupSelected question1;
        public ToggleGroupSelected question2;

        public Button sub_btn;
        public Button exit_btn;
        public GameObject tip;
        private float GetScore1()
        {
            // Question 1 counts as correct only at index 0.
            if (question1.toggleIndex.Value!=0)
            {
                return 0;
            }
            return 0.5f;
        }
        private float GetScore2()
        {
            // Question 2 counts as correct only at index 1.
            if (question2.toggleIndex.Value != 1)
            {
                return 0;
            }
            return 0.5f;
        }
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            if(question1.toggleIndex.Value==5||question2.toggleIndex.Value == 5)
            {
                tip.SetActive(true);
                return null;
            }
            var score1 = GetScore1();
            var score2 = GetScore2();
            List<QuestionAnswerInfo> questionAnswers = new List<QuestionAnswerInfo>();
            // Only index 0 is reported as "存在故障". Every other index is recorded as "正常".
            questionAnswers.Add(new QuestionAnswerInfo("判断故障", question1.toggleIndex.Value == 0?"存在故障":"正常", score1.ToString(), GetResult(score1)));
            // Index 0 is recorded as "交车" and every other index as "检查". Only index 1 earns the
            // 0.5, so the correct answer here is the "检查" label.
            questionAnswers.Add(new QuestionAnswerInfo("接下来应该进行",question2.toggleIndex.Value==0?"交车":"检查", score2.ToString(), GetResult(score2)));
           
            return questionAnswers;
        }
    }
}
