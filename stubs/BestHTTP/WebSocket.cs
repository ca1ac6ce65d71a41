// Stand-in for BestHTTP's WebSocket (BestHTTP.WebSocket.WebSocket and the HTTPRequest behind it): a working client
// over System.Net.WebSockets.ClientWebSocket. As in BestHTTP, its events reach the caller on the player loop's
// thread, one call per message, in the order received.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public class HTTPResponse
    {
        public int StatusCode;
        public string Message;
    }

    // The upgrade request; ClientWebSocket does not show the server's HTTP answer, so Response stays null.
    public class HTTPRequest
    {
        public HTTPResponse Response;
    }
}

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

    public class WebSocket
    {
        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketBinaryDelegate OnBinary;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;

        public HTTPRequest InternalRequest { get; private set; }

        readonly Uri uri;
        ClientWebSocket client;
        bool closing;
        Task sending = Task.FromResult(0);

        public WebSocket(Uri uri)
        {
            this.uri = uri;
            InternalRequest = new HTTPRequest();
        }

        public bool IsOpen { get { return client != null && client.State == System.Net.WebSockets.WebSocketState.Open; } }

        public void Open()
        {
            if (client != null) client.Abort();
            var c = new ClientWebSocket();
            client = c;
            closing = false;
            sending = Task.FromResult(0);
            Task.Run(() => Run(c));
        }

        // Sends a close frame; OnClosed comes when the server answers it. A socket not yet open is dropped quietly.
        public void Close()
        {
            if (client == null) return;
            closing = true;
            if (IsOpen)
            {
                ClientWebSocket c = client;
                sending = sending.ContinueWith(_ => c.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None)).Unwrap();
            }
            else
            {
                client.Abort();
                client = null;
            }
        }

        // One binary frame of count bytes from offset; dropped when the socket is not open, as BestHTTP does.
        public void Send(byte[] buffer, ulong offset, ulong count)
        {
            if (!IsOpen) return;
            ClientWebSocket c = client;
            var frame = new ArraySegment<byte>(buffer, (int)offset, (int)count);
            // ClientWebSocket allows one send at a time, so each waits for the one before.
            sending = sending.ContinueWith(_ => c.SendAsync(frame, WebSocketMessageType.Binary, true, CancellationToken.None)).Unwrap();
        }

        async Task Run(ClientWebSocket c)
        {
            try
            {
                await c.ConnectAsync(uri, CancellationToken.None);
            }
            catch (Exception e)
            {
                Post(c, () => { if (OnError != null) OnError(this, e); });
                return;
            }
            Post(c, () => { if (OnOpen != null) OnOpen(this); });

            var buffer = new byte[8192];
            var message = new MemoryStream();
            while (true)
            {
                WebSocketReceiveResult r;
                try
                {
                    r = await c.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                }
                catch (Exception e)
                {
                    Post(c, () => { if (!closing && OnError != null) OnError(this, e); });
                    return;
                }
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    ushort code = (ushort)(r.CloseStatus ?? WebSocketCloseStatus.Empty);
                    string reason = r.CloseStatusDescription;
                    Post(c, () => { if (OnClosed != null) OnClosed(this, code, reason); });
                    // Answers the server's close without waiting: Mono's CloseOutputAsync may never complete here.
                    if (c.State == System.Net.WebSockets.WebSocketState.CloseReceived)
                        c.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                    return;
                }
                message.Write(buffer, 0, r.Count);
                if (!r.EndOfMessage) continue;
                byte[] data = message.ToArray();
                message.SetLength(0);
                if (r.MessageType == WebSocketMessageType.Text)
                    Post(c, () => { if (OnMessage != null) OnMessage(this, Encoding.UTF8.GetString(data)); });
                else
                    Post(c, () => { if (OnBinary != null) OnBinary(this, data); });
            }
        }

        // Hands an event to the player loop; events of a connection that Open or Close has since dropped are not delivered.
        void Post(ClientWebSocket c, Action action)
        {
            PlayerLoop.Post(() => { if (c == client) action(); });
        }
    }
}
