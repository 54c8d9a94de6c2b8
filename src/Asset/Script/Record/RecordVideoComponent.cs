using System.Collections.Generic;
using GameFramework;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;
using RenderHeads.Media.AVProMovieCapture;
using System.IO;
using System;
using UniRx;
using UniRx.Triggers;

namespace RepairMachine
{
    public class VideoInfo
    {
        public string videoName;
        public string folderName;
        public string videoPath;

        public VideoInfo(string videoName, string folderName, string videoPath)
        {
            this.videoName = videoName;
            this.folderName = folderName;
            this.videoPath = videoPath;
        }
    }

    public class RecordVideoComponent : GameFrameworkComponent
    {
        public bool canRecord = true;

        private CaptureFromScreen captureFromScreen;

        private string videoRootPath;

        private string videoTime;
        private string videoUrl;
        private string path;
        public ReactiveCollection<VideoInfo> videoInfos = new ReactiveCollection<VideoInfo>();

        private Dictionary<int, VideoInfo> sendingVideos = new Dictionary<int, VideoInfo>();

        private Subject<Unit> sendVideoEnd = new Subject<Unit>();

        public IObservable<Unit> SendVideoEndStream => sendVideoEnd.AsObservable();

        private Subject<int> videoInfosCount = new Subject<int>();

        public IObservable<int> VideoInfosCount => videoInfosCount.AsObservable();



        
        public void Init()
        {
            videoRootPath = Path.Combine(Application.streamingAssetsPath, "test_data");

            videoUrl = Utility.Text.Format("http://{0}/upload", GameEntry.User.UserInfo.tIp);

            captureFromScreen = GetComponent<CaptureFromScreen>();

            DelTimeOutDir(videoRootPath);

            path = GetCurrentVideoFolderPath();

            GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
            GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);

            Observable.Interval(TimeSpan.FromSeconds(11)).Where(_ =>
            {
                return videoInfos.Count > 0;
            }).Subscribe(_ =>
            {
                SendRecordVideo();
            }).AddTo(this);

            videoInfos.ObserveCountChanged().Subscribe(a =>
            {
                videoInfosCount.OnNext(a);
            });

        }

        private void OnWebRequestSuccess(object sender, GameEventArgs e)
        {
            WebRequestSuccessEventArgs ne = (WebRequestSuccessEventArgs)e;
            if (ne.UserData != this)
                return;

            Log.Info("向{0}发送了视频,{1}", ne.WebRequestUri, videoUrl);
            sendingVideos.Remove(ne.SerialId);
            if (!canRecord && videoInfos.Count == 0 && sendingVideos.Count == 0)
            {
                sendVideoEnd.OnNext(Unit.Default);
            }

        }

        private void OnWebRequestFailure(object sender, GameEventArgs e)
        {
            WebRequestFailureEventArgs ne = (WebRequestFailureEventArgs)e;
            if (ne.UserData != this)
                return;
            videoInfos.Add(sendingVideos[ne.SerialId]);
            sendingVideos.Remove(ne.SerialId);
        }

        void DelTimeOutDir(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    string[] destDirs = Directory.GetDirectories(path);
                    for (int i = 0; i < destDirs.Length; i++)
                    {
                        if (DateTime.Now.Subtract(Directory.GetCreationTime(destDirs[i])).TotalDays > 2)
                        {
                            Directory.Delete(destDirs[i], true);
                        }
                    }
                }
            }
            catch
            {

            }
        }



        public string GetCurrentVideoFolderPath()
        {
            return Path.Combine(Application.streamingAssetsPath, "test_data", GameEntry.User.UserInfo.exNumber);
        }

        public void StartRecord()
        {
            videoTime = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            captureFromScreen._outputFolderPath = path;
            captureFromScreen._forceFilename =
                Utility.Text.Format("{0}-{1}.mp4", GameEntry.User.UserInfo.exNumber, videoTime);
            captureFromScreen?.StartCapture();

        }

        public void StopRecord()
        {
            if (!captureFromScreen.IsCapturing()) return;
            captureFromScreen?.StopCapture(false);

            string fileName = Utility.Text.Format("{0}-{1}.mp4", GameEntry.User.UserInfo.exNumber, videoTime);
            string videoOldPath = Path.Combine(GetCurrentVideoFolderPath(), fileName);
            string videoNewPath = Path.ChangeExtension(videoOldPath, "testlog");
            string videoName = Path.ChangeExtension(fileName, "testlog");
            videoInfos.Add(new VideoInfo(videoName, GameEntry.User.UserInfo.exNumber, videoNewPath));

            if (File.Exists(videoOldPath))
            {
                File.Move(videoOldPath, videoNewPath);
            }
        }

        public void FinallyRecord()
        {
            canRecord = false;
            ResetRecord();
        }

        public void ResetRecord()
        {
            StopRecord();
            if (canRecord)
                StartRecord();
        }



        public int SendVideo(byte[] data, string fileName, string folderName)
        {
            WWWForm form = new WWWForm();
            form.AddBinaryData("video", data);
            form.AddField("fileName", fileName);
            form.AddField("folder", folderName);
            return GameEntry.WebRequest.AddWebRequest(videoUrl, form, this);
        }

        public void SendRecordVideo()
        {
            VideoInfo videoInfo = videoInfos[0];

            if (!File.Exists(videoInfo.videoPath))
            {
                Log.Info("{0}:路径不存在", videoRootPath);
                videoInfos.Remove(videoInfo);
            }
            else
            using (FileStream fileStream = new FileStream(videoInfo.videoPath, FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
                sendingVideos[SendVideo(buffer, videoInfo.videoName, videoInfo.folderName)] = videoInfo;
                videoInfos.Remove(videoInfo);
                Log.Info("发送视频:{0}", videoRootPath);
            }

            if (!canRecord && videoInfos.Count == 0 && sendingVideos.Count == 0)
            {
                sendVideoEnd.OnNext(Unit.Default);
            }
        }

    }
}
