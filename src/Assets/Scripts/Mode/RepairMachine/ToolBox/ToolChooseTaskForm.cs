/*
 * Scores a tool-selection step. OnInit registers four tool names as unmarked. On submission,
 * GetScore walks the choice grids, builds the answer text from the item names, marks every name it
 * recognizes, and picks a score from fixed tiers. SubQuestion wraps the answer and score in a
 * single QuestionAnswerInfo entry.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.Utilities;
using GameFramework.Event;
using UnityGameFramework.Runtime;
using UniRx;
using Cysharp.Text;

namespace RepairMachine
{
    public class ToolChooseTaskForm : MTaskUIFormLogic
    {
        

        public WorkSiteGrid[] chooseGrids;

        /// <summary>
        /// Maps each scored tool name to whether some grid holds it. Names outside these four keys
        /// play no part in scoring.
        /// </summary>
        private Dictionary<string, bool> answerDic = new Dictionary<string, bool>();
        private string answer;
        private float score;
        
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            answerDic.Add("棘轮扳手", false);
            answerDic.Add("六角套筒", false);
            answerDic.Add("转向接杆", false);
            answerDic.Add("梅花扳手", false);

        }
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            
        }


        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
        }

        
      
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            
            GetScore();
            List<QuestionAnswerInfo> questionAnswers = new List<QuestionAnswerInfo>();
            questionAnswers.Add(new QuestionAnswerInfo("拆卸工具选择", answer, score.ToString(), GetResult(score)));

            return questionAnswers;
        }
        /// <summary>
        /// Fills answer and score, the fields SubQuestion reads right after this call.
        /// </summary>
        private void GetScore()
        {
            foreach(WorkSiteGrid grid in chooseGrids)
            {
                string itemName;
                // An empty grid is recorded as "空". That name is not a key, so it only appears in
                // the answer text.
                if (grid.GetChildItem() == null)
                {
                    itemName = "空";

                }
                else
                {
                    itemName = grid.GetChildItem().GetComponent<ToolBoxItem>().ItemName;
                }

                // Each name is followed by "/". For example, a holding 棘轮扳手 and an empty grid give
                // "棘轮扳手/空/".
                answer += itemName + "/";
                if (answerDic.ContainsKey(itemName))
                {
                    answerDic[itemName] = true;
                }
            }
            // The tiers are checked from highest to lowest. For example, grids holding 棘轮扳手, 六角套筒
            // and 梅花扳手 fail the first tier and score 0.8. If no tier matches, score keeps its
            // existing value, which starts at 0.
            if (answerDic["棘轮扳手"] && answerDic["六角套筒"] && answerDic["转向接杆"])
            {
                score = 1;
                return;
            }
            if (answerDic["棘轮扳手"] && answerDic["六角套筒"])
            {
                score = 0.8f;
                return;
            }
            if (answerDic["梅花扳手"])
            {
                score = 0.7f;
                return;
            }
        } 
    }
}
