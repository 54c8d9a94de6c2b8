/*
 * Runs a timed camera-sensor inspection form. It shows a rotatable model entity inside a RawImage:
 * clicking a part switches the model, dragging rotates it, the scroll wheel zooms, and a
 * right-click returns to the default model. It then collects three question answers plus a time
 * bonus. OnOpen starts a 60-second countdown, subscribes to entity-show success and shows the
 * first model. OnShowEntitySuccess then supplies modelController and objCamera, which the
 * per-frame input handlers registered in OnInit read. ShowEntity keeps eneityId pointing at the
 * one model currently shown, and OnClose hides it and unsubscribes.
 */
using GameFramework.Event;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class CameraCheckTaskForm : MTaskUIFormLogic
    {
        /// <summary>
        /// Serial id of the entity now shown; ShowEntity and OnClose hide by this id, so it must
        /// always hold the most recent one.
        /// </summary>
        int eneityId;
        /// <summary>
        /// Model type now shown; the right-click handler compares against it so the default model
        /// is not re-created needlessly.
        /// </summary>
        EntityID currentId;
        /// <summary>
        /// Null until OnShowEntitySuccess fires and again after OnClose, which is why every
        /// rotation call goes through ?.
        /// </summary>
        CommonRotateEntityScript modelController;
        public ToggleGroupSelected toggleGroupSelected;
        public CameraCheckQuestionControl[] cameraCheckQuestionControl;
        public RawImage showCarImg;
        Vector2 downPosition;
        bool isRotate;
        /// <summary>
        /// Assigning a new Disposable disposes the previous countdown, so reopening the form
        /// restarts the timer rather than running two at once.
        /// </summary>
        private SerialDisposable disposable = new SerialDisposable();

        /// <summary>
        /// Seconds left, set to 60 in OnOpen; SubQuestion grants the time bonus only while it is
        /// above 0.
        /// </summary>
        int time;

        /// <summary>
        /// Starts as the inspector value but is replaced by the model entity's own camera once it
        /// loads; raycasts and zoom use whichever is current.
        /// </summary>
        public Camera objCamera;

        public Text timeshow;

        RectTransform rectTransform;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            rectTransform = showCarImg.GetComponent<RectTransform>();
            showCarImg.OnPointerDownAsObservable().Subscribe(eventData =>
            {
                // Maps the pointer inside the RawImage to an object seen through objCamera; null
                // means nothing was hit, so the click is ignored.
                GameObject raw = GameEntry.Ray.GetRawImageObj(eventData, rectTransform, objCamera);
                if (raw == null)
                {
                    return;
                }

                switch (raw.name)
                {
                    case "单目摄像头":
                        ShowEntity(EntityID.SensorBaseModel);
                        break;
                    case "支架":
                        ShowEntity(EntityID.SensorBaseModel);
                        break;
                    default:
                        break;
                }
            });

            // Right-click anywhere restores the default model, but only when a different one is
            // shown.
            this.UpdateAsObservable().Where(_=>Input.GetMouseButtonDown(1)).Subscribe(_ => 
            {
                if (currentId != EntityID.CameraCheckModel)
                {
                    ShowEntity(EntityID.CameraCheckModel);
                }
            });

            //旋转
            showCarImg.OnPointerDownAsObservable().Subscribe(pointerEventData =>
            {
                // This second PointerDown subscription runs alongside the part-picking one, so the
                // same click both selects a part and starts a rotation drag.
                downPosition = pointerEventData.position;
                isRotate = true;

            });

            showCarImg.OnPointerUpAsObservable().Subscribe(_ =>
            {
                isRotate = false;
            });

            // Rotates by the pointer movement since the previous frame, because downPosition is
            // moved to the current mouse position after each step. Only the larger axis is used: a
            // move from (100,200) to (110,203) gives x=10, y=3 and calls Rotate(-10, true); equal
            // deltas, including no movement, take the vertical branch.
            this.UpdateAsObservable().Where(_ => isRotate).Subscribe(_ =>
            {
                var x = Input.mousePosition.x - downPosition.x;
                var y = Input.mousePosition.y - downPosition.y;
                if (Mathf.Abs(x) > Mathf.Abs(y))
                {
                    modelController?.Rotate(-x, true);
                }
                else
                {
                    //是否是左摇
                    modelController?.Rotate(-y, false);
                }
                downPosition = Input.mousePosition;
            });



            // Scrolling down widens the view by 2 degrees per frame while fieldOfView is at most
            // 60, so from 60 one more step reaches 62 and then stops.
            this.UpdateAsObservable().Where(_ => Input.GetAxis("Mouse ScrollWheel") < 0).Where(_ => objCamera.fieldOfView <= 60).Subscribe(_ =>
            {
                objCamera.fieldOfView += 2;
            });
            //鼠标滚轮向上 范围被缩小了 就是理解中的放大
            this.UpdateAsObservable().Where(_ => Input.GetAxis("Mouse ScrollWheel") > 0).Where(_ => objCamera.fieldOfView > 10).Subscribe(_ =>
            {
                // Narrows by 2 per frame while above 10, so from 12 it stops at 10.
                objCamera.fieldOfView -= 2;
            });

            // Skip(1) drops the first value delivered, so only later selections switch panels.
            // Exactly the panel at the selected index is shown, and an out-of-range index hides
            // them all.
            toggleGroupSelected.toggleIndex.Skip(1).Subscribe(index =>
            {
                for (int i = 0; i < cameraCheckQuestionControl.Length; i++)
                {
                    cameraCheckQuestionControl[i].gameObject.SetActive(index == i);
                }
            });
        }

        /// <summary>
        /// Hides the old entity before overwriting eneityId; reversing the order would lose the
        /// only handle to it and leave it on screen.
        /// </summary>
        void ShowEntity(EntityID eneityTypeId)
        {
            GameEntry.Entity.HideEntity(eneityId);
            eneityId = GameEntry.Entity.GenerateSerialId();
            currentId = eneityTypeId;
            GameEntry.Entity.ShowTaskFormEntity<CommonRotateEntityScript>(new TaskFormData(eneityId, currentId));
        }
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            time = 60;
            // Ticks once a second, taking time from 60 down to 0 over 60 ticks. The next tick
            // fails TakeWhile and completes the stream, leaving the text at its last value.
            disposable.Disposable = Observable.Interval(TimeSpan.FromSeconds(1))
                .TakeWhile(_ => time > 0)
                .Subscribe(_ =>
                {
                    time--;
                    timeshow.text = $"在00:{time}s内完成额外加分";
                });
            // Subscribed before the first entity is requested so its success event is not missed;
            // OnClose removes it.
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);

            eneityId = GameEntry.Entity.GenerateSerialId();
            currentId = EntityID.CameraCheckModel;
            GameEntry.Entity.ShowTaskFormEntity<CommonRotateEntityScript>(new TaskFormData(eneityId, currentId));
        }

        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = (ShowEntitySuccessEventArgs)e;
            // Accepts any entity whose logic is CommonRotateEntityScript, so each model shown
            // through ShowEntity replaces modelController and objCamera.
            if (ne.EntityLogicType == typeof(CommonRotateEntityScript))
            {
                modelController = (CommonRotateEntityScript)ne.Entity.Logic;
                objCamera = modelController.modelCamera;
            }
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            GameEntry.Entity.HideEntity(eneityId);
            // Clearing the controller makes the rotation handler a no-op once the entity is
            // hidden.
            modelController = null;
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
        }

        /// <summary>
        /// Expects at least three question controls. Each row's pass flag is just whether its score
        /// is non-zero, and the last row reports 0.1 only when the countdown still had time left at
        /// submission.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
            infos.Add(new QuestionAnswerInfo("传感器外观检查答案", cameraCheckQuestionControl[0].GetContent(), cameraCheckQuestionControl[0].GetScore().ToString(), (cameraCheckQuestionControl[0].GetScore() != 0).ToString()));
            infos.Add(new QuestionAnswerInfo("传感器安装检查答案", cameraCheckQuestionControl[1].GetContent(), cameraCheckQuestionControl[1].GetScore().ToString(), (cameraCheckQuestionControl[1].GetScore() != 0).ToString()));
            infos.Add(new QuestionAnswerInfo("线路外观检查答案", cameraCheckQuestionControl[2].GetContent(), cameraCheckQuestionControl[2].GetScore().ToString(), (cameraCheckQuestionControl[2].GetScore() != 0).ToString()));
            infos.Add(new QuestionAnswerInfo("是否在一分钟内答完", time > 0 ? "是" : "否", (time > 0 ? 0.1f : 0).ToString(), (time > 0).ToString()));
            return infos;
        }
    }
}
