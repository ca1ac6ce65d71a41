/*
 * Handles the game-room traffic during the local player's turn. BinaryReceived takes a protocol
 * type and its JSON body and picks a handler by type. Each handler deserializes the JSON with
 * Newtonsoft into the matching protocol class. Most handlers then pass that object to
 * ActorManager.PlayActor under a key equal to the class name, while a few drive InGameManager or
 * GameGUIManager directly or update MyUserData first. The public Request, Reply and Ack methods
 * work the other way: each fills a request with the current match's room id and the login user id,
 * then sends it through WebSocketGameManager.SendBinData under the matching protocol type.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json;

/// <summary>
/// One shared state object, reached through Instance. Its only field is that instance, so all turn
/// data lives in the managers it calls rather than here.
/// </summary>
public class WebSocketGameStateTurnMy : WebSocketGameState
{
	private static volatile WebSocketGameStateTurnMy instance;
	/// <summary>
	/// The constructor is private, so Instance is the only way code outside the class can get this
	/// object.
	/// </summary>
	private WebSocketGameStateTurnMy() { }
	public  static WebSocketGameStateTurnMy Instance
	{
		get
		{
			// The object is created on the first read of Instance. Every later read returns that
			// same object, so all callers share one handler.
			if (instance == null)
			{
				instance = new WebSocketGameStateTurnMy();
			}
			return instance; } }
	/// <summary>
	/// Open and Close are empty for this state, so entering or leaving it neither sets up nor tears
	/// down anything in this class.
	/// </summary>
	public override void Open() { }
	public override void Close()  { }

	/// <summary>
	/// The protocol type alone selects the handler, and each handler parses the JSON itself into
	/// the class named by that type. The string is passed by ref, but the handlers here only read
	/// it.
	/// </summary>
	public override void BinaryReceived(DLL_Common.Protocol.GameRoom.GameRoomProtocolType _type, string _json)
	{
		// 해당 상태가 아닌 것 제외하고 모두
		switch (  _type )
		{
			case GameRoomProtocolType.Notice_PrepareTurn:		Handle_GameRoomServer_Notice_PrepareTurn( ref _json ); break;		// 자신 턴 공지  (SpecificActor                     )
			case GameRoomProtocolType.Notice_StartTurn:			Handle_GameRoomServer_Notice_StartTurn( ref _json ); break;			// 자신 턴 공지  (SpecificActor                     )
			// Response_RollMovingDice has a case with no action, so it is consumed quietly instead
			// of falling through to the default branch and its log line.
			case GameRoomProtocolType.Response_RollMovingDice:																																				// 주사위를 굴려라
																																																				break;
			case GameRoomProtocolType.Notice_RollMovingDice:		Handle_GameRoomServer_Notice_RollMovingDice(ref _json); break;  	   // 주사위를 굴려라
			case GameRoomProtocolType.Notice_RollMovingDiceByDoubleAsk: Handle_GameRoomServer_Notice_RollMovingDiceByDoubleAsk(ref _json); break;  	   // 주사위 두배로 굴을래? 
			case GameRoomProtocolType.Notice_WarpAsk:			Handle_GameRoomServer_Notice_WarpAsk(ref _json); break;            // 겜모드 무조건워프 날려라
			case GameRoomProtocolType.Notice_WarpMoving:			Handle_GameRoomServer_Notice_WarpMoving(ref _json); break;         // 워프 끝
			case GameRoomProtocolType.Notice_FortressBuildAsk:	Handle_GameRoomServer_Notice_FortressBuildAsk(ref _json); break;	// 타일건설해라 
			case GameRoomProtocolType.Notice_ReplyFortressBuildAsk_Build: Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Build(ref _json);break;	// go 건설해라
			case GameRoomProtocolType.Notice_ReplyFortressBuildAsk_Nothing: Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing(ref _json);break;	// no 했어요 넘어갈게요

			case GameRoomProtocolType.Notice_UsingSkillAsk:				Handle_GameRoomServer_Notice_UsingSkillAsk(ref _json);break; // 스킬 사용 의향 물어보자 
			case GameRoomProtocolType.Notice_RollCombatDiceForCaptainCombatAsk: Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombatAsk(ref _json);break;   // 캡틴전둘래 ? 
			case GameRoomProtocolType.Notice_RollCombatDiceForCaptainCombat: Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombat(ref _json); break;   // 캡틴전루틴
			case GameRoomProtocolType.Notice_CaptainCombat:				Handle_GameRoomServer_Notice_CaptainCombat(ref _json); break;	// 캡틴전전투결과
			case GameRoomProtocolType.Notice_AvoidCaptainBattle:			Handle_GameRoomServer_Notice_AvoidCaptainBattle(ref _json); break;	// 캡틴전 회피 
			case GameRoomProtocolType.Notice_FortressAttackInvader:		Handle_GameRoomServer_Notice_FortressAttackInvader(ref _json); break;// 포격 연사공격
			case GameRoomProtocolType.Notice_SiegeWarAsk:				Handle_GameRoomServer_Notice_SiegeWarAsk(ref _json); break; // 동맹전에 물어보기 
			case GameRoomProtocolType.Notice_ReplySiegeWarAsk_PayToll:	Handle_GameRoomServer_Notice_ReplySiegeWarAsk_PayToll(ref _json); break; // 통행료 결과 
			case GameRoomProtocolType.Notice_RollCombatDiceForSiegeWarAsk: Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWarAsk(ref _json); break; // 동맹전전 둘래
			case GameRoomProtocolType.Notice_RollCombatDiceForSiegeWar:	Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWar(ref _json); break; // 동맹전전 루틴
			case GameRoomProtocolType.Notice_ReplySiegeWarAsk_Battle:	Handle_GameRoomServer_Notice_ReplySiegeWarAsk_Battle(ref _json); break; //  동맹전 전투 결과 
			case GameRoomProtocolType.Notice_RollCombatDiceForBossCombatAsk: Handle_GameRoomServer_Notice_RollCombatDiceForBossCombatAsk(ref _json); break; //보스전 연전둘래
			case GameRoomProtocolType.Notice_RollCombatDiceForBossCombat: Handle_GameRoomServer_Notice_RollCombatDiceForBossCombat(ref _json); break; //보스전 연전루틴
			case GameRoomProtocolType.Notice_BossCombat:					Handle_GameRoomServer_Notice_BossCombat(ref _json); break; //보스전 전투 결과

			case GameRoomProtocolType.Response_UsingSkill:				Handle_GameRoomServer_Response_UsingSkill(ref _json); break;          // 돌진 워프 수리 점령 방어  이동스킬
			case GameRoomProtocolType.Notice_UsingSkill:					Handle_GameRoomServer_Notice_UsingSkill(ref _json); break;            // 돌진 워프 수리 점령 방어 이동 스킬
			case GameRoomProtocolType.Response_UsingShipSkillAtOnce:		Handle_GameRoomServer_Response_UsingShipSkillAtOnce(ref _json); break;            // 접근 사용요청
			case GameRoomProtocolType.Notice_WarpMovingAtOnce:			Handle_GameRoomServer_Notice_WarpMovingAtOnce(ref _json); break;            // 워프 견인 결과
			case GameRoomProtocolType.Notice_WarpMovingByCrewCard:       Handle_Notice_WarpMovingByCrewCard(ref _json); break;            // 크루카드 이동 워프 결과
			case GameRoomProtocolType.Notice_EndGame:					Handle_GameRoomServer_Notice_EndGame(ref _json); break;             // GameEnd
			case GameRoomProtocolType.Notice_GameResult:					Handle_GameRoomServer_Notice_GameResult(ref _json); break;             // GameEnd
			case GameRoomProtocolType.Response_Tutorial_Skip:			Handle_GameRoomServer_Response_Tutorial_Skip(ref _json); break;   // 튜토리얼 스킵 결과
			// Any protocol type without a case above is only logged with its name and is otherwise
			// dropped.
			default:																	Util.Log( "Can't Find Match PtorocolType : " + _type.ToString(), LogOption.HeadInfo );                                         break;
		}
	}

	////////////////////////////////////////
	// 자신 턴 공지 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_PrepareTurn( ref string _json)
	{
		// The key string passed to PlayActor is the protocol class name. Every actor-driven
		// handler below follows this pattern, so a new case should keep the key and the class in
		// step.
		DLL_Common.Protocol.GameRoom.Notice_PrepareTurn protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_PrepareTurn>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_PrepareTurn>("Notice_PrepareTurn", protocol);
	}

	////////////////////////////////////////
	// 자신 턴 공지 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_StartTurn( ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Notice_StartTurn protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_StartTurn>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_StartTurn>("Notice_StartTurn", protocol);
	}

	////////////////////////////////////////
	// 주사위 굴리기 
	////////////////////////////////////////
	public void RollMovingDice(int _gagebar)
	{
		// Sends the normal dice roll. bUseC is false and c_1 and c_2 are not set, so only the
		// caller's gauge value travels with the room and user ids.
		DLL_Common.Protocol.GameRoom.Request_RollMovingDice request		= new DLL_Common.Protocol.GameRoom.Request_RollMovingDice();
		request.bUseC													= false;
		request.gagebar													= _gagebar;
		// grid comes from the current match in WebSocketGameManager and uid from MessageManager's
		// login response. Every request and ack in this class fills these two fields the same way
		// before sending.
		request.grid													= MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid														= MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(  GameRoomProtocolType.Request_RollMovingDice, request );
	}

	////////////////////////////////////////
	// X1 치트 주사위 굴리기 
	////////////////////////////////////////
	public void RollMovingDiceCheat(int _gagebar, int _cheat1, int _cheat2)
	{
		// Builds the same request as RollMovingDice, but sets bUseC to true and writes the two
		// extra values into c_1 and c_2. For example, RollMovingDiceCheat(50, 3, 4) sends gagebar
		// 50 with c_1 = 3 and c_2 = 4.
		DLL_Common.Protocol.GameRoom.Request_RollMovingDice request		= new DLL_Common.Protocol.GameRoom.Request_RollMovingDice();
		request.bUseC													= true;
		request.c_1														= _cheat1;
		request.c_2														= _cheat2;
		request.gagebar													= _gagebar;
		request.grid													= MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid														= MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(  GameRoomProtocolType.Request_RollMovingDice, request );
	}

	////////////////////////////////////////
	// 주사위 굴리기 결과
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_RollMovingDice(ref string _json)
	{
        // All in-game UI is hidden before the notice is parsed and the roll actor plays, so
        // nothing left over from before the roll stays on screen while it runs.
        InGameManager.Instance.AllHide_UI();

        DLL_Common.Protocol.GameRoom.Notice_RollMovingDice protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollMovingDice>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollMovingDice>("Notice_RollMovingDice", protocol);
	}

	////////////////////////////////////////
	// 주사위 다시 굴리기?
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_RollMovingDiceByDoubleAsk(ref string _json)
	{
		// 1. Json 해석
		DLL_Common.Protocol.GameRoom.Notice_RollMovingDiceByDoubleAsk protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollMovingDiceByDoubleAsk>(_json);

		// 자신 차례일때만 
		if( protocol.ownerUID == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
		{
			// 2. GUI
			GameGUIManager.Instance.SetSkillTimeBeforeMove();
			// Only the player named in ownerUID gets the before-move skill timing, a readied dice
			// and the dice preview. The check compares against the uid stored in MyUserData, while
			// the outgoing requests use the login response's uId.
			InGameManager.Instance.ReadyDiceMy();
			InGameManager.Instance.SetDicePreviewMy();
		}



        // The tutorial target is set no matter who owns the notice. It needs both a tuto value in
        // the notice and an existing tutorial object on the GUI; if either is null, the step is
        // skipped.
        if (null != protocol.tuto)
        {
			if (null != GameGUIManager.Instance.tutorial)
			GameGUIManager.Instance.tutorial.SetTutorialOn_Target(protocol.tuto);
        }
    }

    ////////////////////////////////////////
    // 워프타일에 도착함
    ////////////////////////////////////////
    private void Handle_GameRoomServer_Notice_WarpAsk(ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Notice_WarpAsk protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_WarpAsk>(_json);
        // The warp choice belongs only to the player named in who. For anyone else, the notice is
        // logged and returned from before any actor plays.
        if(protocol.who != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
			Util.Log(string.Format("Handle_GameRoomServer_Notice_WarpAsk : Other ID"), LogOption.HeadInfo);
			return;
		}
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_WarpAsk>("Notice_WarpAsk", protocol);
	}

	////////////////////////////////////////
	// 워프타일에 도착했다는 회신을 보낸다
	////////////////////////////////////////
	public void Reply_WarpAsk(int _destTile)
	{
		// 1. Request 전송

		DLL_Common.Protocol.GameRoom.Reply_WarpAsk request	= new DLL_Common.Protocol.GameRoom.Reply_WarpAsk();
		// dest carries the destination tile chosen by the caller, and the rest of the request is
		// just the room and user ids.
		request.dest										= _destTile;
		request.grid										= MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid											= MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(  GameRoomProtocolType.Reply_WarpAsk, request );
	}

	////////////////////////////////////////
	// 워프 이동 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_WarpMoving(ref string _json)
	{
		// Ack_Notice_WarpMoving below takes this same notice type and reads only its nSeq, so the
		// parsed object is the one to hand over when acknowledging.
		DLL_Common.Protocol.GameRoom.Notice_WarpMoving protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_WarpMoving>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_WarpMoving>("Notice_WarpMoving", protocol);
	}

	//워프 이동 끝
	public void Ack_Notice_WarpMoving(DLL_Common.Protocol.GameRoom.Notice_WarpMoving _notice)
	{
		// Confirms a warp notice by echoing its nSeq in an Ack_NoticeRead. Only nSeq is read from
		// the notice, so passing a different notice would acknowledge the wrong sequence.
		DLL_Common.Protocol.GameRoom.Ack_NoticeRead ack		=new DLL_Common.Protocol.GameRoom.Ack_NoticeRead();
		ack.grid											= MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		ack.uid												= MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		ack.nSeq											= _notice.nSeq;
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, ack);
	}
	
	////////////////////////////////////////
	// 타일 건설에 대해 물어보자 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_FortressBuildAsk(ref string _json)
	{
		// The skill timing switches to the before-build phase before the notice is parsed.
		// ReadyTilePurchase therefore runs with the new timing already set, and only then are the
		// buttons made idle-able.
		GameGUIManager.Instance.SetSkillTimeBeforeBuild();

		DLL_Common.Protocol.GameRoom.Notice_FortressBuildAsk protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_FortressBuildAsk>(_json);
		// The parsed notice goes to InGameManager instead of an actor, so the purchase prompt is
		// prepared there directly.
		InGameManager.Instance.ReadyTilePurchase( protocol );
		GameGUIManager.Instance.buttonManager.All_Idle_Able();
	}


	////////////////////////////////////////
	// 타일 건설 시도 와 회신 
	//   -> 성공/실패/동일건설 3가지 회신 가능
	////////////////////////////////////////
	public void Reply_FortressBuildAsk(bool _bBuild)
	{
		// bBuild carries the yes or no answer. The two notices Notice_ReplyFortressBuildAsk_Build
		// and Notice_ReplyFortressBuildAsk_Nothing are the replies this class dispatches for this
		// exchange.
		DLL_Common.Protocol.GameRoom.Reply_FortressBuildAsk request = new DLL_Common.Protocol.GameRoom.Reply_FortressBuildAsk();
		request.bBuild												= _bBuild;
		request.grid												= MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid													= MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(  GameRoomProtocolType.Reply_FortressBuildAsk, request );
	}
	
	////////////////////////////////////////
	// Notice- 건설 성공 결과 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Build(ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build>(_json);
		// The build notice is handed whole to its actor, and nothing else in this class reacts to
		// it.
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build>("Notice_ReplyFortressBuildAsk_Build", protocol);
	}	
	
	////////////////////////////////////////
	// Notice 건설 안하기로함 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing(ref string _json)
	{
		Util.Log(string.Format("Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing"), "0000FF");
		DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Nothing protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Nothing>(_json);
	}
	////////////////////////////////////////
	// 스킬 사용의향을 물어보자 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_UsingSkillAsk(ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Notice_UsingSkillAsk protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_UsingSkillAsk>(_json);
		// The skill-use question goes straight to its actor without any owner check or GUI change
		// in this class.
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_UsingSkillAsk>("Notice_UsingSkillAsk", protocol);
	}

	////////////////////////////////////////
	// 캡틴 교전 대비 연사용 회신 메세지 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombatAsk( ref string _json )
	{
		// The captain-combat question goes to its actor. The matching answer, with its gauge
		// value, leaves through Reply_RollCombatDiceForCaptainCombat.
		DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombatAsk protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombatAsk>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombatAsk>("Notice_RollCombatDiceForCaptainCombatAsk", protocol);
	}

	////////////////////////////////////////
	// 캡틴 전투의 연사공격의 실제 연사를 계속할지
	////////////////////////////////////////
	public void Reply_RollCombatDiceForCaptainCombat(int _gagebar)
	{
		// gagebar is passed through unchanged. This reply and the siege and boss replies build
		// requests of the same shape and differ only in class and protocol type.
		DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForCaptainCombat request = new DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForCaptainCombat();
		request.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		request.gagebar = _gagebar;
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForCaptainCombat, request);
	}

	////////////////////////////////////////
	// 캡틴 전투의 연사공격의 실제 연사 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombat( ref string _json )
	{
		DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombat protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombat>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombat>("Notice_RollCombatDiceForCaptainCombat", protocol);
	}

	////////////////////////////////////////
	// 캡틴전판정
    //   -> 판정 이후는 InGameManager.cs로 처리 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_CaptainCombat( ref string _json )
	{
		// The combat result is handed to its actor. As the existing header notes, InGameManager
		// takes over after the verdict.
		DLL_Common.Protocol.GameRoom.Notice_CaptainCombat protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_CaptainCombat>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_CaptainCombat>("Notice_CaptainCombat", protocol);
	}

	////////////////////////////////////////
	//캡틴전 회피 
    //   -> 판정 이후는 InGameManager.cs로 처리 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_AvoidCaptainBattle( ref string _json )
	{
		DLL_Common.Protocol.GameRoom.Notice_AvoidCaptainBattle protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_AvoidCaptainBattle>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_AvoidCaptainBattle>("Notice_AvoidCaptainBattle", protocol);
	}

	////////////////////////////////////////
	//포격 연사 공격 
    //   -> 판정 이후는 InGameManager.cs로 처리 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_FortressAttackInvader( ref string _json )
	{
		// The fortress barrage notice follows the same pattern: parse, then play the actor keyed
		// by its class name.
		DLL_Common.Protocol.GameRoom.Notice_FortressAttackInvader protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_FortressAttackInvader>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_FortressAttackInvader>("Notice_FortressAttackInvader", protocol);
	}


	////////////////////////////////////////
	//동맹전 - 통행료 선택할까 전투 할까?  
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_SiegeWarAsk( ref string _json )
	{
		// As with the build question, the skill timing is set first, here to before-attack.
		// InGameManager then shows the toll-or-fight choice, and the buttons are made idle-able
		// last.
		GameGUIManager.Instance.SetSkillTimeBeforeAttack();

		DLL_Common.Protocol.GameRoom.Notice_SiegeWarAsk protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_SiegeWarAsk>(_json);
		InGameManager.Instance.TileFightAsk(protocol);
		GameGUIManager.Instance.buttonManager.All_Idle_Able();
	}

	////////////////////////////////////////
	// 동맹전2 - 선택한 결과 보냄 
	////////////////////////////////////////
	public void Reply_SiegeWarAsk( bool _battle )
	{
		// Only a bool crosses in from the caller. The method turns it into the Decision enum so
		// the server receives one of its two named values.
		DLL_Common.Protocol.GameRoom.Reply_SiegeWarAsk request = new DLL_Common.Protocol.GameRoom.Reply_SiegeWarAsk();
		// true chooses to fight (Battle); false pays the toll (PayToll).
		if (_battle == true) request.decision = DLL_Common.Protocol.GameRoom.Reply_SiegeWarAsk.Decision.Battle;
		else request.decision = DLL_Common.Protocol.GameRoom.Reply_SiegeWarAsk.Decision.PayToll;
		request.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_SiegeWarAsk, request);
	}

	////////////////////////////////////////
	// 동맹전 - 통행료 처리 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_ReplySiegeWarAsk_PayToll(ref string _json)
	{
		// The toll result skips ActorManager and goes straight to InGameManager.TileFightPayToll.
		// Ack_Notice_ReplySiegeWarAsk_PayToll below acknowledges it using the notice's nSeq.
		DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_PayToll protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_PayToll>(_json);
		InGameManager.Instance.TileFightPayToll(protocol);
	}

	//동맹전 - 통행료 처리 끝
	public void Ack_Notice_ReplySiegeWarAsk_PayToll(DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_PayToll _notice)
	{
		DLL_Common.Protocol.GameRoom.Ack_NoticeRead ack = new DLL_Common.Protocol.GameRoom.Ack_NoticeRead();
		ack.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		ack.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		ack.nSeq = _notice.nSeq;
		// This acknowledgement is sent as Ack_NoticeRead, the same one used after a warp move,
		// and carries the toll notice's nSeq.
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, ack);
	}

	////////////////////////////////////////
	// 동맹전 - 전투시 연사공격할까?  
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWarAsk( ref string _json )
	{
		// The skill range is turned off and every button is cancelled before the actor plays, so
		// no skill or button input stays active during the siege combat question. The boss
		// question repeats these steps in the same order.
		DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWarAsk protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWarAsk>(_json);
		// 나의 스킬 버튼은 안보임
		GameGUIManager.Instance.SetSkillRangeOff();
		GameGUIManager.Instance.AllButtonCancle();
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWarAsk>("Notice_RollCombatDiceForSiegeWarAsk", protocol);
	}


	////////////////////////////////////////
	// 동맹전 전투의 연사공격 회신 
	////////////////////////////////////////
	public void Reply_RollCombatDiceForSiegeWar(int _gagebar)
	{
		// Carries the caller's gauge value for the siege combat roll, together with the room and
		// user ids.
		DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForSiegeWar request = new DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForSiegeWar();
		request.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		request.gagebar = _gagebar;
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForSiegeWar, request);
	}

	////////////////////////////////////////
	// 동맹전 전투의 연사공격 결과 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWar( ref string _json )
	{
		// The siege roll result and the final siege battle result below each go to their own actor
		// under their own class-name key.
		DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWar protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWar>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWar>("Notice_RollCombatDiceForSiegeWar", protocol);
	}

	////////////////////////////////////////
	//동맹전 결과 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_ReplySiegeWarAsk_Battle( ref string _json )
	{
		DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_Battle protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_Battle>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_Battle>("Notice_ReplySiegeWarAsk_Battle", protocol);
	}


	////////////////////////////////////////
	// 보스전 - 보스교전 연사공격을 하겠냐고 물어본다 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_RollCombatDiceForBossCombatAsk(ref string _json)
	{
		// Uses the same three steps as the siege question: parse, clear the skill range and
		// buttons, then play the actor.
		DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombatAsk protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombatAsk>(_json);
		// 나의 스킬 버튼은 안보임
		GameGUIManager.Instance.SetSkillRangeOff();
		GameGUIManager.Instance.AllButtonCancle();
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombatAsk>("Notice_RollCombatDiceForBossCombatAsk", protocol);
	}

	////////////////////////////////////////
	// 보스전 - 보스교전 연사공격 작동여부 회신
	////////////////////////////////////////
	public void Reply_RollCombatDiceForBossCombat(int _gagebar)
	{
		// Carries the gauge value for the boss combat roll. Its shape matches the captain and
		// siege replies.
		DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForBossCombat request = new DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForBossCombat();
		request.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		request.gagebar = _gagebar;
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForBossCombat, request);
	}

	////////////////////////////////////////
	// 보스 전투의 연사공격 결과 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_RollCombatDiceForBossCombat(ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombat protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombat>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombat>("Notice_RollCombatDiceForBossCombat", protocol);
	}

	////////////////////////////////////////
	//보스 교전 결과
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_BossCombat(ref string _json)
	{
		// The boss combat result is handed whole to its actor.
		DLL_Common.Protocol.GameRoom.Notice_BossCombat protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_BossCombat>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_BossCombat>("Notice_BossCombat", protocol);
	}

	////////////////////////////////////////
	// 스킬사용요청 - 사용할 스킬 자세 종류 
	////////////////////////////////////////
	public void Request_UsingSkill(DLL_Common.Enums.RewardType _type, long sid)
	{
		// category sends the RewardType the caller chose, and sidx sends the skill index. No GUI
		// state is changed here before sending.
		DLL_Common.Protocol.GameRoom.Request_UsingSkill request = new DLL_Common.Protocol.GameRoom.Request_UsingSkill();
		request.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		request.category = _type;
		request.sidx = sid;
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Request_UsingSkill, request);
	}
	////////////////////////////////////////
	// 스킬 반동 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Response_UsingSkill(ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Response_UsingSkill protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Response_UsingSkill>(_json);
	}
	////////////////////////////////////////
	// 돌진 워프 수리 점령 방어 이동 스킬
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_UsingSkill(ref string _json)
	{
		// Unlike the warp question, no owner check is made here before the skill actor plays.
		DLL_Common.Protocol.GameRoom.Notice_UsingSkill protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_UsingSkill>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_UsingSkill>("Notice_UsingSkill", protocol);
	}

	////////////////////////////////////////
	// 접근 스킬사용요청
	////////////////////////////////////////
	public void Request_UsingShipSkillAtOnce(long _sid, int _seq)
	{
		// The value given as _seq is sent in the dest field, and _sid is sent as sidx.
		DLL_Common.Protocol.GameRoom.Request_UsingShipSkillAtOnce request = new DLL_Common.Protocol.GameRoom.Request_UsingShipSkillAtOnce();
		request.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		request.sidx = _sid;
		request.dest = _seq;
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Request_UsingShipSkillAtOnce, request);
	}

	////////////////////////////////////////
	// 접근 스킬 사용
	////////////////////////////////////////
	private void Handle_GameRoomServer_Response_UsingShipSkillAtOnce(ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Response_UsingShipSkillAtOnce protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Response_UsingShipSkillAtOnce>(_json);
	}

	////////////////////////////////////////
	// 워프 견인 결과 
	////////////////////////////////////////
	private void Handle_GameRoomServer_Notice_WarpMovingAtOnce(ref string _json)
	{
		// The two warp-style results here, the at-once warp and the crew-card warp, each go to
		// their own actor without filtering.
		DLL_Common.Protocol.GameRoom.Notice_WarpMovingAtOnce protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_WarpMovingAtOnce>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_WarpMovingAtOnce>("Notice_WarpMovingAtOnce", protocol);
	}

	////////////////////////////////////////
	// 크루 이동 결과 
	////////////////////////////////////////
	private void Handle_Notice_WarpMovingByCrewCard(ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Notice_WarpMovingByCrewCard protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_WarpMovingByCrewCard>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_WarpMovingByCrewCard>("Notice_WarpMovingByCrewCard", protocol);
	}

	/// <summary>
	/// EndGame only plays its actor. GameResult below first updates the stored user data and plays
	/// its actor only after that.
	/// </summary>
	private void Handle_GameRoomServer_Notice_EndGame(ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Notice_EndGame protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_EndGame>(_json);
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_EndGame>("Notice_EndGame", protocol);
	}

	private void Handle_GameRoomServer_Notice_GameResult(ref string _json)
	{
		// After parsing, upgrade markers are set: a chgGrade above 0 stores rankGameSummary.bbid
		// in bbupgrade, and zero or less stores 0. For example, chgGrade 1 with bbid 7 gives
		// bbupgrade 7. In the same way, league_upgrade above 0 stores leagueSummary.lg_grade in
		// clupgrade, and otherwise 0.
		DLL_Common.Protocol.GameRoom.Notice_GameResult protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_GameResult>(_json);

		// 개인 랭킹게임 정보 갱신
		if( 0 < protocol.chgGrade)
			MonoSingleton<MyUserData>.instance.bbupgrade = protocol.rankGameSummary.bbid;
		else
            MonoSingleton<MyUserData>.instance.bbupgrade = 0;
		// 대항전 정보 갱신
		if (0 < protocol.league_upgrade)
			MonoSingleton<MyUserData>.instance.clupgrade = protocol.leagueSummary.lg_grade;
        else
            MonoSingleton<MyUserData>.instance.clupgrade = 0;

        // When medalinfo is present, srvMedal is replaced with the result of UtilEX.Clone. This
        // step runs before the bonus loop, which adds onto whatever srvMedal holds at that point.
        if (null != protocol.medalinfo)
        {
            MonoSingleton<MyUserData>.instance.srvMedal = null;
            MonoSingleton<MyUserData>.instance.srvMedal = UtilEX.Clone(protocol.medalinfo);
        }

        // 스페셜보상 메달에도 적용
        if (null != protocol.mdice_bonus)
        {
            // Each bonus entry adds its value to one srvMedal counter chosen by type: Boss to
            // takenBossMedals, Combo to combo and Ko to ko. Other types change nothing. For
            // example, takenBossMedals 3 after the clone plus a Boss entry of 2 leaves 5.
            foreach (var node in protocol.mdice_bonus.list)
            {
                if (node.type == DLL_Common.UserAssets.PowerTypes.Boss)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals += node.value;
                }
                if (node.type == DLL_Common.UserAssets.PowerTypes.Combo)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.combo += node.value;
                }
                if (node.type == DLL_Common.UserAssets.PowerTypes.Ko)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.ko += node.value;
                }
            }
        }
        // The rank and league summaries are replaced whole when the notice carries them. A missing
        // one leaves the stored summary as it was.
        if (null != protocol.rankGameSummary)
		{
			MonoSingleton<MyUserData>.instance.srvData.rankGameSummary = protocol.rankGameSummary;
		}
		if (null != protocol.leagueSummary)
		{
			MonoSingleton<MyUserData>.instance.srvData.leagueSummary = protocol.leagueSummary;
		}
		// gem정보 갱신
		if (null != protocol.synch_fcPack)
		{
			// GOLD and GEM are checked one by one, so a sync pack that carries only one of them
			// leaves the other stored value untouched.
			if( null != protocol.synch_fcPack.GOLD )	MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = protocol.synch_fcPack.GOLD;
			if( null != protocol.synch_fcPack.GEM )		MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = protocol.synch_fcPack.GEM;
		}
		// bounty 정보 갱신
		if (null != protocol.BCC)
		{
			// The two bounty fields follow the same rule: each is copied only when the notice has
			// a non-null value for it.
			if( null != protocol.BCC.freeBC )	MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC = protocol.BCC.freeBC;
			if( null != protocol.BCC.gpBC )		MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC = protocol.BCC.gpBC;
		}
		// Guide steps are marked only when the local guide list exists; the result actor below
		// plays either way.
		if (null != protocol.guidemode && null != MonoSingleton<MyUserData>.instance.srvData.guide_list)
		{
			// Every guide entry whose step is at or below the reported cur_step is marked done,
			// and no entry is ever unmarked. With cur_step 3, steps 1 to 3 become done and step 4
			// keeps its current flag.
			foreach (DLL_Common.UserAssets.GuideModeInfo info in MonoSingleton<MyUserData>.instance.srvData.guide_list)
			{
				if (protocol.guidemode.cur_step >= info.guide_step)
					info.bDone = true;
			}
		}

		// This plays after all the updates above, so anything the result actor reads from
		// MyUserData already holds this game's values.
		ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_GameResult>("Notice_GameResult", protocol);

		
	}
	////////////////////////////////////////
	// 튜토리얼 스킵 
	////////////////////////////////////////
	public void Request_Tutorial_Skip()
	{
		// The skip request is logged to the Unity console and then sent with only the room and
		// user ids.
		Debug.Log("Request_Tutorial_Skip");
		DLL_Common.Protocol.GameRoom.Request_Tutorial_Skip request = new DLL_Common.Protocol.GameRoom.Request_Tutorial_Skip();
		request.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
		request.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
		MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Request_Tutorial_Skip, request);
	}

	private void Handle_GameRoomServer_Response_Tutorial_Skip(ref string _json)
	{
		DLL_Common.Protocol.GameRoom.Response_Tutorial_Skip protocol = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Response_Tutorial_Skip>(_json);

        // On the skip response, the round is stored as an attribute and a custom log named after
        // the tutorial step is sent through FabricManager. For example, step 2 gives
        // Tutorial_Game2_Skip. The game result screen is closed last.
        MonoSingleton<FabricManager>.instance.SetAttributes("round", GameGUIManager.Instance.round);
        MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(string.Format("Tutorial_Game{0}_Skip", GameGUIManager.Instance.tutorial.tutoStep));
        InGameManager.Instance.CloseGameResult();
    }
}
