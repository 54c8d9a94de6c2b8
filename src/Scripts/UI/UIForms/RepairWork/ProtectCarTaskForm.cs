/*
 * Runs the vehicle-protection task. On open it asks the entity system to show a
 * ProtectCarTaskModel entity. When the show-success event names that type, the form keeps the
 * entity's logic as the controller and hooks its buttons and panels to the controller's
 * animations. The hood and car-door buttons play animations whose completion reveals the reset
 * button and the outside or inside option buttons. Reset hides them, and when it ends the question
 * buttons return. Closing hides the entity, drops the controller, removes the car-door listeners
 * and unsubscribes from the event.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework.UI;
using System.Collections.Generic;
using Newtonsoft.Json;
using GameFramework.Localization;
using GameFramework.DataTable;

namespace RepairMachine
{
    public class ProtectCarTaskForm : MTaskUIFormLogic
    {
        public Button hoodBtn;
        public Button carDoorBtn;
        public Button resetBtn;
        public GameObject questionBtns;
        public Transform carOutsideParent;
        public Transform carInsideParent;

        Button[] carOutsideBtns;
        Button[] carInsideBtns;

        int entityId;
        ProtectCarTaskModel carController;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            Init();
        }
        void Init()
        {
            //车内三按钮
            carInsideBtns = carInsideParent.GetComponentsInChildren<Button>(true);
            // Passing true also collects inactive buttons, which matters because these panels stay
            // hidden until an animation completes. temp gives each listener its own index, since
            // the loop variable is shared by all iterations.
            for (int i = 0; i < carInsideBtns.Length; i++)
            {
                int temp = i;
                carInsideBtns[i].onClick.AddListener(() => {
                    // These listeners are added once at init but use carController, which exists
                    // only between the entity's show-success event and close.
                    carController.SetInsideCarObj(temp);
                });
            }
            //车外三按钮
            carOutsideBtns = carOutsideParent.GetComponentsInChildren<Button>(true);
            for (int i = 0; i < carOutsideBtns.Length; i++)
            {
                int temp = i;
                carOutsideBtns[i].onClick.AddListener(() => {
                    carController.SetOutsideCarObj(temp);
                });
            }
            hoodBtn.onClick.AddListener(()=> 
            {
                carController.HoodAnimation();
                questionBtns.SetActive(false);
            });

            resetBtn.onClick.AddListener(() => 
            {
                carController.ResetAnimation();
            });
        }
        void AddCarEvent()
        {
            // These callbacks are registered each time the entity shows. Hood completion reveals
            // the reset button and the outside options; door completion reveals the inside
            // options.
            carController.AddHoodCompletedEvent(() =>
            {
                resetBtn.gameObject.SetActive(true);
                carOutsideParent.gameObject.SetActive(true);
            });

            carController.AddCarDoorCompletedEvent(() =>
            {
                resetBtn.gameObject.SetActive(true);
                carInsideParent.gameObject.SetActive(true);
            });
            
            // The car-door listener is added per open rather than in Init, which is why OnClose
            // removes all its listeners. Otherwise each reopen would stack another call.
            carDoorBtn.onClick.AddListener(() =>
            {
                carController.CarDoorAnimation();
                questionBtns.SetActive(false);
            });

            // Reset start hides the reset button and both option panels; the question buttons come
            // back only when reset ends.
            carController.AddResetSrartEvent(() =>
            {
                resetBtn.gameObject.SetActive(false);
                carInsideParent.gameObject.SetActive(false);
                carOutsideParent.gameObject.SetActive(false);
                
            });

            carController.AddResetEndEvent(() => {
                questionBtns.SetActive(true);
            });
        }
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            // The handler is subscribed before the show request so it is in place when the success
            // event arrives.
            GameEntry.Event.Subscribe(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            entityId = GameEntry.Entity.GenerateSerialId();
            GameEntry.Entity.ShowTaskFormEntity<ProtectCarTaskModel>(new TaskFormData(entityId, EntityID.ProtectCarTaskModel));
        }
        void OnShowEntitySuccess(object sender, GameFramework.Event.GameEventArgs e)
        {
            var ne = (UnityGameFramework.Runtime.ShowEntitySuccessEventArgs)e;
            // The success event is raised for any entity shown, so the logic type filters for this
            // task's model.
            if (ne.EntityLogicType == typeof(ProtectCarTaskModel))
            {
                carController = (ProtectCarTaskModel)ne.Entity.Logic;
                AddCarEvent();

            }
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            // Hides the entity by the serial id generated in OnOpen, which is fresh on each open.
            GameEntry.Entity.HideEntity(entityId);
            carController = null;
            carDoorBtn.onClick.RemoveAllListeners();
            GameEntry.Event.Unsubscribe(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);

        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            // Needs the controller, so this works only while the form is open and after the entity
            // has shown.
            float score = carController.GetScore();
            List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
            infos.Add(new QuestionAnswerInfo("车辆防护", carController.GetAnswer(), score.ToString(), GetResult(score)));

            return infos;
        }
    }
}
