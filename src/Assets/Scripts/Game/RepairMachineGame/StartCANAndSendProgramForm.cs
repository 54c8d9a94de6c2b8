/*
 * Scores a CAN start-up and program-send task whose commands are typed on a child Linux panel.
 * Correct ids start unexecuted and are marked by AnswerStream. When the stream completes, the Tip
 * object shows finallyStr before a prompt to submit. SubQuestion splits a total of 1.0 over the
 * commands and gives any remainder to the last one.
 */
using System.Collections.Generic;
using GameFramework.UI;
using UnityEngine;
using UniRx;
using GameFramework;
using UnityEngine.UI;

namespace RepairMachine
{
	public class StartCANAndSendProgramForm : MTaskUIFormLogic
	{
        LinuxController linux;
        Dictionary<int, bool> answerDic = new Dictionary<int, bool>();
        List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
        /// <summary>
        /// Text placed in front of the submit prompt in the tip.
        /// </summary>
        public string finallyStr;
        GameObject tip;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // Both children are looked up by name; a missing Linux or Tip child throws here.
            linux = transform.Find("Linux").GetComponent<LinuxController>();
            tip = transform.Find("Tip").gameObject;
            for (int i = 0; i < linux.correctCommandIds.Length; i++)
            {
                answerDic[linux.correctCommandIds[i]] = false;
            }
            linux.AnswerStream.Subscribe(a => {
                answerDic[a] = true;
            }, () => {
                // The first Text under Tip receives finallyStr followed by the fixed submit
                // sentence.
                tip.GetComponentInChildren<Text>().text = Utility.Text.Format("{0}，可以提交答案。" , finallyStr);
                tip.gameObject.SetActive(true);
            }).AddTo(this);
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            int index = 0;
            float score1, score2;
            // m is the remainder of 10 tenths over n commands. For n=3, m=1, score1=0.3 and
            // score2=0.4, totalling 1.0. For n=5, m=0 and each scores 0.2. For n=12, m=10,
            // score1=0 and score2=1.0. With no correct ids, 10 % 0 throws DivideByZeroException.
            int m = 10 % linux.correctCommandIds.Length;
            if (m == 0)
            {
                score1 = (10f / linux.correctCommandIds.Length )* 0.1f;
                score2 = score1;
            }
            else
            {
                score1 = ((10f - m) / linux.correctCommandIds.Length )* 0.1f;
                score2 = score1 + m * 0.1f;
            }
            
            foreach (int id in answerDic.Keys)
            {                
                string question = Utility.Text.Format("是否执行——{0}——命令？", GameEntry.Command.GetCommandById(id));
                if (answerDic[id])
                {
                    // Only the last key in dictionary enumeration order gets score2. Unexecuted
                    // entries still advance index.
                    float score = index < answerDic.Keys.Count - 1 ? score1 : score2;     
                    infos.Add(new QuestionAnswerInfo(question, "执行",score.ToString(), GetResult(score)));  
                }
                else
                {
                    infos.Add(new QuestionAnswerInfo(question, "未执行","0", GetResult(0f)));    
                }
                index++;
            }
            return infos;
        }
	}
}
