/*
 * Scores a step-ordering exercise. On init the left-hand containers are shuffled. On submit, each
 * right-hand slot is checked against the expected step text at the same index. SubQuestion returns
 * one QuestionAnswerInfo holding the matched step indices joined by dashes, a score of 1 or 0, and
 * GetResult's verdict for that score.
 */
using System.Collections.Generic;
using GameFramework.Event;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class CalibrationstepsequenceForm : MTaskUIFormLogic
    {
        public Transform[] leftContainers;
        public Transform[] rightContainers;

        public Button sub_button;
        public Button exit_button;
        /// <summary>
        /// Expected step texts in their correct order; the item in right slot i must carry exactly
        /// contents[i] to count as correct.
        /// </summary>
        string[] contents = new string[]
            {"打开平台和上位机电源开关", "启动USB摄像头", "启动标定程序", "手举标定板，对摄像头参数进行标定", "直到进度条都变成绿色，按下”“calibrate“按钮完成标定"};

        private float score = 1;
        private string answer = string.Empty;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            for (int i = 0; i < leftContainers.Length; i++)
            {
                // The integer Random.Range excludes its upper bound, so each container moves to a
                // sibling position from 0 to 4, which scrambles the display order.
                leftContainers[i].SetSiblingIndex(Random.Range(0, 5));
            }
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            for (int i = 0; i < rightContainers.Length; i++)
            {
                // An empty slot sets the score to 0, but the scan still goes on to the next slot.
                if (!rightContainers[i].GetComponentInChildren<Content_TestTreeItem>())
                {
                    Debug.Log(1111);
                    score = 0f;
                }
                else
                {
                    // A wrong text stops the whole scan, so later slots add nothing to the answer
                    // string.
                    if (rightContainers[i].GetComponentInChildren<Content_TestTreeItem>().value !=
                        contents[i])
                    {
                        score = 0f;
                        Debug.Log(rightContainers[i].GetComponentInChildren<Content_TestTreeItem>().value);
                        Debug.Log(contents[i]);
                        break;
                    }

                    // Records the index of the text the slot holds; for example, a slot holding
                    // the third step appends "2-".
                    for (int j = 0; j < contents.Length; j++)
                    {
                        if (rightContainers[i].GetComponentInChildren<Content_TestTreeItem>().value == contents[j])
                        {
                            answer += j+"-";
                        }
                    }
                }
            }
            var list = new List<QuestionAnswerInfo>();
            Debug.Log(score);
            list.Add(new QuestionAnswerInfo("标定步骤顺序", answer, score.ToString(), GetResult(score)));
            return list;
        }
    }
}
