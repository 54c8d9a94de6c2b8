/*
 * Scores a test-instruction task made of Linux commands and car-panel buttons. Correct ids start
 * unexecuted and are marked by AnswerStream. When that stream completes, the CarPanel image fades
 * in over one second. The car panel's entity is shown on open and hidden on close. SubQuestion
 * combines the command rows with the car panel's own answerDic of button tags and its Choose
 * verdict.
 */
using System.Collections.Generic;
using GameFramework.UI;
using UnityEngine;
using UniRx;
using GameFramework;
using UnityEngine.UI;
using DG.Tweening;

namespace RepairMachine
{
	public class TestInstructionTaskForm : MTaskUIFormLogic
	{
        LinuxController linux;
        Image carImg;
        CarPanel carPanel;

        Dictionary<int, bool> answerDic = new Dictionary<int, bool>();
        List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            linux = transform.Find("Linux").GetComponent<LinuxController>();
            // The Image and CarPanel components are both read from the same CarPanel child, which
            // also needs a CanvasGroup for the fade.
            carImg = transform.Find("CarPanel").GetComponent<Image>();
            carPanel = transform.Find("CarPanel").GetComponent<CarPanel>();
            for (int i = 0; i < linux.correctCommandIds.Length; i++)
            {
                answerDic[linux.correctCommandIds[i]] = false;
            }
            // Emitted ids that were not seeded are added as true and are scored like correct ones.
            linux.AnswerStream.Subscribe(a => {
                answerDic[a] = true;
            }, () => {
                carImg.gameObject.SetActive(true);
                carImg.GetComponent<CanvasGroup>().DOFade(1, 1f);
            });


            // Id 0 is excluded here; every other emitted id is recorded above and also calls
            // ReSetLinux.
            linux.AnswerStream.Where(a => a != 0).Subscribe(commandId=> { linux.ReSetLinux(); }); 
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // ShowEntity runs each time the form opens; OnClose calls the matching HideEntity.
            carPanel.ShowEntity();
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            carPanel.HideEntity();
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {

            foreach (int id in answerDic.Keys)
            {
                string question = Utility.Text.Format("是否执行——{0}——命令？", GameEntry.Command.GetCommandById(id));
                // if正确
                if (answerDic[id])
                {
                    // Each executed command earns 0.15.
                    infos.Add(new QuestionAnswerInfo(question, "执行", "0.15", GetResult(0.15f)));

                }
                else
                {
                    infos.Add(new QuestionAnswerInfo(question, "未执行", "0", GetResult(0f)));
                }

            }


            // Each tag row is appended after the command rows, in the car panel dictionary's
            // enumeration order.
            foreach (string tag in carPanel.answerDic.Keys)
            {
                // The Choose tag is the verdict on whether the test result is normal and is worth
                // 0.2. Every other tag is a button press worth 0.05 when true.
                if (tag == "Choose")
                {
                    if (carPanel.answerDic[tag])
                    {
                        infos.Add(new QuestionAnswerInfo("测试结果是否正常", "正确", "0.2", GetResult(0.2f)));
                    }
                    else
                    {
                        infos.Add(new QuestionAnswerInfo("测试结果是否正常", "错误", "0", GetResult(0f)));
                    }
                }
                else
                {
                    // The tag itself is used as the button name in the question text.
                    string question = Utility.Text.Format("是否按下——{0}——命令？", tag);
                    // if正确
                    if (carPanel.answerDic[tag])
                    {
                        infos.Add(new QuestionAnswerInfo(question, "执行", "0.05", GetResult(0.05f)));

                    }
                    else
                    {
                        infos.Add(new QuestionAnswerInfo(question, "未执行", "0", GetResult(0f)));
                    }
                }
                
                
            }

            return infos;
        }
	}
}
