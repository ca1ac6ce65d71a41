using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using Newtonsoft.Json;

/// <summary>
/// State of the lobby socket between its first open and the lobby: checks in, keeps the player's
/// data, then starts the title tutorial or goes on to the lobby.
/// </summary>
public class WebSocketStateOpen : WebSocketState
{
    static volatile WebSocketStateOpen instance;

    WebSocketStateOpen()
    {
    }

    public static WebSocketStateOpen Instance
    {
        get
        {
            if (instance == null)
                instance = new WebSocketStateOpen();
            return instance;
        }
    }

    public override void Open()
    {
        Request_CheckIn req = new Request_CheckIn();
        req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;

        MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_CheckIn, req);
    }

    /// <summary>
    /// The check-in reply is handled here; the replies of the tutorial match go to the lobby
    /// state's handlers.
    /// </summary>
    public override void BinaryReceived(LobbyProtocolType _type, string _json)
    {
        if (_type == LobbyProtocolType.Response_CheckIn)
            Handle_Response_CheckIn(ref _json);
        else
            WebSocketStateLobby.Instance.BinaryReceived(_type, _json);
    }

    /// <summary>
    /// A player who has not done the title tutorial (step 1) stays on the title for its intro
    /// and tutorial match; anyone else enters the lobby.
    /// </summary>
    void Handle_Response_CheckIn(ref string _json)
    {
        MonoSingleton<MyUserData>.instance.srvData = JsonConvert.DeserializeObject<Response_CheckIn>(_json);

        TutorialInfo tuto = MonoSingleton<MyUserData>.instance.srvData.tuto_list.Find(p => p.tuto_step == 1);
        if (tuto != null && !tuto.bDone)
        {
            MonoSingleton<GameManager>.instance.Tutorial_Maching();
            return;
        }

        ChangeState(WebSocketStateLobby.Instance);
        MonoSingleton<GameManager>.instance.LoadLobby();
    }

    /// <summary>
    /// Asks for the tutorial match, from the last page of the title tutorial.
    /// </summary>
    public void AskFindGame()
    {
        WebSocketStateLobby.Instance.AskFindGame(GameMode.TUTORIAL);
    }
}
