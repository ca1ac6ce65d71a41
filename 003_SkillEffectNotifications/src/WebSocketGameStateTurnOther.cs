/*
 * Handles the game room server's binary messages while another player has the turn, as one lazily
 * created shared instance. Open prepares the other player's dice. BinaryReceived switches on the
 * protocol type, and most handlers parse the JSON with Newtonsoft into the matching notice class,
 * then pass it to ActorManager.PlayActor under a key spelled like that class name. Some ask
 * notices only log or switch the emotion selector, because their choice belongs to the acting
 * player. The public Ack_ and Reply_ methods, which this class never calls itself, send
 * acknowledgements or dice gauge values stamped with the room and user IDs. The game result
 * handler also copies ranking, medal, currency, barcode and guide data into MyUserData before
 * playing its actor.
 */
using DLL_Common;
using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json;
using DLL_Common.UserAssets;
using UnityEngine;

public class WebSocketGameStateTurnOther : WebSocketGameState
{
    /// <summary>
    /// Holds the single shared state object; it stays null until Instance is first read.
    /// </summary>
    private static volatile WebSocketGameStateTurnOther instance;

    private WebSocketGameStateTurnOther() { }

    /// <summary>
    /// The constructor is private, so this getter is the only way to obtain the state, and it
    /// creates the object on the first read.
    /// </summary>
    public static WebSocketGameStateTurnOther Instance
    {
        get
        {
            if (instance == null)
                instance = new WebSocketGameStateTurnOther();
            return instance;
        }
    }

    /// <summary>
    /// Entering this state only readies the dice display for the other player. Close has nothing to
    /// release.
    /// </summary>
    public override void Open()
    {
        InGameManager.Instance.ReadyDiceOther();
    }

    public override void Close()
    {
    }

