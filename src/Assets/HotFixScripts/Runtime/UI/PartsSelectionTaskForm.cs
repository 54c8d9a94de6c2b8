/*
 * Runs a two-step part-picking task on a 3D model that a preview camera renders into a RawImage. A
 * click raycasts through that camera and toggles a part's outline. When the outline turns on, the
 * part's name goes into the current step's list; when it turns off, the name is removed. Dragging
 * rotates the model and the scroll wheel zooms by changing the camera's field of view. OnOpen
 * clears the lists and requests the first model entity. The entity-shown event then hands back its
 * controller and camera, and moving to step 1 swaps in a second model. SubQuestion scores each
 * step by comparing the joined names with one fixed expected string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityGameFramework.Runtime;
using UniRx;

using UnityEngine.EventSystems;
using UniRx.Triggers;
using SFramework;
using GameFramework.Event;
using System.Linq;

namespace RepairMachine
{
    public class PartsSelectionTaskForm : MTaskUIFormLogic
    {
        /// <summary>
        /// Clicking it moves to step 1 and hides the button; OnOpen shows it again.
        /// </summary>
        public Button btn_firstSub;
        public GameObject[] btn_Steps;
        public Camera previewCamera;
        /// <summary>
        /// Value 0 routes clicks to stepOneName and value 1 to stepTwoName; any other value records
        /// nothing.
        /// </summary>
        public IntReactiveProperty stepIndex = new IntReactiveProperty();
        /// <summary>
        /// Names are kept in click order, and that order matters because GetAnswer joins them in
        /// list order.
        /// </summary>
        public List<string> stepOneName = new List<string>();//步骤0的选取记录
        public List<string> stepTwoName = new List<string>();//步骤1的选取记录
        private RectTransform rectTransform;
        public RawImage showCarRawImage;
        Vector2 downPosition;
        /// <summary>
        /// Holds the serial id of the model entity currently shown, so it can be hidden when the
        /// step changes or the form closes.
        /// </summary>
        private int eneityId;//记录实体Id
        bool isRotate = false;
        private PartsSelectionTaskModel modelController;



        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            btn_firstSub.onClick.AddListener(() =>
            {
                stepIndex.Value = 1;
                btn_firstSub.gameObject.SetActive(false);
            });
            rectTransform = showCarRawImage.GetComponent<RectTransform>();
            //选取摄像头
            showCarRawImage.OnPointerDownAsObservable().Subscribe(eventData =>
            {
                GameObject partObj = GameEntry.Ray.GetRawImageObj(eventData, rectTransform, previewCamera);//射线选择部件
                if (partObj == null) return;
                CarPartController carPartController = partObj.GetComponent<CarPartController>();
                if (carPartController == null) return;
                // A true result from SetOutlineSwitch means the part is now selected, so its name
                // is added; false removes the first matching name.
                if (carPartController.SetOutlineSwitch() == true)
                {
                    switch (stepIndex.Value)
                    {
                        case 0:
                            stepOneName.Add(partObj.name);
                            break;
                        case 1:
                            stepTwoName.Add(partObj.name);
                            break;
                    }
                }
                else
                {
                    switch (stepIndex.Value)
                    {
                        case 0:
                            stepOneName.Remove(partObj.name);
                            break;
                        case 1:
                            stepTwoName.Remove(partObj.name);
                            break;
                    }
                }
            });//从预览相机射出射线，将点击到的部件存入列表
            //旋转操作
            showCarRawImage.OnPointerDownAsObservable().Subscribe(pointerEventData => { downPosition = pointerEventData.position; isRotate = true; });
            showCarRawImage.OnPointerUpAsObservable().Subscribe(_ => isRotate = false);
            // Runs every frame while the pointer is held. It measures movement since the previous
            // frame and rotates along the larger axis only. For example, a move of 5 px right and
            // 2 px up calls Rotate(-5, true).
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
                    modelController?.Rotate(-y, false);
                }
                // Resetting the reference point makes the next frame measure only new movement
                // rather than the total drag.
                downPosition = Input.mousePosition;
            });

            //缩放操作
            this.UpdateAsObservable().Where(_ => Input.GetAxis("Mouse ScrollWheel") < 0).Where(_ => previewCamera.fieldOfView <= 60).Subscribe(_ => previewCamera.fieldOfView += 2);
            // The checks run before each 2-degree step, so scrolling down can widen the view from
            // 60 to 62 and then stops. Scrolling up narrows it until it reaches 10.
            this.UpdateAsObservable().Where(_ => Input.GetAxis("Mouse ScrollWheel") > 0).Where(_ => previewCamera.fieldOfView > 10).Subscribe(_ => previewCamera.fieldOfView -= 2);
            
            // A UniRx ReactiveProperty sends its current value to a new subscriber, and after that
            // only changed values.
            stepIndex.Subscribe(index =>
            {
                this.SetObjsShow(btn_Steps, index);

                //步骤够2时创建第二步的实体
                if (index == 1)
                {
                    // The step-one model is hidden and a new id is stored, so OnClose hides the
                    // step-two model. The new entity also has PartsSelectionTaskModel logic, so
                    // OnShowEntitySuccess replaces the controller and camera.
                    GameEntry.Entity.HideEntity(eneityId);
                    eneityId = GameEntry.Entity.GenerateSerialId();
                    GameEntry.Entity.ShowTaskFormEntity<PartsSelectionTaskModel>(new TaskFormData(eneityId, EntityID.PartsSelectionTwoTaskModel));
                }
               
            });
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            stepOneName.Clear();
            stepTwoName.Clear();
            stepIndex.Value = 0;
            btn_firstSub.gameObject.SetActive(true);
            // The handler is registered before the entity is requested so that the shown event
            // reaches it.
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            eneityId = GameEntry.Entity.GenerateSerialId();
            GameEntry.Entity.ShowTaskFormEntity<PartsSelectionTaskModel>(new TaskFormData(eneityId, EntityID.PartsSelectionTaskModel));
        }

        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = (ShowEntitySuccessEventArgs)e;
            // The shown event is raised for every entity, so only PartsSelectionTaskModel entities
            // are taken.
            if (ne.EntityLogicType == typeof(PartsSelectionTaskModel))
            {
                modelController = (PartsSelectionTaskModel)ne.Entity.Logic;
                // The raycast and zoom handlers now use this model's own camera instead of the one
                // assigned in the Inspector.
                previewCamera = modelController.modelCamera;
            }
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            GameEntry.Entity.HideEntity(eneityId);
            // Clearing the controller makes the rotation handler's null-conditional calls do
            // nothing until a model is shown again.
            modelController = null;
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> answers = new List<QuestionAnswerInfo>()
            {
                GetQuestionInfo(stepOneName, "单目摄像头/","拆卸部件选择"),
                GetQuestionInfo(stepTwoName,"六角螺丝钉/","拆卸螺栓选择")
            };
            return answers;
        }

        /// <summary>
        /// Appends '/' after each name, so ["a","b"] gives "a/b/" and an empty list gives "".
        /// </summary>
        string GetAnswer(List<string> names)
        {
            string answer = "";
            foreach (var item in names)
            {
                answer += item + '/';
            }
            return answer;
        }

        QuestionAnswerInfo GetQuestionInfo(List<string> objName, string currentAnswer, string questionName)
        {
            var answer = GetAnswer(objName);
            float score = 0;
            // Only an exact string match scores. Each expected answer is one name plus a trailing
            // slash, so the step earns 0.5 only when exactly that single part is selected.
            if (answer == currentAnswer)
            {
                score = 0.5f;
            }
            return new QuestionAnswerInfo(questionName, answer, score.ToString(), GetResult(score));
        }
    }
}
