/*
 * Shows a rotatable 3D model, rendered into a RawImage, for a sensor appearance check, and grades
 * two toggle answers. OnOpen asks the entity system for the overview model. OnShowEntitySuccess
 * keeps that model's logic and camera once it has loaded. ShowEntity swaps in another model under
 * a new serial id, driven by clicks on parts of the image and by right-click. Streams set up once
 * in OnInit turn drags into model rotation and the scroll wheel into field-of-view changes on
 * objCamera. SubQuestion reads both toggle groups at submit time and builds one result row.
 */
using System.Text;
using GameFramework.Event;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using UniRx;
using UniRx.Triggers;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace RepairMachine
{
    /// <summary>
    /// 汽车基础检查界面
    /// </summary>
    public class BasicInspectionTaskForm : MTaskUIFormLogic
    {
        /// <summary>
        /// 模型上的显示
        /// </summary>
        public RawImage showCarImg;

        /// <summary>
        /// Logic of the model now shown. It is null until the show-success event arrives and again
        /// after OnClose, which is why the rotate stream calls it with a null-conditional.
        /// </summary>
        private CommonRotateEntityScript modelController;//模型

        private EntityID currentId;//当前显示的模型
        Vector2 downPosition;//鼠标按下的位置
        /// <summary>
        /// Serial id of the entity now shown. ShowEntity and OnClose hide by this id, so it is
        /// replaced each time a new entity is requested.
        /// </summary>
        int eneityId;
        /// <summary>
        /// Set by pointer-down on the image and cleared by pointer-up. The per-frame rotate stream
        /// below runs only while it is true.
        /// </summary>
        bool isRotate;
        RectTransform rectTransform;
        /// <summary>
        ///实体相机
        /// </summary>
        public Camera objCamera;

        /// <summary>
        /// 外观检查得组件
        /// </summary>
        public ToggleGroupSelected cameraGroupSelected;

        /// <summary>
        /// 线束外观检查组件
        /// </summary>
        public ToggleGroupSelected lineGroupSelected;

        /// <summary>
        /// 记录答案
        /// </summary>
        private StringBuilder answer = new StringBuilder(10);

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            btn_Sub = transform.Find("SubBtn").GetComponent<Button>();
            btn_Exit = transform.Find("ExitBtn").GetComponent<Button>();
            // Rect of the image, handed to the ray helper so that a press in image space can be
            // traced into the model camera's view.
            rectTransform = showCarImg.GetComponent<RectTransform>();
            //点击单目摄像头
            showCarImg.OnPointerDownAsObservable()
                .Subscribe((eventData) =>
                   {
                       // The image has two pointer-down subscriptions: this one picks a part, and
                       // the one in the rotation region starts a drag. A single press on a part
                       // therefore both swaps the model and begins rotating.
                       GameObject gameObject = GameEntry.Ray.GetRawImageObj(eventData, rectTransform, objCamera);
                       if (gameObject == null)
                       {
                           return;
                       }
                       // Only a hit on the object named 单目摄像头 switches the model. Hits on any
                       // other object are ignored.
                       switch (gameObject.name)
                       {
                           case "单目摄像头":
                               ShowEntity(EntityID.MonocularCamera);
                               break;
                           default:
                               break;
                       }
                   });

            //鼠标右键复位
            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(1))
                .Subscribe(_ =>
                {
                    // A right click returns to the overview model. When the overview is already
                    // shown, the reload is skipped.
                    if (currentId != EntityID.BasicInspectionModel)
                    {
                        ShowEntity(EntityID.BasicInspectionModel);
                    }
                });
            #region 旋转控制
            //鼠标按下
            showCarImg.OnPointerDownAsObservable()
                .Subscribe((pointerEventData) =>
                {
                    downPosition = pointerEventData.position;
                    isRotate = true;
                });
            //鼠标抬起
            showCarImg.OnPointerUpAsObservable()
                .Subscribe(_ =>
                {
                    isRotate = false;
                });
            this.UpdateAsObservable()
                .Where(_ => isRotate)
                .Subscribe(_ =>
                {
                    // The delta is measured from the previous frame's mouse position, because
                    // downPosition is moved at the end of each frame. The larger axis wins: a move
                    // of x=5, y=-2 calls Rotate(-5, true) and ignores y.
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
                    // Resetting the reference point makes each frame's delta incremental. Without
                    // it, rotation would keep building while the mouse stays still.
                    downPosition = Input.mousePosition;
                });
            #endregion
            #region 缩放相机
            // Scrolling down widens the view by 2 while the field of view is at most 60, so it can
            // stop at 62. Scrolling up narrows it by 2 while it is above 15, so starting from 16
            // it stops at 14. Both streams read objCamera, which OnShowEntitySuccess replaces with
            // the loaded model's camera.
            this.UpdateAsObservable()
                .Where(_ => Input.GetAxis("Mouse ScrollWheel") < 0f)
                .Where(_ => objCamera.fieldOfView <= 60)
                .Subscribe(_ =>
                {
                    objCamera.fieldOfView += 2;
                });
            this.UpdateAsObservable()
               .Where(_ => Input.GetAxis("Mouse ScrollWheel") > 0f)
               .Where(_ => objCamera.fieldOfView > 15)
               .Subscribe(_ =>
               {
                   objCamera.fieldOfView -= 2;
               });
            #endregion
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // The handler is subscribed before the entity is requested, so it is in place when the
            // model finishes loading. OnClose removes the same handler.
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            eneityId = GameEntry.Entity.GenerateSerialId();
            currentId = EntityID.BasicInspectionModel;
            GameEntry.Entity.ShowTaskFormEntity<CommonRotateEntityScript>(new TaskFormData(eneityId, currentId));
        }
        /// <summary>
        /// 设置实体显示
        /// </summary>
        private void ShowEntity(EntityID eneityTypeId)
        {
            // The previous model is hidden first so that only one model entity stays alive. Later
            // hides then use the newly generated id.
            GameEntry.Entity.HideEntity(eneityId);
            eneityId = GameEntry.Entity.GenerateSerialId();
            currentId = eneityTypeId;
            GameEntry.Entity.ShowTaskFormEntity<CommonRotateEntityScript>(new TaskFormData(eneityId, currentId));
        }
        /// <summary>
        /// 显示实体成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = (ShowEntitySuccessEventArgs)e;
            // The success event is global, so only entities whose logic is
            // CommonRotateEntityScript are taken. Switching objCamera to that model's camera makes
            // zoom and ray picking follow the new model.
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
            modelController = null;
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
        }
        /// <summary>
        /// 资格记录得答案
        /// </summary>
        private void GetAnswer()
        {
            // The builder is a field reused on every submit, so it is cleared first. In each
            // group, index 0 gives the no-damage or no-break text and any other index gives the
            // opposite.
            answer.Clear();
            answer.Append(GameFramework.Utility.Text.Format("传感器外观选择：{0}", cameraGroupSelected.toggleIndex.Value == 0 ? "外观无破损" : "外观有破损"));
            answer.Append(GameFramework.Utility.Text.Format("传感器线束外观选择:{0}", lineGroupSelected.toggleIndex.Value == 0 ? "/线束无断裂" : "/线束有断裂"));
        }
        /// <summary>
        /// 提交答案并获取成绩
        /// </summary>
        /// <returns></returns>
        private float GetScore()
        {
            // Each group is worth 0.5. The camera group scores at index 1 and the harness group at
            // index 0, so choosing 1 then 0 gives 1.0; other mixes give 0.5 or 0.
            float score = 0f;
            //外观选择，有破损
            if (cameraGroupSelected.toggleIndex.Value == 1)
            {
                score += 0.5f;
            }
            //线束外观选择，无断裂
            if (lineGroupSelected.toggleIndex.Value == 0)
            {
                score += 0.5f;
            }
            return score;
        }
        /// <summary>
        /// 返回需要展示的作答信息
        /// </summary>
        /// <returns></returns>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> questionAnswerInfos = new List<QuestionAnswerInfo>();
            // The score and the answer text both read the current toggle values. The base-class
            // GetResult receives the score for the last field of the row.
            float score =GetScore();
            GetAnswer();
            questionAnswerInfos.Add(new QuestionAnswerInfo( "传感器及其线束检查", answer.ToString(), score.ToString(),GetResult(score)));
            return questionAnswerInfos;
        }
    }
}
