/*
 * Runs a theory quiz form. On open it turns the '|'-separated question keys in the task data into
 * a question list, and a reactive index decides which question the controller shows and when the
 * Next button hides. Each Next click and the final submit store the controller's selected option
 * indices under the question's QId. Submitting grades every question, marks the task complete,
 * posts the results over HTTP and closes the form. Closing clears all per-session state so the
 * next open starts empty.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using GameFramework;
using GameFramework.Event;
using TMPro;
using UnityGameFramework.Runtime;

namespace RepairMachine
{  
     //<summary> 理论题逻辑脚本 </summary>
    public class TheoryTaskForm : MTaskUIFormLogic
    {
        public TextAsset questionJson;
        /// <summary> 题目导航 </summary>
        public Text questionCountShow;
        /// <summary> 切换下一题按钮 </summary>
        public Button next_Btn;
        public TheoryQuestionController theoryQuestionController;
        
        //任务数据
        private QuestionData questionData;
        
        /// <summary> 理论题 </summary>
        private List<TheoryQuestion> theoryQuestions = new();
        /// <summary> 保存选择答案的字典（第N道题:[答案]） </summary>
        private Dictionary<int, List<int>> selectedDic = new();
        
        /// <summary> 当前题目（index初始值为 -1 ） </summary>
        private IntReactiveProperty index;
        /// <summary> 释放Observable对象的集合（用于取消订阅） </summary>
        private CompositeDisposable disposables = new();
        
        #region Initialization
        /// <summary> 绑定按钮事件 </summary>
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // The answer must be saved before incrementing, because incrementing fires the
            // subscriptions that load the next question into the controller and replace the
            // current selection.
            next_Btn.onClick.AddListener(() =>
            {
                //保存回答 & 切换下一题 
                selectedDic[theoryQuestions[index.Value].QId] = theoryQuestionController.GetAnswer();
                index.Value++;
            });
        }
        /// <summary> 加载理论题 </summary>
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            next_Btn.gameObject.SetActive(true);
            questionData = (QuestionData)userData;
            if (questionData == null)
            {
                Log.Warning("理论题任务UI数据为空");
            }
            //题目信息
            var qSelectArr = questionData.scene.Split('|');
            for (var i = 0; i < qSelectArr.Length; i++)
            {
                var theoryQuestion = GameEntry.User.theoryQuestions[int.Parse(qSelectArr[i])];
                // The list is only emptied in OnClose, so each open must be paired with a close or
                // questions pile up.
                theoryQuestions.Add(theoryQuestion);
            }
            
            //响应点击&显示答案
            index = new IntReactiveProperty(0);
            // A reactive property pushes its current value on subscribe, so the first question and
            // the counter "1/N" appear at once; the filter stops an index past the end from
            // reading outside the list.
            index.Where(i => i < theoryQuestions.Count)
                .Subscribe(i =>
                {
                    SetQuestinInfo(theoryQuestions[i]);
                    //题目信息
                    questionCountShow.text = Utility.Text.Format("{0}/{1}",index.Value + 1, theoryQuestions.Count);
                }).AddTo(disposables);
            //消失NextBtn
            index.Where(i => i >= theoryQuestions.Count - 1)
                .Subscribe(_ =>
                {
                    next_Btn.gameObject.SetActive(false);
                }).AddTo(disposables);
        }
        /// <summary> 关闭时释放异步取消 </summary>
        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            selectedDic.Clear();
            disposables.Clear();
            questionData = null;
            theoryQuestions.Clear();
            index = null;
        }
        #endregion

        protected override void TaskCompleted()
        {
            if (questionData == null) return;
            GameEntry.Task.TaskComplete(int.Parse(questionData.qid));
        }

        #region TaskUI
        protected override void SendScore()
        {
            // The task is completed and the score sent only when a result list comes back; the
            // form closes itself last.
            List<QuestionAnswerInfo> currentResults = SubQuestion();
            if (currentResults == null)
            {
                return;
            }
            TaskCompleted();
            QuestionInfoRequest qInfoRequest = new QuestionInfoRequest(questionData.id.ToString(), questionData.name, questionData.qid.ToString(), questionData.fraction, currentResults);
            GameEntry.Http.SendScore(qInfoRequest);
            CloseSelf();
        }
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            //提交当前题目
            selectedDic[theoryQuestions[index.Value].QId] = theoryQuestionController.GetAnswer(); 
            //记录所有题目（选项&结果）
            List<QuestionAnswerInfo> results = new();
            for (var i = 0; i < theoryQuestions.Count; i++)
            {
                List<int> currentAnswer;
                // Questions never reached have no entry and are reported with an empty answer and
                // a wrong result.
                if (selectedDic.TryGetValue(theoryQuestions[i].QId, out currentAnswer))
                {
                    //选项是否正确
                    var isRight = GetSelectedResult(theoryQuestions[i].QAnswer, selectedDic[theoryQuestions[i].QId]);
                    results.Add(
                        new QuestionAnswerInfo(theoryQuestions[i].QTitle.ToString(), //题目标题
                            GetAnswer(theoryQuestions[i], selectedDic[theoryQuestions[i].QId]), //答案信息
                            isRight ? "1" : "0", //答案是否正确
                            isRight ? "True" : "False", //最终结果
                            "the"));
                }
                else
                {
                    results.Add(
                        new QuestionAnswerInfo(theoryQuestions[i].QTitle.ToString(), //题目标题
                            "", //答案信息
                            "0", //答案是否正确
                            "False", //最终结果
                            "the"));
                }
            }
            return results;
        }
        /// <summary> 获得答案的字符串，用于score界面的结果反馈 </summary>
        private string GetAnswer(TheoryQuestion theoryQuestion, List<int> selected)
        {
            // Option texts are joined in selection order with no separator; selections [2,0] give
            // option 2's text followed by option 0's.
            string rst = "";
            //未提交
            if (selected == null || selected.Count <= 0) return rst;
            //已提交
            foreach (var item in selected)
            {
                rst += theoryQuestion.QOptions[item];
            }
            return rst;
        }
        /// <summary>
        /// 当前选项是否与答案一致（内容、长度）
        /// </summary>
        private bool GetSelectedResult(List<int> currentAnswer, List<int> answer)
        {
            if (currentAnswer == null || answer == null)
                return false;
            if (currentAnswer.Count != answer.Count)
                return false;
            // Order is ignored: key [0,2] and selection [2,0] match because the counts are equal
            // and each selected index appears in the key.
            foreach (var a in answer)
            {
                if (!currentAnswer.Contains(a)) return false;
            }
            return true;
        }
        /// <summary> 设置当前题目信息用于切换下一题 </summary>
        public void SetQuestinInfo(TheoryQuestion theoryQuestion)
        {
            // The last argument is true when the key holds at most one index, which the controller
            // treats as single choice.
            theoryQuestionController.SetData(theoryQuestion.QTitle, theoryQuestion.QOptions, theoryQuestion.QAnswer.Count > 1 ? false : true); //用于判断单选OR多选
        }
        protected override void GetUserData(object userData)
        {
            
        }
        #endregion
    }
}
