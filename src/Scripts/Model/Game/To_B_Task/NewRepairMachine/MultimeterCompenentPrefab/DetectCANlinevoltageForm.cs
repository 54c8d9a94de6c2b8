/*
 * Runs a step-by-step oscilloscope task for measuring CAN line voltage and scores each step.
 * OnInit shows the first panel in steps and wires three buttons; each button records the user's
 * choice and score, then opens the next panel one second later. It also wires two dropdowns that
 * resize the wave graphic, relabel the axis and score the chosen setting. Jugement turns the
 * public CAN_H, CAN_L and negative codes into answer labels and probe scores. SubQuestion packs
 * every recorded answer and score into the result list.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework.Event;
using UnityEngine.UI;
using UniRx;
using System;

namespace RepairMachine
{
    public class DetectCANlinevoltageForm : MTaskUIFormLogic
    {
        public List<IDropCanDetectCAN> drops = new List<IDropCanDetectCAN>();
        public List<IDragerDetectCAN> dragers = new List<IDragerDetectCAN>();
        /// <summary>
        /// Probe codes read by Jugement. -1 means no probe and 0 to 2 map to the labels set there;
        /// negative also accepts 3.
        /// </summary>
        public int CAN_H = -1;
        public int CAN_L = -1;
        public int negative = -1;

        float score = 0;
        float score1 = 0;
        float score2 = 0;
        float score3 = 0;
        float score4 = 0;
        float score5 = 0;
        float score6 = 0;
        float score7 = 0;
        float score8 = 0;
        float score9 = 0;


        /// <summary>
        /// Step panels. UpdateStep keeps exactly one of them active, by index.
        /// </summary>
        public GameObject[] steps;
        public Dropdown timeDrop;
        public Dropdown voltsDrop;
        public RectTransform wave;
        /// <summary>
        /// Axis labels rewritten by the volts dropdown. At least three entries are needed, because
        /// indexes 0 to 2 are written.
        /// </summary>
        public Text[] texts;

        public ToggleGroupSelected groupSelected;
        public Button toolSubBtn;

        public Button openBtn;

        public ToggleGroupSelected locker;
        public Button lockerBtn;

        string findWaveDevice;
        string lockerState;
        string answer1;
        string answer2;
        string answer3;
        string answer4;
        string answer5;
        string answer6;
        string answer7;
        string answer8;
        string answer9;


        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
             UpdateStep(0);
            // Device pick: records the label for the chosen toggle index. Only index 3 assigns
            // score1 = 0.1; other choices leave score1 as it was.
            toolSubBtn.OnClickAsObservable().Subscribe(_ =>
            {
                switch (groupSelected.toggleIndex.Value)
                {
                    case 0:
                        findWaveDevice = "笔记本电脑";
                        break;
                    case 1:
                        findWaveDevice = "电笔";
                        break;
                    case 2:
                        findWaveDevice = "网线测量仪";
                        break;
                    case 3:
                        findWaveDevice = "示波器";
                        score1 = 0.1f;
                        break;
                    case 4:
                        findWaveDevice = "汽车检测仪";
                        break;
                    case 5:
                        findWaveDevice = "万用表";
                        break;
                    case 6:
                        findWaveDevice = "卷尺";
                        break;
                    case 7:
                        findWaveDevice = "尖嘴钳";
                        break;
                    default:
                        break;
                }
                // Step 1 appears one second after submit. AddTo ties the timer subscription to
                // this component, so it is disposed when the object is destroyed.
                Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(b => { UpdateStep(1); }).AddTo(this);
            });

            openBtn.OnClickAsObservable().Subscribe(_ =>
            {
                // Pressing the power button always earns 0.1. SubQuestion reports the power row as
                // not opened only while score2 is 0.
                score2 = 0.1f;
                Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(b => { UpdateStep(2); }).AddTo(this);
            });

            lockerBtn.OnClickAsObservable().Subscribe(_ =>
            {
                // score3 is cleared first so only the latest choice counts, and only the On
                // position earns 0.1. The cases compare the int value of each lockerToggles member
                // with the group's index.
                score3 = 0;
                switch (locker.toggleIndex.Value)
                {
                    case (int)lockerToggles.Lock:
                        lockerState = "LOCK档";
                        break;
                    case (int)lockerToggles.Acc:
                        lockerState = "ACC档";
                        break;
                    case (int)lockerToggles.On:
                        lockerState = "ON档";
                        score3 = 0.1f;
                        break;
                    case (int)lockerToggles.Start:
                        lockerState = "START档";
                        break;
                    default:
                        break;
                }
                Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(b => { UpdateStep(3); }).AddTo(this);
            });

            float widthOffset = 9353f;
            timeDrop.onValueChanged.AddListener((value) =>
            {
                answer9 = timeDrop.options[value].text;
                // Each step of the time dropdown widens the wave by 9353 / 7, about 1336.14. Value
                // 0 gives 647, value 1 gives about 1983.14, and value 7 gives 647 + 9353 = 10000.
                float x = widthOffset / 7;

                Vector2 size = wave.sizeDelta;
                size.x = 647f + value * x;
                wave.sizeDelta = size;
                score9 = 0;
                // Only time options 1 and 2 score 0.15; any other choice leaves score9 at 0.
                if (value == 1 || value == 2)
                {
                    score9 = 0.15f;
                }
            });

            voltsDrop.onValueChanged.AddListener((value) =>
            {
                answer8 = voltsDrop.options[value].text;
                float y = 42f;
                Vector2 size = wave.sizeDelta;
                // Options 0 to 4 share a height of 560. From option 5 on, the height shrinks by 42
                // per step: 5 gives 336 - 210 + 4 = 130, 6 gives 88, 7 gives 46 and 8 gives 4.
                if (value < 5)
                {
                    size.y = 560f;
                }
                else
                {
                    size.y = 336 - value * y + 4;
                }
                wave.sizeDelta = size;
                score8 = 0;
                // Rewrites the bottom, middle and top labels around 2.5 V for each scale. Only
                // option 5 earns score8 = 0.15, and options past 8 leave the labels as they were.
                switch (value)
                {
                    case 0:
                        texts[0].text = "2480mv";
                        texts[1].text = "2500mv";
                        texts[2].text = "2520mv";
                        break;
                    case 1:
                        texts[0].text = "2450mv";
                        texts[1].text = "2500mv";
                        texts[2].text = "2550mv";
                        break;
                    case 2:
                        texts[0].text = "2400mv";
                        texts[1].text = "2500mv";
                        texts[2].text = "2600mv";
                        break;
                    case 3:
                        texts[0].text = "2300mv";
                        texts[1].text = "2500mv";
                        texts[2].text = "2700mv";
                        break;
                    case 4:
                        texts[0].text = "2000mv";
                        texts[1].text = "2500mv";
                        texts[2].text = "3000mv";
                        break;
                    case 5:
                        texts[0].text = "1.5v";
                        texts[1].text = "2.5v";
                        texts[2].text = "3.5v";
                        score8 = 0.15f;
                        break;
                    case 6:
                        texts[0].text = "0.5v";
                        texts[1].text = "2.5v";
                        texts[2].text = "4.5v";
                        break;
                    case 7:
                        texts[0].text = "-2.5v";
                        texts[1].text = "2.5v";
                        texts[2].text = "7.5v";
                        break;
                    case 8:
                        texts[0].text = "-7.5v";
                        texts[1].text = "2.5v";
                        texts[2].text = "12.5v";
                        break;

                    default:
                        break;
                }
            });

            // These values are set after the listeners are attached, so the handlers apply the
            // initial size and labels. Unity's Dropdown fires onValueChanged only when the value
            // actually changes, so a dropdown already at that value does not run its handler here.
            timeDrop.value = 0;
            voltsDrop.value = 8;
        }

        public void Jugement()
        {

            // Codes outside the listed cases leave the previous answer label unchanged.
            switch (CAN_H)
            {
                case -1:
                    answer4 = "CAN_H未接表笔";
                    break;
                case 0:
                    answer4 = "CAN_H接CH1红笔";
                    break;
                case 1:
                    answer4 = "CAN_H接CH2红笔";
                    break;
                case 2:
                    answer4 = "CAN_H接黑笔";
                    break;
            }
            switch (CAN_L)
            {
                case -1:
                    answer5 = "CAN_L未接表笔";
                    break;
                case 0:
                    answer5 = "CAN_L接CH1红笔";
                    break;
                case 1:
                    answer5 = "CAN_L接CH2红笔";
                    break;
                case 2:
                    answer5 = "CAN_L接黑笔";
                    break;
            }

            // && binds tighter than ||, so this holds when the two red probes are on CAN_H and
            // CAN_L in either order. Only this branch writes score4 and score5, so once earned
            // they keep 0.1 on later calls.
            if (CAN_H == 0 && CAN_L == 1 || CAN_H == 1 && CAN_L == 0)
            {
                score4 = 0.1f;
                score5 = 0.1f;
            }

            switch (negative)
            {
                case -1:
                    answer6 = "搭铁线未接笔";
                    break;
                case 0:
                    answer6 = "搭铁线接CH1红笔";
                    break;
                case 1:
                    answer6 = "搭铁线接CH2红笔";
                    break;
                case 2:
                    answer6 = "搭铁线接了一个黑笔";
                    break;
                case 3:
                    answer6 = "搭铁线接了两个黑笔";
                    break;
            }

            // A ground connected to one or two black probes earns score6; only both black probes
            // (code 3) also earn score7.
            score6 = negative == 2 ? 0.1f : negative == 3 ? 0.1f : 0;

            score7 = negative == 3 ? 0.1f : 0;
        }


        public void UpdateStep(int step)
        {
            for (int i = 0; i < steps.Length; i++)
            {
                if (i == step)
                {
                    steps[i].SetActive(true);
                }
                else
                {
                    steps[i].SetActive(false);
                }
            }
        }
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> questionAnsweres = new List<QuestionAnswerInfo>();
            // Builds one row per step in a fixed order, each with the step title, the recorded
            // answer, the score as text and GetResult of that score. Both black-probe rows show
            // the same answer6 label.
            questionAnsweres.Add(new QuestionAnswerInfo("找到示波器", findWaveDevice, score1.ToString(), GetResult(score1)));

            questionAnsweres.Add(new QuestionAnswerInfo("打开示波器电源开关", score2 == 0 ? "未打开" : "打开", score2.ToString(), GetResult(score2)));
            questionAnsweres.Add(new QuestionAnswerInfo("点火开关", lockerState, score3.ToString(), GetResult(score3)));
            questionAnsweres.Add(new QuestionAnswerInfo("将CH1红表笔连接到CAN-H", answer4, score4.ToString(), GetResult(score4)));
            questionAnsweres.Add(new QuestionAnswerInfo("将CH2红表笔连接到CAN-L", answer5, score5.ToString(), GetResult(score5)));

            questionAnsweres.Add(new QuestionAnswerInfo("将CH1黑表笔连接到接地线上", answer6, score6.ToString(), GetResult(score6)));

            questionAnsweres.Add(new QuestionAnswerInfo("将CH2黑表笔连接到接地线上", answer6, score7.ToString(), GetResult(score7)));

            questionAnsweres.Add(new QuestionAnswerInfo("选择电压值", answer8, score8.ToString(), GetResult(score8)));

            questionAnsweres.Add(new QuestionAnswerInfo("选择示波器时间", answer9, score9.ToString(), GetResult(score9)));

            return questionAnsweres;
        }
    }
}
