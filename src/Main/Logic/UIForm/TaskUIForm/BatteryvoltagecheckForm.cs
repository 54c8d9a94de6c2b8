/*
 * Grades a multimeter battery-voltage exercise from plain int fields. The fields record which lead
 * sits in each meter jack, which lead touches each battery terminal and which leads are on the
 * probes, with 0 meaning red, 1 black and -1 none. The public Jugement reads those fields and the
 * meter mode, writes the displayed reading and sets step scores. A popup shown after the
 * resistance check is graded by its own submit button, wired in OnInit. SubQuestion turns the four
 * step scores and the answer texts into four result rows.
 */
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace RepairMachine
{
    public class BatteryvoltagecheckForm : MTaskUIFormLogic
    {
        public Multimeter multimeter;
        public List<IDroperCan> drops = new List<IDroperCan>();
        /// <summary>
        /// VΩ对应的孔  
        /// 0:红色
        /// 1:黑色
        /// -1:未插入
        /// </summary>
        public int VΩ = -1;
        /// <summary>
        /// COM对应的孔
        /// 0:红色
        /// 1:黑色
        /// -1:未插入
        /// </summary>
        public int com = -1;
        /// <summary>
        /// 正极连接的线  0红  1黑 -1 没接线
        /// </summary>
        public int positive = -1;
       /// <summary>
       /// 负极连接的线  0红  1黑 -1 没接线
       /// </summary>
        public int negitive = -1;
        /// <summary>
        /// 第一根检测表笔  0红 1黑  -1无表笔
        /// </summary>
        public int pen1 = -1;
        /// <summary>
        /// 第二根检测表笔 0红 1黑  -1无表笔
        /// </summary>
        public int pen2 = -1;

        /// <summary>
        /// Popup for the probe-contact check. It appears one second after a red probe is detected
        /// in resistance mode, and taskSubBtn grades and destroys it.
        /// </summary>
        public GameObject task;

        public Button taskSubBtn;

        public GameObject waring;

        /// <summary>
        /// Step scores: score1 is 0.1 for correct jacks in resistance mode, score2 is 0.3 from the
        /// popup, score3 is 0.2 for the 20 V range, and score4 is 0.4 for a correct-polarity
        /// reading. Together they make 1.0.
        /// </summary>
        private float score1;

        private float score2;

        private float score3;

        private float score4;

        private string answer1="";

        private string answer2="";

        private string answer3="";

        /// <summary>
        /// Set to 表线接反 when the jacks are swapped, and appended to the measurement row text.
        /// </summary>
        private string answer4="";
       
        /// <summary>
        ///提交按钮
        /// </summary>
        public Button sub_btn;
        /// <summary>
        /// 退回按钮
        /// </summary>
        public Button close_btn;
        /// <summary>
        /// 警告
        /// </summary>
        private void Warning()
        {
            // Each call starts its own one-second timer. After quick repeated calls, the warning
            // is hidden when the first timer fires.
            waring.SetActive(true);
            Observable.Timer(TimeSpan.FromSeconds(1))
                .Subscribe(_ => waring.SetActive(false));
        }
      /// <summary>
      /// 判定
      /// </summary>
        public void Jugement()
        {
            // Only two full jack layouts are handled: red in VΩ with black in COM, or the reverse.
            // Any other layout, including a missing lead, returns without touching the display.
            if (VΩ == 0 && com == 1)
            {
                if (multimeter.module == Multimeter.Module.Ω)
                {
                    // Correct jacks in resistance mode earn score1 at once, before any probe
                    // contact.
                    score1 = 0.1f;
                    // A red lead on either probe reads 0, and one second later the popup opens.
                    // The check on task is false once Destroy has run, so a graded popup is not
                    // reopened.
                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";
                        Observable.Timer(TimeSpan.FromSeconds(1))
                            .Subscribe(_ =>
                            {
                                if (task)
                                {
                                    task.SetActive(true);
                                }
                            });
                    }
                    else
                    {
                        multimeter.valueText.text = "1";
                    }
                    // Any lead on a battery terminal in resistance mode overrides the reading with
                    // 1 and flashes the warning.
                    if (positive != -1 || negitive != -1)
                    {
                        Warning();
                        multimeter.valueText.text = "1";
                    }
                }
                else if (multimeter.module == Multimeter.Module._20V)
                {
                    // The 20 V range with correct jacks earns score3 whatever is connected. Black
                    // on negative with red on positive reads 13.7 and earns score4. Swapped
                    // terminal leads read -13.7 with no points, and anything else reads 0.
                    score3 = 0.2f;
                    if (negitive == 1 && positive == 0)
                    {
                        multimeter.valueText.text = "13.7";
                        score4 = 0.4f;
                    }
                    else if (negitive == 0 && positive == 1)
                    {
                        multimeter.valueText.text = "-13.7";
                    }
                    else
                    {
                        multimeter.valueText.text = "0";
                    }
                    // A red lead on a probe overrides the reading with 0, but a score4 already set
                    // above stays.
                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";
                    }

                }
                else
                {
                    // Any mode other than resistance or 20 V only ever shows 0 here.
                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";
                    }
                    if (positive != -1 || negitive != -1)
                    {
                        multimeter.valueText.text = "0";
                    }
                }
            }
            else if (VΩ == 1 && com == 0)
            {
                // Swapped jacks earn no step score, and the polarity sign flips: red on negative
                // with black on positive reads 13.7 without earning score4.
                answer4 = "表线接反";
                if (multimeter.module == Multimeter.Module.Ω)
                {
                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";                  
                    }
                    if (positive != -1 || negitive != -1)
                    {
                        multimeter.valueText.text = "0";
                    }
                }
                else if (multimeter.module == Multimeter.Module._20V)
                {
                    if (negitive == 1 && positive == 0)
                    {
                        multimeter.valueText.text = "-13.7";
                    }
                    else if (negitive == 0 && positive == 1)
                    {
                        multimeter.valueText.text = "13.7";
                    }
                    else
                    {
                        multimeter.valueText.text = "0";
                    }
                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";
                    }

                }
                else
                {
                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";
                    }
                    if (positive != -1 || negitive != -1)
                    {
                        multimeter.valueText.text = "0";
                    }
                }
            }
            else
            {
                return;
            }
        }

       

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            taskSubBtn.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    // GetComponentInChildren takes the first ToggleGroupSelected under the popup.
                    // Index 0 scores 0 and any other index 0.3. The popup is then destroyed, which
                    // the timer check in Jugement relies on.
                    score2 = task.GetComponentInChildren<ToggleGroupSelected>().toggleIndex.Value == 0 ? 0 : 0.3f;
                    Destroy(task);
                });
        }

        private string GetAnswer1()
        {
            // Describes each jack separately and joins the two with a comma. For example, VΩ=0 and
            // com=1 give 红线接VΩ口,黑线线接COM口. Values outside -1..1 keep the 未接表线 default.
            string scoreOrFailLog1 = "未接表线";
            string scoreOrFailLog2 = "未接表线";

            switch (VΩ)
            {
                case -1:
                    scoreOrFailLog1 = "VΩ孔未接线";
                    break;
                case 0:
                    scoreOrFailLog1 = "红线接VΩ口";
                    break;
                case 1:
                    scoreOrFailLog1 = "黑线线接VΩ口";
                    break;
                default:
                    break;
            }

            switch (com)
            {
                case -1:
                    scoreOrFailLog2 = "COM孔未接线";
                    break;
                case 0:
                    scoreOrFailLog2 = "红线接COM口";
                    break;
                case 1:
                    scoreOrFailLog2 = "黑线线接COM口";
                    break;
                default:
                    break;
            }

            return scoreOrFailLog1 + "," + scoreOrFailLog2;
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> questionAnswerInfos = new List<QuestionAnswerInfo>();

            questionAnswerInfos.Add(new QuestionAnswerInfo("红色表笔拖拽至“VΩ”孔；黑色表笔拖拽至“COM”孔；将万用表调到电阻档，万用表显示为1",GetAnswer1(), score1.ToString(),GetResult(score1)));

            // Rows two and three choose their answer text only by whether the step score is 0.
            questionAnswerInfos.Add(new QuestionAnswerInfo("对接表笔检验万用表", score2==0?"未对接表笔":"对接了表笔", score2.ToString(), GetResult(score2)));

            questionAnswerInfos.Add(new QuestionAnswerInfo("选择V——20量程", score3 == 0 ? "量程选择错误" : "量程选择20V", score3.ToString(), GetResult(score3)));

            Debug.Log(score4 == 0 ? "显示电压" + multimeter.valueText.text + answer4 : "显示电压13.7v");

            // With score4 set, the text is fixed at 13.7v. Otherwise it shows the meter's current
            // reading plus answer4; for example, swapped jacks with red on positive give
            // 显示电压-13.7V:表线接反.
            questionAnswerInfos.Add(new QuestionAnswerInfo("测量", score4 == 0 ? "显示电压" + multimeter.valueText.text +"V:"+ answer4 : "显示电压13.7v", score4.ToString(), GetResult(score4)));

            return questionAnswerInfos;
        }
    }
}