    /// <summary>
    /// binary 데이터 수신 메세지
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_json"></param>
    public override void BinaryReceived(GameRoomProtocolType _type, string _json)
    {
        // Each case maps one protocol type to one handler, and all handlers take the JSON by ref.
        // Any type without a case, including every message that is only meant for the acting
        // player, reaches default and is logged in red.
        switch (_type)
        {
        case GameRoomProtocolType.Notice_PrepareTurn:
            Handle_GameRoomServer_Notice_PrepareTurn(ref _json);
            break;
        case GameRoomProtocolType.Notice_StartTurn:
            Handle_GameRoomServer_Notice_StartTurn(ref _json);
            break;
        // The READ variant of the double-roll ask is recognized but ignored, so it does not fall
        // through to the unmatched-type log.
        case GameRoomProtocolType.Notice_RollMovingDiceByDoubleAsk_READ:
            break;
        case GameRoomProtocolType.Notice_RollMovingDice:
            Handle_GameRoomServer_Notice_RollMovingDice(ref _json);
            break;
        case GameRoomProtocolType.Notice_RollMovingDiceByDoubleAsk:
            Handle_GameRoomServer_Notice_RollMovingDiceByDoubleAsk(ref _json);
            break;
        case GameRoomProtocolType.Notice_WarpAsk:
            Handle_GameRoomServer_Notice_WarpAsk(ref _json);
            break;
        case GameRoomProtocolType.Notice_WarpMoving:
            Handle_GameRoomServer_Notice_WarpMoving(ref _json);
            break;
        case GameRoomProtocolType.Response_UsingShipSkillAtOnce:
            Handle_GameRoomServer_Response_UsingShipSkillAtOnce(ref _json);
            break;
        case GameRoomProtocolType.Notice_WarpMovingAtOnce:
            Handle_GameRoomServer_Notice_WarpMovingAtOnce(ref _json);
            break;
        case GameRoomProtocolType.Notice_WarpMovingByCrewCard:
            Handle_Notice_WarpMovingByCrewCard(ref _json);
            break;
        case GameRoomProtocolType.Notice_FortressBuildAsk:
            Handle_GameRoomServer_Notice_FortressBuildAsk(ref _json);
            break;
        case GameRoomProtocolType.Notice_ReplyFortressBuildAsk_Build:
            Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Build(ref _json);
            break;
        case GameRoomProtocolType.Notice_ReplyFortressBuildAsk_Nothing:
            Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing(ref _json);
            break;
        case GameRoomProtocolType.Notice_UsingSkillAsk:
            Handle_GameRoomServer_Notice_UsingSkillAsk(ref _json);
            break;
        case GameRoomProtocolType.Notice_RollCombatDiceForCaptainCombatAsk:
            Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombatAsk(ref _json);
            break;
        case GameRoomProtocolType.Notice_RollCombatDiceForCaptainCombat:
            Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombat(ref _json);
            break;
        case GameRoomProtocolType.Notice_CaptainCombat:
            Handle_GameRoomServer_Notice_CaptainCombat(ref _json);
            break;
        case GameRoomProtocolType.Notice_AvoidCaptainBattle:
            Handle_GameRoomServer_Notice_AvoidCaptainBattle(ref _json);
            break;
        case GameRoomProtocolType.Notice_FortressAttackInvader:
            Handle_GameRoomServer_Notice_FortressAttackInvader(ref _json);
            break;
        case GameRoomProtocolType.Notice_SiegeWarAsk:
            Handle_GameRoomServer_Notice_SiegeWarAsk(ref _json);
            break;
        case GameRoomProtocolType.Notice_ReplySiegeWarAsk_PayToll:
            Handle_GameRoomServer_Notice_ReplySiegeWarAsk_PayToll(ref _json);
            break;
        case GameRoomProtocolType.Notice_RollCombatDiceForSiegeWarAsk:
            Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWarAsk(ref _json);
            break;
        case GameRoomProtocolType.Notice_RollCombatDiceForSiegeWar:
            Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWar(ref _json);
            break;
        case GameRoomProtocolType.Notice_ReplySiegeWarAsk_Battle:
            Handle_GameRoomServer_Notice_ReplySiegeWarAsk_Battle(ref _json);
            break;
        case GameRoomProtocolType.Notice_RollCombatDiceForBossCombatAsk:
            Handle_GameRoomServer_Notice_RollCombatDiceForBossCombatAsk(ref _json);
            break;
        case GameRoomProtocolType.Notice_RollCombatDiceForBossCombat:
            Handle_GameRoomServer_Notice_RollCombatDiceForBossCombat(ref _json);
            break;
        case GameRoomProtocolType.Notice_BossCombat:
            Handle_GameRoomServer_Notice_BossCombat(ref _json);
            break;
        case GameRoomProtocolType.Response_UsingSkill:
            Handle_GameRoomServer_Response_UsingSkill(ref _json);
            break;
        case GameRoomProtocolType.Notice_UsingSkill:
            Handle_GameRoomServer_Notice_UsingSkill(ref _json);
            break;
        case GameRoomProtocolType.Notice_EndGame:
            Handle_GameRoomServer_Notice_EndGame(ref _json);
            break;
        case GameRoomProtocolType.Notice_GameResult:
            Handle_GameRoomServer_Notice_GameResult(ref _json);
            break;
        default:
            Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.Color, "FF0000");
            break;
        }
    }


    #region Notice
    void Handle_GameRoomServer_Notice_PrepareTurn(ref string _json)
    {
        // The notice is passed to the actor unchanged; the actor key matches the type name, as it
        // does in every PlayActor call in this class.
        Notice_PrepareTurn notice = JsonConvert.DeserializeObject<Notice_PrepareTurn>(_json);
        ActorManager.Instance.PlayActor<Notice_PrepareTurn>("Notice_PrepareTurn", notice);
    }
    void Handle_GameRoomServer_Notice_StartTurn(ref string _json)
    {
        Notice_StartTurn notice = JsonConvert.DeserializeObject<Notice_StartTurn>(_json);
        ActorManager.Instance.PlayActor<Notice_StartTurn>("Notice_StartTurn", notice);
    }
    void Handle_GameRoomServer_Notice_RollMovingDice(ref string _json)
    {
        // The UI is hidden before the JSON is parsed, so the screen is cleared even if
        // deserialization throws.
        InGameManager.Instance.AllHide_UI();
        Notice_RollMovingDice notice = JsonConvert.DeserializeObject<Notice_RollMovingDice>(_json);
        ActorManager.Instance.PlayActor<Notice_RollMovingDice>("Notice_RollMovingDice", notice);
    }
    void Handle_GameRoomServer_Notice_RollMovingDiceByDoubleAsk(ref string _json)
    {
        // For the waiting player, the double-roll ask only switches the emotion selector to the
        // other-turn mode. The payload is never parsed.
        GameGUIManager.Instance.SetEmotionSelect_Other();
    }
    /// <summary>
    /// 이모션 핸들을 하면 기다려 주지 않고 이모션 표현이 되버려서
    /// 센드와 수신을 나누기 위해 추가함
    /// 이 전까지는 핸들에서 바로 처리 했음
    /// </summary>
    /// <param name="_notice"></param>
    public void Ack_Notice_RollMovingDice(Notice_RollMovingDice _notice)
    {
        // Builds a read receipt that echoes the notice's nSeq, so the server can match this
        // acknowledgement to the exact notice it sent.
        var _req = new Ack_NoticeRead();
        // The room ID and user ID come from the match and login data held by other singletons, so
        // both must already be set when this runs.
        _req.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;	// 게임룸 ID
        _req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	// 유저 ID 
        _req.nSeq = _notice.nSeq;
        // The acknowledgement goes out as a separate binary message with the Ack_NoticeRead type,
        // not as a reply to the notice's own type.
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, _req);
    }

    /// <summary>
    /// 휴양지 혹은 항만 선택에 대한 질문 : 다른곳 차례에 보여주지 않는다.
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_WarpAsk(ref string _json)
    {
        // Nothing is shown on the other player's turn.
        Debug.Log("Other Pass : Handle_GameRoomServer_Notice_WarpAsk");
    }

    /// <summary>
    /// 휴양지 혹은 항만을 선택으로 인한 움직이는 Notice &lt; Client_Response_WarpMoving 의 대한 답이다
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_WarpMoving(ref string _json)
    {
        // Warp movement is shown on both turns, so the other player's client still plays the
        // movement actor.
        Notice_WarpMoving notice = JsonConvert.DeserializeObject<Notice_WarpMoving>(_json);
        ActorManager.Instance.PlayActor<Notice_WarpMoving>("Notice_WarpMoving", notice);
    }

    /// <summary>
    /// Works like Ack_Notice_RollMovingDice: the notice's nSeq is echoed inside an Ack_NoticeRead
    /// request for the current room and user.
    /// </summary>
    public void Ack_Notice_WarpMoving(Notice_WarpMoving _notice)
    {
        var _req = new Ack_NoticeRead();
        _req.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;	// 게임룸 ID
        _req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	// 유저 ID 
        _req.nSeq = _notice.nSeq;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, _req);
    }

    /// <summary>
    /// 즉시 이동 스킬 사용 응답
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Response_UsingShipSkillAtOnce(ref string _json)
    {
        // The response is parsed, but no actor is played and no state is changed for it in this
        // state.
        Response_UsingShipSkillAtOnce notice = JsonConvert.DeserializeObject<Response_UsingShipSkillAtOnce>(_json);
    }




    /// <summary>
    /// 스킬을 이용하여 즉시 움직인다
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_WarpMovingAtOnce(ref string _json)
    {
        // Instant movement by a skill is shown through its own actor key, separate from the
        // ordinary warp movement notice.
        Notice_WarpMovingAtOnce notice = JsonConvert.DeserializeObject<Notice_WarpMovingAtOnce>(_json);
        ActorManager.Instance.PlayActor<Notice_WarpMovingAtOnce>("Notice_WarpMovingAtOnce", notice);
    }

    /// <summary>
    ///  국가 조종 스킬인 fortress locomotive skill 의 결과
    /// </summary>
    /// <param name="_json"></param>
    void Handle_Notice_WarpMovingByCrewCard(ref string _json)
    {
        // The crew-card warp result follows the same parse-then-play path as the other movement
        // notices.
        Notice_WarpMovingByCrewCard notice = JsonConvert.DeserializeObject<Notice_WarpMovingByCrewCard>(_json);
        ActorManager.Instance.PlayActor<Notice_WarpMovingByCrewCard>("Notice_WarpMovingByCrewCard", notice);
    }

    /// <summary>
    /// 요새 건설하겐냐 고민 상황 : 상대턴에서는 해당 팝업을 띄우지 않는다
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_FortressBuildAsk(ref string _json)
    {
        // For the waiting player, the only visible effect of the build question is the emotion
        // selector. The build popup itself is skipped.
        GameGUIManager.Instance.SetEmotionSelect_Other();
        Util.Log("상대턴에서 건물을 지을건지에 대한 팝업을 띄우지 않는다.", LogOption.Color, "FF0000");

        Notice_FortressBuildAsk notice = JsonConvert.DeserializeObject<Notice_FortressBuildAsk>(_json);
        // The tutorial block is optional in the payload. When it is absent, the step values are
        // not logged, and nothing else depends on them here.
        if (notice.tuto != null)
        {
            Debug.Log(notice.tuto.tuto_step);
            Debug.Log(notice.tuto.instep);
            Debug.Log(notice.tuto.popup_step);
        }

    }

    /// <summary>
    /// 선택지에서 건설을 선택했을 경우
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Build(ref string _json)
    {
        // Only the Build reply plays an actor. The Nothing reply below is parsed and then dropped,
        // so declining to build shows nothing on this client.
        Notice_ReplyFortressBuildAsk_Build notice = JsonConvert.DeserializeObject<Notice_ReplyFortressBuildAsk_Build>(_json);
        ActorManager.Instance.PlayActor<Notice_ReplyFortressBuildAsk_Build>("Notice_ReplyFortressBuildAsk_Build", notice);
    }

    /// <summary>
    /// 선택지에서 건설하지 않음을 선택했을 경우
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing(ref string _json)
    {
        Notice_ReplyFortressBuildAsk_Nothing notice = JsonConvert.DeserializeObject<Notice_ReplyFortressBuildAsk_Nothing>(_json);
    }

    /// <summary>
    /// 상태 이상으로 인해 빔 쏠건지 스킬을 사용할 건지에 대한 질문
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_UsingSkillAsk(ref string _json)
    {
        // The beam-or-skill question is forwarded to its actor even on the other player's turn,
        // unlike the build and siege asks.
        Notice_UsingSkillAsk notice = JsonConvert.DeserializeObject<Notice_UsingSkillAsk>(_json);
        ActorManager.Instance.PlayActor<Notice_UsingSkillAsk>("Notice_UsingSkillAsk", notice);
    }

    /// <summary>
    /// 아군 함대의 함장과의 전투에서 판정 주사위를 굴릴건지에 대한 질문
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombatAsk(ref string _json)
    {
        Notice_RollCombatDiceForCaptainCombatAsk notice = JsonConvert.DeserializeObject<Notice_RollCombatDiceForCaptainCombatAsk>(_json);
        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForCaptainCombatAsk>("Notice_RollCombatDiceForCaptainCombatAsk", notice);
    }

    /// <summary>
    /// 함장과의 전투 판정을 진행하기 위해 주사위를 굴림
    /// </summary>
    /// <param name="_gagebar">실질적으로 이닛으로쓰인다</param>
    public void Reply_RollCombatDiceForCaptainCombat(int _gagebar)
    {
        // Sends the dice gauge value for captain combat in a request stamped with the room and
        // user IDs. No nSeq is included, unlike the Ack_ methods.
        Reply_RollCombatDiceForCaptainCombat req = new Reply_RollCombatDiceForCaptainCombat();
        req.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;	// 게임룸 ID
        req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	// 유저 ID 
        // The gauge value is sent as given, with no range check in this method.
        req.gagebar = _gagebar;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForCaptainCombat, req);
    }

    void Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombat(ref string _json)
    {
        // The dice-roll notice and the combat result notice that follows are played through
        // separate actors, so the roll and the outcome are shown in two steps.
        Notice_RollCombatDiceForCaptainCombat notice = JsonConvert.DeserializeObject<Notice_RollCombatDiceForCaptainCombat>(_json);
        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForCaptainCombat>("Notice_RollCombatDiceForCaptainCombat", notice);
    }

    void Handle_GameRoomServer_Notice_CaptainCombat(ref string _json)
    {
        Notice_CaptainCombat notice = JsonConvert.DeserializeObject<Notice_CaptainCombat>(_json);
        ActorManager.Instance.PlayActor<Notice_CaptainCombat>("Notice_CaptainCombat", notice);
    }

    void Handle_GameRoomServer_Notice_AvoidCaptainBattle(ref string _json)
    {
        // Avoiding the captain battle still produces a notice, so the other client can show the
        // skipped fight.
        Notice_AvoidCaptainBattle notice = JsonConvert.DeserializeObject<Notice_AvoidCaptainBattle>(_json);
        ActorManager.Instance.PlayActor<Notice_AvoidCaptainBattle>("Notice_AvoidCaptainBattle", notice);
    }

    void Handle_GameRoomServer_Notice_FortressAttackInvader(ref string _json)
    {
        // Fortress attacks on an invader are shown through their own actor, separate from the
        // siege war flow.
        Notice_FortressAttackInvader notice = JsonConvert.DeserializeObject<Notice_FortressAttackInvader>(_json);
        ActorManager.Instance.PlayActor<Notice_FortressAttackInvader>("Notice_FortressAttackInvader", notice);
    }

    /// <summary>
    /// 요새와 전투를 할 건지에 대한 질문 : 상대턴에서는 표현을 하지 않는다
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_SiegeWarAsk(ref string _json)
    {
        // Only a red log line is written. The siege question is neither parsed nor shown on the
        // other player's turn.
        Util.Log("상대턴에서 요새와 싸울지에 대한 팝업을 띄우지 않는다.", LogOption.Color, "FF0000");
    }

    /// <summary>
    /// 요새과 전투해서 무찔렀고 돈을 내겠다는 의사.
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_ReplySiegeWarAsk_PayToll(ref string _json)
    {
        // The toll payment goes straight to InGameManager.TileFightPayToll rather than through
        // ActorManager. This is the one notice in the class routed that way.
        Notice_ReplySiegeWarAsk_PayToll notice = JsonConvert.DeserializeObject<Notice_ReplySiegeWarAsk_PayToll>(_json);
        InGameManager.Instance.TileFightPayToll(notice);
    }

    public void Ack_Notice_ReplySiegeWarAsk_PayToll(Notice_ReplySiegeWarAsk_PayToll _notice)
    {
        // Acknowledges the toll notice by echoing its nSeq, built the same way as the other Ack_
        // methods.
        var _req = new Ack_NoticeRead();
        _req.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;	// 게임룸 ID
        _req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	// 유저 ID 
        _req.nSeq = _notice.nSeq;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, _req);
    }


    /// <summary>
    /// 요새를 상대로 한 전투를 진행하기 위해서 주사위를 굴려야 한다.
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWarAsk(ref string _json)
    {
        // The ask to roll for siege war is forwarded to its actor, while the earlier siege
        // question is only logged.
        Notice_RollCombatDiceForSiegeWarAsk notice = JsonConvert.DeserializeObject<Notice_RollCombatDiceForSiegeWarAsk>(_json);
        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForSiegeWarAsk>("Notice_RollCombatDiceForSiegeWarAsk", notice);
    }

    /// <summary>
    /// 요새와의 전투 판정을 진행하기 위해 주사위를 굴림
    /// </summary>
    /// <param name="_gagebar"></param>
    public void Reply_RollCombatDiceForSiegeWar(int _gagebar)
    {
        // Works like the captain-combat reply but uses the siege war request type and protocol ID,
        // sending the gauge value unchanged.
        Reply_RollCombatDiceForSiegeWar req = new Reply_RollCombatDiceForSiegeWar();
        req.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;	// 게임룸 ID
        req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	// 유저 ID 
        req.gagebar = _gagebar;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForSiegeWar, req);
    }

    void Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWar(ref string _json)
    {
        // Plays the siege war roll result through its own actor.
        Notice_RollCombatDiceForSiegeWar notice = JsonConvert.DeserializeObject<Notice_RollCombatDiceForSiegeWar>(_json);
        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForSiegeWar>("Notice_RollCombatDiceForSiegeWar", notice);
    }

    /// <summary>
    /// 요새와 전투를 선택했을 경우
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_ReplySiegeWarAsk_Battle(ref string _json)
    {
        // Choosing to fight the fortress plays an actor, while the question that led to the choice
        // is not shown on this turn.
        Notice_ReplySiegeWarAsk_Battle notice = JsonConvert.DeserializeObject<Notice_ReplySiegeWarAsk_Battle>(_json);
        ActorManager.Instance.PlayActor<Notice_ReplySiegeWarAsk_Battle>("Notice_ReplySiegeWarAsk_Battle", notice);
    }



    /// <summary>
    /// 보스 몬스터와 전투를 하기 위해 판정 주사위를 굴림
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_RollCombatDiceForBossCombatAsk(ref string _json)
    {
        // Boss combat follows the same ask, reply, roll and result order as captain and siege
        // combat, each step with its own actor.
        Notice_RollCombatDiceForBossCombatAsk notice = JsonConvert.DeserializeObject<Notice_RollCombatDiceForBossCombatAsk>(_json);
        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForBossCombatAsk>("Notice_RollCombatDiceForBossCombatAsk", notice);
    }

    public void Reply_RollCombatDiceForBossCombat(int _gagebar)
    {
        // Sends the boss combat gauge value with the room and user IDs, in the same format as the
        // other two combat replies.
        Reply_RollCombatDiceForBossCombat req = new Reply_RollCombatDiceForBossCombat();
        req.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;	// 게임룸 ID
        req.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;	// 유저 ID 
        req.gagebar = _gagebar;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForBossCombat, req);
    }

    void Handle_GameRoomServer_Notice_RollCombatDiceForBossCombat(ref string _json)
    {
        // Plays the boss combat roll result through its own actor.
        Notice_RollCombatDiceForBossCombat notice = JsonConvert.DeserializeObject<Notice_RollCombatDiceForBossCombat>(_json);
        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForBossCombat>("Notice_RollCombatDiceForBossCombat", notice);
    }

    /// <summary>
    /// 끝난 상태
    /// </summary>
    /// <param name="_json"></param>
    void Handle_GameRoomServer_Notice_BossCombat(ref string _json)
    {
        Notice_BossCombat notice = JsonConvert.DeserializeObject<Notice_BossCombat>(_json);
        // The final boss combat result is played through its own actor.
        ActorManager.Instance.PlayActor<Notice_BossCombat>("Notice_BossCombat", notice);
    }

    void Handle_GameRoomServer_Response_UsingSkill(ref string _json)
    {

        Debug.Log("Handle_GameRoomServer_Response_UsingSkill");
        // The skill-use response is logged and parsed, but no actor is played and no state is
        // changed for it.
        Response_UsingSkill notice = JsonConvert.DeserializeObject<Response_UsingSkill>(_json);
    }

    void Handle_GameRoomServer_Notice_UsingSkill(ref string _json)
    {
        // Another player's skill use is shown through the Notice_UsingSkill actor.
        Notice_UsingSkill notice = JsonConvert.DeserializeObject<Notice_UsingSkill>(_json);
        ActorManager.Instance.PlayActor<Notice_UsingSkill>("Notice_UsingSkill", notice);
    }

    void Handle_GameRoomServer_Notice_EndGame(ref string _json)
    {
        // The end-of-game notice only plays its actor. Results such as grades and medals come
        // later in Notice_GameResult.
        Notice_EndGame notice = JsonConvert.DeserializeObject<Notice_EndGame>(_json);
        ActorManager.Instance.PlayActor<Notice_EndGame>("Notice_EndGame", notice);
    }

    void Handle_GameRoomServer_Notice_GameResult(ref string _json)
    {
        Notice_GameResult notice = JsonConvert.DeserializeObject<Notice_GameResult>(_json);
        {
            // A positive chgGrade stores the new rank summary's bbid as the upgrade marker, and
            // anything else stores 0. For example, chgGrade 1 with bbid 7 gives bbupgrade 7, while
            // chgGrade 0 gives 0.
            if (notice.chgGrade > 0)
            {
                // rankGameSummary is read here without the null check used further down, so this
                // branch expects the summary to be present whenever chgGrade is positive.
                MonoSingleton<MyUserData>.instance.bbupgrade = notice.rankGameSummary.bbid;
            }
            else
            {
                MonoSingleton<MyUserData>.instance.bbupgrade = 0;
            }

            // Works the same way for leagues: a positive league_upgrade stores the new lg_grade,
            // and anything else resets clupgrade to 0.
            if (notice.league_upgrade > 0)
            {
                MonoSingleton<MyUserData>.instance.clupgrade = notice.leagueSummary.lg_grade;
            }
            else
            {
                MonoSingleton<MyUserData>.instance.clupgrade = 0;
            }
            if (notice.medalinfo != null)
            {
                // The stored medal data is replaced with the object returned by medalinfo.Clone(),
                // and the bonus loop below adds to that new object. When medalinfo is null, the
                // bonuses are added to the medal data already stored.
                MonoSingleton<MyUserData>.instance.srvMedal = null;
                MonoSingleton<MyUserData>.instance.srvMedal = notice.medalinfo.Clone();
            }

            if (notice.mdice_bonus != null)
            {
                // Each bonus node is checked against three bonus types, and a match adds the
                // node's value to one medal counter. Other types are ignored. For example, nodes
                // {boss meal, 2} and {additional match, 1} raise takenBossMedals by 2 and ko by 1.
                foreach (MoveDiceBonus.BonusNode bonus in notice.mdice_bonus.list)
                {
                    if (bonus.type == BignumberEnum.GAME_BONUS_BOSS_MEAL_ADDITIONAL)
                    {
                        //보스 잡고 추가된 훈장
                        MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals += bonus.value;
                    }
                    if (bonus.type == BignumberEnum.GAME_BONUS_CONTINUOUS_TRAVEL_MEDAL)
                    {
                        //연속 여행 훈장
                        MonoSingleton<MyUserData>.instance.srvMedal.combo += bonus.value;
                    }
                    if (bonus.type == BignumberEnum.GAME_BONUS_ADDITIONAL_MATCH)
                    {
                        //경쟁자와 만나서 추가된 훈장
                        MonoSingleton<MyUserData>.instance.srvMedal.ko += bonus.value;
                    }
                }
            }

            // Each summary overwrites the stored one only when the notice carries it, so a missing
            // summary keeps the previous value.
            if(notice.rankGameSummary != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.rankGameSummary = notice.rankGameSummary;
            }
            if(notice.leagueSummary != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.leagueSummary = notice.leagueSummary;
            }

            //[추가] 코인 획득량을 보고 MyUserData에 다른 플레이어들이 동기화를 해준다.
            if (notice.synch_fcPack != null)
            {
                // GOLD and GEM are replaced separately, so a pack that carries only GOLD leaves
                // the stored GEM as it was.
                if (notice.synch_fcPack.GOLD != null)
                {
                    MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = notice.synch_fcPack.GOLD;
                }
                if (notice.synch_fcPack.GEM != null)
                {
                    MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = notice.synch_fcPack.GEM;
                }
            }

            //[추가] 바코드 갱신
            if (notice.BCC != null)
            {
                // The two barcode fields are also replaced one by one, and only when present.
                if (notice.BCC.freeBC != null)
                {
                    MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC = notice.BCC.freeBC;
                }
                if (notice.BCC.gpBC != null)
                {
                    MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC = notice.BCC.gpBC;
                }
            }

            // Both the notice's guide mode and the stored guide list must exist before the current
            // step can be looked up.
            if (notice.guidemode != null && MonoSingleton<MyUserData>.instance.srvData.guide_list != null)
            {
                // A null guide_list skips this block, so the Notice_GameResult actor below still
                // plays for this notice.
                var _guide_info = MonoSingleton<MyUserData>.instance.srvData.guide_list.Find((p) =>
                {
                    // Find returns the first entry whose guide_step equals the notice's cur_step,
                    // or null when no entry matches. A null result leaves every entry unchanged.
                    return p.guide_step == notice.guidemode.cur_step;
                });
                if (_guide_info != null)
                    _guide_info.bDone = true;
            }
        }


        // The result actor plays after every MyUserData update above, so anything it reads from
        // MyUserData already reflects this game's result.
        ActorManager.Instance.PlayActor<Notice_GameResult>("Notice_GameResult", notice);
    }
    #endregion
}
