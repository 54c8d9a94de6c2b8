/*
 * Scores a signal-voltage check on a vision sensor harness. The learner picks an ignition
 * position, then sets a multimeter and places probes on harness sockets. The ignition submit
 * handler hides the selector and opens the measurement panel. Socket drops and knob changes write
 * the shared signal, positive and negitive codes and call Jugement, which sets the meter reading
 * and awards credit; SubQuestion reports three step rows.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

namespace RepairMachine
{
    //点火开关---万用表设置---检测线束信号线    
    public class CheckthesignalvoltageofthevisionsensorForm : MTaskUIFormLogic
    {
        /// <summary>
        /// Sockets a probe scans at the end of a drag, taking the first within 30 units.
        /// </summary>
        public List<IDroperCanVisionsensorSignal> drops = new List<IDroperCanVisionsensorSignal>();

        [Header("=========万用表接线参数=========")]
        public MultimeterVisionsensorSignal multimeter;
        /// <summary>
        /// Codes kept up by the sockets, where -1 means empty; for signal, positive and negitive, 0
        /// means the red probe and 1 the black probe.
        /// </summary>
        public int VΩ = -1;
        public int com = -1;
        public int positive = -1;
        public int negitive = -1;
        public int signal = -1;
        public int pen1 = -1;
        public int pen2 = -1;

        //打分
        private float score = 0;
        /// <summary>
        /// Step scores are only ever raised here; full marks are 0.3 + 0.2 + 0.5 = 1.0.
        /// </summary>
        private float score1 = 0;
        private float score2 = 0;
        private float score3 = 0;

        //锁止档
        public ToggleGroupSelected lockGroup;
        //锁止点火档
        public Button lockSub;

        public GameObject check;

        private string lockAnswer;
        private string Module;
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            // Weighted total; with all three steps earned it comes to about 1.0 × 3 = 3.
            score = (score1 + score2 + score3) * 3;

            List<QuestionAnswerInfo> lists = new List<QuestionAnswerInfo>();


            lists.Add(new QuestionAnswerInfo("点火开关", lockAnswer, score1.ToString(), GetResult(score1)));
            lists.Add(new QuestionAnswerInfo("万用表调节到电压档", Module, score2.ToString(), GetResult(score2)));
            lists.Add(new QuestionAnswerInfo("测量信号线电压", GetCheckAnswer(), score3.ToString(), GetResult(score3)));

            return lists;
        }

        /// <summary>
        /// Joins the signal-wire and ground-wire descriptions with no separator; a code outside
        /// -1..1 adds nothing.
        /// </summary>
        private string GetCheckAnswer()
        {
            string res = string.Empty;

            switch (signal)
            {
                case -1:
                    res += "信号线没有接表笔";
                    break;
                case 0:
                    res += "信号线接红笔";
                    break;
                case 1:
                    res += "信号线接黑笔";
                    break;
            }
            switch (negitive)
            {
                case -1:
                    res += "搭铁线没有接表笔";
                    break;
                case 0:
                    res += "搭铁线接红笔";
                    break;
                case 1:
                    res += "搭铁线接黑笔";
                    break;
            }

            return res;
        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // Only the ON position earns 0.3; any choice then hides the selector and opens the
            // measurement panel.
            lockSub.OnClickAsObservable().Subscribe(_ =>
            {
                if (lockGroup.toggleIndex.Value == (int)lockerToggles.On)
                {
                    score1 = 0.3f;
                }
                switch (lockGroup.toggleIndex.Value)
                {
                    case (int)lockerToggles.Lock:
                        lockAnswer = "LOCK档";
                        break;
                    case (int)lockerToggles.Acc:
                        lockAnswer = "ACC档";
                        break;
                    case (int)lockerToggles.On:
                        lockAnswer = "ON档";
                        break;
                    case (int)lockerToggles.Start:
                        lockAnswer = "START档";
                        break;
                }

                lockGroup.gameObject.SetActive(false);

                check.SetActive(true);

            });


        }

        //视觉传感器：LOW端无正电，无搭铁电。控制模块模块故障灯报故，无视觉传感器报故




        public void Jugement()
        {
            // Runs after every knob change and socket drop or reset; the mode name is stored first
            // for the report.
            Module = multimeter.module.ToString();
            //电阻档

            if (multimeter.module == MultimeterVisionsensorSignal.Module.Ω)
            {
                // Ω mode gives no credit: a pen code of 0 shows "0", and a wire on the positive or
                // ground socket then overrides it with "1".
                if (pen1 == 0 || pen2 == 0)
                {
                    multimeter.valueText.text = "0";
                }
                if (positive != -1 || negitive != -1)
                {
                    multimeter.valueText.text = "1";
                }
            }
            //电压档
            else if (multimeter.module == MultimeterVisionsensorSignal.Module._20V)
            { 
                // Choosing the 20 V range earns 0.2 on any call in that mode.
                score2 = 0.2f;
                Debug.Log($"{signal}   {negitive}");
                // Red on signal with black on ground is the credited hookup, reading 0 and earning
                // 0.5. Red on supply with black on ground reads 5, the reverse reads -5, and
                // anything else reads 0.
                if (signal == 0 && negitive == 1)//  "信号线测量正常，故障应该是视觉传感器",
                {
                    score3 = 0.5f;
                    multimeter.valueText.text = "0";
                }
                else if (positive == 0 && negitive == 1)//  "信号线测量数据错误，可能视觉传感器六芯插接器12脚开路"
                {
                    multimeter.valueText.text = "5";

                }
                else if (positive == 1 && negitive == 0)  //  "信号线测量数据错误，可能视觉传感器六芯插接器110脚开路",
                {
                    multimeter.valueText.text = "-5";
                }
                else
                {
                    multimeter.valueText.text = "0";
                }

                // This check comes last, so a pen code of 0 forces "0" over every reading above.
                if (pen1 == 0 || pen2 == 0)
                {
                    multimeter.valueText.text = "0";
                }
            }
            else
            {
                // Other modes only ever write "0" here; when neither condition holds, SetKnob's
                // default reading stays.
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
