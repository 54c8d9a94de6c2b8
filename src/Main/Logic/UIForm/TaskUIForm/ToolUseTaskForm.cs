/*
 * Records how a tool is held: which hand's grip points are visible, a grip position for each hand
 * from two toggle groups, and a direction chosen between two buttons. The hand buttons only switch
 * which highlight and point set is shown. The toggle groups forward each new position to
 * toolUseViewControl. At submit, GetScore adds points for the positions and direction, and
 * GetContent describes them in one row.
 */
using System.Collections.Generic;
using GameFramework.Event;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using UniRx;

namespace RepairMachine
{
    public class ToolUseTaskForm : MTaskUIFormLogic
    {
        /// <summary>
        /// 左手抓持按钮
        /// </summary>
        public Button lefthand;
        /// <summary>
        /// 右手抓持按钮
        /// </summary>
        public Button righthand;

        public Button A_direction;

        public Button B_direction;

        public GameObject leftpoints;

        public GameObject rightpoints;

        public ToggleGroupSelected left;

        public ToggleGroupSelected right;

        public ToolUseViewControl toolUseViewControl;
        private float score;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // Each hand button turns on its own first-child highlight and point set and turns the
            // other hand's off, so at most one set shows after any click.
            lefthand.onClick.AddListener(() =>
            {

                lefthand.transform.GetChild(0).gameObject.SetActive(true);
                righthand.transform.GetChild(0).gameObject.SetActive(false);

                leftpoints.SetActive(true);
                rightpoints.SetActive(false);
            });

            righthand.onClick.AddListener(() =>
            {

                lefthand.transform.GetChild(0).gameObject.SetActive(false);
                righthand.transform.GetChild(0).gameObject.SetActive(true);

                rightpoints.SetActive(true);
                leftpoints.SetActive(false);
            });

            // The direction buttons work as a pair: clicking one disables it and enables the
            // other, so the disabled button marks the chosen direction. GetContent treats both
            // enabled as no choice yet.
            A_direction.onClick.AddListener(() =>
            {
                B_direction.interactable = true;
                A_direction.interactable = false;
            });

            B_direction.onClick.AddListener(() =>
            {
                A_direction.interactable = true;
                B_direction.interactable = false;
            });

            // Skip(1) drops the first value the stream delivers, so the view control only hears
            // later selections.
            left.toggleIndex
              .Skip(1)
              .Subscribe((index) =>
              {
                  toolUseViewControl.SetLeft(index);
              });
            right.toggleIndex
                .Skip(1)
                .Subscribe((index) =>
                {
                    toolUseViewControl.SetRight(index);
                });
        }

        private string GetContent()
        {
            string content = string.Empty;
            content += "左手位置";
            // -1 means no selection. Any value outside the listed cases adds nothing after the
            // label.
            switch (left.toggleIndex.Value)
            {
                case -1:
                    content += "没选；";
                    break;
                case 0:
                    content += "位置上；";
                    break;
                case 1:
                    content += "位置下；";
                    break;
                default:
                    break;
                
            }
            content += "右手位置";
            switch (right.toggleIndex.Value)
            {
                case -1:
                    content += "没选；";
                    break;
                case 0:
                    content += "位置左；";
                    break;
                case 1:
                    content += "位置中；";
                    break;
                case 2:
                    content += "位置右；";
                    break;
                default:
                    break;
            }
            content += "方向";
            // The disabled button is the chosen one, so a disabled B yields B方向. The same text is
            // also printed to the console.
            if (A_direction.interactable == true && B_direction.interactable == true)
            {
                content += "没选；";
            }
            else
            {
                print(!B_direction.interactable?"B方向":"A方向");
                content += !B_direction.interactable? "B方向" : "A方向";
            }
            
            return content;
        }

        /// <summary>
        /// The left hand earns 0.2 for any choice. The right hand earns (3 - index) × 0.2, so left
        /// gives 0.6, middle 0.4 and right 0.2. Choosing A adds 0.2. For example, a left choice,
        /// right index 0 and direction A give 0.2 + 0.6 + 0.2 = 1.0.
        /// </summary>
        private void GetScore()
        {
            if (left.toggleIndex.Value !=-1)
            {
                score += 0.2f;
            }
            if (right.toggleIndex.Value != -1)
            {
                score +=(3- right.toggleIndex.Value)*0.2f;
            }
            if (A_direction.interactable == false)
            {
                score += 0.2f;
            }
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            // Opening hides both hand highlights and both point sets, then resets the view
            // control.
            lefthand.transform.GetChild(0).gameObject.SetActive(false);
            righthand.transform.GetChild(0).gameObject.SetActive(false);

            leftpoints.SetActive(false);
            rightpoints.SetActive(false);

            toolUseViewControl.Init();
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            GetScore();
            List<QuestionAnswerInfo> questionAnswerInfos = new List<QuestionAnswerInfo>();
            questionAnswerInfos.Add(new QuestionAnswerInfo("工具使用结果",GetContent(),score.ToString(),GetResult(score)));
            return questionAnswerInfos;
        }
    }
}
