/*
 * Scores a three-step measurement task: choosing the ignition position, turning the multimeter to
 * a voltage range, and placing the red and black pens on the supply and ground wires. Drop slots
 * write which pen sits on each wire into the public int fields and then call Jugement. The
 * multimeter's SetKnob also calls Jugement, so the shown reading is recomputed after every pen
 * move or range change. Jugement and the lock button handler raise the step scores, and
 * SubQuestion turns them and the recorded answers into result rows.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    /// <summary>
    /// 测量供电线电压
    /// </summary>
    public class CheckthepowersupplyvoltageofthevisionsensorForm : MTaskUIFormLogic
    {
        public MultimeterVisionsensor multimeter;
        public List<IDroperCanVisionsensor> drops = new List<IDroperCanVisionsensor>();//Drop的列表
        /// <summary>
        /// For positive and negitive, -1 means no pen, 0 the red pen and 1 the black pen, as
        /// GetCheckAnswer reads them; drop slots store 0 when pen2 lands and 1 for pen1. A pen1 or
        /// pen2 value of 0 forces the voltage and Ω readings in Jugement to 0.
        /// </summary>
        public int VΩ = -1, com = -1, positive = -1, negitive = -1, pen1 = -1, pen2 = -1;
        private float score = 0;
        /// <summary>
        /// Step scores are 0.3 for ignition, 0.2 for the range and 0.5 for the probe, so a full run
        /// totals 1.0; the code here only assigns these award values, so a later wrong move does
        /// not take them back.
        /// </summary>
        private float score1 = 0;
        private float score2 = 0;
        private float score3 = 0;
        //Toggle
        public ToggleGroupSelected lockGroup;
        public Button lockSub;
        public GameObject check;
        private string lockAnswer;
        private string Module;

        /// <summary>
        /// One row per step, each with its answer text, score text and GetResult verdict;
        /// lockAnswer and Module stay null until the lock button or Jugement has set them.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> answerInfos = new List<QuestionAnswerInfo>
            {
                new QuestionAnswerInfo("点火开关", lockAnswer, score1.ToString(), GetResult(score1)),
                new QuestionAnswerInfo("万用表调节到电压档",Module, score2.ToString(), GetResult(score2)),
                new QuestionAnswerInfo("测量供电线电压",GetCheckAnswer(), score3.ToString(), GetResult(score3)),
            };
            return answerInfos;
        }

        /// <summary>
        /// Joins a supply-wire part and a ground-wire part; for example positive 0 and negitive 1
        /// give 供电线接红笔搭铁线接黑笔, and values outside -1..1 add nothing.
        /// </summary>
        private string GetCheckAnswer()
        {
            string result = string.Empty;

            switch (positive)
            {
                case -1:
                    result += "供电线没有接表笔";
                    break;
                case 0:
                    result += "供电线接红笔";
                    break;
                case 1:
                    result += "供电线接黑笔";
                    break;
            }

            switch (negitive)
            {
                case -1:
                    result += "搭铁线没有接表笔";
                    break;
                case 0:
                    result += "搭铁线接红笔";
                    break;
                case 1:
                    result += "搭铁线接黑笔";
                    break;
            }

            return result;
        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            lockSub.OnClickAsObservable().Subscribe(_ =>
            {
                // score1 is awarded only for the ON position and is not cleared here; the group is
                // then hidden and the check panel shown, so the position is chosen once.
                if (lockGroup.toggleIndex.Value == (int)lockerToggles.On) //2代表ON档
                {
                    score1 = 0.3f;
                }
                switch (lockGroup.toggleIndex.Value)
                {
                    case (int)lockerToggles.Lock: lockAnswer = "LOCK档"; break;
                    case (int)lockerToggles.Acc: lockAnswer = "ACC档"; break;
                    case (int)lockerToggles.On: lockAnswer = "ON档"; break;
                    case (int)lockerToggles.Start: lockAnswer = "START档"; break;
                }
                lockGroup.gameObject.SetActive(false);
                check.SetActive(true);
            });
        }

        /// <summary>
        /// 判断量程是否正确以及表笔是否接错
        /// </summary>
        public void Jugement()
        {
            // Recorded on every call, so the report shows the last mode judged.
            Module = multimeter.module.ToString();
            if (multimeter.module == MultimeterVisionsensor.Module.Ω)
            {
                // Order matters: the pen check writes 0, then any pen on a wire overrides it with
                // 1.
                if (pen1 == 0 || pen2 == 0)
                {
                    multimeter.valueText.text = "0";
                }
                if (positive != -1 || negitive != -1)
                {
                    multimeter.valueText.text = "1";
                }
            }
            else if (multimeter.module == MultimeterVisionsensor.Module._20V)
            {
                // Any voltage range earns the range score, even before a pen is placed.
                score2 = 0.2f;
                // Red on supply and black on ground reads 5 and earns the probe score; swapped
                // pens read -5; any other placement reads 0.
                if (negitive == 1 && positive == 0)
                {
                    multimeter.valueText.text = "5";
                    score3 = 0.5f;
                }
                else if (negitive == 0 && positive == 1)
                {
                    multimeter.valueText.text = "-5";
                }
                else
                {
                    multimeter.valueText.text = "0";
                }
                // Applied last, so a pen1 or pen2 value of 0 forces 0 over the wire result.
                if (pen1 == 0 || pen2 == 0)
                {
                    multimeter.valueText.text = "0";
                }
            }
            else if (multimeter.module == MultimeterVisionsensor.Module._200V)
            {
                score2 = 0.2f;
                if (negitive == 1 && positive == 0)
                {
                    multimeter.valueText.text = "5";
                    score3 = 0.5f;
                }
                else if (negitive == 0 && positive == 1)
                {
                    multimeter.valueText.text = "-5";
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
            else if (multimeter.module == MultimeterVisionsensor.Module._2V)
            {
                score2 = 0.2f;
                if (negitive == 1 && positive == 0)
                {
                    multimeter.valueText.text = "5";
                    score3 = 0.5f;
                }
                else if (negitive == 0 && positive == 1)
                {
                    multimeter.valueText.text = "-5";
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
            else if (multimeter.module != MultimeterVisionsensor.Module.off)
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
    }
}
