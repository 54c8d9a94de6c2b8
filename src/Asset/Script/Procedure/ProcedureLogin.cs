using GameFramework;
using GameFramework.Event;
using GameFramework.Procedure;
using Newtonsoft.Json;
using UnityEngine;
using UnityGameFramework.Runtime;
using ProcedureOwner = GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager>;

namespace RepairMachine
{
    /// <summary>
    /// 登录流程：打开登录界面，提交账号密码，成功后保存考生信息、开启成绩上传与状态长连接，进入场景切换。
    /// </summary>
    public class ProcedureLogin : ProcedureBase
    {
        /// <summary>
        /// 登录接口的应答。
        /// </summary>
        private class LoginResponse
        {
            public int code;
            public string msg;
            public UserInfo data;
        }

        private const int SuccessCode = 200;

        private int? m_LoginFormSerialId;
        private bool m_LoginSucceeded;

        protected override void OnEnter(ProcedureOwner procedureOwner)
        {
            base.OnEnter(procedureOwner);

            GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);

            m_LoginSucceeded = false;
            m_LoginFormSerialId = GameEntry.UI.OpenUIForm(UIFormId.LoginForm, this);
        }

        protected override void OnLeave(ProcedureOwner procedureOwner, bool isShutdown)
        {
            GameEntry.Event.Unsubscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Unsubscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);

            if (!isShutdown && m_LoginFormSerialId.HasValue && GameEntry.UI.HasUIForm(m_LoginFormSerialId.Value))
            {
                GameEntry.UI.CloseUIForm(m_LoginFormSerialId.Value);
            }

            m_LoginFormSerialId = null;
            base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(ProcedureOwner procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            if (m_LoginSucceeded)
            {
                ChangeState<ProcedureChangeScene>(procedureOwner);
            }
        }

        /// <summary>
        /// 提交登录（登录界面的登录按钮调用）。
        /// </summary>
        public void SendLoginInfo(string account, string password)
        {
            WWWForm form = new WWWForm();
            form.AddField("account", account);
            form.AddField("password", password);
            GameEntry.WebRequest.AddWebRequest(GameEntry.Config.GetString(GlobalUtility.RequestURL.LoginURL), form, this);
            Log.Info("发送登录信息：{0}", account);
        }

        private void OnWebRequestSuccess(object sender, GameEventArgs e)
        {
            WebRequestSuccessEventArgs ne = (WebRequestSuccessEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }

            string responseJson = Utility.Converter.GetString(ne.GetWebResponseBytes());
            LoginResponse response;
            try
            {
                response = JsonConvert.DeserializeObject<LoginResponse>(responseJson);
            }
            catch (JsonException exception)
            {
                Log.Warning("登录应答无法解析：{0}", exception.Message);
                response = null;
            }

            if (response == null)
            {
                ShowLoginTip("登录失败：服务器应答无效");
                return;
            }

            if (response.code != SuccessCode || response.data == null)
            {
                Log.Info("登录被拒绝：{0} {1}", response.code, response.msg);
                ShowLoginTip(GameEntry.Http.GetHttpResponseMsg(response.code));
                return;
            }

            OnLoginSuccess(response.data);
        }

        private void OnWebRequestFailure(object sender, GameEventArgs e)
        {
            WebRequestFailureEventArgs ne = (WebRequestFailureEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }

            Log.Warning("登录请求失败：{0}", ne.ErrorMessage);
            ShowLoginTip("无法连接考试服务器，请稍后重试");
        }

        private void OnLoginSuccess(UserInfo userInfo)
        {
            Log.Info("登录成功：{0}", userInfo.name);
            GameEntry.DataNode.SetData<VarString>(GlobalUtility.StudentInfo.token, userInfo.token);
            GameEntry.User.SetUserData(userInfo);
            GameEntry.Http.Init();
            GameEntry.WebSocket.OpenWebSocketConnection();
            m_LoginSucceeded = true;
        }

        /// <summary>
        /// 在登录界面显示失败原因，并恢复登录按钮。
        /// </summary>
        private void ShowLoginTip(string tip)
        {
            LoginForm loginForm = GetLoginForm();
            if (loginForm == null)
            {
                return;
            }

            loginForm.ShowTip(tip, Color.red);
            loginForm.SetBtnActive();
        }

        private LoginForm GetLoginForm()
        {
            if (!m_LoginFormSerialId.HasValue)
            {
                return null;
            }

            UIForm uiForm = GameEntry.UI.GetUIForm(m_LoginFormSerialId.Value);
            return uiForm == null ? null : (LoginForm)uiForm.Logic;
        }
    }
}
