/*
 * Keeps one BestHTTP WebSocket to the game-room server and routes its traffic through a swappable
 * state object. SendBinData turns requests into JSON, Base64-encodes them and prefixes an 8-byte
 * header. OnBinaryReceived decodes incoming frames, handles error responses at once and queues the
 * rest, and FixedUpdate hands one queued message per step to the current state's BinaryReceived. A
 * dropped link is signalled by nulling the socket (from OnError, the Android IP watcher or
 * Update). Update then calls ReConnect, whose open handler asks to rejoin the game. Only the Close
 * state turns this automatic rebuilding off.
 */
using UnityEngine;
using System.Collections;
using DLL_Common;
using DLL_Common.Protocol;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Protocol.GameRoom;
using CommonErrorResponse = DLL_Common.Protocol.GameRoom.CommonErrorResponse;
using Request_KeepAlive = DLL_Common.Protocol.GameRoom.Request_KeepAlive;
using DLL_Common.UserAssets;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System.Net.NetworkInformation;
using BestHTTP.WebSocket;

/// <summary>
/// 게임 시에 서버와 연결 클래스
/// </summary>
public class WebSocketGameManager : MonoSingleton<WebSocketGameManager>
{
    ///<summary>
    ///소켓
    ///</summary>
    WebSocket webSocket;
    /// <summary>
    ///현재 상태
    /// </summary>  
    public WebSocketGameState state;
    /// <summary>
    ///게임 시작 셋팅
    /// </summary>  
    public Notice_GameMatch gamematch;
	
	public bool isTutorial;


	/// <summary>
	/// Set to the current time when a connection opens through OnOpen; the reconnect open handler
	/// leaves it unchanged.
	/// </summary>
	private DateTime re_time;

	public string address = string.Empty;
    /// <summary>
    /// Baselines for m_ip and m_netreachstat are taken when the socket opens; CheckIPAddress
    /// compares them each second, and a change in either drops the socket.
    /// </summary>
    String m_ip = string.Empty;
    NetworkReachability m_netreachstat;
    /// <summary>
    /// True while a CheckAlive run is in its 5-second wait, so Update starts at most one keep-alive
    /// per 5 seconds while the device reports no network.
    /// </summary>
    bool holdCheckAlive;

    //수행해야할 큐
    protected Queue<KeyValuePair<GameRoomProtocolType, string>> invoke_queue = new Queue<KeyValuePair<GameRoomProtocolType, string>>();

    /// <summary>
    ///게임 소켓 초기화
    /// </summary>  
    public override void Awake()
    {
        base.Awake();
        // Starting in Close keeps Update from reconnecting until OnOpen moves the manager to
        // Ready.
        state = WebSocketGameStateClose.Instance;
        invoke_queue.Clear();
    }

    /// <summary>
    ///게임 서버 접속
    /// </summary>   
    public void Connect(string _url)
    {
        // A socket that already exists is reused as is; the new address is used only when a socket
        // has to be built here or in ReConnect.
        address = string.Format("ws://{0}/", _url);
        if (webSocket == null)
        {
            webSocket = new WebSocket(new Uri(address));
        }

        // Clearing the four handlers before adding them leaves exactly one subscription each, so
        // calling Connect again on the same socket does not fire a handler twice.
        webSocket.OnOpen = null;
        webSocket.OnBinary = null;
        webSocket.OnClosed = null;
        webSocket.OnError = null;
        if (webSocket.OnOpen == null)
        {
            webSocket.OnOpen += OnOpen;
        }

        if (webSocket.OnBinary == null)
        {
            webSocket.OnBinary += OnBinaryReceived;
        }

        if (webSocket.OnClosed == null)
        {
            webSocket.OnClosed += OnClosed;
        }

        if (webSocket.OnError == null)
        {
            webSocket.OnError += OnError;
        }

        if (webSocket.IsOpen == false)
        {
            webSocket.Open();
        }
    }

