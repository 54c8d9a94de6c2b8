/*
 * Scores a CAN bus terminal resistance measurement exercise. Fields hold the ignition selection,
 * the multimeter jack, probe and pen connection indices, and ten score slots. Button handlers from
 * OnInit and the Jugement method set slots to fixed values when a step is right, and Jugement also
 * writes the reading shown on the multimeter. The first confirm button freezes every drag-and-drop
 * piece before the result panel appears, and SubQuestion turns the slots into answer rows at
 * submission.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RepairMachine
{
    public class DetectionofCANbusterminalresistanceForm : MTaskUIFormLogic
    {
        //车钥匙模型
        public CANLocker cANLocker;

        //万用表
        public Multimeter multimeter;

        public GameObject result;

        public GameObject result1;

        /// <summary>
        /// Hidden by the first confirm button and shown by Jugement only after a correct 60
        /// reading.
        /// </summary>
        public Button nextBtn;

        /// <summary>
        /// 当前得分
        /// </summary>
        private float score1 = 0, score2 = 0, score3 = 0, score4 = 0,
            score5 = 0, score6 = 0, score7 = 0, score8 = 0, score9 = 0, score10 = 0;
        //点火开关档位选择
        public Button lockerBtn;

        //档位
        public ToggleGroupSelected lockerToggle;

        public ToggleGroupSelected resultToggle;

        public Button ensureBtn;

        public ToggleGroupSelected resultToggle1;

        public Button ensureBtn1;

        public Button sub_btn;
        public Button exitBtn;

        public List<IDropCanCAN> drops = new List<IDropCanCAN>();

        public List<IDragerCAN> dragers = new List<IDragerCAN>();

        /// <summary>
        /// The six connection fields start at -1, meaning not connected; Jugement compares them
        /// only against 0 and 1.
        /// </summary>
        public int VΩ = -1;

        public int com = -1;

        public int positive = -1;

        public int negitive = -1;

        public int pen1 = -1;

        public int pen2 = -1;
        /// <summary>
        /// Each handler assigns a slot instead of adding to it, so pressing a button again cannot
        /// raise the score, and nothing here sets a slot back to 0.
        /// </summary>
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            lockerBtn.OnClickAsObservable().Subscribe(_ =>
            {
                // Pressing the ignition button while Lock is selected earns score1.
                if (lockerToggle.toggleIndex.Value == (int)lockerToggles.Lock)
                {
                    score1 = 0.1f;
                }
            });
            nextBtn.OnClickAsObservable().Subscribe(_ =>
            {
                result1.SetActive(true);
            });
            // Disables every drop target component and every dragger's EventTrigger, so the wiring
            // cannot change after the answer is confirmed.
            ensureBtn.OnClickAsObservable().Subscribe(_ =>
            {
                foreach (IDropCanCAN item in drops)
                {
                    item.enabled = false;
                }

                foreach (IDragerCAN item in dragers)
                {
                    item.GetComponent<EventTrigger>().enabled = false;
                }
                nextBtn.gameObject.SetActive(false);
                // Index 2 is the option GetResult labels 60Ω.
                if (resultToggle.toggleIndex.Value == 2)
                {
                    score9 = 0.1f;
                }
                result1.SetActive(true);
            });
            ensureBtn1.OnClickAsObservable().Subscribe(_ =>
            {
                // Index 0 earns score10; the panel closes either way.
                if (resultToggle1.toggleIndex.Value == 0)
                {
                    score10 = 0.1f;
                }
                result1.SetActive(false);
            });
        }

        /// <summary>
        /// Only two jack layouts do anything: VΩ=0 with com=1, or the reverse; any other layout
        /// leaves the reading unchanged. The first layout earns score2 and score3 at once, then the
        /// multimeter module picks the branch. Example: module Ω, pen1 and pen2 at -1, positive 1
        /// and negitive 0 give scores 2, 3, 6, 7 and 8, a reading of 60 and the next button.
        /// </summary>
        public void Jugement()
        {
            if (VΩ == 0 && com == 1)
            {
                score2 = 0.1f;
                score3 = 0.1f;
                if (multimeter.module == Multimeter.Module.Ω)
                {
                    // Pens are checked before the probe leads, so while either pen index is 0 the
                    // reading is 0 and the probe scores are not reached on this call.
                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";
                        score4 = 0.1f;
                        score5 = 0.1f;
                        return;
                    }

                    if (positive == 0 && negitive == 1)
                    {
                        score6 = 0.1f;
                        score7 = 0.15f;
                        score8 = 0.15f;
                        multimeter.valueText.text = "60";
                        nextBtn.gameObject.SetActive(true);
                    }
                    else if (positive == 1 && negitive == 0)
                    {
                        score6 = 0.1f;
                        score7 = 0.15f;
                        score8 = 0.15f;
                        multimeter.valueText.text = "60";
                        nextBtn.gameObject.SetActive(true);

                    }
                    else
                    {
                        // Any other probe combination, including none connected, shows 1.
                        multimeter.valueText.text = "1";
                    }
                }
                else if (multimeter.module == Multimeter.Module._20V)
                {
                    // In the 20V module every probe and pen combination reads 0.
                    if (negitive == 1 && positive == 0)
                    {
                        multimeter.valueText.text = "0";
                    }
                    else
                    {
                        multimeter.valueText.text = "0";
                    }

                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";
                        return;
                    }
                }
                else
                {
                    // In any other module the reading becomes 0 only when a pen or probe index is
                    // set; with all at -1 the text keeps its previous value.
                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";
                    }
                    if (positive != -1 || negitive != -1)
                    {
                        multimeter.valueText.text = "0";
                        return;
                    }

                }
            }
            else
            {
                // With the jacks swapped, only the reading changes and no score is earned.
                if (VΩ == 1 && com == 0)
                {
                    if (pen1 == 0 || pen2 == 0)
                    {
                        multimeter.valueText.text = "0";
                        return;
                    }
                    multimeter.valueText.text = "1";
                }
            }
        }

        /// <summary>
        /// 获取车钥匙选中档位
        /// </summary>
        /// <returns></returns>
        private string GetLocker()
        {
            string content = "开关选择了";

            // Only Lock awards score1 here; other known positions add text only, and an unknown
            // index leaves just the prefix.
            switch (lockerToggle.toggleIndex.Value)
            {
                case (int)lockerToggles.Lock:
                    content += "LOCK档";
                    score1 = 0.1f;
                    break;
                case (int)lockerToggles.Acc:
                    content += "ACC档";
                    break;
                case (int)lockerToggles.On:
                    content += "ON档";
                    break;
                case (int)lockerToggles.Start:
                    content += "START档";
                    break;
                default:
                    break;
            }

            return content;
        }

        private string GetResult()
        {
            string content = string.Empty;

            // Maps the result toggle to its resistance label; an index outside 0 to 3 yields an
            // empty string.
            switch (resultToggle.toggleIndex.Value)
            {
                case 0:
                    content += "120Ω";
                    break;
                case 1:
                    content += "1Ω";
                    break;
                case 2:
                    content += "60Ω";
                    break;
                case 3:
                    content += "0Ω";
                    break;
                default:
                    break;
            }

            return content;
        }

        /// <summary>
        /// Arguments are evaluated left to right, so GetLocker runs before score1.ToString() and a
        /// Lock selection at submission already shows in the first row. Every other row's answer
        /// text depends only on whether its slot is zero.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
            //点火开关
            infos.Add(new QuestionAnswerInfo("点火开关", GetLocker(), score1.ToString(), GetResult(score1)));

            //红表笔连接表
            infos.Add(new QuestionAnswerInfo("红表笔接表", score2 == 0 ? "未连接VΩ孔" : "连接VΩ孔", score2.ToString(), GetResult(score2)));
            //黑表笔连接表
            infos.Add(new QuestionAnswerInfo("黑表笔接表", score3 == 0 ? "未连接COM孔" : "连接COM孔", score3.ToString(), GetResult(score3)));
            // score4 and score5 are earned together by the pen check in the Ω branch, so this row
            // and the next pass or fail together.
            infos.Add(new QuestionAnswerInfo("调到电阻档", score4 == 0 ? "未选电阻档" : "选择电阻档", score4.ToString(), GetResult(score4)));
            infos.Add(new QuestionAnswerInfo("对接表笔校准万用表", score5 == 0 ? "未对接表笔" : "对接了表笔", score5.ToString(), GetResult(score5)));
            infos.Add(new QuestionAnswerInfo("调到电阻档", score6 == 0 ? "未选电阻档" : "选择电阻档", score6.ToString(), GetResult(score6)));

            //连接车辆测试线+
            infos.Add(new QuestionAnswerInfo("红表笔连接CAN-H线", score7 == 0 ? "未连接" : "连接正确", score7.ToString(), GetResult(score7)));
            //连接车辆测试线-
            infos.Add(new QuestionAnswerInfo("黑表笔连接CAN-L线", score8 == 0 ? "未连接" : "连接正确", score8.ToString(), GetResult(score8)));

            // Reports only the answer from the second confirmation.
            infos.Add(new QuestionAnswerInfo("CAN总线电阻是否正常", score10 == 0 ? "不正常" : "正常", score10.ToString(), GetResult(score10)));
            return infos;
        }
    }
}
