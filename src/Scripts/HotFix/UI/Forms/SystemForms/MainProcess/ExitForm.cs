/*
 * Runs the closing screen of a session. On open it tells the server the user is exiting, finishes
 * the recording and starts a 300-second fallback timer. When the recorder signals the end of its
 * stream, or the timer fires, a countdown renames the current recordings. A second countdown then
 * notifies the server, closes the socket, launches the executable and quits.
 */
using System;
using System.IO;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using UniRx;
using Application = UnityEngine.Application;

namespace RepairMachine
{
    public class ExitForm : MUIFormLogic
    {
        private int count = 5;
        public Button exitGameBtn;
        public Text tipText;
        public Text dataCount;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // The end-of-stream signal starts the countdown before packing instead of packing at
            // once.
            GameEntry.RecordVideo.SendVideoEndStream.Subscribe(_ =>
            {
                WaitForZipAsync();
            }).AddTo(this);

            GameEntry.RecordVideo.VideoInfosCount.Subscribe(a =>
            {
                dataCount.text = $"待传输数据数：{a}";
            }).AddTo(this);



        }

        private async void WaitForZipAsync()
        {
            // Counts 3, 2, 1, 0, so the message is shown four times and packing starts about four
            // seconds later.
            for (var tempCount = 3; tempCount >= 0; tempCount--)
            {
                tipText.text = $"数据传输完毕，{tempCount}秒后开始打包数据！";
                await UniTask.Delay(TimeSpan.FromSeconds(1));
            }
            ZipAsync();
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            GameEntry.WebSocket.SendExitMessage();

            tipText.text = "你已经作答完毕，等待文件传输,传输完毕将自动退出程序。";


            //出口和结束都生成视频
            GameEntry.RecordVideo.FinallyRecord();

            // Fallback: after 300 seconds packing starts even if no end-stream signal arrived,
            // since either trigger calls ZipAsync.
            Observable.Timer(TimeSpan.FromSeconds(300)).Subscribe(_ =>
            {
                ZipAsync();
            }).AddTo(this);
        }
        private async void ZipAsync()
        {
            DelMp4(GameEntry.RecordVideo.GetCurrentVideoFolderPath());
            ExitAsync();
        }

        private void DelMp4(string path)
        {
            // Only top-level .mp4 files match, and each is renamed in place, for example clip.mp4
            // becomes clip.testlog.
            var files = Directory.GetFiles(path, "*.mp4");
            for (int i = 0; i < files.Length; i++)
            {
                var temp = Path.ChangeExtension(files[i], "testlog");

                if (File.Exists(files[i]))
                {
                    File.Move(files[i], temp);
                }
            }
        }

        private async void ExitAsync()
        {
            int tempCount = 3;
            while (tempCount >= 0)
            {
                tipText.text = $"数据打包完毕，{tempCount}秒后将关闭程序！";
                await UniTask.Delay(TimeSpan.FromSeconds(1));
                tempCount--;
            }
            // The server messages are sent only after the countdown ends, and before the
            // connection is closed.
            GameEntry.WebSocket.SendVideoCompleted();
            GameEntry.WebSocket.CloseWebSocketConnection();

            // Opens the executable in the working directory through OpenURL, then the current
            // application quits.
            var p = Directory.GetCurrentDirectory() + "/RepairMachine.exe";
            Log.Info(p);
            Application.OpenURL(p);
            Application.Quit();
        }


    }
}
