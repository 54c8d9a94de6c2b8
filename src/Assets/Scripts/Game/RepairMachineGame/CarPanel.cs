/*
 * Drives a car model entity from on-screen buttons and the W/A/S/D, Space and K keys, and records
 * which answers the player has reached. ShowEntity asks the entity system for the car and listens
 * for its show event. OnShowEntitySuccess stores the model and subscribes to the model's answer
 * stream and to the quiz toggle group, and these fill answerDic. Start wires every input stream to
 * call the model, so the input handlers depend on that event having arrived. HideEntity, which
 * OnDisable also calls, hides the car, drops the answer subscriptions and removes the event
 * listener.
 */
using System;
using System.Collections.Generic;
using GameFramework.Entity;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
	public class CarPanel : MonoBehaviour
	{
        public Button wBtn;
        public Button sBtn;
        public Button ABtn;
        public Button DBtn;
        public Button SpaceBtn;
        public Button nextBtn;
        public ToggleGroupSelected chooseQue;

        /// <summary>
        /// Serial id from ShowEntity, reused by HideEntity to find and hide the same car.
        /// </summary>
        int entityId;

        TestInstructionCarModel modelController;

        /// <summary>
        /// Last throttle value sent to the model: 1 for forward, -1 for reverse, then wound down
        /// toward 0 after release.
        /// </summary>
        float speed;
        /// <summary>
        /// True while W or S (key or button) is held; releasing clears it, which lets the per-frame
        /// slowdown in Start run.
        /// </summary>
        bool isRun;


        /// <summary>
        /// One flag per answerKey entry, all false after Start; set true by the model's answer
        /// stream or by a correct choice.
        /// </summary>
        public Dictionary<string, bool> answerDic = new Dictionary<string, bool>();
        string[] answerKey = new string[] { "D", "A", "W", "S", "Choose" };

        /// <summary>
        /// 销毁订阅
        /// </summary>
        CompositeDisposable disposables = new CompositeDisposable();

        private void Start()
        {
            for (int i = 0; i < answerKey.Length; i++)
            {
                answerDic[answerKey[i]] = false;
            }

            IObservable<int> pointerDown = wBtn.OnPointerDownAsObservable().Select(_ => 1);
            IObservable<int> pointerDow2 = sBtn.OnPointerDownAsObservable().Select(_ => -1);
            // Key streams poll Input every frame, so keyboard presses and button presses feed the
            // same merged handlers below.
            IObservable<int> keyw = this.UpdateAsObservable().Where(_ => Input.GetKeyDown(KeyCode.W)).Select(_=>1);
            IObservable<int> keyw2 = this.UpdateAsObservable().Where(_ => Input.GetKeyDown(KeyCode.S)).Select(_ => -1);
            
            IObservable<int> pointerDown2 = ABtn.OnPointerDownAsObservable().Select(_ => -1);
            IObservable<int> pointerDown3 = DBtn.OnPointerDownAsObservable().Select(_ => 1);
            IObservable<int> keyDown4 = this.UpdateAsObservable().Where(_ => Input.GetKeyDown(KeyCode.A)).Select(_=>-1);
            IObservable<int> keyDown5 = this.UpdateAsObservable().Where(_ => Input.GetKeyDown(KeyCode.D)).Select(_ => 1);

            // 按下键盘才会控制转向轮角度的转动
            Observable.Merge(pointerDown, pointerDow2, keyw, keyw2).Subscribe(a =>
            {
                speed = a;
                modelController.SetVertical(speed);
                isRun = true;
            }).AddTo(this);

            Observable.Merge(pointerDown2, pointerDown3, keyDown4, keyDown5).Subscribe(a =>
            {
                modelController.SetHorizontal(a);
            }).AddTo(this);


            // With the throttle released, a negative speed snaps to 0 while a positive one drops
            // 0.1 per frame: from 1 it takes about ten frames to reach zero or just below, and any
            // value below zero is reset to 0 on the next frame by the first line.
            this.UpdateAsObservable().Where(_ => !isRun).Where(_ => speed < 0).Subscribe(_ => { speed = 0f; modelController.SetVertical(speed); });
            this.UpdateAsObservable().Where(_ => !isRun).Where(_ => speed > 0).Subscribe(_ => { speed -= 0.1f; modelController.SetVertical(speed); });

            IObservable<int> pointerUp = wBtn.OnPointerUpAsObservable().Select(_ => 0);
            IObservable<int> pointerUp2 = sBtn.OnPointerUpAsObservable().Select(_ => 0);
            IObservable<int> keyUp1 = this.UpdateAsObservable().Where(_ => Input.GetKeyUp(KeyCode.W)).Select(_ => 0);
            IObservable<int> keyUp2 = this.UpdateAsObservable().Where(_ => Input.GetKeyUp(KeyCode.S)).Select(_ => 0);
            // Releasing either throttle control only clears isRun; speed is left for the slowdown
            // streams to wind down.
            pointerUp.Merge(pointerUp2, keyUp1, keyUp2).Subscribe(_ => { isRun = false; }).AddTo(this);

            IObservable<int> pointerUp3 = ABtn.OnPointerUpAsObservable().Select(_ => 0);
            IObservable<int> pointerUp4 = DBtn.OnPointerUpAsObservable().Select(_ => 0);
            IObservable<int> keyUp3 = this.UpdateAsObservable().Where(_ => Input.GetKeyUp(KeyCode.A)).Select(_ => 0);
            IObservable<int> keyUp4 = this.UpdateAsObservable().Where(_ => Input.GetKeyUp(KeyCode.D)).Select(_ => 0);
            // Releasing A or D recentres the steering at once.
            pointerUp3.Merge(pointerUp4, keyUp3, keyUp4).Subscribe(_ => { modelController.SetHorizontal(0f); }).AddTo(this);


            // 设置停止按钮点击
            SpaceBtn.onClick.AddListener(() =>
            {
                speed = 0f;
                modelController.StopCar();
            });

            nextBtn.onClick.AddListener(() =>
            {
                chooseQue.gameObject.SetActive(true);
            });

            // 按下空格键或 k 键
            this.UpdateAsObservable().Where(_ => Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.K)).Subscribe(_ => {
                speed = 0f;
                modelController.StopCar();
            });
        }

        public void ShowEntity()
        {
            // The listener is added before the show request so the success event is not missed;
            // HideEntity removes it again.
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            entityId = EntityExtension.GenerateSerialId(GameEntry.Entity);
            GameEntry.Entity.ShowTaskFormEntity<TestInstructionCarModel>(new TaskFormData(entityId, EntityID.TestInstructionCarModel));
        }

        private void OnShowEntitySuccess(object sender, GameFramework.Event.GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = (ShowEntitySuccessEventArgs)e;
            // The event fires for every shown entity, so only the car logic type is taken.
            if(ne.EntityLogicType == typeof(TestInstructionCarModel))
            {
                modelController = (TestInstructionCarModel)ne.Entity.Logic;

                // Answers not listed in answerKey are ignored; a repeated answer just sets its
                // flag true again.
                modelController.answerStream.Where(a => answerDic.ContainsKey(a)).Subscribe(a => {
                    answerDic[a] = true;
                }).AddTo(disposables);

                // Choose counts as correct only when the selected toggle index equals the model's
                // randomNum.
                chooseQue.toggleIndex.Where(a => a == modelController.randomNum).Subscribe(_ => {
                    answerDic["Choose"] = true;
                }).AddTo(disposables);
            }
        }


        private void OnDisable()
        {
            HideEntity();
        }
        public void HideEntity()
        {
            // Hides only if the car still exists, so a repeated call does not try to hide it
            // twice.
            if (GameEntry.Entity.HasEntity(entityId))
            {
                GameEntry.Entity.HideEntity(entityId);
                modelController = null;
            }
            // Clears the answer subscriptions even when no car was found; the CompositeDisposable
            // stays usable for the next ShowEntity.
            disposables.Clear();
            if (GameEntry.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
                GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
        }
    }
}
