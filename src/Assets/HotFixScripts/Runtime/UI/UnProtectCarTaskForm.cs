/*
 * Drives the vehicle-protection removal task on a model entity. OnInit wires the hood, reset and
 * per-part buttons once; each part button passes its child index to the car controller. OnOpen
 * requests the entity, and once it is shown AddCarEvent hooks the animation callbacks. Those
 * callbacks reveal the outside or inside button group after the hood or door animation finishes,
 * and hide them again when a reset starts. The answer and score come from the car controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityGameFramework.Runtime;
using GameFramework.Event;
using SFramework;

namespace RepairMachine
{
    public class UnProtectCarTaskForm : MTaskUIFormLogic
    {
        public Button hoodBtn;//前盖
        public Button carDoorBtn;//撤销
        public Button resetBtn;//复位
        public GameObject questionBtns;//问题选项
        public Transform carOutsideParent;//车辆的外部按钮
        public Transform carInsideParent;//车辆的内部按钮

        private Button[] carOutsideBtns;
        private Button[] carInsideBtns;
        private int eneityId;
        private UnProtectCarTaskModel carController;//车辆的控制器



        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            Init();
        }

        void Init()
        {
            // Passing true includes inactive buttons, so buttons under a hidden parent are wired
            // as well.
            carInsideBtns = carInsideParent.GetComponentsInChildren<Button>(true);
            for (int i = 0; i < carInsideBtns.Length; i++)
            {
                // C# shares one for-loop variable across iterations, so each listener needs its
                // own copy to pass its index; otherwise every button would pass the final value.
                int temp = i;
                carInsideBtns[i].onClick.AddListener(() =>
                {
                    // This relies on carController having been set by OnShowEntitySuccess; it is
                    // null before the entity appears and after close.
                    carController.SetInsideCarObj(temp);
                });
            }
            carOutsideBtns = carOutsideParent.GetComponentsInChildren<Button>(true);
            for (int i = 0; i < carOutsideBtns.Length; i++)
            {
                int temp = i;
                carOutsideBtns[i].onClick.AddListener(() =>
                {
                    carController.SetOutsideCarObj(temp);
                });
            }
            hoodBtn.onClick.AddListener(() =>
            {
                carController.HoodAnimation();
                // The question buttons stay hidden during the animation and come back only at the
                // end of a reset.
                questionBtns.SetActive(false);
            });//前盖
            resetBtn.onClick.AddListener(() =>
            {
                carController.ResetAnimation();//复位
            });//复位
        }

        /// <summary>
        /// Called once per shown entity, that is, once per opening. Because of this, the carDoorBtn
        /// listener added here is removed in OnClose so that it does not stack.
        /// </summary>
        void AddCarEvent()
        {
            carController.AddHoodCompletedEvent(() =>
            {
                resetBtn.gameObject.SetActive(true);
                carOutsideParent.gameObject.SetActive(true);
            });//前盖打开完成

            carController.AddCarDoorCompletedEvent(() =>
            {
                resetBtn.gameObject.SetActive(true);
                carInsideParent.gameObject.SetActive(true);
            });//侧门完成(车内看到的可选取按钮)
            carDoorBtn.onClick.AddListener(() =>
            {

                carController.CarDoorAnimation();//侧门撤销

                questionBtns.SetActive(false);
            });//侧门

            // When a reset starts, the reset button and both part groups are hidden until the next
            // hood or door animation completes.
            carController.AddResetSrartEvent(() =>
            {
                resetBtn.gameObject.SetActive(false);//开始复位
                carInsideParent.gameObject.SetActive(false);

                carOutsideParent.gameObject.SetActive(false);

            });
            carController.AddResetEndEvent(() =>//结束复位
            {
                questionBtns.SetActive(true);
            });
        }



        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            //预加载实体显示的监听事件
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);

            eneityId = GameEntry.Entity.GenerateSerialId();
            // A new serial id is used on each opening, and OnClose hides that same entity.
            GameEntry.Entity.ShowTaskFormEntity<UnProtectCarTaskModel>(new TaskFormData(eneityId, EntityID.UnProtectCarTaskModel));

        }
        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = (ShowEntitySuccessEventArgs)e;
            if (ne.EntityLogicType == typeof(UnProtectCarTaskModel))
            {
                carController = (UnProtectCarTaskModel)ne.Entity.Logic;
                AddCarEvent();
            }

        }
        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            GameEntry.Entity.HideEntity(eneityId);
            carController = null;
            // Only the door button's listener is removed, because the other listeners are added
            // once in OnInit and must survive reopening.
            carDoorBtn.onClick.RemoveAllListeners();
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            // This needs a live controller, so it only works while the form is open and its entity
            // has been shown.
            float score = carController.GetScore();
            List<QuestionAnswerInfo> answers = new List<QuestionAnswerInfo>()
            {
                new QuestionAnswerInfo("撤销车辆防护", carController.GetAnswer(), score.ToString(), GetResult(score)),
            };
            return answers;
        }

    }
}
