/*
 * Runs a two-step terminal exercise, then a painting task and a question panel, and turns the
 * outcome into graded rows. OnInit subscribes to linux.AnswerStream and records each reported
 * command id in answerList. Step one finishes when id 18 arrives after both ids in
 * linux.correctCommandIds. Half a second later the terminal is reset, answerList is cleared and a
 * second handler is added for step two. Finishing step two closes the terminal, shows rviz and
 * then reveals nextBtn, which opens the Choose panel. The arrow buttons call MoveBrush, which
 * stamps brush copies and adds to slider, and SubQuestion reads the answer and score fields these
 * handlers write.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    public class LidarMappingForm : MTaskUIFormLogic
    {
        /// <summary>
        /// Terminal whose AnswerStream reports entered command ids; OnInit resets it between the
        /// two steps and closes it after step two.
        /// </summary>
        public LinuxController linux;
        /// <summary>
        /// Stays as placed in the scene until step two completes; the timer chain in OnInit then
        /// activates it.
        /// </summary>
        public GameObject rviz;
        /// <summary>
        /// 画笔组件的Transform类型变量
        /// 
        /// </summary>
        public Transform brush;
        /// <summary>
        /// 用于存储笔刷对象的父Transform。
        /// </summary>
        public Transform parent;
        /// <summary>
        /// 用于初始化笔刷的预设对象。
        /// </summary>
        public GameObject brushPrefab;
        /// <summary>
        /// 向上按钮。
        /// </summary>
        public Button Up;
        /// <summary>
        /// 向下按钮。
        /// </summary>
        public Button Down;
        /// <summary>
        /// 向左按钮。
        /// </summary>
        public Button Left;
        /// <summary>
        /// 向右按钮。
        /// </summary>
        public Button Right;
        //第二步，第三步提交按钮/
        public Button nextBtn;
        //评分
        private float score1, score2, score3, score4, score5, score6, score7;
        //滑块变化初始值
        private float slider;
        //回答表述
        private string answer1;
        /// <summary>
        /// Each answer starts as the not-executed text set in OnInit and switches to the success
        /// text when its command id is reported; answer7 instead changes in MoveBrush.
        /// </summary>
        private string answer2;
        private string answer3;
        private string answer4;
        private string answer5;
        private string answer6;
        private string answer7;
        //当前步骤
        private int step;
        /// <summary>
        /// Question panel under the child named Choose; nextBtn shows it, and its toggleIndex
        /// decides the last row in SubQuestion.
        /// </summary>
        ToggleGroupSelected chooseQue;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // transform.Find returns null when no child named Choose exists, and calling
            // GetComponent on that null throws, so the hierarchy must contain this child.
            chooseQue = transform.Find("Choose").GetComponent<ToggleGroupSelected>();
            nextBtn.onClick.AddListener(() =>
            {
                chooseQue.gameObject.SetActive(true);
            });
            answer1 = "未执行";
            answer2 = "未执行";
            answer3 = "未执行";
            answer4 = "未执行";
            answer5 = "未执行";
            answer6 = "未执行";
            answer7 = "建图范围不够";
            // Step-one handler: each id is added to answerList before the checks, so the
            // completion test on the same value already counts it.
            linux.AnswerStream.Subscribe((a) =>
            {
                answerList.Add(a);
                if (a == 3)
                {
                    answer1 = "执行成功";
                }
                if (a == 17)
                {
                    answer2 = "执行成功";
                }
                if (a == 18)
                {
                    answer3 = "执行成功";
                }
                // Step one completes only when id 18 arrives after both linux.correctCommandIds[0]
                // and [1] have been recorded; if 18 comes earlier it is logged, and nothing
                // advances until 18 is entered again.
                if (a == 18 && answerList.Contains(linux.correctCommandIds[1]) && answerList.Contains(linux.correctCommandIds[0]))
                {
                    // Step-two setup runs half a second later, on a timer that AddTo(this) ties to
                    // the form.
                    Observable.Timer(System.TimeSpan.FromSeconds(0.5f)).Subscribe((_) =>
                    {
                        // answerList is cleared after the reset, so the step-two check only counts
                        // ids entered from here on.
                        linux.ReSetLinux(new int[] { 3, 17, 4 });
                        answerList.Clear();
                        // Step-one scores are granted together, 0.15 each, and only on completion;
                        // partial progress leaves them at 0, which SubQuestion reports as not
                        // fully executed.
                        score1 = 0.15f;
                        score2 = 0.15f;
                        score3 = 0.15f;
                        step = 1;
                        // Step-two handler, disposed with the form; like step one it logs each id
                        // before checking it.
                        linux.AnswerStream.Subscribe((va) =>
                        {
                            answerList.Add(va);
                            if (va == 3)
                            {
                                answer4 = "执行成功";
                            }
                            if (va == 17)
                            {
                                answer5 = "执行成功";
                            }
                            if (va == 4)
                            {
                                answer6 = "执行成功";
                            }
                            // Same completion rule as step one, with id 4 as the finishing
                            // command.
                            if (va == 4 && answerList.Contains(linux.correctCommandIds[1]) && answerList.Contains(linux.correctCommandIds[0]))
                            {
                                Observable.Timer(System.TimeSpan.FromSeconds(0.5f)).Subscribe((b) =>
                                {

                                    linux.CloseLinux();
                                    rviz.SetActive(true);
                                    score4 = 0.15f;
                                    score5 = 0.15f;
                                    score6 = 0.15f;
                                    // nextBtn appears half a second after rviz, a full second
                                    // after the final command.
                                    Observable.Timer(System.TimeSpan.FromSeconds(0.5f)).Subscribe((temp) =>
                                    {
                                        nextBtn.gameObject.SetActive(true);
                                    }).AddTo(this);
                                }).AddTo(this);

                            }
                        }).AddTo(this);
                    }).AddTo(this);
                }
            });

            // Direction codes passed to MoveBrush: 0 up, 1 down, 2 left, 3 right.
            Up.OnClickAsObservable().Subscribe((_) =>
            {
                MoveBrush(0);
            });
            Down.OnClickAsObservable().Subscribe((_) =>
            {
                MoveBrush(1);
            });
            Left.OnClickAsObservable().Subscribe((_) =>
            {
                MoveBrush(2);
            });
            Right.OnClickAsObservable().Subscribe((_) =>
            {
                MoveBrush(3);
            });
        }



        //方向控制
        public void MoveBrush(int direction)
        {
            // Each accepted move shifts the brush 20 units along its own axes and adds 0.05 to
            // slider; an up move also shrinks the brush by 0.06 per axis and a down move grows it.
            // The bound is checked before moving, so an up move from y = 120 still passes and ends
            // near 140.
            switch (direction)
            {
                case 0:
                    if (brush.localPosition.y < 130)
                    {
                        brush.Translate(0, 20, 0);
                        brush.localScale -= 0.06f * Vector3.one;
                        slider += 0.05f;
                    }
                    break;
                case 1:
                    if (brush.localPosition.y > -130)
                    {
                        brush.Translate(0, -20, 0);
                        brush.localScale += 0.06f * Vector3.one;
                        slider += 0.05f;
                    }
                    break;
                case 2:
                    if (brush.localPosition.x > -180)
                    {
                        brush.Translate(-20, 0, 0);
                        slider += 0.05f;
                    }
                    break;
                case 3:
                    if (brush.localPosition.x < 180)
                    {
                        brush.Translate(20, 0, 0);
                        slider += 0.05f;
                    }
                    break;
            }
            // A copy is stamped on every call, even when the bound blocked the move, so repeated
            // clicks at an edge stack copies in one spot.
            GameObject go = Instantiate(brushPrefab, parent);
            go.transform.localScale = brush.localScale;
            go.transform.position = brush.position;
            // slider only grows, so 21 accepted moves (about 1.05) mark the range as sufficient;
            // score7 and answer7 then stay set.
            if (slider > 1)
            {
                score7 = 0.1f;
                answer7 = "建图范围充足";
            }
        }
        /// <summary>
        /// Builds seven rows. The first six are commands, each showing its answer text plus a
        /// completion note chosen by whether its score is 0. The last row is graded by the Choose
        /// panel: toggle index 0 earns 0.1 and any other index earns 0.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> list = new List<QuestionAnswerInfo>();
            list.Add(new QuestionAnswerInfo("输入指令：cd data/nvidia_ws", answer1 + "," + (score1 == 0 ? "第一步未全部执行" : "第一步全部执行"), score1.ToString(), GetResult(score1)));
            list.Add(new QuestionAnswerInfo("输入指令：source devel/setup.bash", answer2 + "," + (score2 == 0 ? "第一步未全部执行" : "第一步全部执行"), score2.ToString(), GetResult(score2)));
            list.Add(new QuestionAnswerInfo("输入指令：roslaunch aloam_velodyne aloam_velodyne_VLP_16.launch", answer3 + "," + (score3 == 0 ? "第一步未全部执行" : "第一步全部执行"), score3.ToString(), GetResult(score3)));
            list.Add(new QuestionAnswerInfo("输入指令；cd data/nvidia_ws", answer4 + "," + (score4 == 0 ? "第一步未全部执行" : "第二步全部执行"), score4.ToString(), GetResult(score4)));
            list.Add(new QuestionAnswerInfo("输入指令：source devel/setup.bash", answer5 + "," + (score5 == 0 ? "第一步未全部执行" : ""), score5.ToString(), GetResult(score5)));
            list.Add(new QuestionAnswerInfo("输入指令：roslaunch velodyne_pointcloud VLP16_points.launch", answer6 + "," + (score6 == 0 ? "第一步未全部执行" : "第二步全部执行"), score6.ToString(), GetResult(score6)));
            if (chooseQue.toggleIndex.Value == 0)
            {
                list.Add(new QuestionAnswerInfo("激光雷达建图是否正常", "正常", "0.1", GetResult(0.1f)));
            }
            else
            {
                list.Add(new QuestionAnswerInfo("激光雷达建图是否正常", "不正常", "0", GetResult(0)));
            }
            return list;
        }
        /// <summary>
        /// Ids reported by the terminal. Both step handlers share this list, and it is cleared
        /// between steps, so the Contains checks see only the current step.
        /// </summary>
        List<int> answerList = new List<int>();
    }
}
