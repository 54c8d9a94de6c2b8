/*
 * Base for task UI forms. At init it reads the DRGameTask passed as user data and binds SubBtn to
 * scoring and ExitBtn to closing. While the form is open, the user is flagged as showing a task
 * UI. Submitting asks the subclass for its answers, marks the task complete, sends a score request
 * with the task titles, id, fraction and answers, then closes the form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public abstract class MTaskUIFormLogic : MUIFormLogic
    {

        protected DRGameTask dRGameTask;
        protected Button btn_Sub;
        protected Button btn_Exit;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            GetUserData(userData);
            BtnBind();
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // Cleared again in OnClose, so the flag tracks whether a task form is open.
            GameEntry.User.showTaskUI = true;
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            GameEntry.User.showTaskUI = false;
        }

        /// <summary>
        /// 获取外部传参
        /// </summary>
        /// <param name="userData"></param>
        protected virtual void GetUserData(object userData)
        {
            if (userData == null)
            {
                Log.Warning("任务UI数据为空");
                return;
            }
            dRGameTask = (DRGameTask)userData;
            if (dRGameTask == null)
            {
                Log.Warning("任务UI转化数据为空");
            }
        }

        /// <summary>
        /// 绑定提交、退出按钮事件
        /// </summary>
        protected void BtnBind()
        {
            btn_Sub = transform.Find("SubBtn").GetComponent<Button>();
            btn_Exit = transform.Find("ExitBtn").GetComponent<Button>();
            // Both listeners are added once, at init.
            btn_Sub.onClick.AddListener(() => SendScore());
            btn_Exit.onClick.AddListener(() => CloseSelf());
        }

        /// <summary>
        /// 处理任务提交
        /// </summary>
        protected virtual void TaskCompleted()
        {
            GameEntry.Task.TaskComplete(dRGameTask.Id);
        }   
        /// <summary>
        /// 提交试题打分信息,获取提交的题目信息
        /// </summary>
        protected abstract List<QuestionAnswerInfo> SubQuestion();
        protected virtual void SendScore()
        {
            // A null answer list or a missing task row stops submission before anything is
            // completed or sent.
            var answer = SubQuestion();
            if (answer == null)
            {
                Log.Warning("{0}-试题提交信息为空",Name);
                return;
            }

            if (dRGameTask == null)
            {
                Log.Error("{0}-题目表中数据为空", Name);
                return;
            }
            //处理任务提交，更新数据
            TaskCompleted();
            // TaskCompleted runs before the fraction is read, so GetQuesitonFraction sees the
            // state after completion.
            QuestionInfoRequest info = new QuestionInfoRequest(dRGameTask.ThreeTitle, dRGameTask.FourTitle, dRGameTask.Id.ToString(), GameEntry.Task.GetQuesitonFraction(dRGameTask.Id), answer);
            GameEntry.Http.SendScore(info);

            // The form closes only after a full submission; the early returns leave it open.
            CloseSelf();
        }

        /// <summary>
        /// 获取试题结果
        /// </summary>
        /// <param name="score"></param>
        /// <returns></returns>
        protected string GetResult(float score)
        {
            // Any positive score gives "True"; zero or a negative score, such as -1, gives
            // "False".
            return score > 0 ? "True" : "False";
        }
    }
}
