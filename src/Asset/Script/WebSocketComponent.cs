using Cysharp.Threading.Tasks;
using GameFramework;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityGameFramework.Runtime;
using UnityWebSocket;

namespace RepairMachine
{
    public class WebSocketComponent : GameFrameworkComponent
    {
        private bool isHeartbeat = true;
        private bool heartbeatStarted;
        WebSocket webSocket;
        private WebSocketLogin webSocketLogin;

        public void OpenWebSocketConnection()
        {
            webSocket = new WebSocket(GameEntry.Config.GetString(GlobalUtility.RequestURL.WebSocketURL));
            webSocket.OnOpen += OnOpen;
            webSocket.OnClose += OnClosed;
            webSocket.OnMessage += OnMessageReveived;
            webSocket.OnError += OnError;
            webSocket.ConnectAsync();
        }

        public void CloseWebSocketConnection()
        {
            webSocket.CloseAsync();
            webSocket.OnOpen -= OnOpen;
            webSocket.OnMessage -= OnMessageReveived;
            webSocket.OnError -= OnError;
            webSocket.OnClose -= OnClosed;
            webSocket = null;
        }

        public void SendExitMessage()
        {
            webSocketLogin.state = "3";
            string json = JsonConvert.SerializeObject(webSocketLogin);
            webSocket.SendAsync(json);
            Log.Info("登出信息发送：{0}", json);

        }

        public void SendLoginMessage()
        {
            UserInfo userInfo = GameEntry.User.UserInfo;
            webSocketLogin = new WebSocketLogin("2", userInfo.id.ToString(), userInfo.idNumber, userInfo.exNumber, userInfo.name,"2",userInfo.group_id.ToString(), userInfo.verified);
            var json = JsonConvert.SerializeObject(webSocketLogin);
            webSocket.SendAsync(json);
            isHeartbeat = true;
            if (!heartbeatStarted) { heartbeatStarted = true; SendHeartbeatAsync(); } // one beat for all reconnects
            Log.Info("登录信息发送");
        }

        public async UniTaskVoid SendHeartbeatAsync()
        {
            WebSocketHeartbeat webSocketHeartbeat = new WebSocketHeartbeat("4");
            while (isHeartbeat)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(5));
                if (!isHeartbeat)
                    break;
                var json = JsonConvert.SerializeObject(webSocketHeartbeat);
                webSocket?.SendAsync(json);
            }
            heartbeatStarted = false;

        }

        public void SendVideoCompleted()
        {
            webSocketLogin.state = "5";
            var json = JsonConvert.SerializeObject(webSocketLogin);
            webSocket.SendAsync(json);
            Log.Info("视频传输完成信息发送：{0}", json);
        }


        private void OnOpen(object sender, OpenEventArgs e)
        {
            Log.Info("WebSocket连接成功开启");
            SendLoginMessage();
        }

        private void OnClosed(object sender, CloseEventArgs e)
        {
            Log.Info("WebSocket连接关闭,原因{0}", e.Reason);
            isHeartbeat = false;
        }

        private void OnMessageReveived(object sender, MessageEventArgs e)
        {
            Log.Info("WebSocket接收信息{0}", e.Data);
        }

        private void OnError(object sender, UnityWebSocket.ErrorEventArgs e)
        {
            Log.Info("WebSocket连接出错：{0}", e.Message);
            CloseWebSocketConnection();
            OpenWebSocketConnection();
        }

        private void OnDisable()
        {
            if (webSocket != null)
            {
                CloseWebSocketConnection();
            }
        }
    }

}
