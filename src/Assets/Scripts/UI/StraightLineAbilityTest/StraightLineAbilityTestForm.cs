/*
 * Runs an adaptive cruise control test on a road entity. The player sets the ignition position,
 * switches cruise on, picks a following speed and a gap, starts the run, then judges whether the
 * system behaved normally. OnOpen requests the road entity, and OnShowEntitySuccess binds the
 * form's reactive state to it once it exists; OnInit wires the buttons that write that state. The
 * started flag freezes most inputs once the test begins. resultType is picked at random and
 * decides the scenario: 0 makes the rear car brake near the front car, while 1 raises a warning
 * and stops both cars at close range. SubQuestion turns the stored answers and scores into five
 * graded rows.
 */
namespace RepairMachine
{
    using GameFramework.Event;
    using System.Collections.Generic;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityGameFramework.Runtime;

    public class StraightLineAbilityTestForm : MTaskUIFormLogic
    {
        /// <summary>
        /// 道路对象的实例ID，用于标识和管理游戏中的道路实体。
        /// </summary>
        private int entityId;
        /// <summary>
        /// 表示直线能力测试的道路信息。
        /// </summary>
        private StraightLineAbilityTest_road straightLineAbilityTest_Road;
        /// <summary>
        /// 锁定按钮
        /// </summary>
        public UnityEngine.UI.Button lockerBtn;
        /// <summary>
        /// 自适应巡航控制按钮
        /// </summary>
        public UnityEngine.UI.Button AdaptiveBtn;
        /// <summary>
        /// 锁定状态的ReactiveProperty，用于跟踪和响应锁定状态的变化。
        /// </summary>
        private UniRx.ReactiveProperty<int> lockerState = new UniRx.ReactiveProperty<int>();
        /// <summary>
        /// 表示锁定器的答案，存储用户对锁定器设置的回答。
        /// </summary>
        private string lockerAnswer = "";
        /// <summary>
        /// 锁定面板对象，包含了一组可切换的元素，用于控制锁定器的状态。
        /// </summary>
        public ToggleGroupSelected lockerPanel;
        /// <summary>
        /// 锁定子按钮
        /// </summary>
        public UnityEngine.UI.Button lockerSubBtn;
        /// <summary>
        /// 用于控制开关状态的切换组对象。
        /// </summary>
        public ToggleGroupSelected switchToggleGroup;
        /// <summary>
        /// 开关按钮
        /// </summary>
        public UnityEngine.UI.Button switchBtn;
        /// <summary>
        /// 用于存储开关状态的字符串，表示开关的状态是打开还是关闭。
        /// </summary>
        private string switchAnswer = "";
        /// <summary>
        /// 开关状态的ReactiveProperty，用于跟踪和管理开关的状态。
        /// </summary>
        private UniRx.ReactiveProperty<int> switchState = new UniRx.ReactiveProperty<int>();
        /// <summary>
        /// 表示前方车的速度对象，用于计算和管理车辆的速度。
        /// </summary>
        private UniRx.ReactiveProperty<float> frontSpeed = new UniRx.ReactiveProperty<float>();
        /// <summary>
        /// 表示前方车速度的文本
        /// </summary>
        public UnityEngine.UI.Text frontSpeedText;
        /// <summary>
        /// 后车速度。
        /// </summary>
        private UniRx.ReactiveProperty<float> behindSpeed = new UniRx.ReactiveProperty<float>();
        /// <summary>
        /// 表示后车车速的文本
        /// </summary>
        public UnityEngine.UI.Text behindSpeedText;
        /// <summary>
        /// 调节两车距离的滑动条
        /// </summary>
        public UnityEngine.UI.Slider behindSpeedSlider;
        /// <summary>
        /// 表示车辆间距的文本
        /// </summary>
        public UnityEngine.UI.Text disValueText;
        /// <summary>
        /// 开始测试的按钮
        /// </summary>
        public UnityEngine.UI.Button startTestBtn;
        /// <summary>
        /// 用于自适应设置速度的答案。
        /// </summary>
        private string speedAnswer = "";
        /// <summary>
        /// 用于选择自适应巡航控制设置的切换组。
        /// </summary>
        public ToggleGroupSelected AdaptiveCCruiseSet;
        /// <summary>
        /// 自适应巡航控制开关按钮
        /// </summary>
        public UnityEngine.UI.Button swith;
        /// <summary>
        /// 按钮控制速度的增加
        /// </summary>
        public UnityEngine.UI.Button speedUp;
        /// <summary>
        /// 按钮控制速度的减少
        /// </summary>
        public UnityEngine.UI.Button speedDown;
        /// <summary>
        /// 速度值文本
        /// </summary>
        public UnityEngine.UI.Text speedText;
        /// <summary>
        /// 指示灯对象。
        /// </summary>
        public UnityEngine.GameObject zhishiying;
        /// <summary>
        /// 确定速度按钮
        /// </summary>
        public UnityEngine.UI.Button speedSubBtn;
        /// <summary>
        /// 用于显示警告信息的游戏对象。
        /// </summary>
        public UnityEngine.GameObject warning;
        /// <summary>
        /// 表示测试结果的UI对象。
        /// </summary>
        public UnityEngine.GameObject result;
        /// <summary>
        /// 切换组对象，用于在不同结果显示之间切换。
        /// </summary>
        public ToggleGroupSelected resultToggle;
        /// <summary>
        /// 检测结果提交按钮
        /// </summary>
        public UnityEngine.UI.Button resultSubBtn;
        /// <summary>
        /// 用于表示结果的答案字符串。
        /// </summary>
        private string resultAnswer = "";
        /// <summary>
        /// 用于显示距离的文本。
        /// </summary>
        public UnityEngine.UI.Text distanceText;
        /// <summary>
        /// 用于记录是否已经显示了某种结果的布尔类型变量。
        /// </summary>
        private bool resultShow;
        /// <summary>
        /// 用于表示结果类型的整数。
        /// </summary>
        private int resultType;
        /// <summary>
        /// 表示是否已经开始测试的布尔变量。
        /// </summary>
        private bool started;
        /// <summary>
        /// 用于评分的属性
        /// </summary>
        private float score1;
        /// <summary>
        /// 用于评分的属性
        /// </summary>
        private float score2;
        /// <summary>
        /// 用于评分的属性
        /// </summary>
        private float score3;
        /// <summary>
        /// 用于评分的属性
        /// </summary>
        private float score4;
        /// <summary>
        /// 用于评分的属性
        /// </summary>
        private float score5;
        /// <summary>
        /// 两车距离过近时后车逐帧减速的订阅
        /// </summary>
        private System.IDisposable slowDown;
        /// <summary>
        /// 道路实体显示期间的订阅
        /// </summary>
        private CompositeDisposable disposables = new CompositeDisposable();

