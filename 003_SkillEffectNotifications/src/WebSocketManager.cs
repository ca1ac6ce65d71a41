/*
 * Keeps one lobby WebSocket connection for the app and routes its traffic through a swappable
 * state object. Outgoing requests go through SendBinData, which frames each one as an 8-byte
 * header plus encoded JSON. When no socket is open, SendBinData reconnects and holds the request
 * until OnOpen replays it. OnBinaryReceived parses incoming binary frames: errors, announcements
 * and keep-alive replies are handled at once, and all other frames are queued and passed one per
 * FixedUpdate to the current state's BinaryReceived. ChangeState closes the old state before
 * opening the new one, and a keep-alive coroutine starts when the first open leaves the Close
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using BestHTTP.SignalR;
using BestHTTP.SignalR.Authentication;
using BestHTTP.SignalR.Hubs;
using BestHTTP.SignalR.Messages;

using BestHTTP.WebSocket;

using DLL_Common.Protocol.Lobby;
using DLL_Common.Protocol;
using DLL_Common.UserAssets;
using DLL_Common.Announcement;

using Newtonsoft.Json;

public class WebSocketManager : MonoSingleton<WebSocketManager>
{
    private BestHTTP.WebSocket.WebSocket webSocket;

    public WebSocketState state;

    /// <summary>
    /// Request type held for replay after a reconnect; -100 means none is pending, and OnOpen
    /// replays only values above it. Only one request is held, so a second send before the socket
    /// opens replaces the first.
    /// </summary>
    private int m_Reqtype = -100;
    /// <summary>
    /// Payload paired with m_Reqtype, cleared together with it after replay.
    /// </summary>
    private System.Object m_Param = null;
    /// <summary>
    /// Set false by each Connect and true by OnOpen; SendBinData calls Connect on a socket that is
    /// not open only when this is true.
    /// </summary>
    private bool connected = false;
    private string m_ip = string.Empty;
    /// <summary>
    /// Device IP and reachability snapshots taken in OnOpen; IsNetWorkStateCheck and CheckIPAddress
    /// compare them with the live values to detect a network change.
    /// </summary>
    private NetworkReachability m_netreachstat = NetworkReachability.NotReachable;

    /// <summary>
    /// Frames bound for the current state, filled by OnBinaryReceived and drained by FixedUpdate,
    /// both under a lock on the queue itself.
    /// </summary>
    protected Queue<KeyValuePair<LobbyProtocolType, string>> invoke_queue
        = new Queue<KeyValuePair<LobbyProtocolType, string>>();

    public WebSocketManager()
    {

    }

    public string address = string.Empty;

    public override void Awake()
    {
        base.Awake();
        // Starting in the Close state is what makes the first OnOpen switch to Open and start the
        // keep-alive.
        state = WebSocketStateClose.Instance;
    }

    public bool IsNullWebSocket()
    {
        if (webSocket == null)
            return true;
        else
            return false;
    }

    public bool IsCloseState()
    {
        // States are singletons, so these checks compare references.
        return (state == WebSocketStateClose.Instance);
    }

    public bool IsOpenState()
    {
        return (state == WebSocketStateOpen.Instance);
    }

    public bool IsLobbyState()
    {
        return (state == WebSocketStateLobby.Instance);
    }

    // Create and setup the web socket
    public void Connect(string _url)
    {
        connected = false;

        address = _url;

        // The socket is built from the address only when none exists; a socket that still exists
        // keeps the address it was built with.
        if (webSocket == null)
        {
            webSocket = new BestHTTP.WebSocket.WebSocket(new System.Uri(address));
        }

        // Handlers are cleared before being added so that reusing a socket never attaches a
        // callback twice.
        webSocket.OnOpen = null;
        webSocket.OnMessage = null;
        webSocket.OnBinary = null;
        webSocket.OnClosed = null;
        webSocket.OnError = null;

        if (webSocket.OnOpen == null)
            webSocket.OnOpen += OnOpen;

        if (webSocket.OnMessage == null)
            webSocket.OnMessage += OnMessageReceived;

        if (webSocket.OnBinary == null)
            webSocket.OnBinary += OnBinaryReceived;

        if (webSocket.OnClosed == null)
            webSocket.OnClosed += OnClosed;

        if (webSocket.OnError == null)
            webSocket.OnError += OnError;

        // Open is skipped when the socket is already open, so calling Connect again does not start
        // a second connection.
        if (!webSocket.IsOpen)
            webSocket.Open();
    }

    // Close the webscoket
    public void Disconnect()
    {
        Debug.Log("Disconnect");
        // CheckAlive is started by name, which is what lets this string form of StopCoroutine stop
        // it.
        StopCoroutine("CheckAlive");
        // The old state's Close runs before the switch; the Close state's own Open is not called
        // here.
        state.Close();
        state = WebSocketStateClose.Instance;

        if(webSocket != null)
            webSocket.Close();

        webSocket = null;
    }

    void OnDestroy()
    {
        if (webSocket != null)
            webSocket.Close();
    }

    void OnOpen(BestHTTP.WebSocket.WebSocket ws)
    {
        connected = true;
        m_ip = Network.player.ipAddress;
        m_netreachstat = Application.internetReachability;
        
        Util.Log(string.Format("[성공] 로비 서버 접속"), "52CC29");
        // A first open from the Close state only switches to Open and restarts the keep-alive; a
        // reopen from any other state instead replays the request that SendBinData held while the
        // socket was down.
        if (IsCloseState())
        {
            ChangeState(WebSocketStateOpen.Instance);

            StopCoroutine("CheckAlive");
            StartCoroutine("CheckAlive");
        }
        else
        {
            if(m_Reqtype > -100)
            {
                
                SendBinData(m_Reqtype, m_Param);
                
                m_Reqtype = -100;
                m_Param = null;
            }
        }
    }

    /// <summary>
    /// Polls once per second. When the device IP or reachability differs from the last snapshot, it
    /// drops the socket and takes the new value as the snapshot, without reconnecting.
    /// </summary>
    IEnumerator CheckIPAddress()
    {
        while(true)
        {
            if (m_ip != Network.player.ipAddress)
            {
                if (webSocket != null)
                    webSocket.Close();

                webSocket = null;

                m_ip = Network.player.ipAddress;
            }

            if(m_netreachstat != Application.internetReachability)
            {
                if (webSocket != null)
                    webSocket.Close();

                webSocket = null;

                m_netreachstat = Application.internetReachability;
            }
            Util.Log(m_ip, LogOption.Lobby, "00FFFF");
            Util.Log(m_netreachstat.ToString(), LogOption.Lobby, "00FFFF");

            yield return Util.GetWaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Returns true only when IP and reachability both match the snapshots and the network is
    /// reachable. On a change it drops the socket, updates the snapshot, calls Connect and returns
    /// false. For example, a switch from ReachableViaLocalAreaNetwork to
    /// ReachableViaCarrierDataNetwork reconnects and returns false even though the new link works.
    /// </summary>
    public bool IsNetWorkStateCheck()
    {
        if (m_ip != Network.player.ipAddress)
        {
            if (webSocket != null)
                webSocket.Close();

            webSocket = null;

            m_ip = Network.player.ipAddress;

            Connect(address);

            return false;
        }
        else if (m_netreachstat != Application.internetReachability)
        {
            if (webSocket != null)
                webSocket.Close();

            webSocket = null;

            m_netreachstat = Application.internetReachability;
            Connect(address);  
            return false;
        }
        else if(m_netreachstat == NetworkReachability.NotReachable)
        {
            return false;
        }


        return true;
    }

    // Called when we received a text message from the server
    void OnMessageReceived(BestHTTP.WebSocket.WebSocket ws, string message)
    {
        Debug.Log(string.Format("-Message received: {0}\n", message));
    }

    void OnBinaryReceived (BestHTTP.WebSocket.WebSocket webSocket, byte[] data)
    {
        // Frame layout: bytes 0-3 hold the sequence number and bytes 4-7 the protocol type, both
        // read in machine byte order. The payload text runs from byte 8 to the end, so a 20-byte
        // frame yields a 12-byte payload, which goes through Base64Hepler.Decoding before use.
        int seq = System.BitConverter.ToInt32(data, 0);
        int protocolType = System.BitConverter.ToInt32(data, 4);
        string _json = System.Text.Encoding.UTF8.GetString(data, 8, (data.Length - 8));
        _json = Base64Hepler.Decoding(_json);
        
        
        if (MonoSingleton<GameManager>.instance.logger)
        {
            Util.Log("<" + seq.ToString() + ">     " + ((LobbyProtocolType)protocolType).ToString() + " : " + state.ToString(), LogOption.Lobby, "52CC29");
            Util.Log(_json, LogOption.log, "52CC29");
        }

        // Errors and announcements are handled here at once and never reach the state; a keep-alive
        // reply is dropped without effect.
        if (protocolType == (int)LobbyProtocolType.ErrorResponse)
        {
            Handle_Response_Error(ref _json);
            return;
        }

        if(protocolType == (int)LobbyProtocolType.Response_KeepAlive)
        {
            return;
        }

        if (protocolType == (int)LobbyProtocolType.Notice_Announcement)
        {
            Handle_Noitce_Announcement(ref _json);
            return;
        }

        // Everything else is queued rather than dispatched here, so the current state handles it
        // later from FixedUpdate.
        lock (invoke_queue)
        {
            invoke_queue.Enqueue(new KeyValuePair<LobbyProtocolType, string>((LobbyProtocolType)protocolType, _json));
        }
        
    }

    // Called when the web socket is closed
    void OnClosed(BestHTTP.WebSocket.WebSocket ws, ushort code, string message)
    {
        Util.Log(string.Format("OnClosed : {0}", message), LogOption.Lobby, "FF0000");
        // Only the current socket is cleared, so a close reported for an older socket leaves a
        // newer one in place.
        if (webSocket == ws)
            webSocket = null;
    }

    // Called when an error occured on client side
    void OnError(BestHTTP.WebSocket.WebSocket ws, System.Exception ex)
    {
        string errorMsg = string.Empty;

        // The HTTP status appears in the log only when a response exists and no exception was
        // given.
        if (ws.InternalRequest.Response != null)
            errorMsg = string.Format("Status Code from Server: {0} and Message: {1}", ws.InternalRequest.Response.StatusCode,
                                                                                 ws.InternalRequest.Response.Message);

        Debug.LogWarning( string.Format("-An error occured: {0}\n", (ex != null ? ex.Message : "Unknown Error " + errorMsg)));

        // Clearing the socket makes the next SendBinData call Connect, and lets Update close any
        // loading page.
        webSocket = null;
    }

    private void FixedUpdate()
    {
        // At most one message is handed to the state per fixed step, so a burst of frames is
        // spread over several steps in arrival order.
        if (invoke_queue.Count > 0)
        {
            lock (invoke_queue)
            {
                var m = invoke_queue.Dequeue();
                state.BinaryReceived(m.Key, m.Value);
            }
        }
    }

    private void Update()
    {
        // Runs every frame: while there is no socket, a Loading or Popup_Ranking_Loading page on
        // top is closed, since no reply can come back for it.
        if (webSocket == null)
        {
            if (PageManager.Instance.GetCurrentPageName().Equals("Loading"))
                PageManager.Instance.ClosePage("Loading");

            if (PageManager.Instance.GetCurrentPageName().Equals("Popup_Ranking_Loading"))
                PageManager.Instance.ClosePage("Popup_Ranking_Loading");
        }
    }

    /// <summary>
    /// The outgoing state's Close always runs before the incoming state's Open;
    /// WebSocketState.ChangeState forwards here.
    /// </summary>
    public void ChangeState(WebSocketState _state)
    {
        state.Close();
        state = _state;
        state.Open();
    }


    public void SendBinData(int reqtype, System.Object param)
    {
        if (MonoSingleton<GameManager>.instance.logger)
            Util.Log(param.ToString() + "     ", LogOption.Lobby, "00FFFF");

        // Fixed buffer of 20 KB plus the 8-byte header; only 8 + json.Length bytes are sent, so a
        // 100-byte payload sends 108 bytes.
        byte[] data = new byte[20 * 1024 + 8];
        string _json = JsonConvert.SerializeObject(param);
        _json = Base64Hepler.Encoding(_json);
        byte[] json = System.Text.Encoding.UTF8.GetBytes(_json);

        // The sequence field is always written as 1; the request type follows at offset 4 and the
        // encoded JSON at offset 8.
        System.BitConverter.GetBytes(1).CopyTo(data, 0);
        System.BitConverter.GetBytes(reqtype).CopyTo(data, 4);
        json.CopyTo(data, 8);

        // With no socket, the request is stored for OnOpen to replay after Connect. With a socket
        // that is not open, the request is also stored, but Connect is called only if that socket
        // had opened since the last Connect.
        if (webSocket == null)
        {
            Connect(address);
            m_Reqtype = reqtype;
            m_Param = param;
        }
        else
        {
            if (webSocket.IsOpen == false)
            {
                if (connected == true)
                    Connect(address);

                m_Reqtype = reqtype;

                m_Param = param;
            }
            else
                webSocket.Send(data, 0, (ulong)(8 + json.Length));
        }
    }

    private void Handle_Response_Error(ref string _json)
    {
        Util.Log("Handle_Response_Error : " + _json, LogOption.Lobby, "FF0000");
        
        CommonErrorResponse error = JsonConvert.DeserializeObject<CommonErrorResponse>(_json);

        // The current page gets the result code first, whatever it is, so even codes 63 and 64,
        // which show no popup, reach it.
        if (PageManager.Instance.GetCurrentPageGameObject() != null)
            PageManager.Instance.GetCurrentPageGameObject().SendMessage("Recv_Error", error.rt, SendMessageOptions.DontRequireReceiver);

        // Code 3 shows a popup whose confirm returns to the title screen. Codes 63 and 64 end here
        // with no popup, and any other code shows the same popup with a confirm that does nothing.
        if (error.rt == 3)
        {
            DeleGenericOneParam<int> handle = new DeleGenericOneParam<int>(ConfirmExpireSession);

            PageManager.Instance.OpenPageParamDele<CommonErrorResponse, int>("Popup_Common0", error, handle);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
        else if (error.rt == 63)
        {
            return;
        }
        else if (error.rt == 64)
        {
            return;
        }
        else
        {
            DeleGenericOneParam<int> handle = new DeleGenericOneParam<int>(ConfirmError);
            PageManager.Instance.OpenPageParamDele<CommonErrorResponse, int>("Popup_Common0", error, handle);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
    }

    private void Handle_Noitce_Announcement(ref string _json)
    {
        Notice_Announcement notice = JsonConvert.DeserializeObject<Notice_Announcement>(_json);

        // The caption looked up by the notice's msg key is used as a format string filled with the
        // notice's values.
        GameManager.instance.AddNotice(string.Format(Util.GetCaption(notice.msg), notice.values.ToArray()));
    }

    private void ConfirmExpireSession(int _check)
    {
        GameManager.instance.DisconnectToTitle();
    }

    private void ConfirmError(int _check)
    {

    }

    #region KeepALive

    /// <summary>
    /// Sends a keep-alive with the logged-in uid and session key every 55 seconds for as long as it
    /// runs; OnBinaryReceived drops the server's reply.
    /// </summary>
    IEnumerator CheckAlive()
    {
        while(true)
        {
            Request_KeepAlive param = new Request_KeepAlive();

            param.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
            param.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;

            SendBinData((int)LobbyProtocolType.Request_KeepAlive, param);

            yield return Util.GetWaitForSeconds(55f);
        }
    }

    #endregion
}
