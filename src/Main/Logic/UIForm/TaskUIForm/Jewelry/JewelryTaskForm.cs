/*
 * Grades a hair and accessories check worth 1.0, built up in eighths. The sources are three hair
 * answer groups on FairQuestion and four accessory toggles reported by name through MessageBroker.
 * OnInit stores the latest state per object name in dic. SubQuestion calls GetScore, which walks
 * both sources, adds points to the score field and appends text to the answer builder, then
 * reports one row.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Collections.Generic;
using System.Text;
namespace RepairMachine
{
    /// <summary>
    /// 发饰金属面板
    /// </summary>
    public class JewelryTaskForm : MTaskUIFormLogic
    {
        public FairQuestion fairQuestion;
        private float score;

        /// <summary>
        /// Latest toggle state per published object name. Later messages overwrite earlier ones,
        /// and only names that have published at least once take part in grading.
        /// </summary>
        private Dictionary<string, bool> dic = new Dictionary<string, bool>();

        private StringBuilder answer =new StringBuilder(10);
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // AddTo ties the subscription to this component's lifetime.
            MessageBroker.Default.Receive<JewelryAnswer>()
                .Subscribe(a =>
                {
                    dic[a.questionName] = a.answer;
                })
                .AddTo(this);

        }

        private void GetScore()
        {
            // Index 0 means cut. The front and back hair are worth 1/8 each and the hair by the
            // ears 1/4, so cutting all three gives 0.5. Only the first three groups are read.
            for (int i = 0; i < fairQuestion.answerToggles.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        if (fairQuestion.answerToggles[i].toggleIndex.Value == 0)
                        {
                            score += 0.125f;
                            answer.Append( "额前长发：剪短");
                        }
                        else {

                            answer.Append("额前长发：保留");
                        }
                        break;
                    case 1:
                        if (fairQuestion.answerToggles[i].toggleIndex.Value == 0)
                        {
                            score += 0.25f;
                            answer.Append("/两耳长发：剪短");
                        }
                        else
                        {

                            answer.Append("/两耳长发：保留");
                        }
                        break;
                    case 2:
                        if (fairQuestion.answerToggles[i].toggleIndex.Value == 0)
                        {
                            score += 0.125f;
                            answer.Append("/后部长发：剪短");
                        }
                        else
                        {

                            answer.Append("/后部长发：保留");
                        }
                        break;
                    default:
                        break;
                }
            }

            // Ring, Necklace, Belt and Badge each earn 1/8 when their toggle is on, and other
            // names are ignored. With all hair cut and all four on, the total is 1.0. The order in
            // which the keys are enumerated sets the order of the answer text.
            foreach (var item in dic.Keys)
            {
                switch (item)
                {
                    case "Ring":
                        if (dic[item])
                        {
                            score += 1f / 8;
                            answer.Append("/戒指：摘下");

                        }
                        else
                        {
                            answer.Append("/戒指：保留");
                        }
                        break;
                    case "Necklace":
                        if (dic[item])
                        {
                            score += 1f / 8;
                            answer.Append("/项链：摘下");
                        }
                        else
                        {
                            answer.Append("/项链：保留");
                        }
                        break;
                    case "Belt":
                        if (dic[item])
                        {
                            score += 1f / 8;
                            answer.Append("/皮带：内藏");
                        }
                        else
                        {
                            answer.Append("/皮带：外露");
                        }
                        break;
                    case "Badge":
                        if (dic[item])
                        {
                            score += 1f / 8;
                            answer.Append("/胸牌：左侧佩戴");
                        }
                        else
                        {
                            answer.Append("/胸牌：右侧佩戴");
                        }
                        break;
                    default:
                        break;
                }
            }

        }
        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
        }
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            GetScore();
            List<QuestionAnswerInfo> questionAnswerInfos = new List<QuestionAnswerInfo>();
            questionAnswerInfos.Add(new QuestionAnswerInfo("头发及饰品穿戴", answer.ToString(), score.ToString(),GetResult(score)));
            return questionAnswerInfos;
        }
    }
}
