/*
 * Runs a driving check of the lane keeping assist. Opening the form loads a car entity, and once
 * that car is shown the form watches its dashboard speed to award points. Four buttons switch
 * which of four control panels is visible, and a submit button scores a yes/no answer read from a
 * toggle group. StartCar awards the ignition points, and the four partial scores (0.2, 0.2, 0.3
 * and 0.1, so 0.8 at most) stay in fields until SubQuestion turns them into answer rows. StartCar,
 * StopCar and the speed logic all need the car entity to have been shown first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using UniRx;
using GameFramework.Event;
using SFramework;
using System.Collections.Generic;

namespace RepairMachine
{
    public class DynamiccheckResultForm : MTaskUIFormLogic
    {
        public Button btn_steeringwheel;
        public Button btn_locker;
        public Button btn_accelerator;
        public Button btn_lanekeepbutton;
        public GameObject locker;
        public GameObject steeringwheel;
        public GameObject accelerator;
        public GameObject lanekeepbutton;
        /// <summary>
        /// Serial id of the loaded car entity, kept so OnClose hides the same entity.
        /// </summary>
        private int entityId;
        /// <summary>
        /// The state fields start at -1, which GetAnswer reports as not chosen.
        /// </summary>
        public int lockerState = -1;
        public int steeringwheelState = -1;
        //0代表脚踩，1代表脚离开
        public int acceleratorState = -1;
        /// <summary>
        /// GetAnswer reads 0 as lane keeping on and 1 as off.
        /// </summary>
        public int lanekeepbuttonState = -1;
        public DynamiccheckCar Dynamiccheck_Car;
        public Dashboard dashboard;
        public float score;
        public float score1;
        public float score2;
        public float score3;
        public float score4;
        public Sprite yellow;
        public Sprite green;
        public GameObject result;
        public Button resultSubbtn;
        public string lockState;

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);


            // Subscribing before the show request ensures the success event for this car is not
            // missed.
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            entityId = GameEntry.Entity.GenerateSerialId();
            GameEntry.Entity.ShowTaskFormEntity<DynamiccheckCar>(new TaskFormData(entityId, EntityID.Dynamiccheck_Car));//加载整体模型



        }

        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = (ShowEntitySuccessEventArgs)e;
            // The event fires for every entity that is shown, so only the car logic type is
            // handled.
            if (ne.EntityLogicType == typeof(DynamiccheckCar))
            {
                Dynamiccheck_Car = (DynamiccheckCar)ne.Entity.Logic;
                // Makes the hands on the steering wheel visible.
                Dynamiccheck_Car.transform.Find("方向盘/双手").gameObject.SetActive(true);
                dashboard = Dynamiccheck_Car.dashboard;
                dashboard.speed.Subscribe(Sp =>
               {
                   // Points are only ever set here and never cleared, so reaching 60 once keeps
                   // score2 even if the car slows down later.
                   if (Sp >= 60)
                   { 
                       score2 = 0.2f;//60以上%两种状态
                       Dynamiccheck_Car.sprite.sprite = green;
                       // Example: at 65 km/h with steeringwheelState 1 (released) and
                       // lanekeepbuttonState 0 (on), score3 becomes 0.3. With the wheel held,
                       // score3 keeps its earlier value.
                       if (steeringwheelState == 1 && lanekeepbuttonState == 0)
                           score3 = 0.3f;//（dashboard.speed.Value>=60&&steeringwheelState==1) %一种状态
                   }
                   else
                   {
                       Dynamiccheck_Car.sprite.sprite = yellow;
                       return;


                   }
               }); //车速

            }
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            // Hiding by the stored id removes the car that OnOpen loaded.
            GameEntry.Entity.HideEntity(entityId);
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);

        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // The buttons are wired once in OnInit. Each one shows its own panel and hides the
            // other three, so only one panel is visible at a time.
            btn_steeringwheel.OnClickAsObservable().Subscribe(_ =>
            {
                steeringwheel.SetActive(true);
                locker.SetActive(false);
                accelerator.SetActive(false);
                lanekeepbutton.SetActive(false);
            });//方向盘
            btn_locker.OnClickAsObservable().Subscribe(_ =>
            {
                steeringwheel.SetActive(false);
                locker.SetActive(true);
                accelerator.SetActive(false);
                lanekeepbutton.SetActive(false);

            });//点火开关
            btn_accelerator.OnClickAsObservable().Subscribe(_ =>
            {
                steeringwheel.SetActive(false);
                locker.SetActive(false);
                accelerator.SetActive(true);
                lanekeepbutton.SetActive(false);
            });//加速踏板
            btn_lanekeepbutton.OnClickAsObservable().Subscribe(_ =>
            {
                steeringwheel.SetActive(false);
                locker.SetActive(false);
                accelerator.SetActive(false);
                lanekeepbutton.SetActive(true);

            });//车道保持
            resultSubbtn.OnClickAsObservable().Subscribe(_ =>
            {
                // Index 0 of the result toggle group is the only choice that earns the 0.1.
                var toggleIndex = result.GetComponentInChildren<ToggleGroupSelected>().toggleIndex.Value;
                score4 = toggleIndex == 0 ? 0.1f : 0;//点击答题提交按钮 开始计算分数
            });

        }
        /// <summary>
        /// 第一步：启动车辆
        /// 
        /// </summary>
        public void StartCar()
        {
            // Needs Dynamiccheck_Car from OnShowEntitySuccess, which is null until the car entity
            // is shown.
            Dynamiccheck_Car.transform.Find("内饰/ready").gameObject.SetActive(true);
            Dynamiccheck_Car.transform.Find("内饰/speed").gameObject.SetActive(true);

            // Awarded when the car starts; StopCar does not take it back.
            score1 = 0.2f;
        }
        public void StopCar()
        {
            Dynamiccheck_Car.transform.Find("内饰/ready").gameObject.SetActive(false);
            Dynamiccheck_Car.transform.Find("内饰/speed").gameObject.SetActive(false);
            // Resets the dashboard speed state.
            dashboard.state = Dashboard.SpeedState.none;



        }
        /// <summary>
        /// Builds readable text from the chosen steering wheel and lane keeping states, followed by
        /// the speed. A state outside -1 to 1 adds no text.
        /// </summary>
        string GetAnswer()
        {
            string result = string.Empty;
            switch (steeringwheelState)
            {
                case -1:
                    result += "方向盘未选择，";
                    break;
                case 0:
                    result += "手扶方向盘，";
                    break;
                case 1:
                    result += "松开方向盘，";
                    break;
            }
            switch (lanekeepbuttonState)
            {
                case -1:
                    result += "车道保持系统未选择";
                    break;
                case 0:
                    result += "车道保持系统开启";
                    break;
                case 1:
                    result += "车道保持系统未打开";
                    break;
            }
            result += "车速保持" + dashboard.speed + "km/h";
            return result;
        }

        /// <summary>
        /// Returns four rows, one per step, each with its prompt, the answer text, the score as
        /// text and GetResult of that score. A zero score4 is shown as the not-working answer.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> answers = new List<QuestionAnswerInfo>()
            {
                    new QuestionAnswerInfo("点火开关", lockState,  score1.ToString(), GetResult(score1)),
                    new QuestionAnswerInfo("使车辆加速到60km/h以上", "最高车速"+dashboard.maxSpeed.ToString(),   score2.ToString(), GetResult(score2)),
                    new QuestionAnswerInfo("打开车道保持辅助系统开关，松开方向盘，保持车速在60km/h以上",GetAnswer(), score3.ToString(), GetResult(score3)),
                    new QuestionAnswerInfo("车道保持辅助系统功能是否正常",score4==0?"不正常":"正常", score4.ToString(), GetResult(score4)),

            };
            return answers;
        }

    }
}
