/*
 * Runs a seat adjustment task made of four scored steps: ignition position, seat height and
 * backrest adjustment, holding SET for three seconds, and holding a seat memory button for three
 * seconds. OnInit wires UniRx streams in which pointer down and up events flip bool flags.
 * EveryUpdate streams filtered on those flags move the seat, turn the backrest and time each hold
 * frame by frame. The streams write scores and answer strings into fields that SubQuestion later
 * reads to build the result rows.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;


namespace RepairMachine
{
    /// <summary>
    /// 座椅调节设置
    /// </summary>
    public class SeatsettingForm : MTaskUIFormLogic
    {
        /// <summary>
        /// Default answers reported when a step was never attempted.
        /// </summary>
        string lockerAnswer = "未选择";
        string seatAnswer1 = "高度未调节";
        string seatAnswer2 = "靠背未调节";
        public Transform chair;//座椅
        public Transform back;//座椅靠背
        public Image heightUpBtn, heightDownBtn, backLeftBtn, backRightBtn;//各按钮
        public Image setBtn;//SET按钮
        public GameObject ding;//响铃音效
        public Image btn_1, btn_2, btn_3;//座椅记忆条按钮

        //防止多次打分
        private bool on = false;
        /// <summary>
        /// Each flag is true while its button is held down; the per-frame streams read them.
        /// </summary>
        private bool up = false;
        private bool down = false;
        private bool left = false;
        private bool right = false;
        private bool set = false;
        private bool num = false;
        //每题的分数
        private float score = 0;
        /// <summary>
        /// Award values are 0.2 ignition, 0.2 seat, 0.3 SET and 0.3 memory, totalling 1.0.
        /// </summary>
        private float score1 = 0;
        private float score2 = 0;
        private float score3 = 0;
        private float score4 = 0;
        //按键最大按下时间
        private float setbtnTime;
        /// <summary>
        /// Longest continuous hold in seconds, for SET and for any memory button; both only grow.
        /// </summary>
        private float savePosbtnTime;
        //Toggle
        public Button lockerBtn;
        public ToggleGroupSelected lockerState;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            //点火开关
            lockerBtn.OnClickAsObservable().Subscribe(_ =>
            {
                // The last submission counts: ON sets score1 to 0.2, any other position resets it
                // to 0, and the answer text follows the chosen index.
                if (lockerState.toggleIndex.Value == (int)lockerToggles.On)
                {
                    on = true;
                    score1 = 0.2f;
                }
                else
                {
                    on = false;
                    score1 = 0f;
                }

                switch (lockerState.toggleIndex.Value)
                {
                    case (int)lockerToggles.Lock: lockerAnswer = "LOCK档"; break;
                    case (int)lockerToggles.Acc: lockerAnswer = "ACC档"; break;
                    case (int)lockerToggles.On: lockerAnswer = "ON档"; break;
                    case (int)lockerToggles.Start: lockerAnswer = "START档"; break;
                }
            });

            //中控操作台操作
            heightUpBtn.OnPointerDownAsObservable().Subscribe(_ => { up = true; });
            // Releasing a button clears its flag, which stops the matching per-frame stream.
            heightUpBtn.OnPointerUpAsObservable().Subscribe(_ => { up = false; });

            heightDownBtn.OnPointerDownAsObservable().Subscribe(_ => { down = true; });
            heightDownBtn.OnPointerUpAsObservable().Subscribe(_ => { down = false; });

            backLeftBtn.OnPointerDownAsObservable().Subscribe(_ => { left = true; });
            backLeftBtn.OnPointerUpAsObservable().Subscribe(_ => { left = false; });

            backRightBtn.OnPointerDownAsObservable().Subscribe(_ => { right = true; });
            backRightBtn.OnPointerUpAsObservable().Subscribe(_ => { right = false; });
            //座椅测试
            Observable.EveryUpdate().Where(_ => up).Subscribe(up =>
                {
                    // The limit is checked before a 1-unit step each frame, so y can go one unit
                    // past it, e.g. 110 becomes 111 and then movement stops. Steps are per frame,
                    // not scaled by deltaTime, and the step is scored even at the limit.
                    if (chair.transform.localPosition.y <= 110)
                        chair.Translate(Vector3.up * 1f, Space.Self);
                    score2 = 0.2f;
                    seatAnswer1 = "高度已调节";
                }).AddTo(this);

            Observable.EveryUpdate().Where(_ => down).Subscribe(down =>
                {
                    // The lower bound works the same way: 80 can step down to 79.
                    if (chair.transform.localPosition.y >= 80)
                        chair.Translate(-Vector3.up * 1f, Space.Self);
                    score2 = 0.2f;
                    seatAnswer1 = "高度已调节";
                }).AddTo(this);

            // Shared by both backrest streams as the accumulated tilt in degrees; checking before
            // each 2-degree step lets it reach -46 or 46, e.g. 44 passes the check and becomes 46.
            float angle = 0f;
            Observable.EveryUpdate().Where(_ => right).Subscribe(right =>
            {

                if (angle >= -45)
                {
                    // Rotating about Vector3.back turns opposite to the left button's
                    // Vector3.forward, matching angle going down.
                    back.Rotate(Vector3.back, 2f);
                    angle -= 2;
                }
                score2 = 0.2f;
                seatAnswer2 = "靠背已调节";
            }).AddTo(this);

            Observable.EveryUpdate().Where(_ => left).Subscribe(left =>
            {

                if (angle <= 45)
                {
                    back.Rotate(Vector3.forward, 2f);
                    angle += 2;
                }
                score2 = 0.2f;
                seatAnswer2 = "靠背已调节";
            }).AddTo(this);

            // Hold timer and once-per-press flag for SET, captured by the streams below.
            float timer1 = 0f;
            bool timeOut1 = false;
            setBtn.OnPointerDownAsObservable().Subscribe(_ =>
            {
                set = true;
                setBtn.color = Color.gray;
            });

            setBtn.OnPointerUpAsObservable().Subscribe(_ =>
            {
                set = false;
                setBtn.color = Color.white;
            });

            Observable.EveryUpdate().Where(_ => set).Subscribe(_ =>
            {
                timer1 += Time.deltaTime;
                // timeOut1 makes the award and LED change happen once per hold; the LED child is
                // looked up by the name LED.
                if (timer1 >= 3f && !timeOut1)
                {
                    timeOut1 = true;
                    setBtn.transform.Find("LED").GetComponent<UnityEngine.UI.Image>().color = Color.green;
                    score3 = 0.3f;
                }
                setbtnTime = Mathf.Max(setbtnTime, timer1);
            }).AddTo(this);

            Observable.EveryUpdate().Where(_ => !set).Subscribe(_ =>
            {
                // Resetting on every frame the button is up means a hold counts only when
                // continuous; releasing at 2.9 s and pressing again starts from 0.
                timer1 = 0;
                timeOut1 = false;
            }).AddTo(this);

            float timer2 = 0f;
            bool timeOut2 = false;
            Debug.Log(num);
            // The three memory buttons share num and timer2, so releasing any one of them ends the
            // hold for all.
            btn_1.OnPointerDownAsObservable().Subscribe(_ =>
            {
                num = true;
                btn_1.color = Color.gray;
            });

            btn_1.OnPointerUpAsObservable().Subscribe(_ =>
            {
                num = false;
                btn_1.color = Color.white;
            });

            btn_2.OnPointerDownAsObservable().Subscribe(_ =>
            {
                num = true;
                btn_2.color = Color.gray;
            });

            btn_2.OnPointerUpAsObservable().Subscribe(_ =>
            {
                num = false;
                btn_2.color = Color.white;
            });

            btn_3.OnPointerDownAsObservable().Subscribe(_ =>
            {
                num = true;
                btn_3.color = Color.gray;
            });

            btn_3.OnPointerUpAsObservable().Subscribe(_ =>
            {
                num = false;
                btn_3.color = Color.white;
            });

            Observable.EveryUpdate().Where(_ => num).Subscribe(_ =>
            {
                timer2 += Time.deltaTime;
                // After 3 seconds the ding object shows for 2 seconds via a timer, and score4 is
                // awarded once per hold.
                if (timer2 >= 3f && !timeOut2)
                {
                    timeOut2 = true;
                    ding.SetActive(true);
                    Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(b =>
                    {
                        ding.SetActive(false);
                    });
                    score4 = 0.3f;
                }
                savePosbtnTime = Mathf.Max(savePosbtnTime, timer2);
            }).AddTo(this);

            Observable.EveryUpdate().Where(_ => !num).Subscribe(_ =>
            {
                timer2 = 0;
                timeOut2 = false;
            }).AddTo(this);
        }
        /// <summary>
        /// Coroutine form of the memory-button timing with its own local timer; each pass waits
        /// Time.deltaTime seconds, and the timer resets while num is false.
        /// </summary>
        private System.Collections.IEnumerator NumCount()
        {
            float timer = 0f;
            bool timeOut = false;
            while (true)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                if (num)
                {
                    timer += Time.deltaTime;
                    if (timer >= 3f && !timeOut)
                    {
                        timeOut = true;
                        ding.SetActive(true);
                        Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(_ =>
                        {
                            ding.SetActive(false);
                        });
                        score4 = 0.3f;
                    }
                    savePosbtnTime = Mathf.Max(savePosbtnTime, timer);
                }
                else
                {
                    timer = 0;
                }
            }
        }

        /// <summary>
        /// Four rows, one per step; the seat row joins the height and backrest texts, and the hold
        /// rows append the longest hold time in seconds.
        /// </summary>
        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            List<QuestionAnswerInfo> answerInfos = new List<QuestionAnswerInfo>
            {
                new QuestionAnswerInfo("点火开关", lockerAnswer, score1.ToString(), GetResult(score1)),
                new QuestionAnswerInfo("座椅调节", seatAnswer1 + seatAnswer2, score2.ToString(), GetResult(score2)),
                new QuestionAnswerInfo("按压SET按钮3S，SET指示灯点亮", "最大按下时间："+ setbtnTime, score3.ToString(), GetResult(score3)),
                new QuestionAnswerInfo("座椅记忆设定", "最大按下时间："+savePosbtnTime, score4.ToString(), GetResult(score4)),
            };
            return answerInfos;
        }
    }
}
