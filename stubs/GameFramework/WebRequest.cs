// Stand-in for UnityGameFramework.Runtime WebRequestComponent (not served; plain stand-in): real HTTP through HttpClient, events on the main loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GameFramework;
using GameFramework.Event;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>AddWebRequest posts the form at once on a background task and returns the serial id;
    /// the outcome comes as WebRequestSuccessEventArgs (2xx) or WebRequestFailureEventArgs, fired on the main loop.</summary>
    public sealed class WebRequestComponent : GameFrameworkComponent
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        int m_Serial;
        readonly HashSet<int> m_Pending = new HashSet<int>();

        public int AddWebRequest(string uri, WWWForm wwwForm, object userData)
        {
            if (string.IsNullOrEmpty(uri)) throw new GameFrameworkException("Web request uri is invalid.");
            int serialId = ++m_Serial;
            lock (m_Pending) m_Pending.Add(serialId);
            var content = FormContent(wwwForm ?? new WWWForm());
            EngineLoop.Track(Task.Run(async () =>
            {
                byte[] bytes = null; string error = null;
                try
                {
                    using var response = await s_Client.PostAsync(uri, content);
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = Utility.Text.Format("HTTP/1.1 {0} {1}", (int)response.StatusCode, response.ReasonPhrase);
                }
                catch (TaskCanceledException) { error = "Request timeout"; }
                catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
                finally { content.Dispose(); }
                EngineLoop.Post(() =>
                {
                    lock (m_Pending) if (!m_Pending.Remove(serialId)) return; // removed meanwhile
                    var events = GameEntry.GetComponent<EventComponent>();
                    if (events == null) return;
                    if (error == null) events.FireNow(this, WebRequestSuccessEventArgs.Create(serialId, uri, bytes, userData));
                    else events.FireNow(this, WebRequestFailureEventArgs.Create(serialId, uri, error, userData));
                });
            }));
            return serialId;
        }

        static HttpContent FormContent(WWWForm form)
        {
            if (form.files.Count == 0) return new FormUrlEncodedContent(form.fields);
            var multipart = new MultipartFormDataContent();
            foreach (var f in form.fields) multipart.Add(new StringContent(f.Value ?? ""), f.Key);
            foreach (var (name, data, fileName, mime) in form.files)
            {
                var part = new ByteArrayContent(data);
                part.Headers.TryAddWithoutValidation("Content-Type", mime);
                multipart.Add(part, name, fileName);
            }
            return multipart;
        }
    }

    public sealed class WebRequestSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestSuccessEventArgs).GetHashCode();
        byte[] m_Bytes;
        public override int Id => EventId;
        public int SerialId { get; private set; }
        public string WebRequestUri { get; private set; }
        public object UserData { get; private set; }
        public byte[] GetWebResponseBytes() => m_Bytes;
        public static WebRequestSuccessEventArgs Create(int serialId, string uri, byte[] bytes, object userData)
        {
            var e = ReferencePool.Acquire<WebRequestSuccessEventArgs>();
            e.SerialId = serialId; e.WebRequestUri = uri; e.m_Bytes = bytes ?? new byte[0]; e.UserData = userData;
            return e;
        }
        public override void Clear() { SerialId = 0; WebRequestUri = null; m_Bytes = null; UserData = null; }
    }

    public sealed class WebRequestFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestFailureEventArgs).GetHashCode();
        public override int Id => EventId;
        public int SerialId { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
        public static WebRequestFailureEventArgs Create(int serialId, string uri, string errorMessage, object userData)
        {
            var e = ReferencePool.Acquire<WebRequestFailureEventArgs>();
            e.SerialId = serialId; e.ErrorMessage = errorMessage; e.UserData = userData;
            return e;
        }
        public override void Clear() { SerialId = 0; ErrorMessage = null; UserData = null; }
    }
}
