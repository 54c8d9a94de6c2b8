/*
 * Shows a 3D parts model inside a raw image and lets the user click parts to mark them, drag to
 * rotate it and scroll to zoom, then grades the marked set. OnOpen requests the model entity, and
 * OnShowEntitySuccess stores its logic and camera in the shared modelController and previewCamera
 * fields. The input handlers set up in OnInit read those fields. Clicks toggle a part's outline
 * and keep selectedNames in step with it, and SubQuestion turns that list into the answer text and
 * score. OnClose hides the entity and removes the event handler.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameFramework;
using GameFramework.Event;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class ComponentpositioningChangeForm : MTaskUIFormLogic
    {
        /// <summary>
        /// Names of the parts currently outlined; cleared on each open and read when grading.
        /// </summary>
        public List<string> selectedNames = new List<string>();
        public Camera previewCamera;
        RectTransform rectTransform;
        public RawImage showCarRawImage;
        /// <summary>
        /// Pointer position at the previous rotation frame, not only at the press, because the
        /// update loop moves it forward every frame.
        /// </summary>
        private Vector2 downPosition;
        int eneityId;
        bool isRotate;
        PartsSelectionTaskModel modelController;
        private string answer;
        private float score;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            rectTransform = showCarRawImage.GetComponent<RectTransform>();
            // Both pointer-down subscriptions fire on the same press, so one click can toggle a
            // part and also start rotation.
            showCarRawImage.OnPointerDownAsObservable().Subscribe(eventData =>
            {
                //射线检测
                var go = GameEntry.Ray.GetRawImageObj(eventData, rectTransform, previewCamera);
                if (go == null)
                {
                    return;
                }

                var component = go.GetComponent<CarPartController>();
                if (component == null)
                {
                    return;
                }

                //设置描边
                if (component.SetOutlineSwitch())
                {
                    // The return value of SetOutlineSwitch decides the list change: true adds the
                    // name and false removes it, so the list follows the outline state.
                    selectedNames.Add(go.name);
                }
                else
                {
                    selectedNames.Remove(go.name);
                }
            });

            showCarRawImage.OnPointerDownAsObservable().Subscribe(pointerEventData =>
            {
                downPosition = pointerEventData.position;
                isRotate = true;
            });
            showCarRawImage.OnPointerUpAsObservable().Subscribe(_ => { isRotate = false; });

            // While the pointer is held, each frame compares the pointer with last frame's
            // position and rotates on one axis only, the one with the larger movement; for
            // example, a move of 5 right and 2 up calls Rotate(-5, true). Until the model has
            // loaded, modelController is null and nothing rotates.
            this.UpdateAsObservable().Where(_ => isRotate).Subscribe(_ =>
            {
                float x = Input.mousePosition.x - downPosition.x;
                float y = Input.mousePosition.y - downPosition.y;

                if (Mathf.Abs(x) > Mathf.Abs(y))
                {
                    modelController?.Rotate(-x, true);
                }
                else
                {
                    modelController?.Rotate(-y, false);
                }

                downPosition = Input.mousePosition;
            });

            // Scrolling back widens the view by 2 each frame while the field of view is at most
            // 60, so 60 steps to 62 and stops there; scrolling forward narrows it by 2 while it is
            // above 10.
            this.UpdateAsObservable().Where(_ => Input.GetAxis("Mouse ScrollWheel") < 0)
                .Where(_ => previewCamera.fieldOfView <= 60)
                .Subscribe(_ => { previewCamera.fieldOfView += 2; });
            this.UpdateAsObservable().Where(_ => Input.GetAxis("Mouse ScrollWheel") > 0)
                .Where(_ => previewCamera.fieldOfView > 10)
                .Subscribe(_ => { previewCamera.fieldOfView -= 2; });
        }
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            selectedNames.Clear();
            // The handler is registered before the entity is requested, so it is in place when the
            // success event is raised.
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            // The id is kept so OnClose can hide this exact entity.
            eneityId = EntityExtension.GenerateSerialId(GameEntry.Entity);
            GameEntry.Entity.ShowTaskFormEntity<PartsSelectionTaskModel>(new TaskFormData(eneityId,
            EntityID.PartsSelectionTaskModel));
        }

        void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs args = (ShowEntitySuccessEventArgs) e;
            // Other entities reported through the same event are ignored.
            if (args.EntityLogicType != typeof(PartsSelectionTaskModel))
            {
                return;
            }

            modelController = (PartsSelectionTaskModel) args.Entity.Logic;
            // From here on, ray picking and zooming use the model's own camera instead of the one
            // assigned on the form.
            previewCamera = modelController.modelCamera;
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            GameEntry.Entity.HideEntity(eneityId);
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            // GetAnswer must run first because it rebuilds answer and score from the current
            // selection.
            GetAnswer();
            var list = new List<QuestionAnswerInfo>();
            list.Add(new QuestionAnswerInfo("标定部件选择", answer, score.ToString(), GetResult(score)));
            return list;
        }

        private void GetAnswer()
        {
            // Concatenating onto null treats it as empty, so parts A and B give "A/B/", and an
            // empty selection leaves answer null.
            answer = null;
            score = 0;
            foreach (var name in selectedNames)
            {
                answer += name + "/";
            }
            // Full marks need exactly one selected part with this exact name; any extra part gives
            // 0.
            if (selectedNames.Count == 1 && selectedNames[0] == "单目摄像头")
            {
                score = 1;
            }
        }
    }
}
