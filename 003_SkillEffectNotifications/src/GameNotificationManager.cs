/*
 * Plays server skill-effect and board notices on the client one after another. The SubNotification
 * overloads turn incoming notice lists into entries on a shared queue. The group overloads add a
 * -2 entry flagged wait after each group, and every overload ends its batch with a -3 entry that
 * carries the caller's completion delegate. FixedUpdate removes at most one entry per fixed step
 * unless the wait flag holds the queue. It runs the -3 delegate itself and sends every other entry
 * to ProcessSubNotification, which switches on the protocol type to a Handle_ method. Each
 * dispatch raises sub_noti_count, each CompleteNoti lowers it, and reaching zero releases wait.
 */
using DLL_Common.Protocol;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_DataTables;
using DLL_DataTables.InGames;
using DLL_DataTables.Tutorial;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GameNotificationManager : MonoBehaviour
{

    /// <summary>
    /// Cached singleton reference. Unity's overloaded bool test on UnityEngine.Object treats a
    /// destroyed component as false, so the getter looks the instance up again after destruction.
    /// </summary>
    static GameNotificationManager _instance;

    /// <summary>
    /// Returns the cached manager, or else the first active GameNotificationManager in the scene.
    /// If there is none, it creates a GameObject named GameNotificationManager and adds the
    /// component, so callers get an instance even when none was placed in the scene.
    /// </summary>
    public static GameNotificationManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(GameNotificationManager)) as GameNotificationManager;

                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "GameNotificationManager";
                    _instance = obj.AddComponent(typeof(GameNotificationManager)) as GameNotificationManager;
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Empties the queue and zeroes q_count when Unity wakes the component. This also happens when
    /// the Instance getter creates the manager, because AddComponent runs Awake before it returns.
    /// </summary>
    void Awake()
    {
        qNotification.Clear();
        q_count = 0;
    }


    /// <summary>
    /// Pending entries in play order. The SubNotification overloads append to the back and
    /// FixedUpdate takes one at a time from the front, so a new batch goes behind whatever earlier
    /// batches left queued.
    /// </summary>
    private Queue<ClientSubNotificationDesc> qNotification = new Queue<ClientSubNotificationDesc>();
    /// <summary>
    /// Count of dispatched entries whose handler has not yet reported through CompleteNoti.
    /// ProcessSubNotification adds one per dispatch, CompleteNoti subtracts one and clamps at zero,
    /// and a -3 entry resets it to zero.
    /// </summary>
    public int sub_noti_count = 0;
    /// <summary>
    /// While true, FixedUpdate dispatches nothing. Handle_Wait_Notice sets it; CompleteNoti clears
    /// it when the counter drops below one, and ClearWait clears it at the start of some batches.
    /// </summary>
    public bool wait = false;
    /// <summary>
    /// Queue length after the last dequeue, and after enqueueing in the overloads that set it; none
    /// of the dispatch logic here reads it.
    /// </summary>
    public int q_count = 0;

    /// <summary>
    /// Dispatches one dequeued entry by its protocol type. The counter is raised before the switch,
    /// so a handler that finishes at once, or the default branch, can call CompleteNoti and return
    /// the counter to its earlier value. _wait is passed only to Handle_Wait_Notice.
    /// </summary>
    void ProcessSubNotification(GameRoomProtocolType _type, string _json, bool _wait)
    {
        sub_noti_count += 1;

        // Each case hands the JSON by ref to one Handle_ method. A new protocol type needs its own
        // case here; otherwise it falls to the default branch.
        switch (_type)
        {
            case GameRoomProtocolType.SNotice_SEN_Debuff_MoveDice_AtEmenyPos:
                Handle_SNotice_SEN_Debuff_MoveDice_AtEmenyPos(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_CombatBuff_Avoid_CaptainBattle:
                Handle_SNotice_SEN_CombatBuff_Avoid_CaptainBattle(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Ninja_Create:
                Handle_SNotice_SEN_Ninja_Create(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Ninja_Remove:
                Handle_SNotice_SEN_Ninja_Remove(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Ninja_Move:
                Handle_SNotice_SEN_Ninja_Move(ref _json);
                break;

            case GameRoomProtocolType.SNotice_CoolTurn:
                Handle_SNotice_CoolTurn(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Ship_CoolTurn_MAX:
                Handle_SNotice_SEN_Ship_CoolTurn_MAX(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Ship_CoolTurn_Init:
                Handle_SNotice_SEN_Ship_CoolTurn_Init(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Charge_CoolTrun_Captian:
                Handle_SNotice_SEN_Charge_CoolTrun_Captian(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Captain_HP_Damage:
                Handle_SNotice_SEN_Captain_HP_Damage(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Captain_HP_Damage_Smash:
                Handle_SNotice_SEN_Captain_HP_Damage_Smash(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_WarpEnemyToRanRangePos:
                Handle_SNotice_SEN_WarpEnemyToRanRangePos(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos:
                Handle_SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Captain_HP_Healing:
                Handle_SNotice_SEN_Captain_HP_Healing(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Gold_Plus:
                Handle_SNotice_SEN_Gold_Plus(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Gold_Minus:
                Handle_SNotice_SEN_Gold_Minus(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Gold_Stolen:
                Handle_SNotice_SEN_Gold_Stolen(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Debuff_Reversed_MoveDice:
                Handle_SNotice_SEN_Debuff_Reversed_MoveDice(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_FortressBuild:
                Handle_SNotice_SEN_FortressBuild(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_FortressStUP:
                Handle_SNotice_SEN_FortressStUP(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_FortressStDN:
                Handle_SNotice_SEN_FortressStDN(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_FortressLvDN:
                Handle_SNotice_SEN_FortressLvDN(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_FortressLvUP:
                Handle_SNotice_SEN_FortressLvUP(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_FortressChangeOwner:
                Handle_SNotice_SEN_FortressChangeOwner(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Trap_Shark:
                Handle_SNotice_SEN_Trap_Shark(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Trap_Gold_Burn:
                Handle_SNotice_SEN_Trap_Gold_Burn(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Trap_SharkAndGoldBurn:
                Handle_SNotice_SEN_Trap_SharkAndGoldBurn(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Captain_HP_Damage_BY_TRAP:
                Handle_SNotice_SEN_Captain_HP_Damage_BY_TRAP(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP:
                Handle_SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Finish_Magnet:
                Handle_SNotice_SEN_Finish_Magnet(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Trap_SharkAndBuff:
                Handle_SNotice_SEN_Trap_SharkAndBuff(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Trap_SharkAndMagnet:
                Handle_SNotice_SEN_Trap_SharkAndMagnet(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Trap_BuildAndStolen:
                Handle_SNotice_SEN_Trap_BuildAndStolen(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Trap_Steal:
                Handle_SNotice_SEN_Trap_Steal(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Remove_All_Installed:
                Handle_SNotice_SEN_Remove_All_Installed(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Immune:
                Handle_SNotice_SEN_Immune(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Captain_CombatBuff_ReduceDMG:
                Handle_SNotice_SEN_Captain_CombatBuff_ReduceDMG(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk:
                Handle_SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG:
                Handle_SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Cantain_HP_Damage_DOT:
                Handle_SNotice_SEN_Cantain_HP_Damage_DOT(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Add:
                Handle_SNotice_SEN_Add(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Finish:
                Handle_SNotice_SEN_Finish(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Remove:
                Handle_SNotice_SEN_Remove(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_EquipTurnInfo:
                Handle_SNotice_SEN_EquipTurnInfo(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Remove_EquipSkill:
                Handle_SNotice_SEN_Remove_EquipSkill(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Defend_StatDN:
                Handle_SNotice_SEN_Defend_StatDN(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Kick_MyHighLvFortress:
                Handle_SNotice_SEN_Kick_MyHighLvFortress(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_PopUpCannon:
                Handle_SNotice_SEN_PopUpCannon(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_TakeDamageBYKickMyHighLvFortress:
                Handle_SNotice_SEN_TakeDamageBYKickMyHighLvFortress(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_SetHP_E_Lightning:
                Handle_SNotice_SEN_SetHP_E_Lightning(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_FortressDemolish:
                Handle_SNotice_SEN_FortressDemolish(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Direction_Blizzard:
                Handle_SNotice_SEN_Direction_Blizzard(ref _json);
                break;
            case GameRoomProtocolType.SNotice_TakeDamageByPass:
                Handle_SNotice_TakeDamageByPass(ref _json);
                break;
            case GameRoomProtocolType.SNotice_Tutorial_PopUp:
                Handle_SNotice_Tutorial_PopUp(ref _json);
                break;
            case GameRoomProtocolType.SNtoice_Tutorial_GiveCrew:
                Handle_SNtoice_Tutorial_GiveCrew(ref _json);
                break;
            case GameRoomProtocolType.SNotice_Round_Alarm:
                Handle_SNotice_Round_Alarm(ref _json);
                break;
            // Barrier step: Handle_Wait_Notice raises wait, then CompleteNoti removes this entry's
            // own count. Example: two earlier effects still running leave the counter at 3 after
            // this dispatch. CompleteNoti brings it to 2 and wait stays true until both effects
            // report and the counter reaches 0. If nothing was outstanding, the counter goes from
            // 1 to 0 and wait clears at once.
            case GameRoomProtocolType.Wait_Notice:
                Handle_Wait_Notice(ref _json, _wait);
                CompleteNoti();
                break;
            case GameRoomProtocolType.Fortress_Combo:
                Handle_Fortress_Combo(ref _json);
                break;
            case GameRoomProtocolType.Captain_Move:
                Handle_Captain_Move(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_WuKong_Direction:
                Handle_SNotice_SEN_WuKong_Direction(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_WuKong_Captain_HP_Damage:
                Handle_SNotice_SEN_WuKong_Captain_HP_Damage(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_WuKong_Canage_CrewCard:
                Handle_SNotice_SEN_WuKong_Canage_CrewCard(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Captain_HP_Damage_DoubleGuns:
                Handle_SNotice_SEN_Captain_HP_Damage_DoubleGuns(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_GuanYu_MoveToEnemy:
                Handle_SNotice_SEN_GuanYu_MoveToEnemy(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_GuanYu_Captain_HP_Damage:
                Handle_SNotice_SEN_GuanYu_Captain_HP_Damage(ref _json);
                break;
            // Unknown types are logged as red errors and completed at once. This balances the
            // increment above, so a pending barrier can still release.
            default:
                Util.Log("정의되지 않은 noti입니다. : " + _type.ToString(), LogOption.ERROR, "FF0000");
                CompleteNoti();
                break;
        }


    }

    /// <summary>
    /// Queues one -1 entry for each FortressComboInfo of every player key, then a -3 entry with the
    /// caller's delegate. Each info is serialized back to JSON so that Handle_Fortress_Combo can
    /// pass it to its actor. This overload neither calls ClearWait nor adds -2 entries. With wait
    /// clear, the -3 entry is taken on the fixed step after the last combo entry is dispatched,
    /// whether or not that combo's actor has finished.
    /// </summary>
    public void SubNotification(Dictionary<long, List<FortressComboInfo>> dicFortComboUpdate, CompleteNotification _completeDele)
    {
        foreach (KeyValuePair<long, List<FortressComboInfo>> comboinfo_of_player in dicFortComboUpdate)
        {
            foreach (var info in comboinfo_of_player.Value)
            {
                ClientSubNotificationDesc eg = new ClientSubNotificationDesc();
                // -1 (Fortress_Combo) is a client-side marker, not a server protocol value;
                // ProcessSubNotification plays it through Handle_Fortress_Combo.
                eg.t_idx = (GameRoomProtocolType)(-1);
                eg.jsondata = JsonConvert.SerializeObject(info);
                eg.completeDele = null;
                eg.wait = false;


                qNotification.Enqueue(eg); // notice list를 진행
            }
        }

        // Closing entry: FixedUpdate recognises -3 itself and invokes completeDele instead of
        // dispatching it. An empty dictionary still queues this entry, so the delegate runs
        // anyway.
        ClientSubNotificationDesc subNoti = new ClientSubNotificationDesc();
        subNoti.t_idx = (GameRoomProtocolType)(-3);
        subNoti.jsondata = string.Empty;
        subNoti.completeDele = _completeDele;
        subNoti.wait = false;

        qNotification.Enqueue(subNoti);
    }

    /// <summary>
    /// Same sequence as the dictionary overload, for a flat list: one -1 entry per combo, then a -3
    /// entry with the delegate. An empty list queues only the -3 entry.
    /// </summary>
    public void SubNotification(List<FortressComboInfo> lsFortComboUpdate, CompleteNotification _completeDele)
    {
        foreach (var comboinfo_of_player in lsFortComboUpdate)
        {
            ClientSubNotificationDesc eg = new ClientSubNotificationDesc();
            eg.t_idx = (GameRoomProtocolType)(-1);
            eg.jsondata = JsonConvert.SerializeObject(comboinfo_of_player);
            eg.completeDele = null;
            eg.wait = false;


            qNotification.Enqueue(eg); // notice list를 진행
        }

        ClientSubNotificationDesc subNoti = new ClientSubNotificationDesc();
        subNoti.t_idx = (GameRoomProtocolType)(-3);
        subNoti.jsondata = string.Empty;
        subNoti.completeDele = _completeDele;
        subNoti.wait = false;

        qNotification.Enqueue(subNoti);
    }

    /// <summary>
    /// Builds the playback for a captain moving across tiles. For each tile it queues a move entry
    /// and a -2 wait entry, then every group of that tile's notices, each group followed by its own
    /// -2 entry, and it ends with a -3 entry. Example: two tiles, the first with one group of three
    /// notices and the second with none, give move, -2, three notices, -2, move, -2 and -3, nine
    /// entries in all.
    /// </summary>
    public void SubNotification(long _who, List<Notice_RollMovingDice.TileBaseSubNotifications> _lsMoveTile, CompleteNotification _completeDele)
    {
        // Clears any held wait first, so dispatch resumes on the next fixed step even if an
        // earlier barrier was still up. sub_noti_count is left unchanged.
        ClearWait();

        foreach (var posBaseNoticeInfo in _lsMoveTile)
        {
            // Sub Noti 캡틴무브 추가
            Snotice_Client_Captin_Move snoti = new Snotice_Client_Captin_Move();
            snoti.who = _who;
            snoti.tile = posBaseNoticeInfo.tidx;
            ClientSubNotificationDesc eg1 = new ClientSubNotificationDesc();
            // The client-built move notice supplies its own pID as the entry type, and its who and
            // tile fields become the JSON that Handle_Captain_Move deserializes.
            eg1.t_idx = (GameRoomProtocolType)snoti.pID; // Value 는 서버 Protocol 하고 그대로
            eg1.jsondata = JsonConvert.SerializeObject(snoti);
            eg1.completeDele = null;
            eg1.wait = false;
            qNotification.Enqueue(eg1);


            // valid check를 한다
            ClientSubNotificationDesc subNoti = new ClientSubNotificationDesc();
            // A -2 entry with wait set to true follows the move. Like every entry other than -3,
            // it passes through ProcessSubNotification when dequeued.
            subNoti.t_idx = (GameRoomProtocolType)(-2);
            subNoti.jsondata = string.Empty;
            subNoti.completeDele = null;
            subNoti.wait = true;


            qNotification.Enqueue(subNoti); // notice list를 진행

            // position 기반 모든 noti를 순차적으로 하나씩 enqueue
            foreach (var groupSubNotice in posBaseNoticeInfo.notilist)
            {
                foreach (var each_sub in groupSubNotice)
                {
                    ClientSubNotificationDesc eg = new ClientSubNotificationDesc();
                    eg.t_idx = each_sub.t_idx; // Value 는 서버 Protocol 하고 그대로
                    eg.jsondata = each_sub.jsondata;
                    eg.completeDele = null;
                    eg.wait = false;


                    qNotification.Enqueue(eg); // notice list를 진행
                }

                // valid check를 한다
                ClientSubNotificationDesc subNoti2 = new ClientSubNotificationDesc();
                subNoti2.t_idx = (GameRoomProtocolType)(-2);
                subNoti2.jsondata = string.Empty;
                subNoti2.completeDele = null;
                subNoti2.wait = true;


                qNotification.Enqueue(subNoti2); // notice list를 진행
            }

        }

        // 다 지난 다음에는 Complete noti가 함께
        ClientSubNotificationDesc subNotiC = new ClientSubNotificationDesc();
        subNotiC.t_idx = (GameRoomProtocolType)(-3);
        subNotiC.jsondata = string.Empty;
        subNotiC.completeDele = _completeDele;
        subNotiC.wait = false;

        qNotification.Enqueue(subNotiC);

        // The recorded length includes any entries left over from earlier batches.
        q_count = qNotification.Count;
    }

    /// <summary>
    /// Queues each server group in order, with a -2 wait entry after every group and a -3
    /// completion entry at the end. Example: groups of sizes 2 and 1 give two notices, -2, one
    /// notice, -2 and -3, six entries. An empty outer list queues only the -3 entry.
    /// </summary>
    public void SubNotification(List<List<SubNotificationDesc>> _lsGroupNoti, CompleteNotification _completeDele)
    {
        // As in the tile overload, any held wait is dropped before new entries are appended.
        ClearWait();

        foreach (List<SubNotificationDesc> groupSubNotice in _lsGroupNoti)
        {
            foreach (SubNotificationDesc each_sub in groupSubNotice)
            {
                ClientSubNotificationDesc eg = new ClientSubNotificationDesc();
                eg.t_idx = each_sub.t_idx; // Value 는 서버 Protocol 하고 그대로
                eg.jsondata = each_sub.jsondata;
                eg.completeDele = null;
                eg.wait = false;


                qNotification.Enqueue(eg); // notice list를 진행
            }

            // valid check를 한다
            ClientSubNotificationDesc subNoti = new ClientSubNotificationDesc();
            subNoti.t_idx = (GameRoomProtocolType)(-2);
            subNoti.jsondata = string.Empty;
            subNoti.completeDele = null;
            subNoti.wait = true;


            qNotification.Enqueue(subNoti); // notice list를 진행


        }

        // 마무리
        ClientSubNotificationDesc subNotiC = new ClientSubNotificationDesc();
        subNotiC.t_idx = (GameRoomProtocolType)(-3);
        subNotiC.jsondata = string.Empty;
        subNotiC.completeDele = _completeDele;
        subNotiC.wait = false;

        qNotification.Enqueue(subNotiC);

        q_count = qNotification.Count;
    }

    /// <summary>
    /// Single-group form: all notices, one -2 wait entry, then the -3 entry. Unlike the two group
    /// overloads above, it leaves q_count unchanged.
    /// </summary>
    public void SubNotification(List<SubNotificationDesc> _lsNoti, CompleteNotification _completeDele)
    {
        ClearWait();

        foreach (SubNotificationDesc each_sub in _lsNoti)
        {
            ClientSubNotificationDesc eg = new ClientSubNotificationDesc();
            eg.t_idx = each_sub.t_idx; // Value 는 서버 Protocol 하고 그대로
            eg.jsondata = each_sub.jsondata;
            eg.completeDele = null;
            eg.wait = false;


            qNotification.Enqueue(eg); // notice list를 진행
        }

        // valid check를 한다
        ClientSubNotificationDesc subNoti = new ClientSubNotificationDesc();
        subNoti.t_idx = (GameRoomProtocolType)(-2);
        subNoti.jsondata = string.Empty;
        subNoti.completeDele = null;
        subNoti.wait = true;


        qNotification.Enqueue(subNoti); // notice list를 진행

        // 그리고 마무리
        ClientSubNotificationDesc subNotiC = new ClientSubNotificationDesc();
        subNotiC.t_idx = (GameRoomProtocolType)(-3);
        subNotiC.jsondata = string.Empty;
        subNotiC.completeDele = _completeDele;
        subNotiC.wait = false;


        qNotification.Enqueue(subNotiC); // notice list를 진행
    }

    /// <summary>
    /// Queue entry: the server's type and JSON plus two client fields. Across the overloads here,
    /// completeDele is set only on -3 entries and wait is true only on -2 entries.
    /// </summary>
    class ClientSubNotificationDesc : SubNotificationDesc
    {
        public CompleteNotification completeDele;
        public bool wait;
    }

    /// <summary>
    /// Resets the manager's wait and the wait flag of every entry still queued. FixedUpdate checks
    /// only the manager field; the per-entry flag is merely passed on as _wait.
    /// </summary>
    void ClearWait()
    {
        wait = false;
        foreach (var item in qNotification)
            item.wait = false;
    }

    /// <summary>
    /// Runs the queue at Unity's fixed timestep and dispatches at most one entry per step. Ordinary
    /// entries do not wait for earlier ones to finish, so several effects can overlap until a
    /// Wait_Notice entry sets wait.
    /// </summary>
    void FixedUpdate()
    {
        // Nothing to do on an empty queue; Dequeue would throw InvalidOperationException.
        if (qNotification.Count < 1)
            return;

        // A barrier is in effect, so the front entry stays queued until CompleteNoti clears wait.
        if (wait)
            return;

        // The dequeue and its dispatch both run while holding a lock on the queue object.
        lock (qNotification)
        {
            ClientSubNotificationDesc eg = qNotification.Dequeue();
            q_count = qNotification.Count;

            // A -3 entry closes a batch here without going through ProcessSubNotification, so it
            // never adds to the counter.
            if (eg.t_idx == (GameRoomProtocolType)(-3))
            {
                // After this reset, any CompleteNoti still arriving from earlier handlers takes
                // the counter to -1, which CompleteNoti clamps back to zero.
                sub_noti_count = 0;

                // Only -3 entries carry a delegate; a null one just ends the batch.
                if (eg.completeDele != null)
                    eg.completeDele();

                return;
            }

            // Every other entry, including -1 and -2 markers, reaches the switch with its JSON and
            // wait flag.
            ProcessSubNotification(eg.t_idx, eg.jsondata, eg.wait);

        }


    }

    /// <summary>
    /// Completion callback given to spawned actors and to InGameManager and GUI calls, and called
    /// directly by handlers that finish at once. Example: a counter of 3 becomes 2 and nothing else
    /// changes. A counter of 1 becomes 0, wait is cleared, and FixedUpdate resumes on its next
    /// step.
    /// </summary>
    void CompleteNoti()
    {
        sub_noti_count--;

        // The below-one test also covers extra calls, such as a late report after a -3 reset; the
        // counter is put back to zero.
        if (sub_noti_count < 1)
        {
            wait = false;
            sub_noti_count = 0;
        }
    }

    /// <summary>
    /// Raises the barrier whatever _wait holds. The Wait_Notice case then completes this entry
    /// itself.
    /// </summary>
    void Handle_Wait_Notice(ref string _json, bool _wait)
    {
        wait = true;
    }

    /// <summary>
    /// Plays one fortress combo through an SActor_FortressComboInfo actor, with the serialized
    /// FortressComboInfo as its JSON.
    /// </summary>
    void Handle_Fortress_Combo(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_FortressComboInfo>();
        Set_SActor(actor, ref _json);
    }

    /// <summary>
    /// Moves the local captain or another player's captain to the tile. CompleteNoti is passed
    /// along, so the move stays outstanding until it ends.
    /// </summary>
    void Handle_Captain_Move(ref string _json)
    {
        Snotice_Client_Captin_Move noti_data = JsonConvert.DeserializeObject<Snotice_Client_Captin_Move>(_json);
        // who is compared with the logged-in account's uid to choose the local path.
        if (noti_data.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.MoveCaptain_Me(noti_data.tile, CompleteNoti);
        }
        else
        {
            InGameManager.Instance.MoveCaptain_Other(noti_data.tile, CompleteNoti);
        }
    }

    /// <summary>
    /// Actor pattern shared by many handlers: create the SActor object, add the effect-specific
    /// component, then let Set_SActor wire the parent, the completion callback and the JSON.
    /// </summary>
    void Handle_SNotice_SEN_Debuff_MoveDice_AtEmenyPos(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Debuff_MoveDice_AtEmenyPos>();
        Set_SActor(actor, ref _json);
    }

    void Handle_SNotice_SEN_CombatBuff_Avoid_CaptainBattle(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_CombatBuff_Avoid_CaptainBattle>();
        Set_SActor(actor, ref _json);
    }

    void Handle_SNotice_SEN_Ninja_Create(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Ninja_Create>();
        Set_SActor(actor, ref _json);
    }

    void Handle_SNotice_SEN_Ninja_Remove(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Ninja_Remove>();
        Set_SActor(actor, ref _json);
    }

    void Handle_SNotice_SEN_Ninja_Move(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Ninja_Move>();
        Set_SActor(actor, ref _json);
    }

    /// <summary>
    /// Passes the deserialized uid, card and charge values to InGameManager, which calls back
    /// CompleteNoti when done.
    /// </summary>
    void Handle_SNotice_CoolTurn(ref string _json)
    {
        SNotice_CoolTurn _notice = JsonConvert.DeserializeObject<SNotice_CoolTurn>(_json);
        InGameManager.Instance.SetCoolTurn(_notice.uid, _notice.cardidx, _notice.curcharge, _notice.maxcharge, CompleteNoti);
    }

    /// <summary>
    /// The cool-turn max and init notices both pass only who and cardidx.
    /// </summary>
    void Handle_SNotice_SEN_Ship_CoolTurn_MAX(ref string _json)
    {
        SNotice_SEN_Ship_CoolTurn_MAX _notice = JsonConvert.DeserializeObject<SNotice_SEN_Ship_CoolTurn_MAX>(_json);
        InGameManager.Instance.SetCoolTurnMax(_notice.who, _notice.cardidx, CompleteNoti);
    }

    void Handle_SNotice_SEN_Ship_CoolTurn_Init(ref string _json)
    {
        SNotice_SEN_Ship_CoolTurn_Init _notice = JsonConvert.DeserializeObject<SNotice_SEN_Ship_CoolTurn_Init>(_json);
        InGameManager.Instance.SetCoolTurnInit(_notice.who, _notice.cardidx, CompleteNoti);
    }

    /// <summary>
    /// Common setup for spawned actors: parent the object under this manager's transform, register
    /// CompleteNoti as the actor's completion delegate, then hand over the JSON. The delegate is
    /// set before SetSUBNotice, so an actor that finishes inside that call can still report.
    /// </summary>
    void Set_SActor(GameObject _sactor, ref string _json)
    {
        Util.AttachTransform(_sactor, transform);
        // GetComponent<SActor> returns the first SActor-typed component on the object, so the
        // object must have one.
        SActor _actor = _sactor.GetComponent<SActor>();
        _actor.SetCompleteDelegate(CompleteNoti);
        _actor.SetSUBNotice(ref _json);
    }

    void Handle_SNotice_SEN_Charge_CoolTrun_Captian(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Charge_CoolTrun_Captian>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Captain_HP_Damage(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Captain_HP_Damage>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Captain_HP_Damage_Smash(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Captain_HP_Damage_Smash>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_WarpEnemyToRanRangePos(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_WarpEnemyToRanRangePos>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Captain_HP_Healing(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Captain_HP_Healing>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Gold_Plus(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Gold_Plus>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Gold_Minus(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Gold_Minus>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Gold_Stolen(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Gold_Stolen>();
        Set_SActor(actor, ref _json);
    }
    /// <summary>
    /// This type plays nothing and completes at once to balance the counter.
    /// </summary>
    void Handle_SNotice_SEN_Debuff_Reversed_MoveDice(ref string _json)
    {
        CompleteNoti();
    }
    void Handle_SNotice_SEN_FortressBuild(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_FortressBuild>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_FortressStUP(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_FortressStUP>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_FortressStDN(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_FortressStDN>();
        Set_SActor(actor, ref _json);
    }
    /// <summary>
    /// Fortress level and owner changes go straight to InGameManager with the owner or receiver,
    /// the fortress and the level from the JSON.
    /// </summary>
    void Handle_SNotice_SEN_FortressLvDN(ref string _json)
    {
        SNotice_SEN_FortressLvDN _notice = JsonConvert.DeserializeObject<SNotice_SEN_FortressLvDN>(_json);
        InGameManager.Instance.SNotice_SEN_FortressLvDN(_notice.owner, _notice.fort, _notice.lv, CompleteNoti);
    }
    void Handle_SNotice_SEN_FortressLvUP(ref string _json)
    {
        SNotice_SEN_FortressLvUP _notice = JsonConvert.DeserializeObject<SNotice_SEN_FortressLvUP>(_json);
        InGameManager.Instance.SNotice_SEN_FortressLvUP(_notice.owner, _notice.fort, _notice.lv, CompleteNoti);
    }
    void Handle_SNotice_SEN_FortressChangeOwner(ref string _json)
    {
        SNotice_SEN_FortressChangeOwner _notice = JsonConvert.DeserializeObject<SNotice_SEN_FortressChangeOwner>(_json);
        InGameManager.Instance.SNotice_SEN_FortressChangeOwner(_notice.reciver, _notice.fort, CompleteNoti);
    }
    void Handle_SNotice_SEN_Trap_Shark(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Trap_Shark>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Trap_Gold_Burn(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Trap_Gold_Burn>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Trap_SharkAndGoldBurn(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Trap_SharkAndGoldBurn>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Captain_HP_Damage_BY_TRAP(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Captain_HP_Damage_BY_TRAP>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP>();
        Set_SActor(actor, ref _json);
    }
    /// <summary>
    /// Shows the skill's finish effect on the notice's tile and completes when the effect reports
    /// back through CompleteNoti.
    /// </summary>
    void Handle_SNotice_SEN_Finish_Magnet(ref string _json)
    {
        SNotice_SEN_Finish_Magnet notice = JsonConvert.DeserializeObject<SNotice_SEN_Finish_Magnet>(_json);
        // The notice's efidx must exist in the skill-effect table; otherwise Find returns null and
        // the next line reads from that row.
        SkillEffectRuleDesc effect_desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == notice.efidx);

        Util.ShowSkillEffect(effect_desc.eft_script_finish, TileManager.Instance.GetTileTransform(notice.tileidx), 60, CompleteNoti, true, false);
    }
    /// <summary>
    /// Trap combinations with extra effects pass the whole notice object to InGameManager instead
    /// of picking out fields.
    /// </summary>
    void Handle_SNotice_SEN_Trap_SharkAndBuff(ref string _json)
    {
        SNotice_SEN_Trap_SharkAndBuff _noti_data = JsonConvert.DeserializeObject<SNotice_SEN_Trap_SharkAndBuff>(_json);
        InGameManager.Instance.SNotice_SEN_Trap_SharkAndBuff(_noti_data, CompleteNoti);
    }
    void Handle_SNotice_SEN_Trap_SharkAndMagnet(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Trap_SharkAndMagnet>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Trap_BuildAndStolen(ref string _json)
    {
        SNotice_SEN_Trap_BuildAndStolen _notice = JsonConvert.DeserializeObject<SNotice_SEN_Trap_BuildAndStolen>(_json);
        InGameManager.Instance.SNotice_SEN_Trap_BuildAndStolen(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Trap_Steal(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Trap_Steal>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Remove_All_Installed(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Remove_All_Installed>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Add(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Add>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_Immune(ref string _json)
    {
        SNotice_SEN_Immune _notice = JsonConvert.DeserializeObject<SNotice_SEN_Immune>(_json);
        InGameManager.Instance.SNotice_SEN_Immune(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Finish(ref string _json)
    {
        SNotice_SEN_Finish _notice = JsonConvert.DeserializeObject<SNotice_SEN_Finish>(_json);
        InGameManager.Instance.SNotice_SEN_Finish(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Remove(ref string _json)
    {
        SNotice_SEN_Remove _notice = JsonConvert.DeserializeObject<SNotice_SEN_Remove>(_json);
        InGameManager.Instance.SNotice_SEN_Remove(_notice, CompleteNoti);
    }
    /// <summary>
    /// Turn info is applied without a callback, so the notice is completed right after.
    /// </summary>
    void Handle_SNotice_SEN_EquipTurnInfo(ref string _json)
    {
        SNotice_SEN_EquipTurnInfo _notice = JsonConvert.DeserializeObject<SNotice_SEN_EquipTurnInfo>(_json);
        InGameManager.Instance.SNotice_SEN_EquipTurnInfo(_notice.efseqid, _notice.curturn, _notice.maxturn);
        CompleteNoti();
    }
    void Handle_SNotice_SEN_Remove_EquipSkill(ref string _json)
    {
        SNotice_SEN_Remove_EquipSkill _notice = JsonConvert.DeserializeObject<SNotice_SEN_Remove_EquipSkill>(_json);
        InGameManager.Instance.SNotice_SEN_Remove_EquipSkill(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Defend_StatDN(ref string _json)
    {
        SNotice_SEN_Defend_StatDN _notice = JsonConvert.DeserializeObject<SNotice_SEN_Defend_StatDN>(_json);
        InGameManager.Instance.SNotice_SEN_Defend_StatDN(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Kick_MyHighLvFortress(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Kick_MyHighLvFortress>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_PopUpCannon(ref string _json)
    {
        SNotice_SEN_PopUpCannon _notice = JsonConvert.DeserializeObject<SNotice_SEN_PopUpCannon>(_json);
        InGameManager.Instance.SNotice_SEN_PopUpCannon(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_TakeDamageBYKickMyHighLvFortress(ref string _json)
    {
        SNotice_SEN_TakeDamageBYKickMyHighLvFortress _notice = JsonConvert.DeserializeObject<SNotice_SEN_TakeDamageBYKickMyHighLvFortress>(_json);
        InGameManager.Instance.SNotice_SEN_TakeDamageBYKickMyHighLvFortress(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_SetHP_E_Lightning(ref string _json)
    {
        Debug.Log("Handle_SNotice_SEN_SetHP_E_Lightning");
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_SetHP_E_Lightning>();
        Set_SActor(actor, ref _json);
    }
    void Handle_SNotice_SEN_FortressDemolish(ref string _json)
    {
        SNotice_SEN_FortressDemolish _notice = JsonConvert.DeserializeObject<SNotice_SEN_FortressDemolish>(_json);
        InGameManager.Instance.SNotice_SEN_FortressDemolish(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Captain_CombatBuff_ReduceDMG(ref string _json)
    {
        SNotice_SEN_Captain_CombatBuff_ReduceDMG _notice = JsonConvert.DeserializeObject<SNotice_SEN_Captain_CombatBuff_ReduceDMG>(_json);
        InGameManager.Instance.SNotice_SEN_Captain_CombatBuff_ReduceDMG(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk(ref string _json)
    {
        SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk _notice = JsonConvert.DeserializeObject<SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk>(_json);
        InGameManager.Instance.SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG(ref string _json)
    {
        SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG _notice = JsonConvert.DeserializeObject<SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG>(_json);
        InGameManager.Instance.SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Cantain_HP_Damage_DOT(ref string _json)
    {
        SNotice_SEN_Cantain_HP_Damage_DOT _notice = JsonConvert.DeserializeObject<SNotice_SEN_Cantain_HP_Damage_DOT>(_json);
        InGameManager.Instance.SNotice_SEN_Cantain_HP_Damage_DOT(_notice, CompleteNoti);
    }
    void Handle_SNotice_SEN_Direction_Blizzard(ref string _json)
    {
        SNotice_SEN_Direction_Blizzard _notice = JsonConvert.DeserializeObject<SNotice_SEN_Direction_Blizzard>(_json);
        InGameManager.Instance.SNotice_SEN_Direction_Blizzard(_notice, CompleteNoti);
    }
    void Handle_SNotice_TakeDamageByPass(ref string _json)
    {
        Debug.LogWarning("Handle_SNotice_TakeDamageByPass");
        SNotice_TakeDamageByPass _notice = JsonConvert.DeserializeObject<SNotice_TakeDamageByPass>(_json);
        InGameManager.Instance.SNotice_TakeDamageByPass(_notice, CompleteNoti);
    }
    /// <summary>
    /// A tutorial step is driven by the popup table row matching tuto_step, instep and popup_step.
    /// A "-" in title, lily_dialogue or focus_desc skips that part. The title popup and a waiting
    /// dialogue report through CompleteNoti, while a dialogue that does not wait is completed at
    /// once.
    /// </summary>
    void Handle_SNotice_Tutorial_PopUp(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Tutorial.SNotice_Tutorial_PopUp notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Tutorial.SNotice_Tutorial_PopUp>(_json);
        TutorialPopUp popup_desc = ConfigData.theTutoTable.popup_list.Find(p => p.tuto_step == notice.tuto_step && p.instep == notice.instep && p.popup_step == notice.popup_step);

        // When no table row matches, the notice is completed at once and the method returns.
        if (popup_desc == null)
        {
            CompleteNoti();
            return;
        }

        // A title other than "-" opens the tutorial popup through InGameManager, with CompleteNoti
        // as its callback.
        if (!popup_desc.title.Equals("-"))
            InGameManager.Instance.SNotice_Tutorial_PopUp(notice, CompleteNoti);

        if (!popup_desc.lily_dialogue.Equals("-"))
        {
            // A positive lily_dialogue_wait lets the bubble report completion itself; otherwise
            // the bubble is shown without a callback and the notice is completed here.
            if (popup_desc.lily_dialogue_wait > 0)
            {
                GameGUIManager.Instance.ShowBubbleTalk(Util.GetCaption(popup_desc.lily_dialogue), CompleteNoti, true);
            }
            else
            {
                GameGUIManager.Instance.ShowBubbleTalk(Util.GetCaption(popup_desc.lily_dialogue), null, false);
                CompleteNoti();
            }
        }

        // Focus highlighting is set from a step descriptor copied from the notice and does not
        // call CompleteNoti.
        if (!popup_desc.focus_desc.Equals("-"))
        {
            TutoStepDesc tutodesc = new TutoStepDesc();
            tutodesc.tuto_step = notice.tuto_step;
            tutodesc.instep = notice.instep;
            tutodesc.popup_step = notice.popup_step;

            GameGUIManager.Instance.tutorial.SetTutorialOn_Target(tutodesc);
        }
    }
    /// <summary>
    /// Hands the tutorial crew card and level to the GUI, then completes at once.
    /// </summary>
    void Handle_SNtoice_Tutorial_GiveCrew(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Tutorial.SNtoice_Tutorial_GiveCrew _notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Tutorial.SNtoice_Tutorial_GiveCrew>(_json);
        GameGUIManager.Instance.SetTutorialCrew(_notice.cardidx, _notice.lv);
        CompleteNoti();
    }

    /// <summary>
    /// InGameManager shows the round alarm and calls back CompleteNoti.
    /// </summary>
    void Handle_SNotice_Round_Alarm(ref string _json)
    {
        SNotice_Round_Alarm _notice = JsonConvert.DeserializeObject<SNotice_Round_Alarm>(_json);
        InGameManager.Instance.SNotice_Round_Alarm(_notice, CompleteNoti);
    }

    /// <summary>
    /// Named-character skill effects use the same actor pattern as the generic effects above.
    /// </summary>
    void Handle_SNotice_SEN_WuKong_Direction(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_WuKong_Direction>();
        Set_SActor(actor, ref _json);
    }

    void Handle_SNotice_SEN_WuKong_Captain_HP_Damage(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_WuKong_Captain_HP_Damage>();
        Set_SActor(actor, ref _json);
    }

    void Handle_SNotice_SEN_WuKong_Canage_CrewCard(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_WuKong_Canage_CrewCard>();
        Set_SActor(actor, ref _json);
    }

    void Handle_SNotice_SEN_Captain_HP_Damage_DoubleGuns(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_Captain_HP_Damage_DoubleGuns>();
        Set_SActor(actor, ref _json);
    }

    void Handle_SNotice_SEN_GuanYu_MoveToEnemy(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_GuanYu_MoveToEnemy>();
        Set_SActor(actor, ref _json);
    }

    void Handle_SNotice_SEN_GuanYu_Captain_HP_Damage(ref string _json)
    {
        GameObject actor = ObjectLoader.Instance.MakeGO("SActor");
        actor.AddComponent<SActor_SNotice_SEN_GuanYu_Captain_HP_Damage>();
        Set_SActor(actor, ref _json);
    }


    /// <summary>
    /// Shows a fortress-build skill effect on the fortress tile with no completion callback, so it
    /// does not touch sub_noti_count. It needs a table row for efidx, and an empty or "-"
    /// eft_script means no effect is shown.
    /// </summary>
    void SkillEffect(SNotice_SEN_FortressBuild _noti)
    {
        // 해당 스킬 이펙트 프리팹을 만든다.


        SkillEffectRuleDesc effect_desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == _noti.efidx);

        if (string.IsNullOrEmpty(effect_desc.eft_script))
            return;

        if (effect_desc.eft_script.Equals("-"))
            return;

        Util.ShowSkillEffect(effect_desc.eft_script, TileManager.Instance.GetTileTransform(_noti.fort), 1000, null, false, false);
    }

    /// <summary>
    /// The tile collectors add to a caller-supplied list without clearing it first; this one leaves
    /// the list untouched.
    /// </summary>
    void MapTile_None(ref List<Transform> list)
    {
    }
    /// <summary>
    /// Adds every tile whose owner is below one. Example: owners 0, 5 and 7 with local uid 5 add
    /// only the first tile.
    /// </summary>
    void MapTile_Empty(ref List<Transform> list)
    {
        foreach (var item in TileManager.Instance.lsTiles)
        {
            if (item.owner < 1)
                list.Add(item.transform);
        }
    }
    /// <summary>
    /// Adds tiles whose owner equals the local account's uid; with owners 0, 5 and 7 and uid 5,
    /// only the second tile.
    /// </summary>
    void Fortress_My(ref List<Transform> list)
    {
        foreach (var item in TileManager.Instance.lsTiles)
        {
            if (item.owner == MyUserData.instance.srvData.accPrimeIf.uid)
                list.Add(item.transform);
        }
    }
    /// <summary>
    /// Adds owned tiles that belong to anyone but the local account; with owners 0, 5 and 7 and uid
    /// 5, only the third tile.
    /// </summary>
    void Fortress_Enemy(ref List<Transform> list)
    {
        foreach (var item in TileManager.Instance.lsTiles)
        {
            // Tiles with owner below one are skipped first, so they are never added as enemy
            // fortresses.
            if (item.owner < 1)
                continue;

            if (item.owner != MyUserData.instance.srvData.accPrimeIf.uid)
                list.Add(item.transform);
        }
    }
}
