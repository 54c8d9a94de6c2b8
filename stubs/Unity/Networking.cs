// Stand-in for UnityEngine.Networking (engine, not rebuilt): UnityWebRequest sends real HTTP through HttpClient and completes on the frame loop; a missing or malformed URL completes as a connection error.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient http = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>Seconds before the request is abandoned; 0 = no limit.</summary>
        public int timeout { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isDone => operation != null && operation.isDone;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        /// <summary>Starts the request; the operation completes on a later frame with the response (or the error).</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            operation = new UnityWebRequestAsyncOperation { isDone = false };
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                EngineLoop.Post(() => Finish(Result.ConnectionError, null));
                return operation;
            }
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            var send = Task.Run(async () =>
            {
                using var request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri);
                using var response = await http.SendAsync(request, cancel.Token);
                return ((int)response.StatusCode, await response.Content.ReadAsByteArrayAsync());
            });
            EngineLoop.Track(send.ContinueWith(t => EngineLoop.Post(() =>
            {
                if (t.Status == TaskStatus.RanToCompletion)
                {
                    var (code, body) = t.Result;
                    Finish(code >= 400 ? Result.ProtocolError : Result.Success, body);
                }
                else Finish(Result.ConnectionError, null);
            })));
            return operation;
        }

        void Finish(Result r, byte[] body)
        {
            result = r;
            if (body != null) downloadHandler?.Receive(body);
            operation.Complete();
        }

        public void Dispose() { if (!isDone) cancel.Cancel(); }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }

    public abstract class DownloadHandler : IDisposable
    {
        internal virtual void Receive(byte[] body) { }
        public void Dispose() { }
    }

    /// <summary>Receives an image: the texture gets the image's size (its pixels are not kept).</summary>
    public class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;
        public Texture2D texture => m_Texture ?? (m_Texture = new Texture2D(2, 2));
        internal override void Receive(byte[] body) { base.Receive(body); texture.LoadImage(body); }

        public static Texture2D GetContent(UnityWebRequest www) =>
            (www.downloadHandler as DownloadHandlerTexture ?? throw new InvalidOperationException("The request has no DownloadHandlerTexture")).texture;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) =>
            new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
    }
}
