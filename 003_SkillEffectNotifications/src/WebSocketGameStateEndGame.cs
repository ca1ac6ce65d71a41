/*
 * Handles the end of a match. Notice_GameResult is the only message acted on: its data is copied
 * into the MyUserData singleton before the result actor plays, and every other type is logged.
 * Ack_Notice_GameResult moves the manager to Close, which stops the manager's automatic
 * reconnects, and any later message goes to Close's logger.
 */
using UnityEngine;
using DLL_Common.Protocol;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using Newtonsoft.Json;

/// <summary>
/// 게임 시에 서버와 연결 클래스의 상태
/// </summary>
public class WebSocketGameStateEndGame : WebSocketGameState
{
    /// <summary>
    /// Created on first access; the manager tells states apart by reference.
    /// </summary>
    static volatile WebSocketGameStateEndGame instance;

    private WebSocketGameStateEndGame() { }
    public static WebSocketGameStateEndGame Instance
    {
        get
        {
            if (instance == null)
                instance = new WebSocketGameStateEndGame();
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
        switch (_type)
        {
            case GameRoomProtocolType.Notice_GameResult:
                {
                    Handle_GameRoomServer_Notice_GameResult(ref _json);
                }
                break;
            default:
                Util.Log(string.Format("Can't Find Match PtorocolType : " + _type), LogOption.console, "FF0000");
                break;
        }
    }

    /// <summary>
    ///응답 루틴
    /// </summary>  
    void Handle_GameRoomServer_Notice_GameResult(ref string _json)
    {
        Notice_GameResult notice = JsonConvert.DeserializeObject<Notice_GameResult>(_json);

        // 변경 여부는 Singletone으로 처리한다. 
        if (notice.chgGrade > 0)
        {
            // A chgGrade above 0 stores the new boss id for the upgrade display. Otherwise the
            // value is reset to 0, so a value from an earlier result is not reused.
            MonoSingleton<MyUserData>.instance.bbupgrade = notice.rankGameSummary.bbid;
        }
        else
        {
            MonoSingleton<MyUserData>.instance.bbupgrade = 0;
        }

        // 2019-10-10 클럽 리그 월드 승급
        if (notice.league_upgrade > 0)
        {
            // Same pattern for the league grade: set on an upgrade, otherwise reset to 0.
            MonoSingleton<MyUserData>.instance.clupgrade = notice.leagueSummary.lg_grade;
        }
        else
        {
            MonoSingleton<MyUserData>.instance.clupgrade = 0;
        }

        // 2020-11-05 상이한 미션 정보 동기화
        if (notice.medalinfo != null)
        {
            MonoSingleton<MyUserData>.instance.srvMedal = null;
            // The server's medal data replaces the local copy through a clone, before the bonuses
            // below are added to it.
            MonoSingleton<MyUserData>.instance.srvMedal = UtilEX.Clone(notice.medalinfo);
        }

        // 2021-04-07 서버에서 moveDiceBonus 정보를 변경하여 주지 않기 때문에 수신값을 처리
        if (notice.mdice_bonus != null)
        {
            // Each bonus entry adds its value to the matching medal counter, e.g. a MEDAL_BOSS
            // entry of 2 raises takenBossMedals from 5 to 7. Other reward types are ignored, and
            // the sums need srvMedal to be set.
            foreach (var n in notice.mdice_bonus.list)
            {
                //  3보스 처치
                if (n.type == DLL_Common.Enums.RewardType.MEDAL_BOSS)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals += n.value;
                }
                
                //  히든 보스 콤보 성공
                if (n.type == DLL_Common.Enums.RewardType.MEDAL_COMBO)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.combo += n.value;
                }

                //  카드 배틀 승리
                if (n.type == DLL_Common.Enums.RewardType.MEDAL_KO)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.ko += n.value;
                }
            }
        }

        // The boss id comparison must run before the summary is overwritten below. The shop is
        // cleared only when the boss changes, e.g. from 3 to 4, and not when it stays 3.
        if (notice.rankGameSummary != null)
        {
            //  랭킹 보스 별 정보를 갱신한다. 
            // 보스 정보가 변경된 경우에만 상점 정보를 초기화
            if (MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid
                != notice.rankGameSummary.bbid)
            {
                MonoSingleton<MyUserData>.instance.srvShop = null;
            }
            MonoSingleton<MyUserData>.instance.srvData.rankGameSummary = notice.rankGameSummary;
        }

        if(notice.leagueSummary != null)
        {
            // 클럽 리그를 갱신한다.
            MonoSingleton<MyUserData>.instance.srvData.leagueSummary = notice.leagueSummary;
        }

        // Only non-null currency fields overwrite local values, so a missing field keeps the old
        // amount.
        if (notice.synch_fcPack != null)
        {
            if (notice.synch_fcPack.GOLD != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = notice.synch_fcPack.GOLD;
            }
            if (notice.synch_fcPack.GEM != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = notice.synch_fcPack.GEM;
            }
        }


        // The two BCC fields follow the same rule: only non-null values replace local ones.
        if(notice.BCC != null)
        {
            if (notice.BCC.freeBC != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC = notice.BCC.freeBC;
            }
            if (notice.BCC.gpBC != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC = notice.BCC.gpBC;
            }
        }

        // Without a guide list there is no step to mark done, but the result screen is still
        // played for a guide-mode result.
        if(notice.guidemode != null && MonoSingleton<MyUserData>.instance.srvData.guide_list != null)
        {
            //  가이드 튜토리얼 관련 처리
            GuideModeInfo guideInfo = MonoSingleton<MyUserData>.instance.srvData.guide_list.Find(
                p => p.guide_step == notice.guidemode.cur_step);
            // Find returns the first guide entry with the matching step, and only that entry is
            // marked done; with no match, nothing changes.
            if(guideInfo != null)
            {
                guideInfo.bDone = true;
            }
        }

        // Played last, so the result actor reads the updated user data.
        ActorManager.Instance.PlayActor<Notice_GameResult>("Notice_GameResult", notice);
    }

    /// <summary>
    ///Notice_GameResult응답
    /// </summary>  
    public void Ack_Notice_GameResult(Notice_GameResult _notice)
    {
        // Switching to Close makes the manager's Update stop rebuilding the socket.
        ChangeState(WebSocketGameStateClose.Instance);
    }
}
