/*
 * Pre-game phase, entered when the game socket first opens. Open tells the lobby connection that
 * the game server was reached, and this class sends the join and ready requests and routes the
 * pre-game notices. Most notices are deserialized and passed to an actor of the same name. A
 * cancel shows its reason and closes the game, and Notice_StartTurn picks TurnMy or TurnOther by
 * comparing the turn owner with this account's uid. Notice_SelectReadyTurnQuater is accepted and
 * ignored, and unknown types are logged.
 */
using System;
using UnityEngine;
using DLL_Common.Protocol;
using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json;

/// <summary>
/// 게임 시에 서버와 연결 클래스의 상태
/// </summary>
public class WebSocketGameStateReady : WebSocketGameState
{
    static volatile WebSocketGameStateReady instance;

    private WebSocketGameStateReady() { }
    public static WebSocketGameStateReady Instance
    {
        get
        {
            if (instance == null)
                instance = new WebSocketGameStateReady();
            return instance;
        }
    }

    public override void Open()
    {
        // Runs when the manager's OnOpen switches into this state through ChangeState.
        WebSocketStateLobby.Instance.GameConnectSuccess();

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
            case GameRoomProtocolType.Notice_BeReadyGame:
                {
                    Handle_GameRoomServer_Notice_BeReadyGame(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_GameCanceled:
                {
                    Handle_GameRoomServer_Notice_GameCanceled(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_StartGame:
                {
                    Handle_GameRoomServer_Notice_StartGame(ref _json);
                }
                break;
            case GameRoomProtocolType.Response_JoinGame:
                {
                    Handle_GameRoomServer_Response_JoinGame(ref _json);
                }
                break;
            // Accepted without action so it does not reach the default log line.
            case GameRoomProtocolType.Notice_SelectReadyTurnQuater:
                break;
            case GameRoomProtocolType.Notice_PrepareTurn:
                {
                    Handle_GameRoomServer_Notice_PrepareTurn(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_StartTurn:
                {
                    Handle_GameRoomServer_Notice_StartTurn(ref _json);
                }
                break;
            default:
                Util.Log(string.Format("Can't Find Match PtorocolType : " + _type), LogOption.console, "FF0000");
                break;
        }
    }

    /// <summary>
    ///게임 참여
    /// </summary>  
    public void JoinGame()
    {
        // Needs gamematch and the guest login response set before it is called.
        Request_JoinGame _req = new Request_JoinGame();
        _req.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData((int)GameRoomProtocolType.Request_JoinGame, _req);
    }

    /// <summary>
    ///상대에 대한 정보 수신
    /// </summary>  
    void Handle_GameRoomServer_Notice_BeReadyGame(ref String _json)
    {
        Notice_BeReadyGame noti_beReadyGame = JsonConvert.DeserializeObject<Notice_BeReadyGame>(_json);
        ActorManager.Instance.PlayActor<Notice_BeReadyGame>("Notice_BeReadyGame", noti_beReadyGame);
    }

    /// <summary>
    ///게임 에러로 인한 종료 통보 수신
    /// </summary>  
    void Handle_GameRoomServer_Notice_GameCanceled(ref String _json)
    {
        Notice_GameCanceled noti_canceled = JsonConvert.DeserializeObject<Notice_GameCanceled>(_json);

        // The cancel reason goes through the same path as server error codes, then the in-game
        // screen closes.
        InGameManager.Instance.OnCanNotUseSkill((int)noti_canceled.reason);
        InGameManager.Instance.CloseGameResult();
    }

    /// <summary>
    ///게임 시작 요청
    /// </summary>  
    public void Request_ReadyGame()
    {
        // Uses the same room id and uid as JoinGame, so the same preconditions apply.
        Request_ReadyGame _req = new Request_ReadyGame();
        _req.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData((int)GameRoomProtocolType.Request_ReadyGame, _req);
    }

    /// <summary>
    ///게임 시작 요청에 대한 응답 처리
    /// </summary>  
    void Handle_GameRoomServer_Notice_StartGame(ref String _json)
    {
        Notice_StartGame noti_startGame = JsonConvert.DeserializeObject<Notice_StartGame>(_json);
        ActorManager.Instance.PlayActor<Notice_StartGame>("Notice_StartGame", noti_startGame);
    }

    /// <summary>
    ///게임 참여 시도에 대한 응답
    /// </summary>  
    void Handle_GameRoomServer_Response_JoinGame(ref String _json)
    {
        Response_JoinGame _resp = JsonConvert.DeserializeObject<Response_JoinGame>(_json);
    }

    /// <summary>
    ///선공 후공 정보 수신
    /// </summary>  
    void Handle_GameRoomServer_Notice_PrepareTurn(ref String _json)
    {
        Notice_PrepareTurn noti_perpareGame = JsonConvert.DeserializeObject<Notice_PrepareTurn>(_json);
        ActorManager.Instance.PlayActor<Notice_PrepareTurn>("Notice_PrepareTurn", noti_perpareGame);
    }

    /// <summary>
    ///턴 시작 수신
    /// </summary>  
    void Handle_GameRoomServer_Notice_StartTurn(ref String _json)
    {
        Notice_StartTurn notic_startTurn = JsonConvert.DeserializeObject<Notice_StartTurn>(_json);

        // A turn owner equal to this account's uid gives TurnMy, so IsMyTurn returns true; any
        // other owner gives TurnOther.
        if (notic_startTurn.ownerUID == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            Instance.ChangeState(WebSocketGameStateTurnMy.Instance);
        }
        else
        {
            Instance.ChangeState(WebSocketGameStateTurnOther.Instance);
        }

        // The state switches before the actor plays, so anything the actor triggers sees the new
        // turn state.
        ActorManager.Instance.PlayActor<Notice_StartTurn>("Notice_StartTurn", notic_startTurn);
    }
}
