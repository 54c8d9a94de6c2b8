/*
 * Grades two fluid-level checks against a model entity. OnOpen requests the model,
 * OnShowEntitySuccess keeps its logic, and SubQuestion compares each answer group's index with the
 * level the model reports. The model's GetSelectedNum values and the toggle indices share one 0 to
 * 2 scale, which indexes objShowStr for the level shown and selectedStr for the chosen action.
 */
using UnityEngine.UI;
using GameFramework.Event;
using System.Collections.Generic;
using UnityGameFramework.Runtime;
using UniRx;
using System;

namespace RepairMachine
{
    public class ViewOilTaskForm : MTaskUIFormLogic
    {
        private int entityId;
        /// <summary>
        /// Level words and action words pair by index: 中 with 正常, 多 with 抽取, 少 with 添加. That
        /// pairing is why an equal index counts as correct.
        /// </summary>
        private  string[] objShowStr = new string[] { "中", "多", "少" };

        private string[] selectedStr = new string[] { "正常", "抽取", "添加" };

        private ViewOilTaskModel modelController;
        /// <summary>
        /// 液位处理的选择
        /// </summary>
        public ToggleGroupSelected[] answerToggles;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // The handler is subscribed before the show request, so it is in place when the model
            // loads. OnClose unsubscribes it and hides the entity.
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            entityId = GameEntry.Entity.GenerateSerialId();
            GameEntry.Entity.ShowTaskFormEntity<ViewOilTaskModel>(new TaskFormData(entityId, EntityID.ViewOilTaskModel));
        }
        /// <summary>
        /// 显示实体成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs args =(ShowEntitySuccessEventArgs)e;
            // The event is global, so only entities whose logic is ViewOilTaskModel are kept.
            if (args.EntityLogicType ==typeof(ViewOilTaskModel))
            {
                modelController = (ViewOilTaskModel)args.Entity.Logic;
            }
        }
        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            GameEntry.Entity.HideEntity(entityId);
            modelController = null;
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
        }
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            // Needs modelController set by the show-success event and a choice in both groups,
            // because both values index the string arrays directly.
            int[] nums= modelController.GetSelectedNum();
            float score1 = GetScore(nums,0);
            float score2 = GetScore(nums,1);
            List<QuestionAnswerInfo> questionAnswerInfos = new List<QuestionAnswerInfo>();
            questionAnswerInfos.Add(new QuestionAnswerInfo("防冻液检查","防冻液-"+ objShowStr[nums[0]] + ":" + selectedStr[answerToggles[0].toggleIndex.Value], score1.ToString(),GetResult(score1)));
            questionAnswerInfos.Add(new QuestionAnswerInfo("制动液检查","制动液-"+objShowStr[nums[1]] + ":" + selectedStr[answerToggles[1].toggleIndex.Value], score2.ToString(), GetResult(score2)));

            return questionAnswerInfos;
        }
        /// <summary>
        /// Worth 0.5 per fluid. For example, model level 1 (多) with chosen index 1 (抽取) scores 0.5,
        /// and any other choice scores 0.
        /// </summary>
        private float GetScore(int[] nums,int index)
        {
            float score = 0;
            if (answerToggles[index].toggleIndex.Value == nums[index])
            {
                score += 0.5f;          
            }
            return score;
        }
    }
}
