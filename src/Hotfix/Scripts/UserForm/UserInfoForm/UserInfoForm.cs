/*
 * Shows the student's name, number, avatar and exam countdown, and starts the exam timer and video
 * recording. OnInit runs once with the ProcedureMain passed as user data and sets up subscriptions
 * that last as long as the form. OnOpen fills the text each time the form opens, hides the title
 * after three seconds and loads the avatar in the background. ShowTitleTipEventArgs is the pooled
 * event raised when the title is hidden.
 */
using System;
using Cysharp.Threading.Tasks;
using GameFramework;
using GameFramework.Event;
using Sirenix.Serialization;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class ShowTitleTipEventArgs : GameEventArgs
    {
        /// <summary>
        /// The id comes from the type's hash code, so every instance shares the one id that
        /// listeners match on.
        /// </summary>
        public static readonly int EventId = typeof(ShowTitleTipEventArgs).GetHashCode();
        public override int Id => EventId;
        public static ShowTitleTipEventArgs Create()
        {
            return ReferencePool.Acquire<ShowTitleTipEventArgs>();
        }
        /// <summary>
        /// Nothing to reset, as the class holds no fields.
        /// </summary>
        public override void Clear()
        {

        }
    }

    /// <summary> 个人信息窗体 </summary>
    public class UserInfoForm : MUIFormLogic
    {
        private ProcedureMain data;
        public UnityEngine.UI.Text studentNameText, studentIdText; //显示学生姓名、ID
        public GameObject titleObj;
        public UnityEngine.UI.Text examTime; //显示考试时间上限
        public UnityEngine.UI.Text versionInfo;
        public UnityEngine.UI.RawImage avatar;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            data = (ProcedureMain)userData;
            // With no ProcedureMain, the form skips the timer and recording setup entirely.
            if (data == null)
            {
                Log.Warning("ProcedureMain is invalid when open UserForm.");
                return;
            }
            // 显示考试时间上限   
            GameEntry.User.StartExam(); //自动开始计时
            GameEntry.User.examTime.Subscribe(time =>
            {
                // time is in seconds; for example 125 gives minute 2 and second 5, shown as "02 :
                // 05". AddTo ties the subscription to this component, so it stops when the
                // component is destroyed.
                int second = time % 60;
                int minute = time / 60;
                examTime.text = Utility.Text.Format("{0} : {1}", minute.ToString("00"), second.ToString("00"));
                if (time == 0)
                { //计时结束
                    UIExtension.OpenUIForm(GameEntry.UI, UIFormId.ExitForm);//自动打开提交考试窗口
                }
            }).AddTo(this);

            GameEntry.RecordVideo.Init(); //视频录制
            
            // 每分钟重置一次视频录制
            GameEntry.RecordVideo.ResetRecord();
            // Recording is reset once right away, then every 60 seconds for as long as this
            // component lives.
            Observable.Interval(TimeSpan.FromSeconds(60)).Subscribe(_ =>
            {
                GameEntry.RecordVideo.ResetRecord();
            }).AddTo(this);
        }

        // 每次打开本UI界面的时候首先会执行此函数。此时界面的所有物体都已经创建，方便初始化窗体。
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            studentNameText.text = GameEntry.User.UserInfo.name;
            studentIdText.text = GameEntry.User.UserInfo.exNumber;
            //3s后开启教学视频提示
            Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(_ =>
            {
                GameEntry.Event.Fire(this, new ShowTitleTipEventArgs());
                titleObj.SetActive(false);
            });
            // 异步设置图片
            SetAvatarAsync();
        }

        private async void SetAvatarAsync()
        {
            // Without an image url nothing is downloaded, and the RawImage is left unchanged.
            if (GameEntry.User.UserInfo.img == null)
            {
                return;
            }
            var img = await GetAvatarImgAsync(GameEntry.User.UserInfo.img);
            if (img == null)
            {
                return;
            }
            
            // Width is fixed and height is scaled to keep the aspect ratio; a 254 by 300 image
            // gives scale 0.5 and a 127 by 150 rect.
            const float fixedSize = 127.0f; 
            var scale = fixedSize / img.width;
            var rectTransform = avatar.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(fixedSize, img.height * scale);
            avatar.texture = img;
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
        }

        private async UniTask<Texture> GetAvatarImgAsync(string url)
        {
            using var request = UnityWebRequestTexture.GetTexture(url);
            await request.SendWebRequest();

            // Returns null on a network or HTTP error, so the caller leaves the avatar unchanged.
            // The using declaration disposes the request after the texture is read.
            return request.isNetworkError || request.isHttpError
                ? null
                : DownloadHandlerTexture.GetContent(request);
        }
    }
}
