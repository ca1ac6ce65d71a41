using System;
using UnityEngine;
using DLL_Common.Protocol;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.Lobby;

/// <summary>
/// 게임 시에 서버와 연결 클래스의 상태
/// </summary>
public class WebSocketGameState
{
    /// <summary>
    /// States are stateless singletons. Per-game data lives on WebSocketGameManager.
    /// </summary>
    public WebSocketGameState() { }

    ///<summary>
    ///소켓이 열렸을 때
    ///</summary>
    public virtual void Open() { }
    
    ///<summary>
    ///소켓이 닫혓을 때
    ///</summary>
    public virtual void Close() { }
    
    /// <summary>
    ///바이너리 데이터가 touch 됐을 때
    /// </summary>  
    public virtual void BinaryReceived(GameRoomProtocolType _type, String _json) { }
    
    /// <summary>
    ///상태 변경
    /// </summary>  
    public virtual void ChangeState(WebSocketGameState _state)
    {
        // Every state change goes through the manager so that the new state's Open is called.
        MonoSingleton<WebSocketGameManager>.instance.ChangeState(_state);
    }
}

/// <summary>
/// 게임 서버와 연결이 닫힌 상태
/// </summary>
public class WebSocketGameStateClose : WebSocketGameState
{
    static volatile WebSocketGameStateClose instance;

    private WebSocketGameStateClose() { }
    public static WebSocketGameStateClose Instance
    {
        get
        {
            if (instance == null)
                instance = new WebSocketGameStateClose();
            return instance;
        }
    }

    public override void Open()
    {
    }

    public override void Close()
    {
    }

    /// <summary>
    ///서버로 부터 응답
    /// </summary>  
    public override void BinaryReceived(GameRoomProtocolType _type, string _json)
    {
        // Once the game is closed, any late message is only logged.
        Util.Log("Can't Find Match PtorocolType : " + _type, LogOption.console, "FF0000");
    }
}
