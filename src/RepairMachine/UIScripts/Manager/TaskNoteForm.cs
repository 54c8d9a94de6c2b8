/*
 * Drives a slide-out task panel and an exam-progress readout on a UI form. OnInit builds a paused,
 * reusable tween for the panel, starts a per-frame clock text, fills in the exam title and listens
 * on the message broker for progress counts. OnOpen wires the toggle button to a reactive flag
 * that plays the tween forward or back, and subscribes to three framework events; OnClose releases
 * all of these. SetSliderValue turns an answered-question count into both a percentage label and
 * an image fill amount. TaskItem and TaskAnswer are small companions: a row that shows a
 * description with a hidden completion mark, and a plain answer record.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

using GameFramework;
using UnityGameFramework.Runtime;

using TreeView;
using GameFramework.Event;

namespace RepairMachine
{
    /// <summary>
    /// 任务提示表单
    /// </summary>
    public class TaskNoteForm : MUIFormLogic
    {
        /// <summary>
        /// Panel visibility; it starts false, and toggling it drives the slide tween set up in
        /// OnOpen.
        /// </summary>
        BoolReactiveProperty showTask = new BoolReactiveProperty();

        public Button showBtn;

        public Transform taskPanelParent;

        public TaskItem taskItem;

        public Text noteText;

        public Text taskGuideText;

        public Transform content;

        Dictionary<int, TaskItem> taskItemDic = new Dictionary<int, TaskItem>();

        public Image examSlider;
        public Text examShow;

        public Text examTitle;

        public TreeViewController treeViewController;

        CompositeDisposable disposables = new CompositeDisposable();

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // Tweens the panel to local X 565 over 0.3 s, kept alive and paused so DOPlayForward
            // and DOPlayBackwards on the same transform can replay it in both directions.
            taskPanelParent.DOLocalMoveX(565f, 0.3f,false).SetAutoKill(false).Pause();
            this.UpdateAsObservable().Subscribe(_ => { noteText.text = System.DateTime.Now.ToString(); }).AddTo(this);
            examTitle.text = string.Format("智能网联汽车检测与运维{0}考试", GameEntry.User.UserInfo.cLevel);
            SetSliderValue(GameEntry.User.UserInfo.qNum);
            // Any int published on the default broker is taken as the number of answered
            // questions.
            MessageBroker.Default.Receive<int>().Subscribe(a => {
                SetSliderValue(a);
            }).AddTo(this);
        }

        /// <summary>
        /// Flattens the title tree depth-first into the tree view's spatial list, pairing each
        /// parsed id with its parent's id; int.Parse throws on a non-numeric id.
        /// </summary>
        private void GetData(List<TitleData> data, int parentId)
        {
            foreach (var temp in data)
            {
                int i = int.Parse(temp.id);
                treeViewController._spatialList.Add(new SpatialStructure(i, parentId, temp.name));

                if (temp.son != null)
                {
                    GetData(temp.son, i);
                }
            }
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            // The flag emits its current value on subscribe, so this runs once at open as well as
            // on every toggle, and each run mirrors the button on X.
            showTask.Subscribe(isShowTask =>
            {
                showBtn.transform.localScale = new Vector3(-1 * showBtn.transform.localScale.x, showBtn.transform.localScale.y, showBtn.transform.localScale.z);
                if (isShowTask)
                {
                    taskPanelParent.DOPlayForward();
                }
                else
                {
                    taskPanelParent.DOPlayBackwards();
                }
            })
                .AddTo(disposables);

            showBtn.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    showTask.Value = !showTask.Value;
                })
                .AddTo(disposables);

            #region Event

            GameEntry.Event.Subscribe(TaskShowEventArgs.EventId, OnTaskShow);
            GameEntry.Event.Subscribe(TaskCompleteEventArgs.EventId, OnTaskCompleted);
            GameEntry.Event.Subscribe(ShowTitleTipEventArgs.EventId, OnShowTitleTip);

            #endregion  
        }

        private void OnTaskShow(object sender, GameEventArgs e)
        {
            TaskShowEventArgs eventArgs = (TaskShowEventArgs)e;
            taskGuideText.text = eventArgs.taskGuide;
        }
    

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            // Disposes the OnOpen subscriptions so reopening the form does not stack duplicate
            // handlers.
            disposables.Clear();

            GameEntry.Event.Unsubscribe(TaskShowEventArgs.EventId, OnTaskShow);
            GameEntry.Event.Unsubscribe(TaskCompleteEventArgs.EventId, OnTaskCompleted);
            GameEntry.Event.Unsubscribe(ShowTitleTipEventArgs.EventId, OnShowTitleTip);
        }

        private void OnTaskCompleted(object sender, GameEventArgs e)
        {
            TaskCompleteEventArgs eventArgs = (TaskCompleteEventArgs)e;
        }

        private void OnShowTitleTip(object sender, GameEventArgs e)
        {
            taskGuideText.gameObject.SetActive(true);
        }


        private void SetSliderValue(float slider)
        {
            // E.g. 3 answered of 12 questions gives 25, shown as "25.00", and a fill amount of
            // 0.25.
            float temp = slider / GameEntry.User.UserInfo.questionData.Count * 100;
            examShow.text = Utility.Text.Format("考试进度：{0}%", temp.ToString("00.00"));
            examSlider.fillAmount = slider / GameEntry.User.UserInfo.questionData.Count;
        }

    }

    /// <summary>
    /// 任务Item
    /// </summary>
    public class TaskItem : MonoBehaviour
    {
        public Text taskDesc;
        public Image taskCompleted;

        public void SetTaskDesc(string taskDesc)
        {
            this.taskDesc.text = taskDesc;
            // Resets the completion mark so a reused row starts as not done.
            taskCompleted.gameObject.SetActive(false);
        }

        public void SetTaskCompleted(bool isCompleted)
        {
            taskCompleted.gameObject.SetActive(isCompleted);
        }
    }

    public class TaskAnswer
    {
        /// <summary>
        /// 答题标题
        /// </summary>
        public string answerTitle;
        /// <summary>
        /// 答案
        /// </summary>
        public string answer;
        /// <summary>
        /// 分数
        /// </summary>
        public float score;
    }
}
