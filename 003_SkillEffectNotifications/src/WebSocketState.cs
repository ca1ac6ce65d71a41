/*
 * Base for the lobby connection's states: Open, Close and BinaryReceived do nothing unless
 * overridden, and ChangeState forwards to the WebSocketManager singleton.
 */
using DLL_Common.Protocol.Lobby;

public class WebSocketState
{
    public WebSocketState()
    {

    }

    public virtual void Open()
    {

    }

    public virtual void Close()
    {

    }

    public virtual void BinaryReceived(LobbyProtocolType _type, string _json)
    {

    }

    public virtual void ChangeState(WebSocketState _state)
    {
        MonoSingleton<WebSocketManager>.instance.ChangeState(_state);
    }

}