    /// <summary>
    ///게임 서버 재시작
    /// </summary>   
    void ReConnect()
    {
        // Entering Reconnect first shows the network warning, and it makes Update stop discarding
        // this socket while it is still opening.
        ChangeState(WebSocketGameStateReconnect.Instance);

        if (webSocket == null)
        {
            webSocket = new WebSocket(new Uri(address));
        }

        webSocket.OnOpen = null;
        webSocket.OnBinary = null;
        webSocket.OnClosed = null;
        webSocket.OnError = null;
        if (webSocket.OnOpen == null)
        {
            // OnReOpen replaces OnOpen here, so the reopened link sends a rejoin request instead
            // of going back to Ready.
            webSocket.OnOpen += OnReOpen;
        }

        if (webSocket.OnBinary == null)
        {
            webSocket.OnBinary += OnBinaryReceived;
        }

        if (webSocket.OnClosed == null)
        {
            webSocket.OnClosed += OnClosed;
        }

        if (webSocket.OnError == null)
        {
            webSocket.OnError += OnError;
        }
        Util.Log(string.Format("webSocket.IsOpen1 : {0}", webSocket.IsOpen), LogOption.console, "FF0000");
        if (webSocket.IsOpen == false)
        {
            Util.Log(string.Format("webSocket.IsOpen2 : {0}", webSocket.IsOpen), LogOption.console, "FF0000");
            webSocket.Open();
            Util.Log(string.Format("webSocket.IsOpen3 : {0}", webSocket.IsOpen), LogOption.console, "FF0000");
        }
    }

    /// <summary>
    ///게임 서버 Disconnect
    /// </summary>   
    public void Disconnect()
    {
		// Close is assigned directly, without calling its Open, and before the socket is nulled,
		// so Update does not treat the null socket as a drop to recover from.
		state = WebSocketGameStateClose.Instance;
		if(webSocket!= null)
        webSocket.Close();

        webSocket = null;
    }

    void OnDestroy()
    {
        if (webSocket != null)
        {
            webSocket.Close();
        }
    }

    /// <summary>
    ///게임 서버 OnOpen
    /// </summary> 
    void OnOpen(WebSocket ws)
    {
        m_ip = Network.player.ipAddress;
        m_netreachstat = Application.internetReachability;
		re_time = DateTime.Now;
        Util.Log(string.Format("[성공] 게임 서버 접속"), "52CC29");

        ChangeState(WebSocketGameStateReady.Instance);

        // Only Android runs the watcher; stopping it by name first keeps a single copy running
        // across repeated opens.
        if (Application.platform == RuntimePlatform.Android)
        {
            StopCoroutine("CheckIPAddress");
            StartCoroutine("CheckIPAddress");
        }
    }

    /// <summary>
    ///게임 서버 OnReOpen
    /// </summary> 
    void OnReOpen(WebSocket ws)
    {
        m_ip = Network.player.ipAddress;
        Util.Log(string.Format("[성공] 게임 서버 재접속"), "52CC29");
        // The rejoin request carries the room id from gamematch and this player's uid.
        WebSocketGameStateReconnect.Instance.Request_ReJoinGame();
        if (Application.platform == RuntimePlatform.Android)
        {
            StopCoroutine("CheckIPAddress");
            StartCoroutine("CheckIPAddress");
        }

    }

    /// <summary>
    /// Polls once a second. A changed IP or reachability closes and nulls the socket, and while the
    /// state is not Close the next Update calls ReConnect. The baseline is refreshed at once, so
    /// one change causes one drop.
    /// </summary>
    IEnumerator CheckIPAddress()
    {
        while (true)
        {
            if (m_ip != Network.player.ipAddress)
            {
                if (webSocket != null)
                {
                    webSocket.Close();
                }

                webSocket = null;
                m_ip = Network.player.ipAddress;
                Util.Log(m_ip, LogOption.console, "00FFFF");
                Util.Log(m_netreachstat.ToString(), LogOption.console, "00FFFF");
            }

            if (m_netreachstat != Application.internetReachability)
            {
                if (webSocket != null)
                {
                    webSocket.Close();
                }

                webSocket = null;
                m_netreachstat = Application.internetReachability;
                Util.Log(m_ip, LogOption.console, "00FFFF");
                Util.Log(m_netreachstat.ToString(), LogOption.console, "00FFFF");
            }

            yield return Util.GetWaitForSeconds(1.0f);
        }
    }

