/*
 * Lobby state in force before the first open and after Disconnect. It is a lazily created
 * singleton, so state checks can compare references. Its Open and Close do nothing, and any frame
 * routed to it is only logged as unmatched.
 */
using DLL_Common.Protocol;
using DLL_Common.Protocol.Lobby;

public class WebSocketStateClose : WebSocketState
{
    #region SingleTon
    private static volatile WebSocketStateClose instance;

    private WebSocketStateClose()
    {

    }

    public static WebSocketStateClose Instance
    {
        get
        {
            // 최초 한 번만 인스턴스 생성
            if (instance == null)
            {
                instance = new WebSocketStateClose();
            }

            return instance;
        }
    }
    #endregion

    public override void Open()
    {
        
    }

    public override void Close()
    {
        
    }

    public override void BinaryReceived(LobbyProtocolType _type, string _json)
    {
        Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.Lobby, "FF0000");
    }
}
