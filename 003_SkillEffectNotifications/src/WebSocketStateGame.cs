/*
 * Lobby state for in-game traffic, handling the reward for viewing an ad. Request_ViewAd_Take
 * sends the request through WebSocketManager. While this state is current, the reply comes back
 * through the manager's queue to BinaryReceived, is applied to the stored user data, and is
 * announced to the game-over popup. Every other protocol type is only logged.
 */
using Newtonsoft.Json;
using UnityEngine;

using DLL_Common.Protocol;
using DLL_Common.TableDClass;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;

public class WebSocketStateGame : WebSocketState
{
    #region SingleTon
    private static volatile WebSocketStateGame instance;

    private WebSocketStateGame()
    {

    }

    /// <summary>
    /// Created on first access and then reused, so the manager can compare states by reference.
    /// </summary>
    public static WebSocketStateGame Instance
    {
        get
        {
            // 최초 한 번만 인스턴스 생성
            if (instance == null)
            {
                instance = new WebSocketStateGame();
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
        switch (_type)
        {
            // 응원 영상을 획득
            case LobbyProtocolType.Response_ViewAd_Take: { Handle_Response_ViewAd_Take(ref _json); } break;
            default:
                {
                    Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.Lobby, "FF0000");
                } break;
        }
    }

    /// <summary>
    /// 응원 영상을 획득
    /// </summary>
    public void Request_ViewAd_Take(ViewAdType _type)
    {
        Request_ViewAd_Take param = new Request_ViewAd_Take();
        // The uid and session key come from the stored guest login response, so that response must
        // already be set before this is called.
        param.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        param.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
        param.view_type = _type;

        WebSocketManager.instance.SendBinData((int)LobbyProtocolType.Request_ViewAd_Take, param);
    }

    private void Handle_Response_ViewAd_Take(ref string _json)
    {

        Response_ViewAd_Take response = JsonConvert.DeserializeObject<Response_ViewAd_Take>(_json);

        // 재화 업데이트
        AssetsUpdatePackByRewarding(response.assetsUpdates);

        // 응원영상 갱신
        MonoSingleton<MyUserData>.instance.srvData.viewad_list = response.viewad_list;
        // The list is replaced wholesale, and each entry is stamped with the game time at receipt,
        // overwriting any timesec the server sent.
        foreach (var item in MonoSingleton<MyUserData>.instance.srvData.viewad_list)
        {
            item.timesec = GameManager.GametimeSinceStartup;
        }

        // DontRequireReceiver lets the popup ignore the message when it has no handler for it.
        PageManager.Instance.GetPageGameObject("Popup_GameOver").SendMessage("Handle_Response_ViewAd_Take", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Merges a reward into the stored user data. A null currency value leaves the stored value
    /// unchanged, each granted card is applied through Util.UpdateCard_SID, and an empty card list
    /// changes nothing.
    /// </summary>
    private void AssetsUpdatePackByRewarding(AssetsUpdatePackByRewarding _update)
    {
        // 전리품 사용가능 재화 갱신
        if (_update.BCC != null)
        {
            // A currency field is overwritten only when the update carries a value for it.
            if (_update.BCC.freeBC != null)
                MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC = _update.BCC.freeBC;

            if (_update.BCC.gpBC != null)
                MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC = _update.BCC.gpBC;
        }

        // fcPack
        if (_update.fcPack.GOLD != null)
            MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = _update.fcPack.GOLD;
        if (_update.fcPack.GEM != null)
            MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = _update.fcPack.GEM;

        // 선장 카드지급갱신
        if (_update.captainCardList.Count > 0)
        {
            foreach (var item in _update.captainCardList)
            {
                Util.UpdateCard_SID(item);
            }
        }

        // 배카드 지급갱신
        if (_update.shipCardList.Count > 0)
        {
            foreach (var item in _update.shipCardList)
            {
                Util.UpdateCard_SID(item);
            }
        }

        // 병사카드 지급갱신
        if (_update.crewCardList.Count > 0)
        {
            foreach (var item in _update.crewCardList)
            {
                Util.UpdateCard_SID(item);
            }
        }
    }
}
