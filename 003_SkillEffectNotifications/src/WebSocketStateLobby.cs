/*
 * Runs the client side of the lobby protocol. BinaryReceived switches on the LobbyProtocolType and
 * passes the JSON to a matching Handle_ method. Each public Request_ method builds a request
 * stamped with the uid and sKey from MessageManager's guest login response and sends it through
 * WebSocketManager.SendBinData. Handlers deserialize with Newtonsoft.Json, write results into
 * MyUserData, refresh LobbyGUIManager and forward data to named popup pages through Unity
 * SendMessage, and most reward payloads go through AssetsUpdatePackByRewarding. Some requests park
 * a one-shot callback that the matching handler calls and clears, and cached boards, profiles,
 * adventures and shop data carry game-time stamps that decide whether a request is sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DLL_Common.UserAssets;
using DLL_Common;
using DLL_DataTables;
using Newtonsoft.Json;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Adventure;
using DLL_Common.Guides;
using DLL_Common.Corner_BadgeDots;
using DLL_Common.Constraints;
using DLL_DataTables.Adventure;
using DLL_DataTables.DropContainers;
using DLL_DataTables.Guide;
using DLL_Common.GuideModes;
using DLL_Common.LeaguePass;
using DLL_Common.Shops;
using UnityEngine.UI;

/// <summary>
/// Lobby-phase state of the WebSocket state machine, reached through the Instance singleton;
/// GameConnectSuccess is where it hands over to WebSocketStateGame through ChangeState.
/// </summary>
public class WebSocketStateLobby : WebSocketState
{
	/// <summary>
	/// Created on the first read of Instance and reused afterwards; volatile makes every thread
	/// read the latest reference written to the field.
	/// </summary>
	static volatile WebSocketStateLobby instance;

	/// <summary>
	/// Callback for Request_Shop_CheckDate, run and cleared by Handle_Response_Shop_CheckDate only
	/// when the server reports the date valid; an invalid reply leaves it set.
	/// </summary>
	DeleGenericNoParam deleCompleteValideDate;
	/// <summary>
	/// Callback for Request_LinkDevice_GetCode, called once with the code and remaining seconds,
	/// then cleared; a second request before the reply replaces the first callback.
	/// </summary>
	DeleGenericTwoParam<string, int> deleCompleteGetCode;
	/// <summary>
	/// Callback for Request_LinkDevice_CheckCode, called once with the nickname and result code,
	/// then cleared.
	/// </summary>
	DeleGenericTwoParam<string, int> deleCompleteCheckCode;
	/// <summary>
	/// Callback for Request_LinkDevice_EnterCode, called and cleared only on a SUCCESS result, so
	/// after a failed reply it stays until the next request overwrites it.
	/// </summary>
	DeleGenericNoParam deleCompleteEnterCode;

	/// <summary>
	/// Guard for Request_Shop_Enter: set true before the cache check, reset when the cache is still
	/// current or when Handle_Response_Shop_Enter runs; while true, further Request_Shop_Enter
	/// calls return at once.
	/// </summary>
	bool shop_wait_res = false;
	/// <summary>
	/// Callback from Request_Purchase_Prepare, given the server's purchase sequence on a SUCCESS
	/// reply and then cleared; a failed reply leaves it in place.
	/// </summary>
	DeleGenericOneParam<long> deleResPurchase;

	/// <summary>
	/// Private so the only way to get the object is the Instance property.
	/// </summary>
	WebSocketStateLobby()
	{
	}

	public static WebSocketStateLobby Instance
	{
		get
		{
			// Check-then-create without a lock; the first caller builds the object and every later
			// read returns that same reference.
			if(instance == null)
				instance = new WebSocketStateLobby();
			return instance;
		}
	}

	/// <summary>
	/// Entering the lobby state needs no setup here; requests are sent only when callers invoke the
	/// Request_ methods.
	/// </summary>
	public override void Open()
	{
	}
	
	/// <summary>
	/// Leaving the lobby state releases nothing; parked callbacks and shop_wait_res keep their
	/// values across state changes.
	/// </summary>
	public override void Close()
	{
	}

	/// <summary>
	/// Each case deserializes inside its handler, so a malformed payload throws from the matching
	/// handler rather than here; protocol types with no case only reach the default log line.
	/// </summary>
	public override void BinaryReceived(LobbyProtocolType _type, string _json)
	{
		switch(_type)
		{
		// 계정 존재 유무 확인
		case LobbyProtocolType.Response_Account_Check_CredentialLink:
			Handle_Response_Account_Check_CredentialLink(ref _json);
			break;

		// 계정 연동 해제 하고 창조주 모드 시작
		case LobbyProtocolType.Response_Account_Rebind_CredentialLink:
			Handle_Response_Account_Rebind_CredentialLink(ref _json);
			break;

		case LobbyProtocolType.Response_GameMatch_Find:
			// The GameMatch_Find response is deserialized and dropped; the actual match start is
			// driven by Notice_GameMatch.
			Handle_Response_AskFindGame(ref _json);
			break;
		
		case LobbyProtocolType.Notice_GameMatch:
			Handle_Notice_GameMatch(ref _json);
			break;
		
		case LobbyProtocolType.Response_ActivatedLobby:
			Handle_Response_ActivatedLobby(ref _json);
			break;
		
		case LobbyProtocolType.Notice_CheckAttendance:
			Handle_Notice_CheckAttendance(ref _json);
			break;
		
		case LobbyProtocolType.Response_Attendance_GetList:
			Handle_Response_Attendance_GetList(ref _json);
			break;
		
		case LobbyProtocolType.Response_Deck_Save:
			Handle_Response_Deck_Save(ref _json);
			break;
		
		case LobbyProtocolType.Response_BonusChests_OpenFree:
			Handle_Response_BonusChests_OpenFree(ref _json);
			break;
		
		case LobbyProtocolType.Response_BonusChests_OpenGamePoint:
			Handle_Response_BonusChests_OpenGamePoint(ref _json);
			break;
		
		case LobbyProtocolType.Response_BonusChests_OpenByGem:
			Handle_Response_BonusChests_OpenByGem(ref _json);
			break;
			
		case LobbyProtocolType.Response_Shop_Enter:
			Handle_Response_Shop_Enter(ref _json);
			break;
		
		case LobbyProtocolType.Response_Shop_CommonPackage_Buy:
			Handle_Response_Shop_CommonPackage_Buy(ref _json);
			break;
		
		case LobbyProtocolType.Response_Shop_DailyCard_Buy:
			Handle_Response_Shop_DailyCard_Buy(ref _json);
			break;
		
		case LobbyProtocolType.Response_Shop_Dice_Buy:
			Handle_Response_Shop_Dice_Buy(ref _json);
			break;
		
		case LobbyProtocolType.Response_Dice_Reroll:
			Handle_Response_Dice_Reroll(ref _json);
			break;
		
		case LobbyProtocolType.Response_Shop_TreasureBox_Buy:
			Handle_Response_Shop_TreasureBox_Buy(ref _json);
			break;
		
		case LobbyProtocolType.Response_Shop_CommonProduct_Buy:
			Handle_Response_Shop_CommonProduct_Buy(ref _json);
			break;
		
		
		case LobbyProtocolType.Response_Purchase_Prepare:
			Handle_Response_Purchase_Prepare(ref _json);
			break;
		
		case LobbyProtocolType.Response_Purchase_Success:
			Handle_Response_Purchase_Success(ref _json);
			break;
		
		case LobbyProtocolType.Response_Purchase_Cancel:
			Handle_Response_Purchase_Cancel(ref _json);
			break;
		
		case LobbyProtocolType.Response_Card_Upgrade:
			Handle_Response_Card_Upgrade(ref _json);
			break;
		
		case LobbyProtocolType.Response_MailBox_List:
			Handle_Response_MailBox_List(ref _json);
			break;
		
		case LobbyProtocolType.Response_MailBox_TakeItems:
			Handle_Response_MailBox_TakeItems(ref _json);
			break;

		case LobbyProtocolType.Response_LeaderBoards_TopList:
			Handle_Response_LeaderBoards_TopList(ref _json);
			break;
		
		case LobbyProtocolType.Response_Adventure_GetList:
			Handle_Response_Adventure_GetList(ref _json);
			break;
		
		case LobbyProtocolType.Response_Adventure_TakeReward:
			Handle_Response_Adventure_TakeReward(ref _json);
			break;
		
		case LobbyProtocolType.Notice_Adventure_FoundAndFirstDone:
			Handle_Notice_Adventure_FoundAndFirstDone(ref _json);
			break;
		
		case LobbyProtocolType.Response_LeaderBoards_GetPlayerRankGameProfile:
			Handle_Response_LeaderBoards_GetPlayerRankGameProfile(ref _json);
			break;

		case LobbyProtocolType.Response_Nickname_Change:
			Handle_Response_Nickname_Change(ref _json);
			break;
		
		case LobbyProtocolType.Response_RoadMap_List:
			Handle_Response_RoadMap_List(ref _json);
			break;
		
		case LobbyProtocolType.Response_RoadMap_TakeReward:
			Handle_Response_RoadMap_TakeReward(ref _json);
			break;
		
		case LobbyProtocolType.Response_RefreshLobby:
			Handle_Response_RefreshLobby(ref _json);
			break;
		
		case LobbyProtocolType.Response_Complete_LB_Tutorial:
			Handle_Response_Complete_LB_Tutorial(ref _json);
			break;

		case LobbyProtocolType.Response_GuideMode_TakeReward:
			Handle_Response_GuideMode_TakeReward(ref _json);
			break;
		
		case LobbyProtocolType.Response_GuideMode_Skip:
			Handle_Response_GuideMode_Skip(ref _json);
			break;
		
		case LobbyProtocolType.Response_ViewAd_Take:
			Handle_Response_ViewAd_Take(ref _json);
			break;
		
		case LobbyProtocolType.Notice_LastLeagueSeasonInfo:
			Handle_Notice_LastLeagueSeasonInfo(ref _json);
			break;
			
		case LobbyProtocolType.Response_ConvertGoldIntoGem:
			Handle_Response_ConvertGoldIntoGem(ref _json);
			break;
		
		case LobbyProtocolType.Response_SetRemotePush:
			Handle_Response_SetRemotePush(ref _json);
			break;

		case LobbyProtocolType.Response_LinkDevice_GetCode:
			Handle_Response_LinkDevice_GetCode(ref _json);
			break;
		
		case LobbyProtocolType.Response_LinkDevice_CheckCode:
			Handle_Response_LinkDevice_CheckCode(ref _json);
			break;
			
		case LobbyProtocolType.Response_LinkDevice_EnterCode:
			Handle_Response_LinkDevice_EnterCode(ref _json);
			break;
		
		case LobbyProtocolType.Response_Shop_CheckDate:
			Handle_Response_Shop_CheckDate(ref _json);
			break;

		default:
			// Any lobby type without a case above, including replies to requests sent from this
			// class, ends here and is only logged.
			Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.Server, "FF0000");
			break;
		}
	}


	/// <summary>
	/// Same pattern as every request in this class: uid and sKey come from guestLogInResponse, so
	/// these calls need the guest login to have completed first.
	/// </summary>
	public void Request_RoadMap_List()
	{
		Request_RoadMap_List data = new Request_RoadMap_List();
		data.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		data.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_RoadMap_List, data);
	}
	
	void Handle_Response_RoadMap_List( ref string _json )
	{
		Response_RoadMap_List msg = JsonConvert.DeserializeObject<Response_RoadMap_List>(_json);
		
		// RequireReceiver makes Unity report an error if no component on the page has a method of
		// that name; the page lookup itself isn't null-checked here.
		PageManager.Instance.GetPageGameObject("Popup_Battleboard_Loadmap").SendMessage("Handle_Response_RoadMap_List", msg, SendMessageOptions.RequireReceiver);
	}
	
	public void Request_RoadMap_TakeReward(int _bbid, int _roadmapidx)
	{
		Request_RoadMap_TakeReward data = new Request_RoadMap_TakeReward();
		data.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		data.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		data.bbid = _bbid;
		data.roadmapidx = _roadmapidx;
		
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_RoadMap_TakeReward, data);
	}
	
	void Handle_Response_RoadMap_TakeReward(ref string _json)
	{
		Response_RoadMap_TakeReward msg = JsonConvert.DeserializeObject<Response_RoadMap_TakeReward>(_json);

		// The roadmap index is stored in two lists kept side by side; each add is skipped when the
		// index is already there, so a repeated reply leaves no duplicates.
		if (!MonoSingleton<MyUserData>.instance.srvRoadmap.Contains(msg.roadmapidx))
		{
			MonoSingleton<MyUserData>.instance.srvRoadmap.Add(msg.roadmapidx);
		}

		if (!MonoSingleton<MyUserData>.instance.srvData.roadmap_list.Contains(msg.roadmapidx))
		{
			MonoSingleton<MyUserData>.instance.srvData.roadmap_list.Add(msg.roadmapidx);
		}
		// Merges currency and card changes and refreshes the lobby GUI before the popup is told,
		// so the popup reacts after the totals are already updated.
		AssetsUpdatePackByRewarding(msg.updateinfo);

		PageManager.Instance.GetPageGameObject("Popup_Battleboard_Loadmap").SendMessage("Handle_Response_RoadMap_TakeReward", msg, SendMessageOptions.RequireReceiver);
	}


	/// <summary>
	/// Asks the server whether an account is already bound to this credential token; the answer is
	/// routed to Popup_Option only if that page exists.
	/// </summary>
	public void Request_Account_Check_CredentialLink(string _guid, CDType _cdType)
	{
        Util.Log(string.Format("Request_Account_Check_CredentialLink : {0}", _cdType.ToString()),
             LogOption.Server, "FFFFFF");

        Request_Account_Check_CredentialLink data = new Request_Account_Check_CredentialLink();
        data.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        data.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
        data.acc_token = _guid;
        data.acc_type = _cdType;

        MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Account_Check_CredentialLink, data);
    }
    void Handle_Response_Account_Check_CredentialLink(ref string _json)
    {
        Util.Log("Handle_Response_Account_Check_CredentialLink", LogOption.Server, "FFFFFF");

        // isExists is logged right after parsing; the popup decides what to do with it.
        Response_Account_Check_CredentialLink msg = JsonConvert.DeserializeObject<Response_Account_Check_CredentialLink>(_json);

        Util.Log(msg.isExists.ToString(), LogOption.Server, "FFFFFF");

        GameObject page = PageManager.Instance.GetPageGameObject("Popup_Option");
        if(page != null)
        {
            page.SendMessage("Handle_Response_Account_Check_CredentialLink", msg, SendMessageOptions.RequireReceiver);
        }
    }

    /// <summary>
    /// Rebinds the credential to the current account; bUnbindExists is sent as false on every call
    /// from here.
    /// </summary>
    public void Request_Account_Rebind_CredentialLink(string _guid, CDType _cdType)
    {
        Util.Log(string.Format("Request_Account_Rebind_CredentialLink : {0}", _cdType.ToString()),
             LogOption.Server, "FFFFFF");

        Request_Account_Rebind_CredentialLink data = new Request_Account_Rebind_CredentialLink();
        data.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        data.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		data.bUnbindExists = false;
        data.acc_token = _guid;
        data.acc_type = _cdType;

        MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Account_Rebind_CredentialLink, data);
    }
    void Handle_Response_Account_Rebind_CredentialLink(ref string _json)
    {
        Util.Log("Handle_Response_Account_Rebind_CredentialLink", LogOption.Server, "FFFFFF");

        Response_Account_Rebind_CredentialLink msg = JsonConvert.DeserializeObject<Response_Account_Rebind_CredentialLink>(_json);

        // Null-checked because the option popup may not have been created when this reply arrives.
        GameObject page = PageManager.Instance.GetPageGameObject("Popup_Option");
        if (page != null)
        {
            page.SendMessage("Handle_Response_Account_Rebind_CredentialLink", msg, SendMessageOptions.RequireReceiver);
        }
    }


    /// <summary>
    /// Also reached as the callback set in Handle_Response_Complete_LB_Tutorial; the language is
    /// sent as the enum's string name.
    /// </summary>
    public void Request_ActivatedLobby()
	{
		Request_ActivatedLobby req = new Request_ActivatedLobby();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.lang = MonoSingleton<MyUserData>.instance.language.ToString();
		
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_ActivatedLobby, req);
	}
	
	/// <summary>
	/// GameMode is set before sending, so code that later reads GameManager.GameMode, such as the
	/// GUIDE check in Handle_Response_RefreshLobby, sees the mode chosen here; the deck sent is the
	/// currently selected deckid.
	/// </summary>
	public void AskFindGame(GameMode _mode)
	{
		GameManager.GameMode = _mode;
		Request_GameMatch_Find req = new Request_GameMatch_Find();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.rMD = (int)_mode;
		req.deckid = MonoSingleton<MyUserData>.instance.deckid;
		
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_GameMatch_Find, req);
	}
	
	void Handle_Response_AskFindGame( ref string _json )
	{
		Response_GameMatch_Find res = JsonConvert.DeserializeObject<Response_GameMatch_Find>(_json);
	}
	
	/// <summary>
	/// The notice is stored on WebSocketGameManager before Connect so it is already in place when
	/// the game connection completes; rCntIf carries the connection info handed to Connect.
	/// </summary>
	void Handle_Notice_GameMatch( ref string _json )
	{
		Notice_GameMatch res = JsonConvert.DeserializeObject<Notice_GameMatch>(_json);

		MonoSingleton<WebSocketGameManager>.instance.gamematch = res;
		MonoSingleton<WebSocketGameManager>.instance.Connect(res.rCntIf);
	}
	
	/// <summary>
	/// Order matters: the state switches to WebSocketStateGame first, so game-phase messages are
	/// dispatched by that state once the in-game load begins.
	/// </summary>
	public void GameConnectSuccess()
	{
		ChangeState(WebSocketStateGame.Instance);
		MonoSingleton<GameManager>.instance.LoadInGame();
	}
	
	// 메인 매치메이킹 화면에서 취소를 요청한다.

	public void Request_GameMatch_CancelFind()
	{
		Request_GameMatch_CancelFind data = new Request_GameMatch_CancelFind();
		data.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		data.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_GameMatch_CancelFind, data);
	}


	/// <summary>
	/// Activation reply needs no client-side handling; lobby activation on return from guide mode
	/// happens in Handle_Response_RefreshLobby instead.
	/// </summary>
	void Handle_Response_ActivatedLobby( ref string _json )
	{
	}
	
	public void Request_Attendance_GetList()
	{
		Request_Attendance_GetList req = new Request_Attendance_GetList();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Attendance_GetList, req);
	}
	
	void Handle_Notice_CheckAttendance( ref string _json )
	{
		Notice_CheckAttendance res = JsonConvert.DeserializeObject<Notice_CheckAttendance>(_json);
		
		// Opens the daily reward popup with the notice and lights the mail dot, since attendance
		// rewards arrive in the mailbox.
		PageManager.Instance.OpenPageParam<Notice_CheckAttendance>("Popup_DailyReward", res);
		LobbyGUIManager.Instance.ShowMail_Dot();
		//출석체크해서 우편함 띄우고 챔피언 리워드 받았는데
		//챔피언리워드보여주고, 다시 우편함보여주고
		
		GameObject page = PageManager.Instance.GetPageGameObject_EmptyNull("Popup_Battleboard_Up");
		// For each of the three popups below, the EmptyNull lookup guards the null case, and an
		// already active page is opened again after the daily reward popup.
		if (null != page && PageManager.Instance.GetPageGameObject("Popup_Battleboard_Up").activeInHierarchy)
		{
			PageManager.Instance.OpenPage("Popup_Battleboard_Up");
		}
		GameObject page1 = PageManager.Instance.GetPageGameObject_EmptyNull("Popup_LeagueStart");
		if (null != page1 && PageManager.Instance.GetPageGameObject("Popup_LeagueStart").activeInHierarchy)
		{
			PageManager.Instance.OpenPage("Popup_LeagueStart");
		}
		GameObject page2 = PageManager.Instance.GetPageGameObject_EmptyNull("Popup_League_Up");
		if (null != page2 && PageManager.Instance.GetPageGameObject("Popup_League_Up").activeInHierarchy)
		{
			PageManager.Instance.OpenPage("Popup_League_Up");
		}
	}
	
	void Handle_Response_Attendance_GetList( ref string _json )
	{
		Response_Attendance_GetList res = JsonConvert.DeserializeObject<Response_Attendance_GetList>(_json);

		// The same daily reward popup serves both this list reply and the attendance notice,
		// receiving whichever type arrived.
		PageManager.Instance.OpenPageParam<Response_Attendance_GetList>("Popup_DailyReward", res);
	}
	
	/// <summary>
	/// Changes one slot of the currently selected deck; _type picks the slot group, _idx the slot
	/// and _sid the card serial to place.
	/// </summary>
	public void Request_Deck_Save(RewardType _type, int _idx, long _sid)
	{
		Request_Deck_Save req = new Request_Deck_Save();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.deck_idx = MonoSingleton<MyUserData>.instance.deckid;
		req.deckCategory = _type; // 선장,선박,승무원,주사위
		req.idx = _idx; // 해당 슬롯 위치
		req.sid = _sid; // 카드 시리얼 정보
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Deck_Save, req);
	}
	
	void Handle_Response_Deck_Save( ref string _json )
	{
		Response_Deck_Save res = JsonConvert.DeserializeObject<Response_Deck_Save>(_json);
		// deck_idx and slot idx are 1-based; e.g. deck_idx 2 with cardSlot.idx 3 writes
		// deckList[1].captainSlots[2]. Categories with no branch change nothing but still refresh
		// the deck.
		if(res.deckCategory == RewardType.CARD_CAPTAIN)
			MonoSingleton<MyUserData>.instance.srvData.deckList[res.deck_idx - 1].deckdata.captainSlots[res.cardSlot.idx - 1] = res.cardSlot;
		if(res.deckCategory == RewardType.CARD_SHIP)
			MonoSingleton<MyUserData>.instance.srvData.deckList[res.deck_idx - 1].deckdata.shipSlots[res.cardSlot.idx - 1] = res.cardSlot;
		if(res.deckCategory == RewardType.DICE)
		{
			// Dice carry their slot in diceSlot instead of cardSlot, and only this branch redraws
			// the lobby dice.
			MonoSingleton<MyUserData>.instance.srvData.deckList[res.deck_idx - 1].deckdata.mdiceSlots[res.diceSlot.idx - 1] = res.diceSlot;
			LobbyGUIManager.Instance.UpdateDiceLobby();
		}
		if(res.deckCategory == RewardType.CARD_CREW)
			MonoSingleton<MyUserData>.instance.srvData.deckList[res.deck_idx - 1].deckdata.crewSlots[res.cardSlot.idx - 1] = res.cardSlot;

		LobbyGUIManager.Instance.RefreshDeck();
	}
	
	// 상자 오픈
	// free, kill, boss, combo
	public void Request_BonusChests_OpenFree(int _idx)
	{
		Request_BonusChests_OpenFree req = new Request_BonusChests_OpenFree();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.chidx = _idx;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_BonusChests_OpenFree, req);
	}
	
	void Handle_Response_BonusChests_OpenFree( ref string _json )
	{
		// Replaces the local chest whose chidx matches the synced one; with no match the list
		// stays as it was.
		Response_BonusChests_OpenFree res = JsonConvert.DeserializeObject<Response_BonusChests_OpenFree>(_json);
		//업데이트가져오고
		
		for (int i = 0; i < MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list.Count; ++i)
		{
			if( res.synch_chest.chidx == MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list[i].chidx )
			{
				MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list[i] = res.synch_chest;
				LobbyGUIManager.Instance.SetFree_Box();
			}
		}
		// Logs an analytics event through FabricManager with the player's nickname attached as an
		// attribute.
		MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
		MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Open_FreeChest");
		// The merge runs after the loop, and when the update carries BCC it can replace freeBC as
		// a whole, including the entry written above.
		AssetsUpdatePackByRewarding(res.assetsUpdates);
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("Handle_Response_BonusChests_OpenFree", res, SendMessageOptions.RequireReceiver);
		
		//무료상자 광고리스트도 오니 갱신해줘야함
		MonoSingleton<MyUserData>.instance.srvData.viewad_list = res.viewad_list;
		foreach(ViewAdInfo info in MonoSingleton<MyUserData>.instance.srvData.viewad_list)
		{
			info.timesec = GameManager.GametimeSinceStartup;
		}

		LobbyGUIManager.Instance.Update_AD();
		// Starts the free box timer from the first free chest only, so freeBC.list must hold at
		// least one entry; e.g. game time 1000 and RemainTime 3600 give a target of 4600.
		MonoSingleton<GameManager>.instance.PlayFreeBoxTimer(GameManager.GametimeSinceStartup + MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list[0].RemainTime);

	}

	public void Request_BonusChests_OpenGamePoint(int _idx)
	{
		Request_BonusChests_OpenGamePoint req = new Request_BonusChests_OpenGamePoint();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.chidx = _idx;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_BonusChests_OpenGamePoint, req);
	}
	
	void Handle_Response_BonusChests_OpenGamePoint( ref string _json )
	{
		// Point-opened chests live in gpBC; the matching entry is replaced and only that chest's
		// lobby box is redrawn.
		Response_BonusChests_OpenGamePoint res = JsonConvert.DeserializeObject<Response_BonusChests_OpenGamePoint>(_json);
		//업데이트가져오고
		for (int i = 0; i < MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Count; ++i)
		{
			if( res.synch_chest.chidx == MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list[i].chidx )
			{
				MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list[i] = res.synch_chest;
				LobbyGUIManager.Instance.SetReward_Box(res.synch_chest.chidx);
			}
		}
		
		// chidx 1, 2 and 3 each pick their own analytics event name; any other chidx sends no
		// event.
		if(res.synch_chest.chidx == 1)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Open_KOChest_medal");
		}
		if(res.synch_chest.chidx == 2)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Open_BossChest_medal");
		}
		if(res.synch_chest.chidx == 3)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Open_ComboChest_medal");
		}

		AssetsUpdatePackByRewarding(res.assetsUpdates);
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("Handle_Response_BonusChests_OpenGamePoint", res, SendMessageOptions.RequireReceiver);
	}
	
	
	public void Request_BonusChests_OpenByGem(int _idx)
	{
		Request_BonusChests_OpenByGem req = new Request_BonusChests_OpenByGem();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.chidx = _idx;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_BonusChests_OpenByGem, req);
	}
	
	void Handle_Response_BonusChests_OpenByGem( ref string _json )
	{
		// Uses the same gpBC list as the point-opened path; only the event names differ.
		Response_BonusChests_OpenByGem res = JsonConvert.DeserializeObject<Response_BonusChests_OpenByGem>(_json);
		//업데이트가져오고
		for (int i = 0; i < MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Count; ++i)
		{
			if( res.synch_chest.chidx == MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list[i].chidx )
			{
				MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list[i] = res.synch_chest;
				LobbyGUIManager.Instance.SetReward_Box(res.synch_chest.chidx);
			}
		}
		if(res.synch_chest.chidx == 1)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Open_KOChest_gem");
		}
		if(res.synch_chest.chidx == 2)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Open_BossChest_gem");
		}
		if(res.synch_chest.chidx == 3)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Open_ComboChest_gem");
		}

		AssetsUpdatePackByRewarding(res.assetsUpdates);
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("Handle_Response_BonusChests_OpenByGem", res, SendMessageOptions.RequireReceiver);
		// The chest list and assets are applied whatever rt says; only after the popup is told
		// does a non-SUCCESS result raise the reward-chest error.
		if(res.rt != ResultCode.SUCCESS)
			LobbyGUIManager.Instance.Error_RewardChest();
	}
	
	public void Request_MailBox_List()
	{
		Request_MailBox_List req = new Request_MailBox_List();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_MailBox_List, req);
	}
	
	void Handle_Response_MailBox_List( ref string _json )
	{
		Response_MailBox_List res = JsonConvert.DeserializeObject<Response_MailBox_List>(_json);

		// The full mail list response is handed to the mailbox popup's GetMailBoxList.
		PageManager.Instance.GetPageGameObject("Popup_Mailbox").SendMessage("GetMailBoxList", res, SendMessageOptions.RequireReceiver);
	}
	
	public void Request_MailBox_TakeItems(List<MailID> lsMailID)
	{
		Request_MailBox_TakeItems req = new Request_MailBox_TakeItems();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		// The caller's list object is placed in the request as is.
		req.takeids = lsMailID;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_MailBox_TakeItems, req);
	}
	
	void Handle_Response_MailBox_TakeItems( ref string _json )
	{
		Response_MailBox_TakeItems res = JsonConvert.DeserializeObject<Response_MailBox_TakeItems>(_json);

		// Assets are merged first, for both the take-all and single-mail cases.
		AssetsUpdatePackByRewarding(res.assetsUpdates);
		
		// More than one id means take-all, which only logs here; a count of one or zero takes the
		// single-mail branch.
		if( res.takeids.Count > 1)
		{
			//모두받기~
			Debug.Log ("모두받기");
		}
		else
		{	
			bool check = false;
			// The gacha-open popup is checked first so a box taken from the mailbox can open at
			// once even after the chest window was closed.
			GameObject page = PageManager.Instance.GetPageGameObject("Popup_Gacha_Open"); // 이거 체크해줘야 상자창 꺼지더라도 우편함에서도 바로 상자깔수있음
			if(page != null)
			{
				check = page.activeInHierarchy;
			}
			
			if(check)
			{
				page.SendMessage("Handle_Response_MailBox_TakeItems", res, SendMessageOptions.RequireReceiver);
			}
			else
			{
				// Without an active gacha-open popup, the response goes to Popup_Gacha as its page
				// data instead.
				PageManager.Instance.GetPageGameObject("Popup_Gacha").SendMessage("SetPageData", res, SendMessageOptions.RequireReceiver);
			}
		}
	}
	
	public void Request_LeaderBoards_TopList(LeaderBoardTabType _tab)
	{
		// Holds whether the cached board is still fresh; true means no request is sent.
		bool bSendProtocol = false;
		switch(_tab)
		{
		case LeaderBoardTabType.BTPT:
			bSendProtocol = CheckListValid(MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty);
			break;

		case LeaderBoardTabType.League:
			bSendProtocol = CheckListValid(MonoSingleton<MyUserData>.instance.srvLeaderBoard_League);
			break;

		case LeaderBoardTabType.KOWins:
			bSendProtocol = CheckListValid(MonoSingleton<MyUserData>.instance.srvLeaderBoard_KOWins);
			break;

		case LeaderBoardTabType.StraightWins:
			bSendProtocol = CheckListValid(MonoSingleton<MyUserData>.instance.srvLeaderBoard_StraightWins);
			break;

		case LeaderBoardTabType.BossKill:
			bSendProtocol = CheckListValid(MonoSingleton<MyUserData>.instance.srvLeaderBoard_BossKill);
			break;
		}

		// A fresh cache makes the popup redraw from the stored board; tabs missing from the switch
		// leave the flag false and always request.
		if(bSendProtocol)
		{
			PageManager.Instance.GetPageGameObject("Popup_Leaderboard").SendMessage("GetLeaderboardList", _tab, SendMessageOptions.RequireReceiver);
		}
		else
		{
			Request_LeaderBoards_TopList req = new Request_LeaderBoards_TopList();
			req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
			req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
			req.tab = _tab;
			MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_LeaderBoards_TopList, req);
		}

	}


	/// <summary>
	/// Returns false for a null board, else true while the seconds since its stamp are under
	/// Profile_Refresh_Time; e.g. stamp 100.4 rounds up to 101, and at game time 150 with a limit
	/// of 60, 49 &lt; 60 keeps the cache.
	/// </summary>
	bool CheckListValid(LeaderBoard _board)
	{
		if(_board == null)
		{
			return false;
		}
		else
		{
			if (GameManager.GametimeSinceStartup - Mathf.CeilToInt(_board.time) < CommonConstraints.Profile_Refresh_Time)
			{
				return true;
			}
		}

		return false;
	}
	
	void Handle_Response_LeaderBoards_TopList( ref string _json )
	{
		// The raw payload is deserialized as a LeaderBoard, and its time is set here so
		// CheckListValid can age it.
		LeaderBoard res = JsonConvert.DeserializeObject<LeaderBoard>(_json);
		res.time = GameManager.GametimeSinceStartup;

		// Each tab has its own cache slot; a tab with no case is stamped but not stored.
		switch(res.tab)
		{
		case LeaderBoardTabType.BTPT:
			MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty = res;
			break;

		case LeaderBoardTabType.League:
			MonoSingleton<MyUserData>.instance.srvLeaderBoard_League = res;
			break;
		case LeaderBoardTabType.KOWins:
			MonoSingleton<MyUserData>.instance.srvLeaderBoard_KOWins = res;
			break;

		case LeaderBoardTabType.StraightWins:
			MonoSingleton<MyUserData>.instance.srvLeaderBoard_StraightWins = res;
			break;

		case LeaderBoardTabType.BossKill:
			MonoSingleton<MyUserData>.instance.srvLeaderBoard_BossKill = res;
			break;
		}


		// Only the tab is sent, the same message the cached path sends, so both paths drive the
		// popup the same way.
		PageManager.Instance.GetPageGameObject("Popup_Leaderboard").SendMessage("GetLeaderboardList", res.tab, SendMessageOptions.RequireReceiver);
	}
	
	public void Request_Adventure_GetList()
	{
		// Becomes true when any time-limited task in the cache has run out since the cache was
		// stamped.
		bool bSend = false;
		if(MonoSingleton<MyUserData>.instance.srvAdventure != null)
		{
			List<PerformAdventureTaskCli> ltime = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.FindAll(p=>p.category == AdventureCategory.TIMELIMITED);
			foreach(PerformAdventureTaskCli info in ltime)
			{
				// Example: cached at 200 with a task remainSec of 300; at game time 550, 350 >
				// 300, so a fresh list is requested.
				if(GameManager.GametimeSinceStartup - Mathf.CeilToInt(MonoSingleton<MyUserData>.instance.srvAdventure.time) > info.remainSec)
				{
					bSend = true;
				}
			}
		}
		// With a cache that has no expired time-limited task, the popup shows stored data and no
		// request goes out; a null cache always requests.
		if(MonoSingleton<MyUserData>.instance.srvAdventure != null && !bSend)
		{
			//갱신필요없으면 저장한걸로 바로 띄우자.
			PageManager.Instance.GetPageGameObject("Popup_Adventure").SendMessage("GetAdventureList", SendMessageOptions.RequireReceiver);
			return;
		}
		Request_Adventure_GetList req = new Request_Adventure_GetList();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Adventure_GetList, req);
	}
	
	void Handle_Response_Adventure_GetList( ref string _json )
	{
		// The whole adventure set is replaced and stamped with the current game time for the
		// expiry check in Request_Adventure_GetList.
		Adventure res = JsonConvert.DeserializeObject<Adventure>(_json);
		MonoSingleton<MyUserData>.instance.srvAdventure = res;
		MonoSingleton<MyUserData>.instance.srvAdventure.time = GameManager.GametimeSinceStartup;
		PageManager.Instance.GetPageGameObject("Popup_Adventure").SendMessage("GetAdventureList", SendMessageOptions.RequireReceiver);
	}
	
	public void Request_Adventure_TakeReward(AdventureCategory _category, int _qidx, long _ridx)
	{
		Request_Adventure_TakeReward req = new Request_Adventure_TakeReward();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.category = _category;
		req.qidx = _qidx;
		req.ridx = _ridx;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Adventure_TakeReward, req);
	}
	
	void Handle_Response_Adventure_TakeReward( ref string _json )
	{
		Response_Adventure_TakeReward res = JsonConvert.DeserializeObject<Response_Adventure_TakeReward>(_json);

		AssetsUpdatePackByRewarding(res.updateinfo);
		
		// Only quests found in the daily table emit an analytics event, named from that row's
		// adventureType.
		AdventureDaily check = ConfigData.theAdventureDataTable.DT_AdventureDaily.Find(p=>p.idx == res.qidx);
		if(check != null)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(string.Format("DailyQuestType_{0}", check.adventureType.ToString()));
		}
		PageManager.Instance.GetPageGameObject("Popup_Adventure").SendMessage("Handle_Response_Adventure_TakeReward", res, SendMessageOptions.RequireReceiver);
	}
	
	void Handle_Notice_Adventure_FoundAndFirstDone( ref string _json )
	{
		//모험 데이터 리셋
		MonoSingleton<MyUserData>.instance.srvAdventure = null;
		
		// The cache was cleared just above, so the next Request_Adventure_GetList always fetches
		// from the server.
		Notice_Adventure_FoundAndFirstDone res = JsonConvert.DeserializeObject<Notice_Adventure_FoundAndFirstDone>(_json);
		LobbyManager.Instance.Notice_Adventure_FoundAndFirstDone(res);

		// The dot shows the sum of the three done counts, e.g. 1 daily, 0 record and 2
		// time-limited give 3.
		LobbyGUIManager.Instance.UpdateAdventure_Dot(res.done_list.done_daily_cnt+res.done_list.done_record_cnt+res.done_list.done_timelimit_cnt);
	}
	
	// 리더보드에서 상대방 정보 조회
	public void Request_LeaderBoards_GetPlayerRankGameProfile(long _uid)
	{

		//해당 유저의 정보를 최초로 받는지, 캐시되어 있는지, 새로고침시간이 넘어갔는지 체크
		if(MonoSingleton<MyUserData>.instance.srvDicProfile.ContainsKey(_uid) && (GameManager.GametimeSinceStartup - Mathf.CeilToInt(MonoSingleton<MyUserData>.instance.srvDicProfile[_uid].time)) < CommonConstraints.Profile_Refresh_Time)
		{
			// A cached profile younger than Profile_Refresh_Time is shown directly; otherwise the
			// profile of destuid is requested.
			PageManager.Instance.GetPageGameObject("Popup_Profile").SendMessage("GetProfile", MonoSingleton<MyUserData>.instance.srvDicProfile[_uid], SendMessageOptions.RequireReceiver);
		}
		else
		{
			Request_LeaderBoards_GetPlayerRankGameProfile req = new Request_LeaderBoards_GetPlayerRankGameProfile();
			req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
			req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
			
			req.destuid = _uid;
			
			MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_LeaderBoards_GetPlayerRankGameProfile, req);
		}
	}
	
	void Handle_Response_LeaderBoards_GetPlayerRankGameProfile( ref string _json )
	{
		// Stamped on arrival; both the freshness check and the eviction below compare this time.
		Profile res = JsonConvert.DeserializeObject<Profile>(_json);
		res.time = GameManager.GametimeSinceStartup;
		// A known uid is overwritten in place, so the cache size doesn't change.
		if(MonoSingleton<MyUserData>.instance.srvDicProfile.ContainsKey(res.destuid))
		{
			MonoSingleton<MyUserData>.instance.srvDicProfile[res.destuid] = res;
		}
		else
		{
			//최대 저장 개수를 넘어간다면 가장 오래된 저장 프로필의 index
			if(MonoSingleton<MyUserData>.instance.srvDicProfile.Count > CommonConstraints.Profile_Saved_Count)
			{
				//가장 오래된 유저의 목록 제거
				long key = 0;
				float lasttime = -1.0f;
				foreach(KeyValuePair<long, Profile> pair in MonoSingleton<MyUserData>.instance.srvDicProfile)
				{
					// The first pair seeds the search, since lasttime starts at -1; after that
					// only a strictly older time replaces it, so on ties the first one enumerated
					// is removed.
					if(lasttime < 0.0f)
					{
						lasttime = pair.Value.time;
						key = pair.Key;
					}
					else
					{
						if(pair.Value.time < lasttime)
						{
							lasttime = pair.Value.time;
							key = pair.Key;
						}
					}
				}
				MonoSingleton<MyUserData>.instance.srvDicProfile.Remove(key);
			}
			//유저 프로필을 더해준다
			MonoSingleton<MyUserData>.instance.srvDicProfile.Add(res.destuid, res);
		}
		PageManager.Instance.GetPageGameObject("Popup_Profile").SendMessage("GetProfile", res, SendMessageOptions.RequireReceiver);
	}
	
	
	
	
	
	public void Request_Nickname_Change(string _nickname)
	{
		Request_Nickname_Change req = new Request_Nickname_Change();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.nickname = _nickname;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Nickname_Change, req);
	}
	
	void Handle_Response_Nickname_Change( ref string _json )
	{
		Response_Nickname_Change res = JsonConvert.DeserializeObject<Response_Nickname_Change>(_json);
		// The player's own cached profile, if any, gets the new nickname so it doesn't show the
		// old one until the cache expires.
		if(MonoSingleton<MyUserData>.instance.srvDicProfile.ContainsKey(MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid))
		{
			//US로 하면 저장되어있는 본인 프로필에서 닉네임에 문제생김. 본인프로필 있을 경우 매칭돠는 프로필이 있는지 검사후 수정
			MonoSingleton<MyUserData>.instance.srvDicProfile[MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid].summary.nick = res.nickname;
		}
		
		// Clearing every board cache makes CheckListValid return false, so each tab refetches and
		// shows the new name.
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_League = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_KOWins = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_StraightWins = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_BossKill = null;
		// nick_chg is set to 0 after a successful change, alongside the new nickname.
		MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick_chg = 0;
		MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick = res.nickname;
		
		PageManager.Instance.GetPageGameObject("Popup_Profile").SendMessage("Response_Nickname_Change", res, SendMessageOptions.RequireReceiver);
		
		LobbyGUIManager.Instance.SetNickName();
	}
	
	public void Request_Card_Upgrade(RewardType _type, long _sid)
	{
		Request_Card_Upgrade req = new Request_Card_Upgrade();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.ctype = _type;
		req.card_sid = _sid;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Card_Upgrade, req);
	}
	
	void Handle_Response_Card_Upgrade( ref string _json )
	{
		Response_Card_Upgrade res = JsonConvert.DeserializeObject<Response_Card_Upgrade>(_json);
		
		
		// 줄어든 골드,젬 계산해서 넣어주고
		if(res.synch_fcPack.GOLD != null)
			MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = res.synch_fcPack.GOLD;
		if(res.synch_fcPack.GEM != null)
			MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = res.synch_fcPack.GEM;
		
		// Each synced card is first written through Util.UpdateCard_SID, then its lobby view is
		// redrawn.
		if(res.synch_captainCard != null)
		{
			Util.UpdateCard_SID(res.synch_captainCard);
			LobbyGUIManager.Instance.UpdateCard(res.synch_captainCard);
		}
			
		if(res.synch_shipCard != null)
		{
			Util.UpdateCard_SID(res.synch_shipCard);
			LobbyGUIManager.Instance.UpdateCard(res.synch_shipCard);
		}
			
		if(res.synch_crewCard != null)
		{
			Util.UpdateCard_SID(res.synch_crewCard);
			LobbyGUIManager.Instance.UpdateCard(res.synch_crewCard);
		}

		// Item totals are refreshed before the detail popup gets the response.
		LobbyGUIManager.Instance.UpdateItem();
		PageManager.Instance.GetPageGameObject("Popup_Character_Detail").SendMessage("Handle_Response_Card_Upgrade", res, SendMessageOptions.RequireReceiver);
	}
	
	public void Request_RefreshLobby()
	{
		Request_RefreshLobby req = new Request_RefreshLobby();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.lang = MonoSingleton<MyUserData>.instance.language.ToString();
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_RefreshLobby, req);
	}
	
	void Handle_Response_RefreshLobby( ref string _json )
	{
		Response_RefreshLobby res = JsonConvert.DeserializeObject<Response_RefreshLobby>(_json);

		// Each chest collection is replaced only when the local one is non-null, and the reply's
		// collection is copied as is.
		if(res.BCC != null)
		{
			if (MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC != null)
			{
				MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC = res.BCC.freeBC;
				LobbyGUIManager.Instance.SetFree_Box();
			}

			if (MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC != null)
			{ 
				MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC = res.BCC.gpBC;
				LobbyGUIManager.Instance.SetReward_Box_All();
			}
		}
		
		if (res.fcPack.GOLD != null)
		{
			MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = res.fcPack.GOLD;
			LobbyGUIManager.Instance.SetGold();
		}

		if (res.fcPack.GEM != null)
		{ 
			MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = res.fcPack.GEM;
			LobbyGUIManager.Instance.SetGem();
		}

		// Mail count, gold limit flag and server time are always copied; srvTime is what
		// Request_Shop_Enter turns into its date key.
		MonoSingleton<MyUserData>.instance.srvData.Mail_NewCount = res.Mail_NewCount;
		LobbyGUIManager.Instance.UpdateMail_Dot();

		MonoSingleton<MyUserData>.instance.srvData.bLimitGold = res.bLimitGold;
		MonoSingleton<MyUserData>.instance.srvData.srvTime = res.srvTime;

		LobbyGUIManager.Instance.UpdateShop_Dot();

        // The lobby is activated here only when returning from the GUIDE mode.
        if (GameManager.GameMode == GameMode.GUIDE)
        {
            LobbyGUIManager.Instance.ActivateedLobby();
        }
		
		
		// The banner is stored last, after any GUIDE-mode lobby activation.
		MonoSingleton<MyUserData>.instance.srvData.banner = res.banner;
	}

	public void Request_Complete_LB_Tutorial(int _step)
	{
		Request_Complete_LB_Tutorial req = new Request_Complete_LB_Tutorial();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.tuto_step = _step;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Complete_LB_Tutorial, req);
		
		// Step 3 opens the gacha-open popup right after sending, before the reply that fills it
		// arrives.
		if(_step == 3)
		{
			PageManager.Instance.OpenPage("Popup_Gacha_Open");
		}
		// The event name carries the step, e.g. step 3 logs Tutorial_Lobby3_Done.
		MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(string.Format("Tutorial_Lobby{0}_Done", _step));
	}
	
	void Handle_Response_Complete_LB_Tutorial( ref string _json )
	{
		Response_Complete_LB_Tutorial res = JsonConvert.DeserializeObject<Response_Complete_LB_Tutorial>(_json);
		// Tutorial progress is replaced by the server list before assets are merged.
		MonoSingleton<MyUserData>.instance.srvData.tuto_list = res.tuto_list;
		AssetsUpdatePackByRewarding(res.assetsUpdates);

		// A zero tcbox_id means no box reward, and the popup gets no messages.
		if(res.tcbox_id != 0)
		{
			DLL_DataTables.DropContainers.TCBoxPrimeInfo tcbox_info = ConfigData.theTCBoxDataTable.tcbox_list.Find(p=>p.tcbox_idx == res.tcbox_id);

			// Callback, box data and response are sent in that order, so the popup holds its
			// callback and box data before it handles the response; the callback later sends
			// Request_ActivatedLobby.
			DeleGenericNoParam dele = Complete_LB_Tutorial;
			PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("SetPageDele", dele, SendMessageOptions.RequireReceiver);
			PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("SetPageData", tcbox_info.box_open, SendMessageOptions.RequireReceiver);
			PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("Handle_Response_Complete_LB_Tutorial", res, SendMessageOptions.RequireReceiver);
		}
	}

	void Complete_LB_Tutorial()
	{
		// Instance is this same object, so this is the class's own activation request.
		Instance.Request_ActivatedLobby();
	}
	

	public void Request_GuideMode_TakeReward(int _step)
	{
		Debug.Log(_step);
		Request_GuideMode_TakeReward req = new Request_GuideMode_TakeReward();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.step = _step;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_GuideMode_TakeReward, req);
		
		// Step 5 opens the gacha-open popup immediately, ahead of the reply, matching the step-5
		// reward lookup in the handler.
		if(_step == 5)
		{
			PageManager.Instance.OpenPage("Popup_Gacha_Open");
		}
		
		MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Guide_Mode_Complete");
	}
	
	void Handle_Response_GuideMode_TakeReward( ref string _json )
	{
		Util.Log("Handle_Response_GuideMode_TakeReward", LogOption.Server, "FFFF00");
		
		Response_GuideMode_TakeReward res = JsonConvert.DeserializeObject<Response_GuideMode_TakeReward>(_json);
		AssetsUpdatePackByRewarding(res.assetsUpdates);
		
		MonoSingleton<MyUserData>.instance.srvData.guide_list = res.guide_list;
		
		//상자정보
		GuideRewardDesc tcbox_info = ConfigData.theGuideDataTable.reward_list.Find(p=>p.idx == 5 && p.type == RewardType.TCBOX);

		// Without that row the popup opened by the request is closed and no callback is set.
		if(tcbox_info == null)
		{
			PageManager.Instance.ClosePage("Popup_Gacha_Open");
			return;
		}
		
		//해당 상자 정보
		TCBoxPrimeInfo tcbox_info2 = ConfigData.theTCBoxDataTable.tcbox_list.Find(p=>p.tcbox_idx == tcbox_info.v1);
		
		DeleGenericNoParam dele = Complete_Guide_Tutorial;
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("SetPageDele", dele, SendMessageOptions.RequireReceiver);
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("SetPageData", tcbox_info2.box_open, SendMessageOptions.RequireReceiver);
		// The popup receives the assets update rather than the whole response; its callback later
		// runs PlaySwapLobby.
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("Handle_Response_GuideMode_TakeReward", res.assetsUpdates, SendMessageOptions.RequireReceiver);
	}

	void Complete_Guide_Tutorial()
	{
		LobbyGUIManager.Instance.PlaySwapLobby();
	}
	
	public void Request_GuideMode_Skip()
	{
		//스킵함
		//스킵한 스텝 보내주고 다음거 진행해달라고 요청.
		int check = 0;
		foreach(GuideModeInfo info in MonoSingleton<MyUserData>.instance.srvData.guide_list)
		{
			if(!info.bDone)
			{
				check = info.guide_step;
				break;
			}
		}
				
		Request_GuideMode_Skip req = new Request_GuideMode_Skip();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.step = check;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_GuideMode_Skip, req);
		
		// The gacha-open popup is opened before the reply, as the skip reply is handled like a
		// reward reply.
		PageManager.Instance.OpenPage("Popup_Gacha_Open");

		MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Guide_Mode_Skip");
	}
	
	void Handle_Response_GuideMode_Skip( ref string _json )
	{
		Response_GuideMode_Skip res = JsonConvert.DeserializeObject<Response_GuideMode_Skip>(_json);
		AssetsUpdatePackByRewarding(res.assetsUpdates);
		
		MonoSingleton<MyUserData>.instance.srvData.guide_list = res.guide_list;
		
		//상자정보
		GuideRewardDesc tcbox_info = ConfigData.theGuideDataTable.reward_list.Find(p=>p.idx == 5 && p.type == RewardType.TCBOX);

		if(tcbox_info == null)
		{
			PageManager.Instance.ClosePage("Popup_Gacha_Open");
			return;
		}
		//해당 상자 정보
		TCBoxPrimeInfo tcbox_info2 = ConfigData.theTCBoxDataTable.tcbox_list.Find(p=>p.tcbox_idx == tcbox_info.v1);
		
		DeleGenericNoParam dele = Skip_Guide_Tutorial;
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("SetPageDele", dele, SendMessageOptions.RequireReceiver);
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("SetPageData", tcbox_info2.box_open, SendMessageOptions.RequireReceiver);
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("Handle_Response_GuideMode_Skip", res.assetsUpdates, SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// Performs the same lobby swap as Complete_Guide_Tutorial.
	/// </summary>
	void Skip_Guide_Tutorial()
	{
		LobbyGUIManager.Instance.PlaySwapLobby();
	}

	void Handle_Notice_LastLeagueSeasonInfo(ref string _json)
	{
		Notice_LastLeagueSeasonInfo res = JsonConvert.DeserializeObject<Notice_LastLeagueSeasonInfo>(_json);

		// Opens the season popup with the notice as its page parameter.
		PageManager.Instance.OpenPageParam<Notice_LastLeagueSeasonInfo>("Popup_LeagueStartEnd", res);
	}


	public void Request_ViewAd_Take(ViewAdType _type)
	{
		Request_ViewAd_Take req = new Request_ViewAd_Take();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.view_type = _type;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_ViewAd_Take, req);
	}
	
	void Handle_Response_ViewAd_Take( ref string _json )
	{
		Response_ViewAd_Take res = JsonConvert.DeserializeObject<Response_ViewAd_Take>(_json);
		// Assets are merged and the ad list replaced before any view-type-specific update.
		AssetsUpdatePackByRewarding(res.assetsUpdates);

		MonoSingleton<MyUserData>.instance.srvData.viewad_list = res.viewad_list;
		// Every ad entry gets the same reply-time stamp, as in the free chest handler.
		foreach(ViewAdInfo info in MonoSingleton<MyUserData>.instance.srvData.viewad_list)
		{
			info.timesec = GameManager.GametimeSinceStartup;
		}
		LobbyGUIManager.Instance.Update_AD();

		//dash 광고 갱신
		if(res.view_type == ViewAdType.FreeGem)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Get_FreeGem");
			LobbyGUIManager.Instance.Handle_Response_ViewAd_Take(ViewAdType.FreeGem);
		}
		if(res.view_type == ViewAdType.OpenChestFree)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Open_FreeChestAD");
			LobbyGUIManager.Instance.SetFree_Box();
		}
		//gacha_chest_point 업데이트는 ExternalGachaAni에서 이후에...
		if(res.view_type == ViewAdType.OpenChestCombo)
		{
			//상점에서 광고보고 지불했을때
			PageManager.Instance.GetPageGameObject("Popup_Gacha").SendMessage("SetPageData", res, SendMessageOptions.RequireReceiver);
		}
		if(res.view_type == ViewAdType.OpenChestKo)
		{
			PageManager.Instance.GetPageGameObject("Popup_Gacha").SendMessage("SetPageData", res, SendMessageOptions.RequireReceiver);
		}
		if(res.view_type == ViewAdType.OpenChestBoss)
		{
			PageManager.Instance.GetPageGameObject("Popup_Gacha").SendMessage("SetPageData", res, SendMessageOptions.RequireReceiver);
		}
	}


	/// <summary>
	/// Central merge for reward payloads: chest collections, then gold and gem, then card data,
	/// then GUI. _update, its fcPack and its four card lists are read without null checks, so they
	/// must be present; empty lists are fine.
	/// </summary>
	void AssetsUpdatePackByRewarding(AssetsUpdatePackByRewarding _update)
	{
		//보상관련 정보
		if(_update.BCC != null)
		{
			// Replacement depends on the local collection being non-null; the update's collection
			// is copied as is.
			if (MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC != null)
			{
				MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC = _update.BCC.freeBC;
				LobbyGUIManager.Instance.SetFree_Box();
			}
				
			if (MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC != null)
			{
				MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC = _update.BCC.gpBC;
				LobbyGUIManager.Instance.SetReward_Box_All();
			}
		}
		
		//아이템 관련 업데이트
		if(_update.fcPack.GOLD != null)
		{
			MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = _update.fcPack.GOLD;
			LobbyGUIManager.Instance.SetGold();
		}
		if(_update.fcPack.GEM != null)
		{
			MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = _update.fcPack.GEM;
			LobbyGUIManager.Instance.SetGem();
		}
		
		// First pass writes every card through Util.UpdateCard_SID.
		if(_update.captainCardList.Count > 0)
		{
			foreach(CaptainCardItem item in _update.captainCardList)
			{
				Util.UpdateCard_SID(item);
			}
		}
		
		if(_update.shipCardList.Count > 0)
		{
			foreach(ShipCardItem item in _update.shipCardList)
			{
				Util.UpdateCard_SID(item);
			}
		}
		
		if(_update.diceList.Count > 0)
		{
			foreach(DiceItem item in _update.diceList)
			{
				Util.UpdateCard_SID(item);
			}
		}
		
		if(_update.crewCardList.Count > 0)
		{
			foreach(CrewCardItem item in _update.crewCardList)
			{
				Util.UpdateCard_SID(item);
			}
		}
		
		
		//카드 업데이트
		foreach(CaptainCardItem item in _update.captainCardList)
		{
			LobbyGUIManager.Instance.UpdateCard(item);
		}
		foreach(ShipCardItem item in _update.shipCardList)
		{
			LobbyGUIManager.Instance.UpdateCard(item);
		}
		foreach(DiceItem item in _update.diceList)
		{
			LobbyGUIManager.Instance.UpdateCard(item);
		}
		foreach(CrewCardItem item in _update.crewCardList)
		{
			LobbyGUIManager.Instance.UpdateCard(item);
		}
		
		// The shop card views refresh after every merge, whether or not the pack held cards.
		LobbyGUIManager.Instance.RefreshShopDailyCard();//일일카드
		LobbyGUIManager.Instance.RefreshShopDiceCard();//주사위
	}

	
	void ShopDailyCardUpdate(DailyCardCorner _daily)
	{
		// A null corner is stored too and clears the cached daily cards, but the price refresh
		// runs only for a non-null corner.
		MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner = _daily;
		
		if(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner != null)
		{
			LobbyGUIManager.Instance.RefreshShopDailyCard_Price();
		}
	}

	void ShopDiceCardUpdate()
	{
		// Dice shop data isn't stored here; the GUI rebuilds it from what it holds.
		LobbyGUIManager.Instance.RefreshShopDiceCard();
	}

	//공지사항 푸쉬받기 설정
	public void Request_SetRemotePush(bool _isRecv)
	{
		Request_SetRemotePush req = new Request_SetRemotePush();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.isRecv = _isRecv;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_SetRemotePush, req);
	}

	void Handle_Response_SetRemotePush( ref string _json )
	{
		Response_SetRemotePush res = JsonConvert.DeserializeObject<Response_SetRemotePush>(_json);

		// The server's bool is stored as 1 or 0 in isRecvPush.
		if(res.isRecv)
			MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.isRecvPush = 1;
		else
			MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.isRecvPush = 0;

		GameObject page = PageManager.Instance.GetPageGameObject("Popup_Option");
		if(page != null)
		{
			// The option page gets only the method call, with no data; it reads the new value from
			// MyUserData.
			page.SendMessage("Handle_Response_SetRemotePush", SendMessageOptions.RequireReceiver);
		}
	}

	/// <summary>
	/// Validates a shop item against the server date before a purchase flow continues; _dele runs
	/// only on a valid reply.
	/// </summary>
	public void Request_Shop_CheckDate(ShopCorner _conner, long _sicode, DeleGenericNoParam _dele)
	{
		Util.Log("Request_Shop_CheckDate", LogOption.Server, "FFFFFF");

		deleCompleteValideDate = _dele;

		Request_Shop_CheckDate req = new Request_Shop_CheckDate();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.corner = _conner;
		req.SICODE = _sicode;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Shop_CheckDate, req);
	}

	void Handle_Response_Shop_CheckDate( ref string _json )
	{
		Util.Log("Handle_Response_Shop_CheckDate", LogOption.Server, "FFFFFF");

		Response_Shop_CheckDate res = JsonConvert.DeserializeObject<Response_Shop_CheckDate>(_json);
	
		Util.Log(res.isValid.ToString(), LogOption.Server, "FFFFFF");

		if(res.isValid)
		{
			if(deleCompleteValideDate != null)
			{
				// Cleared after use so a later valid reply can't run the same callback twice.
				deleCompleteValideDate();
				deleCompleteValideDate = null;
			}
		}
		else
		{
			//클라 정보가 잘못되어서 Request_Shop_Enter() 서버와 재동기화
			MonoSingleton<MyUserData>.instance.EnterShopDate = 0;
			Request_Shop_Enter();

			PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_all_304"));
			// Shows the common popup with one button label and an empty second label.
			PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
		}
	}

	public void Request_LinkDevice_GetCode(DeleGenericTwoParam<string, int> _dele)
	{
		deleCompleteGetCode = _dele;

		Request_LinkDevice_GetCode data = new Request_LinkDevice_GetCode();
		data.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		data.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_LinkDevice_GetCode, data);
	}
	
	void Handle_Response_LinkDevice_GetCode( ref string _json )
	{
		Response_LinkDevice_GetCode res = JsonConvert.DeserializeObject<Response_LinkDevice_GetCode>(_json);

		if(deleCompleteGetCode != null)
		{
			// The callback gets the issued link code and its remaining seconds.
			deleCompleteGetCode(res.code, res.remainsec);
			deleCompleteGetCode = null;
		}
	}

	public void Request_LinkDevice_CheckCode(string _code, DeleGenericTwoParam<string, int> _dele)
	{
		deleCompleteCheckCode = _dele;

		Request_LinkDevice_CheckCode data = new Request_LinkDevice_CheckCode();
		data.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		data.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		data.code = _code;
		
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_LinkDevice_CheckCode, data);
	}
	
	void Handle_Response_LinkDevice_CheckCode( ref string _json )
	{
		Response_LinkDevice_CheckCode res = JsonConvert.DeserializeObject<Response_LinkDevice_CheckCode>(_json);

		if(deleCompleteCheckCode != null)
		{
			// The nickname and result are handed over whatever the result is; the caller decides
			// from rt.
			deleCompleteCheckCode(res.nickname, res.rt);
			deleCompleteCheckCode = null;
		}
	}

	public void Request_LinkDevice_EnterCode(string _code, DeleGenericNoParam _dele)
	{
		deleCompleteEnterCode = _dele;

		Request_LinkDevice_EnterCode data = new Request_LinkDevice_EnterCode();
		data.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		data.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		data.code = _code;
		
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_LinkDevice_EnterCode, data);
	}
	
	void Handle_Response_LinkDevice_EnterCode( ref string _json )
	{
		Response_LinkDevice_EnterCode res = JsonConvert.DeserializeObject<Response_LinkDevice_EnterCode>(_json);

		// Only a SUCCESS reply runs the callback.
		if(res.rt == ResultCode.SUCCESS)
		{
			if(deleCompleteEnterCode != null)
			{
				deleCompleteEnterCode();
				deleCompleteEnterCode = null;
			}
		}
	}

	public void Request_Shop_Enter()
	{
		Debug.Log("Request_Shop_Enter1");
		//동일한 주일 경우는 이전에 prepare가 안끝났을때(NRE 방지를 위함)
        if (shop_wait_res)
        {
			return;
        }
        // Set before the cache check so a second call during this one or before the reply returns
        // early.
        shop_wait_res = true;

		if (MonoSingleton<MyUserData>.instance.srvShop != null)
		{
			bool isExpire = false;
			// Only products flagged bExpire can expire; one whose seconds since its stamp exceed
			// remainSec forces a refresh.
			foreach(PackageProduct _product in MonoSingleton<MyUserData>.instance.srvShop.thePackageList)
			{
				if(!_product.bExpire) continue;
				
				if(GameManager.GametimeSinceStartup - (int)_product.timesec > _product.remainSec)
				{
					isExpire = true;
				}
			}

			// Date key as MMDD from server time, e.g. 7 March gives 307; if it matches the key
			// stored at the last shop entry and nothing expired, the cached shop is reused.
			int nowdate = MonoSingleton<MyUserData>.instance.srvData.srvTime.Month * 100 + MonoSingleton<MyUserData>.instance.srvData.srvTime.Day;
			if (!isExpire && MonoSingleton<MyUserData>.instance.EnterShopDate == nowdate)
			{
				shop_wait_res = false;
				return;
			}
		}
		Request_Shop_Enter req = new Request_Shop_Enter();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		// Android reports GooglePlay and iPhone AppStore; any other platform, such as the editor,
		// falls back to GooglePlay.
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
		{
			req.mkt = (int)MarketType.GooglePlay;
		}
		else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			req.mkt = (int)MarketType.AppStore;
		}
		else
		{
			req.mkt = (int)MarketType.GooglePlay;
		}
		Debug.Log("Request_Shop_Enter2");

		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Shop_Enter, req);
	}
	
	void Handle_Response_Shop_Enter( ref string _json )
	{
		Response_Shop_Enter res = JsonConvert.DeserializeObject<Response_Shop_Enter>(_json);
	
		MonoSingleton<MyUserData>.instance.srvShop = null;
		// The whole shop is replaced by the reply.
		MonoSingleton<MyUserData>.instance.srvShop = res;
		
		//세팅 후 시간값 넣어주기
		foreach(PackageProduct _product in MonoSingleton<MyUserData>.instance.srvShop.thePackageList)
		{
			_product.timesec = GameManager.GametimeSinceStartup;
		}
		LobbyGUIManager.Instance.EnterShopMakeList();
		
		// The date key comes from the reply's server_cur, e.g. 25 December gives 1225;
		// Request_Shop_Enter compares it with a key from srvData.srvTime.
		MonoSingleton<MyUserData>.instance.EnterShopDate = res.server_cur.Month*100 + res.server_cur.Day;

		LobbyGUIManager.Instance.UpdateShop_Dot();

		// Released only after the shop data, list and dot are updated.
		this.shop_wait_res = false;
	}
	
	public void Request_Shop_CommonPackage_Buy(ShopCorner _conner, long _sicode)
	{
		//Shop Corner 상품 분류 1 ~ 10
		//상품 코드 sicode
		Request_Shop_CommonPackage_Buy req = new Request_Shop_CommonPackage_Buy();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;	
		req.corner = _conner;
		req.SICODE = _sicode;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Shop_CommonPackage_Buy, req);
	}
	
	void Handle_Response_Shop_CommonPackage_Buy( ref string _json )
	{
		Response_Shop_CommonPackage_Buy res = JsonConvert.DeserializeObject<Response_Shop_CommonPackage_Buy>(_json);

		//업데이트가 되서 넘겨져온 자원의 수치만 반영시킨다.
		if(res.fcPack.GOLD != null)
			MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = res.fcPack.GOLD;
		if(res.fcPack.GEM != null)
			MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = res.fcPack.GEM;
		
		if(MonoSingleton<MyUserData>.instance.srvShop.thePackageList != null)
		{
			// Clear empties the old list object itself, so anything else holding that list sees it
			// empty.
			MonoSingleton<MyUserData>.instance.srvShop.thePackageList.Clear();
		}
		MonoSingleton<MyUserData>.instance.srvShop.thePackageList = null;
		MonoSingleton<MyUserData>.instance.srvShop.thePackageList = res.thePackageList;
		// A package purchase can send items to the mailbox, so the new-mail count and dot are
		// updated here.
		MonoSingleton<MyUserData>.instance.srvData.Mail_NewCount = res.newmailcnt;
		LobbyGUIManager.Instance.UpdateMail_Dot();

		LobbyGUIManager.Instance.UpdateItem();
		PageManager.Instance.OpenPageParam<Response_Shop_CommonPackage_Buy>("Popup_Common0", res);

		// When banneroff is set, the stored banner is dropped and the mini banner redrawn.
		if(res.banneroff)
		{
			MonoSingleton<MyUserData>.instance.srvData.banner = null;
			LobbyGUIManager.Instance.SetMiniBanner();
		}
	}

	//일일 카드
	public void Request_Shop_DailyCard_Buy(int _buyCount, long _sicode, int _orderid)
	{
		Request_Shop_DailyCard_Buy req = new Request_Shop_DailyCard_Buy();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;		
		req.buycnt = _buyCount;
		req.corner = ShopCorner.DailyCard;
		req.SICODE = _sicode;
		req.orderid = _orderid;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Shop_DailyCard_Buy, req);
	}
	
	void Handle_Response_Shop_DailyCard_Buy( ref string _json )
	{
		Response_Shop_DailyCard_Buy res = JsonConvert.DeserializeObject<Response_Shop_DailyCard_Buy>(_json);
		// Assets are merged before the daily corner is stored, then the detail popup is told.
		AssetsUpdatePackByRewarding(res.updateinfo);
		ShopDailyCardUpdate(res.theDailyCardCorner);
		
		PageManager.Instance.GetPageGameObject("Popup_Character_Detail").SendMessage("Handle_Response_Shop_DailyCard_Buy", res, SendMessageOptions.RequireReceiver);
	}
	
	public void Request_Shop_Dice_Buy(long _sicode)
	{
		Request_Shop_Dice_Buy req = new Request_Shop_Dice_Buy();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;		
		req.corner = ShopCorner.Dice;
		req.SICODE = _sicode;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Shop_Dice_Buy, req);
	}
	
	void Handle_Response_Shop_Dice_Buy( ref string _json )
	{
		Response_Shop_Dice_Buy res = JsonConvert.DeserializeObject<Response_Shop_Dice_Buy>(_json);
		// Event name includes the item code, e.g. Buy_Dice_ followed by SICODE.
		MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(string.Format("Buy_Dice_{0}", res.SICODE));
		AssetsUpdatePackByRewarding(res.updateinfo);
		ShopDiceCardUpdate();
		
		PageManager.Instance.GetPageGameObject("Popup_Character_Detail").SendMessage("Handle_Response_Shop_Dice_Buy", res, SendMessageOptions.RequireReceiver);
	}
	
	public void Request_Dice_Reroll(long _sid)
	{
		Request_Dice_Reroll req = new Request_Dice_Reroll();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;		
		req.ctype = RewardType.DICE;
		req.dice_sid = _sid;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Dice_Reroll, req);
	}
	
	void Handle_Response_Dice_Reroll( ref string _json )
	{
		Response_Dice_Reroll res = JsonConvert.DeserializeObject<Response_Dice_Reroll>(_json);
		AssetsUpdatePackByRewarding(res.updateinfo);
		MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Dice_ReRoll");
		
		// A returned rerolled die is written through Util.UpdateCard_SID and redrawn after the
		// general merge.
		if(res.synch_dice != null)
		{
			Util.UpdateCard_SID(res.synch_dice);
			LobbyGUIManager.Instance.UpdateCard(res.synch_dice);
		}
		
		PageManager.Instance.GetPageGameObject("Popup_Character_Detail").SendMessage("Handle_Response_Dice_Reroll", res, SendMessageOptions.RequireReceiver);
	}
	
	public void Request_Shop_TreasureBox_Buy(long _sicode)
	{
		Request_Shop_TreasureBox_Buy req = new Request_Shop_TreasureBox_Buy();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;		
		//상자의 종류가 //5.CHEST_KILLPOINT 6.CHEST_BOSSKILL 7.CHEST_COMBOMATCH 선택하여 구입할수있어서 서버에서 상자종류 보.낼.필.요.x
		req.SICODE = _sicode;//정해진 구입 상품의 코드
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Shop_TreasureBox_Buy, req);
	}
	
	void Handle_Response_Shop_TreasureBox_Buy( ref string _json )
	{
		Response_Shop_TreasureBox_Buy res = JsonConvert.DeserializeObject<Response_Shop_TreasureBox_Buy>(_json);
		// Event name includes the bought box's item code.
		MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(string.Format("Open_Chest_{0}", res.SICODE));
		AssetsUpdatePackByRewarding(res.updateinfo);
		
		PageManager.Instance.GetPageGameObject("Popup_Gacha_Open").SendMessage("Handle_Response_Shop_TreasureBox_Buy", res, SendMessageOptions.RequireReceiver);
	}

	public void Request_Shop_CommonProduct_Buy(long _sicode, bool _isGold)
	{
		Request_Shop_CommonProduct_Buy req = new Request_Shop_CommonProduct_Buy();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.SICODE = _sicode;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Shop_CommonProduct_Buy, req);
		
		// The gold or gem animation plays right after sending, before the reply.
		if (_isGold)
		{
			LobbyGUIManager.Instance.GetGoldPlay_Shop(_sicode);
		}
		else
			LobbyGUIManager.Instance.GetGemPlay_Shop(_sicode);
	}
	
	void Handle_Response_Shop_CommonProduct_Buy( ref string _json )
	{
		Response_Shop_CommonProduct_Buy res = JsonConvert.DeserializeObject<Response_Shop_CommonProduct_Buy>(_json);
		AssetsUpdatePackByRewarding(res.updateinfo);

		// Each received gold or gem entry drives the matching GUI gain with its v1 amount; gold
		// also logs an analytics event.
		foreach(ItemCommonDesc commondata in res.updateinfo.rcvinfos)
		{
			if((RewardType)commondata.type == RewardType.GOLD)
			{
				LobbyGUIManager.Instance.GetGold(commondata.v1);
				MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
				MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Charge_Gold");
			}
			if((RewardType)commondata.type == RewardType.GEM)
			{
				LobbyGUIManager.Instance.GetGem(commondata.v1);
			}
		}
	}

	public void Request_ConvertGoldIntoGem(int _needGold)
	{
		Request_ConvertGoldIntoGem req = new Request_ConvertGoldIntoGem();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.needGold = _needGold;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_ConvertGoldIntoGem, req);
		// Plays the gold animation as soon as the request is sent, with no wait for the reply.
		LobbyGUIManager.Instance.GetGoldPlay(Vector3.zero, 5);
	}
	
	void Handle_Response_ConvertGoldIntoGem( ref string _json )
	{
		Response_ConvertGoldIntoGem res = JsonConvert.DeserializeObject<Response_ConvertGoldIntoGem>(_json);
		AssetsUpdatePackByRewarding(res.updateinfo);

		// Gold and gem entries each update their GUI with their own v1 amount.
		foreach(ItemCommonDesc commondata in res.updateinfo.rcvinfos)
		{
			if((RewardType)commondata.type == RewardType.GOLD)
				LobbyGUIManager.Instance.GetGold(commondata.v1);
			
			if((RewardType)commondata.type == RewardType.GEM)
				LobbyGUIManager.Instance.GetGem(commondata.v1);
		}
	}

	/// <summary>
	/// First step of a store purchase: the server returns a sequence, handed to _dele, which the
	/// flow later sends back with the receipt or a cancel.
	/// </summary>
	public void Request_Purchase_Prepare(ShopCorner _corner, long _SICODE, int _mkt, int _pktype, DeleGenericOneParam<long> _dele)
	{
		deleResPurchase = _dele;

        Request_Purchase_Prepare req = new Request_Purchase_Prepare();
        req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;		
        req.corner = (int)_corner;
        req.SICODE = _SICODE;
        req.mkt = _mkt;
        req.pktype = _pktype;

        MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Purchase_Prepare, req);

		// Only the GEM corner plays the gem animation here.
		if(_corner == ShopCorner.GEM)
		{
			LobbyGUIManager.Instance.GetGemPlay_Shop(_SICODE);
		}
	}
	
	void Handle_Response_Purchase_Prepare( ref string _json )
	{
		Response_Purchase_Prepare res = JsonConvert.DeserializeObject<Response_Purchase_Prepare>(_json);

		// Only a SUCCESS reply delivers the sequence and clears the callback.
		if(res.rt == ResultCode.SUCCESS)
		{
			if(deleResPurchase != null)
			{
				deleResPurchase(res.sequence);
				deleResPurchase = null;
			}
		}
	}
	
	/// <summary>
	/// Sends the store receipt and signature with the sequence from Request_Purchase_Prepare.
	/// </summary>
	public void Request_Purchase_Success(string _ReceiptData, long _sequence, string _SignatureData)
	{
		Request_Purchase_Success req = new Request_Purchase_Success();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.ReceiptData = _ReceiptData;
		req.sequence = _sequence;
		req.SignatureData = _SignatureData;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Purchase_Success, req);
	}

	void Handle_Response_Purchase_Success( ref string _json )
	{
		Response_Purchase_Success res = JsonConvert.DeserializeObject<Response_Purchase_Success>(_json);
		
		//각 상품에 sicode값이 돌아오기때문에 상품을 sicode를 통해서 찾아낸다.
		string sicode = string.Empty;

		// Maps the returned SICODE to the store product id by scanning package and gem entries;
		// the last match wins, and with no match the id stays empty.
		foreach(GameObject _obj in LobbyGUIManager.Instance.shop.lsPackage)
		{
			ShopItemController ctr = _obj.GetComponent<ShopItemController>();
			if(ctr.sicode == res.SICODE)
			{
				sicode = ctr.mktProductId;
			}
		}

		foreach(GameObject _obj in LobbyGUIManager.Instance.shop.lsGem)
		{
			ShopItemController ctr = _obj.GetComponent<ShopItemController>();
			if(ctr.sicode == res.SICODE)
			{
				sicode = ctr.mktProductId;
			}
		}

		// The purchase result is reported with the resolved product id.
		if (res.rt == ResultCode.SUCCESS)
		{
			SDKManager.FabricAnswerPurchase(true, sicode);
		}
		else
		{
			SDKManager.FabricAnswerPurchase(false, sicode);
		}

		//젬 상점이라면 업데이트 받아주기
		if(res.corner == ShopCorner.GEM)
		{
			AssetsUpdatePackByRewarding(res.updateinfo);
			foreach(ItemCommonDesc commonData in res.updateinfo.rcvinfos)
			{
				if((RewardType)commonData.type == RewardType.GEM)
					LobbyGUIManager.Instance.GetGem(commonData.v1);
			}
		}
		else
		{
			if(MonoSingleton<MyUserData>.instance.srvShop.thePackageList != null)
			{
				MonoSingleton<MyUserData>.instance.srvShop.thePackageList.Clear();
			}
			MonoSingleton<MyUserData>.instance.srvShop.thePackageList = null;
			MonoSingleton<MyUserData>.instance.srvShop.thePackageList = res.thePackageList;
			MonoSingleton<MyUserData>.instance.srvData.Mail_NewCount = res.newmailcnt;
			LobbyGUIManager.Instance.UpdateMail_Dot();

			LobbyGUIManager.Instance.UpdateItem();
			PageManager.Instance.OpenPageParam<Response_Purchase_Success>("Popup_Common0", res);
		}

		// For Packages this writes the same new-mail count as the branch above and refreshes the
		// dot again.
		if(res.corner == ShopCorner.Packages)
		{
			MonoSingleton<MyUserData>.instance.srvData.Mail_NewCount = res.newmailcnt;
			LobbyGUIManager.Instance.UpdateMail_Dot();
		}

		if(res.banneroff)
		{
			MonoSingleton<MyUserData>.instance.srvData.banner = null;
			LobbyGUIManager.Instance.SetMiniBanner();
		}
	}
	
	public void Request_Purchase_Cancel(long _sequence)
	{
		Request_Purchase_Cancel req = new Request_Purchase_Cancel();
		req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		req.sKey = MonoSingleton<MessageManager>.instance.guestLogInResponse.sKey;
		req.sequence = _sequence;
		MonoSingleton<WebSocketManager>.instance.SendBinData((int)LobbyProtocolType.Request_Purchase_Cancel, req);
	}
	
	void Handle_Response_Purchase_Cancel( ref string _json )
	{
		// The cancel reply is deserialized and not used further.
		Response_Purchase_Cancel res = JsonConvert.DeserializeObject<Response_Purchase_Cancel>(_json);
	}
}
