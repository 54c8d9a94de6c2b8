/*
 * Scores a lidar performance check. Each correct command id from the Linux panel is tracked as
 * unexecuted, and each id that AnswerStream emits is marked done. When the stream completes, the
 * Rviz view appears and the command panel closes. SubQuestion then turns the tracked commands and
 * three Rviz answers into scored QuestionAnswerInfo rows. OnInit must run first so that commands
 * never entered still produce a zero row.
 */
using System.Collections.Generic;
using GameFramework.UI;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System;
using DG.Tweening;
using GameFramework;
using UnityEngine.UI;
using SFramework;

namespace RepairMachine
{
	public class LidarPerformanceDetectionTaskForm : MTaskUIFormLogic
	{
        public RvizController rvizController;
        public LinuxController linuxController;
        Dictionary<int, bool> answerDic = new Dictionary<int, bool>();
        List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // Seeds every correct id as false. An id listed twice keeps a single key and gets a
            // single row.
            for (int i = 0; i < linuxController.correctCommandIds.Length; i++)
            {
                answerDic[linuxController.correctCommandIds[i]] = false;
            }

            // Any emitted id is set true, including ids not seeded above; those also get a row in
            // SubQuestion.
            linuxController.AnswerStream.Subscribe(a => {
                answerDic[a] = true;
            }, 
            ()=>{ 
                // On completion the Rviz object is enabled and faded to alpha 1 over 0.5 s, which
                // needs a CanvasGroup on that object.
                rvizController.gameObject.SetActive(true); 
                rvizController.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
                linuxController.CloseCommandPanel();
            }).AddTo(this);

            // Ids 14 and 15 are recorded by the subscription above and also call ReSetLinux.
            linuxController.AnswerStream.Where(a => a == 14 || a == 15).Subscribe(_ => { 
                linuxController.ReSetLinux(); 
            }); 

        }

        /// <summary>
        /// Rows are appended to the infos field, which is not cleared here, so calling this twice
        /// returns the earlier rows as well.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            foreach (int id in answerDic.Keys)
            {                
                string question = Utility.Text.Format("是否执行——{0}——命令？", GameEntry.Command.GetCommandById(id));
                float score = 0f;
                // Executed commands earn 0.2, except id 15, which earns 0.1. For example, executed
                // ids 3 and 15 score 0.2 and 0.1.
                if (answerDic[id])
                {
                    if(id == 15)
                    {
                        score = 0.1f;
                    }
                    else
                    {
                        score = 0.2f;
                    }
                    
                }
                else
                {
                    score = 0f;
                }
                // The answer text follows the score, so every executed command shows 执行 because
                // its score is positive.
                infos.Add(new QuestionAnswerInfo(question, score > 0 ? "执行" : "未执行", score.ToString(), GetResult(score)));    
            }

            // This is an exact, case-sensitive match: only PointCloud2 earns 0.1.
            if (rvizController.DisplayName == "PointCloud2")
            {
                infos.Add(new QuestionAnswerInfo("Display Name", rvizController.DisplayName, "0.1", GetResult(0.1f)));
            }
            else
            {
                infos.Add(new QuestionAnswerInfo("Display Name", rvizController.DisplayName, "0", GetResult(0f)));
            }


            // Only the exact frame name rslidar earns 0.1.
            if(rvizController.FrameName == "rslidar")
            {
                infos.Add(new QuestionAnswerInfo("Fixed Frame", rvizController.FrameName, "0.1", GetResult(0.1f)));
            }
            else
            {
                infos.Add(new QuestionAnswerInfo("Fixed Frame", rvizController.FrameName, "0", GetResult(0f)));
            }


            // Toggle index 0 counts as the answer 正常 (normal) and is the only scored choice. Any
            // other index records 不正常 with 0.
            if (rvizController.choose.toggleIndex.Value == 0)
            {
                infos.Add(new QuestionAnswerInfo("激光雷达传感器性能是否正常？", "正常", "0.1", GetResult(0.1f)));
            }
            else
            {
                infos.Add(new QuestionAnswerInfo("激光雷达传感器性能是否正常？", "不正常", "0", GetResult(0f)));
            }

            return infos;
        }
	}
}
