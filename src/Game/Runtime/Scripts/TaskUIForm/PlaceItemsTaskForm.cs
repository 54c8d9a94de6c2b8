/*
 * Runs a three-part placement task. A reactive step index chooses which step button and which step
 * object group are visible. A disassembly button, cleaning toggles and two item grids record what
 * the user did. On submit, GetScoreAndAnswer turns the current UI state into one QuestionAnswer
 * record per part, and SubQuestion returns the three records in a fixed order. The records live in
 * answerDic, which OnInit fills once, keyed by the same literal strings the scoring code uses.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GameFramework;
using GameFramework.Event;
using SFramework;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class PlaceItemsTaskForm : MTaskUIFormLogic
    {

        public GameObject[] stepBtn;
        public GameObject[] stepObjs;
        public VehicleConsultationGrid toolsGrid;
        public VehicleConsultationGrid componentsGrid;

        public Button disBtn;
        public Toggle[] clearToggles;
        public Button nextBtn;
        /// <summary>
        /// Starts at 0, and a ReactiveProperty pushes its current value to new subscribers, so step
        /// 0 is shown as soon as OnInit subscribes.
        /// </summary>
        IntReactiveProperty stepIndex = new IntReactiveProperty();
        private string[] questions = new string[] { "拆解工具", "清洁工具", "物品摆放" };
        private Dictionary<string, QuestionAnswer> answerDic = new Dictionary<string, QuestionAnswer>();

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            for (int i = 0; i < questions.Length; i++)
            {
                // Later lookups use these exact literal keys, so a renamed question string would
                // make those lookups throw.
                answerDic.Add(questions[i], new QuestionAnswer());
            }

            stepIndex.Subscribe(a =>
            {
                for (int i = 0; i < stepBtn.Length; i++)
                {
                    stepBtn[i].SetActive(false);
                }

                // The value is used directly as an index, so stepIndex must stay below
                // stepBtn.Length.
                stepBtn[a].SetActive(true);
                this.SetObjsShow(stepObjs, a);
            });
            // With three step buttons, the next button hides once the index reaches 2, so it
            // cannot push the index past the last step.
            stepIndex.Where(a => a >= stepBtn.Length - 1).Subscribe(_ => nextBtn.gameObject.SetActive(false));
            nextBtn.onClick.AddListener(() => stepIndex.Value += 1);
            // The disassembly part scores only through this click; GetScoreAndAnswer derives its
            // answer text from whether the score is above 0.
            disBtn.onClick.AddListener(() => answerDic["拆解工具"].score = 0.1f);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
        }


        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
        }

        private void GetScoreAndAnswer()
        {
            //拆解工具 1
            answerDic["拆解工具"].answer = answerDic["拆解工具"].score > 0 ? "拆解" : "未拆解";
            answerDic["拆解工具"].result = GetResult(answerDic["拆解工具"].score);

            //清洁工具 1
            for (int i = 0; i < clearToggles.Length; i++)
            {
                if (clearToggles[i].isOn)
                {
                    // Each checked toggle adds 0.1; for example, with toggles 0 and 2 on, the
                    // score is 0.2 and the answer reads "-清洗套筒-未清洗棘轮扳手-清洗连杆". Toggles past index 2
                    // change the score but add no text.
                    answerDic["清洁工具"].score += 0.1f;
                    switch (i)
                    {
                        case 0:
                            answerDic["清洁工具"].answer += "-清洗套筒"; break;
                        case 1:
                            answerDic["清洁工具"].answer += "-清洗棘轮扳手"; break;
                        case 2:
                            answerDic["清洁工具"].answer += "-清洗连杆"; break;
                    }
                }
                else
                {
                    switch (i)
                    {
                        case 0:
                            answerDic["清洁工具"].answer += "-未清洗套筒"; break;
                        case 1:
                            answerDic["清洁工具"].answer += "-未清洗棘轮扳手"; break;
                        case 2:
                            answerDic["清洁工具"].answer += "-未清洗连杆"; break;
                    }
                }
            }
            answerDic["清洁工具"].result = GetResult(answerDic["清洁工具"].score);

            //物品摆放 1
            var tools = toolsGrid.GetComponentsInChildren<VehicleConsultationItem>();
            var templates = componentsGrid.GetComponentsInChildren<VehicleConsultationItem>();
            // An item with itemId 1 in the tools grid, or itemId 2 in the components grid, adds
            // 0.1. Every item's name is appended whether or not it scores.
            for (int i = 0; i < tools.Length; i++)
            {
                if (tools[i].itemId == 1)
                {
                    answerDic["物品摆放"].score += 0.1f;
                }
                answerDic["物品摆放"].answer += "-" + tools[i].itemName;
            }

            for (int i = 0; i < templates.Length; i++)
            {
                if (templates[i].itemId == 2)
                {
                    answerDic["物品摆放"].score += 0.1f;
                }
                answerDic["物品摆放"].answer += "-" + templates[i].itemName;
            }
            answerDic["物品摆放"].result = GetResult(answerDic["物品摆放"].score);
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            // The answerDic records must be filled from the UI before the list reads them.
            GetScoreAndAnswer();
            var list = new List<QuestionAnswerInfo>();
            list.Add(new QuestionAnswerInfo("拆解工具", answerDic["拆解工具"].answer, answerDic["拆解工具"].score.ToString(),
                answerDic["拆解工具"].result));
            list.Add(new QuestionAnswerInfo("清洁工具", answerDic["清洁工具"].answer, answerDic["清洁工具"].score.ToString(),
                answerDic["清洁工具"].result));
            list.Add(new QuestionAnswerInfo("物品摆放", answerDic["物品摆放"].answer, answerDic["物品摆放"].score.ToString(),
                answerDic["物品摆放"].result));
            return list;
        }
    }

    /// <summary>
    /// Mutable holder for one part's score, answer text and GetResult verdict, shared between
    /// GetScoreAndAnswer and SubQuestion.
    /// </summary>
    public class QuestionAnswer
    {
        public float score;
        public string answer;
        public string result;
    }
}
