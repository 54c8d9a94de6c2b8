using Cysharp.Threading.Tasks;
using GameFramework;
using GameFramework.Event;
using Newtonsoft.Json;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    public class HttpComponent : GameFrameworkComponent
    {

        string scoreUrl;
        string token;
        private Queue<WWWForm> forms = new Queue<WWWForm>();

        private Dictionary<int,WWWForm> formDic = new Dictionary<int,WWWForm>();

        public int FormCount => forms.Count;


        public void Init()
        {

            scoreUrl = GameEntry.Config.GetString(GlobalUtility.RequestURL.QuestionURL);
            token = GameEntry.DataNode.GetNode(GlobalUtility.StudentInfo.token).GetData<VarString>();

            GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
            GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
        }

        private void Start()
        {
            this.UpdateAsObservable()
                .Where(_ => forms.Count > 0)
                .Subscribe(_ => SendScore(forms.Dequeue()));
        }

        public void SendScore(QuestionInfoRequest questionInfoRequest)
        {
            Log.Info("准备发送试题答案信息");

            WWWForm form = new WWWForm();

            var json = JsonConvert.SerializeObject(questionInfoRequest);

            form.AddField(GlobalUtility.StudentInfo.token, token);
            form.AddField("data", json);

            Log.Info("添加试题答案信息到队列：{0}", json);
            forms.Enqueue(form);
        }

        public void SendScore(WWWForm form)
        {
            formDic[GameEntry.WebRequest.AddWebRequest(scoreUrl, form, this)] = form;
        }
        private void OnWebRequestSuccess(object sender, GameEventArgs e)
        {
            WebRequestSuccessEventArgs ne = (WebRequestSuccessEventArgs)e;
            if (ne.UserData != this)
                return;

            string responseJson = Utility.Converter.GetString(ne.GetWebResponseBytes());
            try
            {
                var response = JsonConvert.DeserializeObject<ScoreResponse>(responseJson);
                if (response.code != 200)
                    forms.Enqueue(formDic[ne.SerialId]);
                formDic.Remove(ne.SerialId);
            }
            catch
            {
                forms.Enqueue(formDic[ne.SerialId]);
                formDic.Remove(ne.SerialId);
            }

        }

        private void OnWebRequestFailure(object sender, GameEventArgs e)
        {
            WebRequestFailureEventArgs ne = (WebRequestFailureEventArgs)e;
            if (ne.UserData != this)
                return;
            Log.Info("http发送消息失败:{0}", ne.ErrorMessage);

            try
            {
                forms.Enqueue(formDic[ne.SerialId]);
                formDic.Remove(ne.SerialId);
            }
            catch
            {

            }
        }


        public string GetHttpResponseMsg(int code)
        {
            var httpCodes = GameEntry.DataTable.GetDataTable<DRHttpCode>();
            if (!httpCodes.HasDataRow(code))
            {
                return "未知信息";
            }
            var httpCode = httpCodes.GetDataRow(code);
            return httpCode.Msg;
        }
    }
}