        /// <summary>
        /// Subscribes to the show-success event before requesting the entity, so the handler is
        /// already registered when that entity's event is raised. The serial id is kept so
        /// HideEntity can hide this exact instance.
        /// </summary>
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            entityId = GameEntry.Entity.GenerateSerialId();
            GameEntry.Entity.ShowTaskFormEntity<StraightLineAbilityTest_road>(new TaskFormData(entityId,
                                EntityID.StraightLineAbilityTest_road));
        }
        /// <summary>
        /// Wires the button handlers. The state they write is only mirrored onto the road once
        /// OnShowEntitySuccess subscribes to it.
        /// </summary>
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // Random.Range with int bounds excludes the maximum, so resultType is 0 or 1; it is
            // drawn once here, not on each opening.
            resultType = UnityEngine.Random.Range(0, 2);
            //锁定面板打开
            lockerBtn.OnClickAsObservable().Subscribe((_) =>
            {
                if (started) return;
                lockerPanel.gameObject.SetActive(true);
            });
            //自适应打开
            AdaptiveBtn.OnClickAsObservable().Subscribe((_) =>
            {
                if (started) return;
                // The cruise settings panel opens only with the ignition at On or Start; the
                // lockerState handler also hides AdaptiveBtn for Lock and Acc.
                if (lockerState.Value == (int)lockerToggles.On || lockerState.Value == (int)lockerToggles.Start)
                {
                    AdaptiveCCruiseSet.gameObject.SetActive(true);
                }
            });
            // ReactiveProperty replays its current value to each new subscriber, so the handlers
            // added in OnShowEntitySuccess run at once with these initial values. This includes
            // the Off branch that sets the indicator colour. Unless 10 equals a lockerToggles
            // member, the ignition handler starts in its default branch.
            lockerState.Value = 10;
            switchState.Value = (int)switchTogles.Off;
            //锁定选择
            lockerSubBtn.OnClickAsObservable().Subscribe((_) =>
            {
                if (started) return;
                // The panel's toggle index is stored directly as a lockerToggles value, so the
                // toggle order must match the enum values.
                lockerState.Value = lockerPanel.toggleIndex.Value;
                lockerPanel.gameObject.SetActive(false);
            });
            //控制开关点击
            swith.OnClickAsObservable().Subscribe((_) =>
            {
                if (started) return;
                // Off becomes Open, and any other value becomes Off.
                switchState.Value = switchState.Value == (int)switchTogles.Off ? (int)switchTogles.Open : (int)switchTogles.Off;
            });
            //调节速度
            speedUp.OnClickAsObservable().Subscribe((_) =>
            {
                if (started) return;
                // Speed changes only while the switch is Open. The cap is checked before adding,
                // so 15 still steps to 15.5, the highest reachable speed.
                if (switchState.Value == (int)switchTogles.Open && behindSpeed.Value <= 15)
                {
                    behindSpeed.Value += 0.5f;
                }
            });
            speedDown.OnClickAsObservable().Subscribe((_) =>
            {
                if (started) return;
                // Starting from 0 in exact 0.5 steps, the speed stays on multiples of 0.5, so this
                // bound stops it exactly at 0.
                if (switchState.Value == (int)switchTogles.Open && behindSpeed.Value > 0)
                {
                    behindSpeed.Value -= 0.5f;
                }
            });
            //确定速度
            speedSubBtn.OnClickAsObservable().Subscribe((_) =>
            {
                if (started) return;
                AdaptiveCCruiseSet.gameObject.SetActive(false);
                // Graded against the front speed at the moment of confirmation. That speed is
                // drawn between 5 and 10 when the road appears, so with a front speed of 7.3, a
                // setting of 7.5 earns 0.25 and 7.0 earns 0.
                score3 = behindSpeed.Value > frontSpeed.Value ? 0.25f : 0;
                speedAnswer = $"设置车速为:{behindSpeed.Value}";
            });
            //显示后车速度
            Observable.EveryUpdate().Where(_ => started).Subscribe((_) =>
            {
                behindSpeedText.text = $"后车车速：{behindSpeed.Value.ToString("0.00")}km/h";
            });
            //检测结果判断
            resultSubBtn.OnClickAsObservable().Subscribe((_) =>
            {
                // Choosing index 0 (normal) earns 0.2 only in scenario 0, and index 1 (not normal)
                // earns it only in scenario 1. Any other index leaves score5 and resultAnswer
                // unchanged, but the panel still closes.
                switch (resultToggle.toggleIndex.Value)
                {
                    case 0:
                        {
                            if (resultType == 0)
                            {
                                score5 = 0.2f;
                                resultAnswer = "随机A状况，选择了正常";
                            }
                            else
                            {

                                resultAnswer = "随机B状况，选择了正常";
                                score5 = 0;
                            }
                        }
                        break;
                    case 1:
                        {
                            if (resultType == 0)
                            {
                                score5 = 0;
                                resultAnswer = "随机A状况，选择了不正常";
                            }
                            else
                            {
                                resultAnswer = "随机B状况，选择了不正常";
                                score5 = 0.2f;
                            }
                        }
                        break;
                }
                result.SetActive(false);
            });

        }
        #region Hide/Close
        /// <summary>
        /// 隐藏实体对象，释放相关资源。
        /// </summary>
        public void HideEntity()
        {
            // The road is hidden only if it still exists, but the event handler, the braking loop
            // and the entity subscriptions are released in every case.
            if (GameEntry.Entity.HasEntity(entityId))
            {
                GameEntry.Entity.HideEntity(entityId);
                straightLineAbilityTest_Road = null;
            }
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            slowDown?.Dispose();
            slowDown = null;
            // Clear disposes the subscriptions made in OnShowEntitySuccess and leaves the
            // container usable, so a later opening can add new ones.
            disposables.Clear();
        }

        /// <summary>
        /// 重写OnClose方法，用于关闭窗口时的特定操作。
        /// </summary>
        /// <param name="isShutdown">表示是否关闭应用程序。</param>
        /// <param name="userData">用户自定义的数据。</param>
        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            HideEntity();
        }

        /// <summary>
        /// 事件处理器，当实体呈现成功时调用。
        /// </summary>
        /// <param name="sender">事件的发送者，通常是事件源。</param>
        /// <param name="e">事件参数，包含了事件的具体信息。</param>
        private void OnShowEntitySuccess(object sender, GameFramework.Event.GameEventArgs e)
        {
            // This event is raised for every entity shown, so only a StraightLineAbilityTest_road
            // logic is taken.
            ShowEntitySuccessEventArgs arg = (ShowEntitySuccessEventArgs)e;
            if (arg.EntityLogicType == typeof(StraightLineAbilityTest_road))
            {
                straightLineAbilityTest_Road = (StraightLineAbilityTest_road)arg.Entity.Logic;

                //前车速度
                frontSpeed.Subscribe(value =>
                {
                    frontSpeedText.text = $"前车车速：{value.ToString("0.00")}km/h";
                    straightLineAbilityTest_Road.frontSpeed.Value = value;
                }).AddTo(disposables);
                // Float Random.Range includes both ends, so the start speed lies in [5, 10].
                frontSpeed.Value = UnityEngine.Random.Range(5f, 10f);

                //后车速度
                behindSpeed.Subscribe(value =>
                {
                    speedText.text = $"{value.ToString("0.00")}km/h";
                    straightLineAbilityTest_Road.behindSpeed.Value = value;
                    if (started)
                    {
                        behindSpeedText.text = $"后车车速：{value.ToString("0.00")}km/h";
                    }
                }).AddTo(disposables);
                //距离调节
                behindSpeedSlider.OnValueChangedAsObservable().Subscribe((a) =>
                {
                    if (started) return;
                    straightLineAbilityTest_Road.carsDistance.Value = a;
                    disValueText.text = $"{((int)(a * 15))}m";
                }).AddTo(disposables);

                //开始测试
                startTestBtn.OnClickAsObservable().Subscribe((_) =>
                {
                    distanceText.gameObject.SetActive(true);
                    behindSpeedSlider.interactable = false;
                    straightLineAbilityTest_Road.startTest.Value = true;
                    started = true;
                    straightLineAbilityTest_Road.StartRun();
                    startTestBtn.gameObject.SetActive(false);

                    // Uses the same truncation as the label and accepts 3 to 10 inclusive: 0.3
                    // gives 4 and earns 0.25, 0.75 gives 11 and earns 0.
                    score4 = (int)(behindSpeedSlider.value * 15) <= 10 && (int)(behindSpeedSlider.value * 15) >= 3 ?
                    0.25f : 0;

                    // Five seconds after the start, the front car drops to a random speed between
                    // 3 and its current speed.
                    Observable.Timer(System.TimeSpan.FromSeconds(5)).Subscribe((b) =>
                    {
                        frontSpeed.Value = UnityEngine.Random.Range(3f, frontSpeed.Value);
                    });
                }).AddTo(disposables);

                //开关状态监听
                switchState.Subscribe(value =>
                {
                    switch (value)
                    {
                        case (int)switchTogles.Off:
                            {
                                switchAnswer = "自适应巡航控制开关关闭";
                                straightLineAbilityTest_Road.zhishiying.gameObject.SetActive(false);
                                zhishiying.SetActive(false);
                                straightLineAbilityTest_Road.zhishiying.color = resultType == 0 ? Color.green : Color.yellow;
                                score2 = 0;
                            }
                            break;
                        case (int)switchTogles.Open:
                            {
                                switchAnswer = "自适应巡航控制开关开启";
                                straightLineAbilityTest_Road.zhishiying.gameObject.SetActive(true);
                                zhishiying.SetActive(true);
                                score2 = 0.15f;
                            }
                            break;
                        default:
                            {
                                switchAnswer = "未选择";
                                score2 = 0;
                            }
                            break;
                    }
                }).AddTo(disposables);

                //锁定状态监听
                lockerState.Subscribe((value) =>
                {
                    switch (value)
                    {
                        case (int)lockerToggles.Lock:
                            {
                                lockerAnswer = "LOCK档";
                                AdaptiveBtn.gameObject.SetActive(false);
                                score1 = 0;
                            }
                            break;
                        case (int)lockerToggles.Acc:
                            {
                                lockerAnswer = "ACC档";
                                AdaptiveBtn.gameObject.SetActive(false);
                                score1 = 0;
                            }
                            break;
                        case (int)lockerToggles.On:
                            {
                                lockerAnswer = "ON档";
                                AdaptiveBtn.gameObject.SetActive(true);
                                score1 = 0;
                            }
                            break;
                        case (int)lockerToggles.Start:
                            {
                                lockerAnswer = "START档";
                                straightLineAbilityTest_Road.ready.SetActive(true);
                                straightLineAbilityTest_Road.speedText.gameObject.SetActive(true);
                                AdaptiveBtn.gameObject.SetActive(true);
                                score1 = 0.15f;
                            }
                            break;
                        default:
                            {
                                lockerAnswer = "未选择";
                                score1 = 0;
                            }
                            break;
                    }
                }).AddTo(disposables);


                //相距距离
                straightLineAbilityTest_Road.currentDistance.Subscribe((value) =>
                {
                    if (started)
                    {
                        distanceText.text = $"前车距离：{((value - 1) * 2).ToString("0.0")}m";


                        // Scenario 0: from a reading of 3 or less, the rear car brakes toward the
                        // front car's speed.
                        if (resultType == 0)
                        {
                            if (value <= 3)
                            {
                                // ??= creates the braking loop only once. While the rear speed
                                // exceeds the front speed, it lowers the rear speed by 0.05 per
                                // frame and sets the street speed to five times the rear speed.
                                // The loop lasts until HideEntity disposes it.
                                slowDown ??= Observable.EveryUpdate().Where(_ => behindSpeed.Value > frontSpeed.Value).Subscribe((a) =>
                                {
                                    behindSpeed.Value -= 0.05f;
                                    straightLineAbilityTest_Road.street.speed = behindSpeed.Value * 5;
                                });

                                // A new five-second timer starts for each reading at or below 3;
                                // resultShow lets only the first one open the result panel.
                                Observable.Timer(System.TimeSpan.FromSeconds(5)).Subscribe((_) =>
                                {
                                    if (!resultShow)
                                    {
                                        result.SetActive(true);
                                        resultShow = true;
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Scenario 1: no braking. At a reading of 3 or less the warning
                            // appears, and at 1 or less both cars and the street stop and the
                            // result panel opens once.
                            if (value <= 3)
                            {
                                if (!warning.activeInHierarchy)
                                {
                                    warning.SetActive(true);
                                }
                            }
                            if (value <= 1)
                            {
                                frontSpeed.Value = 0;
                                behindSpeed.Value = 0;
                                straightLineAbilityTest_Road.street.speed = 0;
                                if (!resultShow)
                                {
                                    result.SetActive(true);
                                    resultShow = true;
                                }
                            }
                        }
                    }
                }).AddTo(disposables);




            }
        }

        /// <summary>
        /// 提交子问题并返回相关的问答信息
        /// </summary>
        /// <returns>返回一个包含相关问答信息的列表</returns>
        protected override System.Collections.Generic.List<QuestionAnswerInfo> SubQuestion()
        {
            // Builds five rows in task order. The gap row uses the label text as its answer, and
            // the speed row quotes the front speed current when the rows are built.
            List<QuestionAnswerInfo> list = new List<QuestionAnswerInfo>();
            list.Add(new QuestionAnswerInfo("点火开关置于start位置", lockerAnswer, score1.ToString(), GetResult(score1)));
            list.Add(new QuestionAnswerInfo("打开车辆自适应巡航控制开关", switchAnswer, score2.ToString(), GetResult(score2)));
            list.Add(new QuestionAnswerInfo($"调节后车速度，速度必须大于前车速度,前车车速为：{frontSpeed.Value}", speedAnswer, score3.ToString(), GetResult(score3)));
            list.Add(new QuestionAnswerInfo("前后两车距离调节范围为3m-10m", disValueText.text, score4.ToString(), GetResult(score4)));
            list.Add(new QuestionAnswerInfo("车辆自适应巡航控制功能是否正常", resultAnswer, score5.ToString(), GetResult(score5)));
            return list;
        }
        #endregion
    }
}