    /// <summary>
    ///게임 서버 현재 상태 체크
    /// </summary> 
    public bool IsMyTurn()
    {
        // States are singletons, so a reference comparison identifies the current one.
        return (WebSocketGameStateTurnMy.Instance == state);
    }

    public bool IsReconnect()
    {
        return (WebSocketGameStateReconnect.Instance == state);
    }

    /// <summary>
    ///게임 서버로 부터 응답
    /// </summary>  
    void OnBinaryReceived(WebSocket ws, byte[] data)
    {
        // A frame is a 4-byte int, a 4-byte protocol type, then the UTF-8 Base64 text of the JSON
        // body; the first int is only logged. For example, a 20-byte frame yields a 12-byte body
        // string.
        int length = BitConverter.ToInt32(data, 0);
        int ntype = BitConverter.ToInt32(data, 4);
        String responseBody = System.Text.Encoding.UTF8.GetString(data, 8, data.Length - 8);
        responseBody = Base64Hepler.Decoding(responseBody);
        if (MonoSingleton<GameManager>.instance.logger == true)
        {
            Util.Log("<" + length + ">" + ((GameRoomProtocolType)ntype).ToString() + " : " + state.ToString(), LogOption.console, "52CC29");
            Util.Log(responseBody, LogOption.log, "52CC29");
        }

        //  에러 관련
        if (ntype == (int)GameRoomProtocolType.ErrorResponse)
        {
            // Errors skip the queue: both room-gone codes open the close-game popup, and any other
            // code goes to OnCanNotUseSkill.
            var _errorFullResp = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonErrorResponse>(responseBody);
            if (_errorFullResp.rt == (int)ReturnType.ExitServerAndException)
            {
                NoExistGameRoom();
            }
            else if (_errorFullResp.rt == (int)ReturnType.NotFoundGameRoom)
            {
                NoExistGameRoom();
            }
            else
            {
                InGameManager.Instance.OnCanNotUseSkill(_errorFullResp.rt);
            }
            // Returning here keeps the error out of the queue, so no state's BinaryReceived ever
            // sees it.
            return;
        }

        // The queue is shared with FixedUpdate, which dequeues under the same lock.
        lock (invoke_queue)
        {
            invoke_queue.Enqueue(new KeyValuePair<GameRoomProtocolType, string>((GameRoomProtocolType)ntype, responseBody));
        }
    }

