/*
 * Grades a multimeter calibration exercise. Jugement reads which sockets and points the probes are
 * on, writes the matching reading to the multimeter, and records scores for the resistance steps.
 * OnOpen clears the scores and descriptions, and SubQuestion later reports them as two answer
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    public class MultimeterCalibrationTaskForm : MTaskUIFormLogic
    {
        public List<IDroperCan1> drops = new List<IDroperCan1>();

        public Multimeter1 multimeter;
        public int VΩ = 1;
        public int com = 0;
        /// <summary>
        /// Connection fields start at -1, and Jugement treats any other value as attached.
        /// </summary>
        public int positive = -1;
        public int negitive = -1;
        public int pen1 = -1;
        public int pen2 = -1;

        private float score1 = 0;
        private string content1 = string.Empty;

        private float score2 = 0;
        private string content2 = string.Empty;


        public Button sub_btn;
        public Button close_btn;

        /// <summary>
        /// Only the pairs VΩ=0/com=1 and VΩ=1/com=0 are handled, and any other pair returns with
        /// the display unchanged. Scores are only ever raised here and are cleared only by OnOpen.
        /// </summary>
        public void Jugement()
        {
            ///设置档位0  pen1-pen2 vo-com   测量电阻
            if (VΩ == 0 && com == 1)
            {
                if (multimeter.module == Multimeter1.Module.Ω)
                {
                    score1 = 0.5f;
                    content1 = "红色表笔拖拽至“VΩ”孔；黑色表笔拖拽至“COM”孔；将万用表调到电阻档，万用表显示为1;";
                    // Example: in Ω mode with pen1 = 0, both scores become 0.5 and the reading
                    // shows 0. With neither pen at 0, it shows 1.
                    if (pen1 == 0 || pen2 == 0)
                    {
                        score2 = 0.5f;
                        content2 = "将万用表红表笔和黑表笔对接，万用表显示电阻为0;";
                        multimeter.valueText.text = "0";
                    }
                    else
                    {
                        multimeter.valueText.text = "1";
                    }
                }
                else if (multimeter.module == Multimeter1.Module._20V)///红色连接电源正极  黑色连接地线  20v档 显示13.7v
                {
                    if (negitive == 1 && positive == 0)
                    {
                        multimeter.valueText.text = "13.7";
                    }
                    else
                    {
                        multimeter.valueText.text = "0";
                    }
                    // This check runs after the voltage check, so a pen value of 0 replaces a 13.7
                    // reading with 0.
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
                    // In modes other than Ω and 20V, attaching to either supply point reads 0.
                    if (positive != -1 || negitive != -1)
                    {
                        multimeter.valueText.text = "0";
                    }
                }
            }
            ///设置档位1  红表笔-地线 黑表笔-正极   电压计量
            else if (VΩ == 1 && com == 0)
            {
                // No case in this branch gives a nonzero reading. Without pen contact or a supply
                // attachment, the reading is left as it was.
                if (pen1 == 0 || pen2 == 0)
                {
                    multimeter.valueText.text = "0";
                }
                if (positive != -1 || negitive != -1)
                {
                    multimeter.valueText.text = "0";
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
          
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // Scores reset on every open, so a reopened form does not carry over an earlier
            // attempt.
            score1 = 0;
            score2 = 0;
            content1 = string.Empty;
            content2 = string.Empty;
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> questionAnsweres = new List<QuestionAnswerInfo>();

            // The correctness flag is the string form of score != 0, for example "True" once
            // score1 is 0.5.
            questionAnsweres.Add(new QuestionAnswerInfo("万用表调到电阻档", content1, score1.ToString(), (score1 != 0).ToString()));

            questionAnsweres.Add(new QuestionAnswerInfo("万用表红表笔和黑表笔对接", content2, score2.ToString(), (score2 != 0).ToString()));

            return questionAnsweres;
        }
    }
}
