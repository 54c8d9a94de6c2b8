/*
 * Runs the dynamic check task form. Opening it spawns the check car entity; once the spawn
 * succeeds, the form caches the car and its dashboard and watches speed to award scores. Four
 * buttons each show one of the ignition, steering, throttle and lane-keep panels, and those panels
 * read and write the public state fields and call StartCar or StopCar. On submit, SubQuestion
 * turns the ignition state, the throttle state and speed, and the lane-keep and steering states
 * into three answer rows with their scores. The state fields start at -1, meaning no choice yet.
 */
using Cysharp.Threading.Tasks;
using GameFramework.Event;
using Sirenix.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using UniRx;
namespace RepairMachine
{
    public class DynamiccheckForm : MTaskUIFormLogic
    {
        /// <summary>
        /// 方向盘转弯识别按钮
        /// </summary>
        public Button btn_steeringwheel;
        /// <summary>
        /// 点火开关选择按钮
        /// </summary>
        public Button btn_locker;
        /// <summary>
        /// 油门操作按钮
        /// </summary>
        public Button btn_accelerator;
        /// <summary>
        /// 车道保持系统按键
        /// </summary>
        public Button btn_lanekeepbutton;
        /// <summary>
        /// 点火开关
        /// </summary>
        public GameObject locker;
        /// <summary>
        /// 方向盘转弯选择
        /// </summary>
        public GameObject steeringwheel;
        /// <summary>
        /// 油门操作
        /// </summary>
        public GameObject accelerator;
        /// <summary>
        /// 车道保持系统按键
        /// </summary>
        public GameObject lanekeepbutton;
        /// <summary>
        /// Serial id of the spawned car entity, kept so OnClose hides that same entity.
        /// </summary>
        private int entityId;
        /// <summary>
        /// 动态检查车辆
        /// </summary>
        public DynamiccheckCar Dynamiccheck_Car;