    void NoExistGameRoom()
    {
        // Confirming the popup closes the in-game screen through ConfirmCloseInGame.
        DeleGenericOneParam<int> dele = new DeleGenericOneParam<int>(ConfirmCloseInGame);
        PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("e_5"), dele);
        PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_all_133"), SendMessageOptions.RequireReceiver);
    }

    void ConfirmCloseInGame(int _value)
    {
        // 인게임 화면 종료
        InGameManager.Instance.CloseGameResult();
    }

    /// <summary>
    ///게임 서버로 요청
    /// </summary>    
    public int SendBinData(int reqtype, object param)
    {
        if (MonoSingleton<GameManager>.instance.logger == true)
        {
            Util.Log(param.ToString(), LogOption.console, "00FFFF");
        }

        // The buffer holds the 8-byte header plus at most 20480 payload bytes; a longer encoded
        // payload makes CopyTo throw. Only 8 plus the payload length are sent.
        byte[] message = new byte[20480 + 8]; // 패킷 전체 길이 + 패킷 프로토콜
        string strParam = Newtonsoft.Json.JsonConvert.SerializeObject(param);
        strParam = Base64Hepler.Encoding(strParam, null);
        byte[] paramByte = System.Text.Encoding.UTF8.GetBytes(strParam);
        // The first header int is written as 1, and the request type goes into bytes 4 to 7.
        BitConverter.GetBytes(1).CopyTo(message, 0);
        BitConverter.GetBytes(reqtype).CopyTo(message, 4);
        paramByte.CopyTo(message, 8);

        // With no socket the request is dropped without notice, and the method returns 0 either
        // way.
        if (webSocket != null)
            webSocket.Send(message, 0, (ulong)(8 + paramByte.Length));

        return 0;
    }

    public int SendBinData(GameRoomProtocolType reqtype, object param)
    {
        return SendBinData((int)reqtype, param);
    }

    /// <summary>
    ///게임서버 끊김
    /// </summary>  
    void OnClosed(WebSocket ws, UInt16 code, String message)
    {
		Util.Log(string.Format("OnClosed : {0}", message), LogOption.console, "00FFFF");
		ws = null;
    }

    void OnError(WebSocket ws, Exception ex)
    {
        string errorMsg = string.Empty;
        if (ws.InternalRequest.Response != null)
            errorMsg = string.Format("Status Code from Server: {0} and Message: {1}", ws.InternalRequest.Response.StatusCode, ws.InternalRequest.Response.Message);

        Util.Log(string.Format("-An error occured: {0}\n", (ex != null ? ex.Message : "Unknown Error " + errorMsg), LogOption.console, "00FFFF"));

        // Nulling the socket hands recovery to Update, which calls ReConnect unless the state is
        // Close.
        if (webSocket != null)
            webSocket.Close();

        webSocket = null;
    }

    void FixedUpdate()
    {
        // At most one message is handled per fixed step, so three queued messages take three
        // steps.
        if (invoke_queue.Count > 0)
            lock (invoke_queue)
            {
                KeyValuePair<GameRoomProtocolType, string> tempKV = invoke_queue.Dequeue();
                state.BinaryReceived(tempKV.Key, tempKV.Value);
            }
    }

    void Update()
    {
        // Any state other than Close keeps the link alive, and a null socket is rebuilt through
        // ReConnect.
        if (WebSocketGameStateClose.Instance != state)
        {
            if (webSocket == null)
            {
                ReConnect();
            }
            else
            {
                // StartCoroutine runs CheckAlive up to its first wait at once, setting
                // holdCheckAlive, so later frames skip this until the 5 seconds pass.
                if (Application.internetReachability == NetworkReachability.NotReachable && holdCheckAlive == false)
                {
                    StopCoroutine("CheckAlive");
                    StartCoroutine("CheckAlive");
                }
                // A socket that is not open is dropped for rebuilding, except in Reconnect, where
                // it may still be opening.
                if (!IsReconnect() && webSocket.IsOpen == false)
                {
					Util.Log(string.Format("webSocket.IsOpen : {0}", webSocket.IsOpen), LogOption.console, "00FFFF");
                    if (webSocket != null)
                    {
                        webSocket.Close();
                    }

                    webSocket = null;
                }
            }
        }
    }

    public void ChangeState(WebSocketGameState _state)
    {
        // The state is assigned before Open runs, so anything Open triggers already sees the new
        // state.
        state = _state;
        state.Open();
    }

    /// <summary>
    /// Reports only that a socket object exists, not whether it is connected.
    /// </summary>
    public bool IsOpen()
    {
        if (webSocket == null)
            return false;

        return true;
    }

    public void Handle_GameRoomServer_Success_Connect()
    {
        // Requires gamematch to be set; it sends the same request as
        // WebSocketGameStateReady.JoinGame.
        Request_JoinGame _req = new Request_JoinGame();
        _req.grid = gamematch.rID;
        _req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        SendBinData((int)GameRoomProtocolType.Request_JoinGame, _req);
    }

    /// <summary>
    ///서버 Connect 확인
    /// </summary>  
    IEnumerator CheckAlive()
    {
        // Set before the first yield, so Update sees it in the same frame that started this
        // coroutine.
        holdCheckAlive = true;
        Request_KeepAlive KeepAliveResp = new Request_KeepAlive();
        KeepAliveResp.grid = gamematch.rID;
        KeepAliveResp.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        SendBinData((int)GameRoomProtocolType.Request_KeepAlive, KeepAliveResp);
        // The 5-second wait is the throttle; no reply is awaited here.
        yield return Util.GetWaitForSeconds(5.0f);
        holdCheckAlive = false;

        yield return null;
    }
}
