/*
 * Scores a resistance measurement on a vision sensor harness. The learner picks an ignition
 * position, confirms two connector disconnections, then sets a multimeter and places its two
 * probes on harness wires. The button handlers in OnInit show the panels in a fixed order, each
 * hiding its own panel and opening the next. Probe drags and knob changes write pen1 and pen2 and
 * call Jugement, which sets the meter reading and awards credit. SubQuestion turns the five step
 * scores into report rows.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

namespace RepairMachine
{
    //点火开关---万用表设置---切断视觉传感器线束插接器----测量线束测量阻值
    public class ChecktheresistancelofthevisionsensorForm : MTaskUIFormLogic
    {
        /// <summary>
        /// Sockets a dragged probe can snap to; each probe scans this list at the end of a drag for
        /// one within 20 units.
        /// </summary>
        public List<IDroperCanVisionsensorSignalresistancel> drops = new List<IDroperCanVisionsensorSignalresistancel>();


        [Header("=========万用表接线参数=========")]
        public MultimeterVisionsensorSignalresistancel multimeter;
        /// <summary>
        /// Connection codes, where -1 means nothing is attached. pen1 and pen2 record the wire each
        /// probe touches: 0 signal, 1 supply, 2 ground, as GetResistancelAnswer words them.
        /// </summary>
        public int VΩ = -1;
        public int com = -1;
        public int positive = -1;
        public int negitive = -1;
        public int pen1 = -1;
        public int pen2 = -1;

        //打分
        private float score = 0;
        /// <summary>
        /// Step scores are only ever raised in this class and never reset, so a step stays credited
        /// once earned; full marks add up to 0.2 + 0.2 + 0.1 + 0.1 + 0.4 = 1.0.
        /// </summary>
        private float score1 = 0;
        private float score2 = 0;
        private float score3 = 0;
        private float score4 = 0;
        private float score5 = 0;

        /// <summary>
        /// Mode text for the report; it stays "OFF" until Jugement copies the multimeter's mode
        /// name, such as "Ω".
        /// </summary>
        private string Module = "OFF";

        //锁止档
        public ToggleGroupSelected lockGroup;
        //拔出组1
        public ToggleGroupSelected cut1Group;
        //拔出组2
        public ToggleGroupSelected cut2Group;
        //锁止点火档
        public Button lockSub;
        //切断1
        public Button cut1btn;
        //切断2
        public Button cut2btn;



        public GameObject check;
        //切断1
        public GameObject cut1;
        //切断2
        public GameObject cut2;

        /// <summary>
        /// Chosen ignition position text; null until the ignition submit button is pressed.
        /// </summary>
        private string lockAnswer;
        /// <summary>
        /// Each row carries the learner's answer, its score and GetResult of that score. The two
        /// connector rows derive their answer from the score, so a wrong choice reads as connected.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> lists = new List<QuestionAnswerInfo>();

            lists.Add(new QuestionAnswerInfo("点火开关", lockAnswer, score1.ToString(), GetResult(score1)));
            lists.Add(new QuestionAnswerInfo("将万用表调节到电阻档", Module, score2.ToString(), GetResult(score2)));
            lists.Add(new QuestionAnswerInfo("断开控制模块端视觉传感器线束插接器", score3 == 0 ? "连接" : "断开", score3.ToString(), GetResult(score3)));
            lists.Add(new QuestionAnswerInfo("断开视觉传感器端线束插接器", score4 == 0 ? "连接" : "断开", score4.ToString(), GetResult(score4)));
            Debug.Log("万用表档位：" + Module + "," + GetResistancelAnswer());
            lists.Add(new QuestionAnswerInfo("显示电阻", "万用表档位：" + Module + "," + GetResistancelAnswer(), score5.ToString(), GetResult(score5)));


            return lists;
        }

        /// <summary>
        /// Black probe (pen1) first, red probe (pen2) second; a code outside -1..2 leaves its half
        /// empty.
        /// </summary>
        private string GetResistancelAnswer()
        {
            string str1 = string.Empty;
            string str2 = string.Empty;
            switch (pen1)
            {
                case -1:
                    str1 = "黑笔笔未接线";
                    break;
                case 0:
                    str1 = "黑笔连接到了信号线";
                    break;
                case 1:
                    str1 = "黑笔接到了供电线";
                    break;
                case 2:
                    str1 = "黑笔连接到了搭铁线";
                    break;
            }
            switch (pen2)
            {
                case -1:
                    str2 = "红笔笔未接线";
                    break;
                case 0:
                    str2 = "红笔连接到了信号线";
                    break;
                case 1:
                    str2 = "红笔接到了供电线";
                    break;
                case 2:
                    str2 = "红笔连接到了搭铁线";
                    break;
            }
            Debug.Log(str1 + "," + str2);
            return str1 + "," + str2;
        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // Only the LOCK position earns 0.2; any choice then hides the selector and opens the
            // first connector panel.
            lockSub.OnClickAsObservable().Subscribe(_ =>
            {

                if (lockGroup.toggleIndex.Value == (int)lockerToggles.Lock)
                {
                    score1 = 0.2f;
                }
                lockGroup.gameObject.SetActive(false);
                switch (lockGroup.toggleIndex.Value)
                {
                    case (int)lockerToggles.Lock:
                        lockAnswer = "LOCK档";
                        score1 = 0.2f;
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
                cut1.SetActive(true);

            });

            // Toggle index 1 earns 0.1, and either way the second connector panel comes next.
            cut1btn.OnClickAsObservable().Subscribe(_ =>
            {
                if (cut1Group.toggleIndex.Value == 1)
                {
                    score3 = 0.1f;
                }
                cut1.SetActive(false);
                cut2.SetActive(true);

            });

            cut2btn.OnClickAsObservable().Subscribe(_ =>
            {

                if (cut2Group.toggleIndex.Value == 1)
                {
                    score4 = 0.1f;
                }
                cut2.SetActive(false);
                check.SetActive(true);
            });
        }

        //视觉传感器：LOW端无正电，无搭铁电。控制模块模块故障灯报故，无视觉传感器报故
        public void Jugement()
        {
            // Runs after every knob change and probe placement or removal, so the report keeps the
            // last mode used.
            Module = multimeter.module.ToString();
            //电阻档

            if (multimeter.module == MultimeterVisionsensorSignalresistancel.Module.Ω)
            {
                score2 = 0.2f;
                // An unplugged probe shows "1", the open reading. Both probes on the same wire
                // code, e.g. pen1 = 0 and pen2 = 0, show "0" and earn 0.4; different wires show
                // "1".
                if (pen1 == -1 || pen2 == -1)
                {
                    multimeter.valueText.text = "1";
                }
                else if (pen1 == pen2)
                {
                    multimeter.valueText.text = "0";
                    score5 = 0.4f;
                }
                else
                {
                    multimeter.valueText.text = "1";
                }
            }
            else
            {
                // SetKnob calls this after writing its default reading, so this value is the one
                // left shown; OFF therefore reads "0" instead of blank.
                multimeter.valueText.text = "0";
            }
        }
    }
}
