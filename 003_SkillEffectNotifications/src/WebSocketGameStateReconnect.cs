/*
 * State held while the manager rebuilds a dropped link. Entering it shows the network warning, and
 * once the socket reopens, the manager calls Request_ReJoinGame. Only Response_ReJoinGame is
 * handled: a nonzero rt closes the game, and zero restores the turn state and the game view. The
 * warning is hidden in either case, and other message types are logged.
 */
using DLL_Common.Protocol;
using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json;
using System;
using UnityEngine;

/// <summary>
/// 게임 시에 서버와 연결 클래스의 상태
/// </summary>
public class WebSocketGameStateReconnect : WebSocketGameState
{
    static volatile WebSocketGameStateReconnect instance;

    private WebSocketGameStateReconnect() { }
    public static WebSocketGameStateReconnect Instance
    {
        get
        {
            if (instance == null)
                instance = new WebSocketGameStateReconnect();
            return instance;
        }
    }

    public override void Open()
    {
        Debug.Log("WebSocketGameStateReconnect : Open");
        // Shown on every entry; only the rejoin response hides it again.
        GameGUIManager.Instance.WarningNetWork_On();
    }

    public override void Close()
    {
    }

    /// <summary>
    ///서버로 부터 응답
    /// </summary>  
    public override void BinaryReceived(GameRoomProtocolType _type, string _json)
    {
        switch (_type)
        {
            case GameRoomProtocolType.Response_ReJoinGame:
                {
                    Handle_GameRoomServer_Response_ReJoinGame(ref _json);
                }
                break;
            default:
                Util.Log(string.Format("Can't Find Match PtorocolType : " + _type), LogOption.console, "FF0000");
                break;
        }
    }

    /// <summary>
    ///게임 재참여 요청
    /// </summary> 
    public void Request_ReJoinGame()
    {
        Request_ReJoinGame _req = new Request_ReJoinGame();
        _req.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        // Needs gamematch and the guest login response set, as in the other join requests.
        MonoSingleton<WebSocketGameManager>.instance.SendBinData((int)GameRoomProtocolType.Request_ReJoinGame, _req);
    }

    /// <summary>
    ///게임 재참여 응답 수신
    /// </summary> 
    void Handle_GameRoomServer_Response_ReJoinGame(ref String _json)
    {
        Response_ReJoinGame response = JsonConvert.DeserializeObject<Response_ReJoinGame>(_json);
        // A nonzero rt ends the in-game screen; only 0 leads to restoring the match.
        if (response.rt != 0)
        {
            InGameManager.Instance.CloseGameResult();
        }
        else
        {
            // A current turn owner equal to this account's uid restores TurnMy, otherwise
            // TurnOther, before the game view is rebuilt.
            if (response.curTurnOwner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
            {
                ChangeState(WebSocketGameStateTurnMy.Instance);
            }
            else
            {
                ChangeState(WebSocketGameStateTurnOther.Instance);
            }

            InGameManager.Instance.ReconnectGame(response);
        }

        GameGUIManager.Instance.WarningNetWork_Off();
    }
}
