/*
 * Runs a sequence of questions off a reactive index. Init chooses the question list and subscribes
 * handlers to taskIndex, so every index value either opens the exit form when it is past the end,
 * spawns a trigger-area entity for a practical question whose row is found in the DRGameTask
 * table, or opens the theory form. TaskComplete fires a completion event and advances the index,
 * which runs those handlers again, then hides the entity stored for the finished task. Init must
 * run first, since it creates questionDatas, dtGameTask and taskIndex.
 */
using System;
using System.Collections.Generic;
using GameFramework.DataTable;
using UniRx;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class GameTaskComponent : GameFrameworkComponent
    {
        private List<QuestionData> questionDatas;
        private IDataTable<DRGameTask> dtGameTask;
        public IntReactiveProperty taskIndex;
        /// <summary>
        /// Maps a game task id to the serial id of its trigger entity so TaskComplete can hide it;
        /// Add throws if the same task id is shown twice before completion.
        /// </summary>
        private Dictionary<int, int> taskEntityDic = new Dictionary<int, int>();

        public void Init(int index)
        {
            // For identity 3, collects up to four qType 1 questions from qNum onward, skipping
            // other types and stopping at the list's end or a null entry; e.g. qNum 2 with types
            // 1,2,1,1,1 picks entries 2,4,5,6. The index then starts at 0, ignoring the index
            // argument.
            if (GameEntry.User.UserInfo.identity == 3)
            {
                questionDatas = new List<QuestionData>();
                var qNum = GameEntry.User.UserInfo.qNum;
                while (questionDatas.Count < 4)
                {
                    if (qNum >= GameEntry.User.QuestionDatas.Count || GameEntry.User.QuestionDatas[qNum] == null) break;
                    var qData = GameEntry.User.QuestionDatas[qNum];
                    if (qData.qType == 1) questionDatas.Add(qData);
                    qNum++;
                }

                taskIndex = new IntReactiveProperty();
            }
            else
            {
                // Any other identity shares the user's list as is and starts at the given index.
                questionDatas = GameEntry.User.QuestionDatas;
                taskIndex = new IntReactiveProperty(index);
            }

            // Loaded before subscribing because a ReactiveProperty replays its current value on
            // subscribe, so the practical handler reads the table at once.
            dtGameTask = GameEntry.DataTable.GetDataTable<DRGameTask>();

            Log.Info("远端问题数量：{0}", questionDatas.Count);

            taskIndex.Where(a => a >= questionDatas.Count).Subscribe(_ =>
            {
                GameEntry.UI.OpenUIForm(UIFormId.ExitForm);
            });

            //实操题
            taskIndex.Where(a => a < questionDatas.Count).Where(a => questionDatas[a].qType == 1)
                .Subscribe(a =>
                {
                    // The qid string is used as the table row id, so it must parse as an int.
                    var taskData = GetTaskData(int.Parse(questionDatas[a].qid));

                    if (taskData == null)
                    {
                        Log.Error("未知的问题ID`{0}`!", questionDatas[a].qid);
                        return;
                    }

                    var entityId = GameEntry.Entity.GenerateSerialId();
                    taskEntityDic.Add(taskData.Id, entityId);
                    var pos = new Vector3(float.Parse(taskData.PositionX), float.Parse(taskData.PositionY),
                        float.Parse(taskData.PositionZ));
                    GameEntry.Entity.ShowTriggerAreaEntity(new TaskTriggerData(entityId,
                        EntityID.TaskTrigger, taskData, pos));

                    GameEntry.Event.Fire(this,
                        TaskShowEventArgs.Craete(questionDatas[a].name, taskData.TaskGuide));
                });
            //理论题
            taskIndex.Where(a => a < questionDatas.Count).Where(a => questionDatas[a].qType == 2)
                .Subscribe(a =>
                {
                    GameEntry.UI.OpenUIForm(UIFormId.TheoryTaskForm, questionDatas[a]);
                    GameEntry.Event.Fire(this,
                        TaskShowEventArgs.Craete(questionDatas[a].name,
                            GameFramework.Utility.Text.Format("开始理论题答题：{0}", questionDatas[a].name)));
                });
            //刷新衣服
            taskIndex.First(a => a > 0).Subscribe(_ => { MessageBroker.Default.Publish(new PlayerClothData()); });
            taskIndex.Subscribe(a => { MessageBroker.Default.Publish(a); });
        }

        /// <summary>
        /// Linear search by qid string; unknown ids give "0".
        /// </summary>
        public string GetQuesitonFraction(int gameTaskId)
        {
            var id = gameTaskId.ToString();
            foreach (var item in questionDatas)
            {
                if (item.qid == id)
                    return item.fraction;
            }

            return "0";
        }

        public DRGameTask GetTaskData(int gameTaskId)
        {
            if (!dtGameTask.HasDataRow(gameTaskId)) return null;
            return dtGameTask.GetDataRow(gameTaskId);
        }

        public void TaskComplete(int gameTaskId)
        {
            // The event and log use the question being finished, before the index moves; past the
            // last question, neither the increment nor the cleanup below runs.
            GameEntry.Event.Fire(this, TaskCompleteEventArgs.Craete(questionDatas[taskIndex.Value]));
            Log.Info("完成任务：{0}", questionDatas[taskIndex.Value].name);
            if (taskIndex.Value > questionDatas.Count - 1) return;
            // Subscribers run synchronously here, so the next question is shown before the old
            // trigger is hidden.
            taskIndex.Value++;

            if (taskEntityDic.TryGetValue(gameTaskId, out var entityId))
            {
                // A missing entity is only logged; HideEntity is still called.
                if (!GameEntry.Entity.HasEntity(entityId))
                {
                    Log.Warning("没有ID为{0}的实体。", entityId);
                }

                GameEntry.Entity.HideEntity(entityId);
                taskEntityDic.Remove(gameTaskId);
            }
        }
    }
}