        public Dashboard dashboard;
        /// <summary>
        /// 点火开关正确证明
        /// </summary>
        public int lockerState=-1;
        /// <summary>
        /// 方向盘转弯操作正确证明
        /// </summary>
        public int steeringwheelState=-1;
        /// <summary>
        /// 油门操作正确判断
        /// </summary>
        public int acceleratorState=-1;
        /// <summary>
        /// 0 when lane keeping was switched on; the lane-keep panel only writes it while ignition
        /// is at Start.
        /// </summary>
        public int lanekeepbuttonState=-1;
        public float score;
        /// <summary>
        /// Ignition score, set to 0.2 by StartCar.
        /// </summary>
        public float score1;
        /// <summary>
        /// Speed-control score, 0.4 when steady throttle is confirmed above 60 with hands on the
        /// wheel, or when speed reaches 60 while acceleratorState is 1.
        /// </summary>
        public float score2;
        /// <summary>
        /// Lane-keep score, 0.4 when speed reaches 60 with lane keeping on (0) and hands off (1),
        /// or when the steering panel confirms index 1 at Start above 20 with steady throttle and
        /// lane keeping on.
        /// </summary>
        public float score3;
        public Button sub_btn;
        public Button exit_btn;
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // Subscribes before requesting the entity so the success event for this spawn is not
            // missed.
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            entityId = GameEntry.Entity.GenerateSerialId();
            GameEntry.Entity.ShowTaskFormEntity<DynamiccheckCar>(new TaskFormData(entityId, EntityID.Dynamiccheck_Car));
        }
        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs args = (ShowEntitySuccessEventArgs)e;
            // Only handles the event when the shown entity's logic is the car type.
            if (args.EntityLogicType == typeof(DynamiccheckCar))
            {
                Dynamiccheck_Car = (DynamiccheckCar)args.Entity.Logic;
                Dynamiccheck_Car.transform.Find("方向盘/双手").gameObject.SetActive(true);
                dashboard = Dynamiccheck_Car.dashboard;
                // Rechecks both thresholds on each speed change, and the subscription is disposed
                // along with this component. Example: at speed 62 with acceleratorState 1, score2
                // becomes 0.4; if lane keep is also 0 and steering is 1, score3 becomes 0.4 too.
                dashboard.speed.Subscribe((float a) =>
                {
                    if(a>=60 && acceleratorState==1)
                    {
                        score2 = 0.4f;
                    }
                    if (a >= 60 && lanekeepbuttonState == 0&&steeringwheelState ==1)
                    {
                        score3 = 0.4f;
                    }
                }).AddTo(this);
            }
        }
        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            // Hides the car, drops the reference and unsubscribes, so a later open starts with a
            // fresh entity and handler.
            GameEntry.Entity.HideEntity(entityId);
            Dynamiccheck_Car = null;
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
        }
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // Each button shows its own panel and hides the other three, so these buttons leave at
            // most one panel open.
            btn_steeringwheel.OnClickAsObservable().Subscribe(_ =>
            {

                steeringwheel.SetActive(true);
                locker.SetActive(false);
                accelerator.SetActive(false);
                lanekeepbutton.SetActive(false);
            });
            btn_locker.OnClickAsObservable().Subscribe(_ =>
            {

                steeringwheel.SetActive(false);
                locker.SetActive(true);
                accelerator.SetActive(false);
                lanekeepbutton.SetActive(false);
            });
            btn_accelerator.OnClickAsObservable().Subscribe(_ =>
            {
                steeringwheel.SetActive(false);
                locker.SetActive(false);
                accelerator.SetActive(true);
                lanekeepbutton.SetActive(false);
            });
            btn_lanekeepbutton.OnClickAsObservable().Subscribe(_ =>
            {
                steeringwheel.SetActive(false);
                locker.SetActive(false);
                accelerator.SetActive(false);
                lanekeepbutton.SetActive(true);
            });
        }
        /// <summary>
        /// Called by the ignition panel when Start is confirmed; it turns on the ready and speed
        /// displays in the car's interior and awards the ignition score.
        /// </summary>
        public void StartCar()
        {
            Dynamiccheck_Car.transform.Find("内饰/ready").gameObject.SetActive(true);
            Dynamiccheck_Car.transform.Find("内饰/speed").gameObject.SetActive(true);
            score1 = 0.2f;
        }
        /// <summary>
        /// Turns the same displays off and resets the throttle state to none, so the speed answer
        /// reports that no throttle was chosen.
        /// </summary>
        public void StopCar()
        {
            Dynamiccheck_Car.transform.Find("内饰/ready").gameObject.SetActive(false);
            Dynamiccheck_Car.transform.Find("内饰/speed").gameObject.SetActive(false);
            dashboard.state = Dashboard.SpeedState.none;
        }
        /// <summary>
        /// Maps lockerState to its label; -1 or any value outside the four cases gives an empty
        /// string.
        /// </summary>
        private string GetLocker()
        {
            string answer = string.Empty;
            switch (lockerState)
            {
                case (int)lockerToggles.Lock:
                    answer = "LOCK";
                    break;
                case (int)lockerToggles.Acc:
                    answer = "ACC";
                    break;
                case (int)lockerToggles.On:
                    answer = "ON";
                    break;
                case (int)lockerToggles.Start:
                    answer = "START";
                    break;
            }
            return answer;
        }
        /// <summary>
        /// Labels the dashboard throttle state and appends the current speed.
        /// </summary>
        private string GetSpeedControlAnswer()
        {
            string result = "";
            switch (dashboard.state)
            {
                case Dashboard.SpeedState.none:
                    result = "未选择油门";
                    break;
                case Dashboard.SpeedState.speedOn:
                    result = "油门加速";
                    break;
                case Dashboard.SpeedState.speedAva:
                    result = "油门匀速";
                    break;
                case Dashboard.SpeedState.speedDown:
                    result = "油门减速";
                    break;
            }
            return string.Format("{0}，车速{1}", result, dashboard.speed);
        }
        private string Getlanekeep()
        {
            string answer = string.Empty;
            // The -1 defaults fall into the second branch of each test, so an untouched form
            // reports lane keeping off and hands released.
            answer += lanekeepbuttonState == 0? "车道保持系统开启":"车道保持系统未开启";
            answer += steeringwheelState == 0? "手扶方向盘":"松开方向盘";
            return answer;
        }
        /// <summary>
        /// Logs each answer with its score, then builds one row each for ignition, speed control
        /// and lane keep, passing each score to GetResult for the result column.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> questionAnswers = new List<QuestionAnswerInfo>();
            Debug.Log(GetLocker()+score1);
            Debug.Log(GetSpeedControlAnswer()+score2);
            Debug.Log(Getlanekeep()+ score3);
            questionAnswers.Add(new QuestionAnswerInfo("点火开关", GetLocker(), score1.ToString(), GetResult(score1)));
            questionAnswers.Add(new QuestionAnswerInfo("车速控制", GetSpeedControlAnswer(), score2.ToString(), GetResult(score2)));
            questionAnswers.Add(new QuestionAnswerInfo("车道保持", Getlanekeep(), score3.ToString(), GetResult(score3)));

            return questionAnswers;
        }
    }
}
