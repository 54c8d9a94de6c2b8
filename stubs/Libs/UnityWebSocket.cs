// Stand-in for UnityWebSocket: a real web socket client over System.Net.WebSockets.ClientWebSocket; every event is raised on the frame loop (EngineLoop.Post).
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using UnityEngine;

namespace UnityWebSocket
{
    public enum WebSocketState : ushort { Connecting = 0, Open = 1, Closing = 2, Closed = 3 }

    public enum Opcode : byte { Text = 1, Binary = 2, Close = 8 }

    public class OpenEventArgs : EventArgs { }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(Opcode opcode, byte[] rawData) { RawData = rawData; }
        public byte[] RawData { get; }
        string data;
        public string Data => data ??= Encoding.UTF8.GetString(RawData);
    }

    public class CloseEventArgs : EventArgs
    {
        public CloseEventArgs(ushort code, string reason, bool wasClean) { Code = code; Reason = reason ?? ""; WasClean = wasClean; }
        public ushort Code { get; }
        public string Reason { get; }
        public bool WasClean { get; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string message, Exception exception = null) { Message = message; }
        public string Message { get; }
    }

    /// <summary>
    /// Connects, sends and receives on background tasks; OnOpen, OnMessage, OnError and OnClose run on the main loop at the
    /// start of the next frame (handlers removed before then are not called). Sends are queued and go out in order.
    /// </summary>
    public class WebSocket
    {
        public string Address { get; }

        public event EventHandler<OpenEventArgs> OnOpen;
        public event EventHandler<MessageEventArgs> OnMessage;
        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<CloseEventArgs> OnClose;

        volatile int state = (int)WebSocketState.Closed;
        ClientWebSocket socket;
        CancellationTokenSource cts;
        Channel<(byte[] data, WebSocketMessageType type)> sendQueue;
        int closeRaised;

        public WebSocket(string address) { Address = address; }

        public void ConnectAsync()
        {
            if (state == (int)WebSocketState.Connecting || state == (int)WebSocketState.Open)
            {
                RaiseError("WebSocket is already connecting or open", null);
                return;
            }
            state = (int)WebSocketState.Connecting;
            closeRaised = 0;
            socket = new ClientWebSocket();
            cts = new CancellationTokenSource();
            sendQueue = Channel.CreateUnbounded<(byte[], WebSocketMessageType)>(new UnboundedChannelOptions { SingleReader = true });
            _ = Run(socket, cts.Token, sendQueue);
        }

        public void SendAsync(string text) => Send(Encoding.UTF8.GetBytes(text ?? ""), WebSocketMessageType.Text);

        void Send(byte[] data, WebSocketMessageType type)
        {
            // while connecting the message waits for the open; once closing or closed it cannot go
            if (state > (int)WebSocketState.Open || sendQueue == null || !sendQueue.Writer.TryWrite((data, type)))
                RaiseError("WebSocket is not open, message not sent", null);
        }

        public void CloseAsync()
        {
            var s = state;
            if (s == (int)WebSocketState.Closed || s == (int)WebSocketState.Closing) return;
            state = (int)WebSocketState.Closing;
            sendQueue?.Writer.TryComplete();      // the sender flushes what is queued, then closes
            if (s == (int)WebSocketState.Connecting) cts?.Cancel();
        }

        async Task Run(ClientWebSocket ws, CancellationToken token, Channel<(byte[] data, WebSocketMessageType type)> queue)
        {
            try
            {
                await ws.ConnectAsync(new Uri(Address), token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                state = (int)WebSocketState.Closed;
                if (!token.IsCancellationRequested) RaiseError(e.Message, e);
                RaiseClose((ushort)WebSocketCloseStatus.EndpointUnavailable, token.IsCancellationRequested ? "closed while connecting" : e.Message, false);
                ws.Dispose();
                return;
            }
            if (state == (int)WebSocketState.Connecting) state = (int)WebSocketState.Open;
            Post(() => OnOpen?.Invoke(this, new OpenEventArgs()));
            var sender = SendLoop(ws, queue.Reader);
            var closed = await ReceiveLoop(ws).ConfigureAwait(false);
            queue.Writer.TryComplete();
            await sender.ConfigureAwait(false);
            if (closed != null && ws.State == System.Net.WebSockets.WebSocketState.CloseReceived)
            {
                // the server closed: answer its close frame (after the last send, one send at a time)
                try { await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ConfigureAwait(false); }
                catch (Exception) { }
            }
            state = (int)WebSocketState.Closed;
            if (closed != null) RaiseClose(closed.Code, closed.Reason, closed.WasClean);
            ws.Dispose();
        }

        async Task SendLoop(ClientWebSocket ws, ChannelReader<(byte[] data, WebSocketMessageType type)> reader)
        {
            try
            {
                await foreach (var (data, type) in reader.ReadAllAsync().ConfigureAwait(false))
                {
                    if (ws.State != System.Net.WebSockets.WebSocketState.Open) break;
                    await ws.SendAsync(new ArraySegment<byte>(data), type, true, CancellationToken.None).ConfigureAwait(false);
                }
                // the queue was completed by CloseAsync: start the closing handshake (the receiver gets the answer)
                if (ws.State == System.Net.WebSockets.WebSocketState.Open && state == (int)WebSocketState.Closing)
                    await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Normal Closure", CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                if (state < (int)WebSocketState.Closed) RaiseError(e.Message, e);
                ws.Abort();
            }
        }

        /// <summary>Receives until the close frame (returns its code and reason) or a failure (raises OnError, returns the close to report).</summary>
        async Task<CloseEventArgs> ReceiveLoop(ClientWebSocket ws)
        {
            var buffer = new byte[8192];
            var message = new System.IO.MemoryStream();
            try
            {
                while (true)
                {
                    var r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        state = (int)WebSocketState.Closing;
                        return new CloseEventArgs((ushort)(r.CloseStatus ?? WebSocketCloseStatus.Empty), r.CloseStatusDescription, true);
                    }
                    message.Write(buffer, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    var args = new MessageEventArgs(r.MessageType == WebSocketMessageType.Text ? Opcode.Text : Opcode.Binary, message.ToArray());
                    message.SetLength(0);
                    Post(() => OnMessage?.Invoke(this, args));
                }
            }
            catch (Exception e)
            {
                bool closing = state >= (int)WebSocketState.Closing;
                if (!closing) RaiseError(e.Message, e);
                state = (int)WebSocketState.Closed;
                return new CloseEventArgs((ushort)(closing ? WebSocketCloseStatus.NormalClosure : WebSocketCloseStatus.EndpointUnavailable),
                    closing ? "Normal Closure" : e.Message, closing);
            }
        }

        void RaiseError(string message, Exception e) => Post(() => OnError?.Invoke(this, new ErrorEventArgs(message, e)));

        void RaiseClose(ushort code, string reason, bool clean)
        {
            if (Interlocked.Exchange(ref closeRaised, 1) == 1) return;
            Post(() => OnClose?.Invoke(this, new CloseEventArgs(code, reason, clean)));
        }

        static void Post(Action a) => EngineLoop.Post(a);
    }
}
