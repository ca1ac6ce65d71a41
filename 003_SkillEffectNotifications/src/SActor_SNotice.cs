/*
 * Each class turns one JSON skill-effect notification from the game room into on-screen playback.
 * SetSUBNotice deserializes the notice with Newtonsoft.Json, looks up the SkillEffectRuleDesc row
 * with the same efidx in the skill-effect table, and then calls PlaySUBActor straight away.
 * PlaySUBActor picks an anchor transform (a captain, a horse model or a tile), usually by
 * comparing a uid in the notice with the local account's uid. It then asks Util.ShowSkillEffect to
 * play the rule's effect, passing Start_Skill as the mid-effect callback and
 * CompleteSUBNotification as the finish callback. Start_Skill applies the gold, HP, movement or
 * ninja change and shakes the screen when eft_script_quake is "quake".
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.Items;
using DLL_Common.Protocol.GameRoom.TileActions;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using Newtonsoft.Json;

/// <summary>
/// 특수 이펙트 동작 Actor 추가본
/// </summary>
public class SActor_SNotice_SEN_Gold_Minus : SActor
{
    /// <summary>
    /// Deserialized notice that PlaySUBActor and Start_Skill both read, so SetSUBNotice has to run
    /// before either of them.
    /// </summary>
    private SNotice_SEN_Gold_Minus notice;
    /// <summary>
    /// Rule row matched by efidx; eft_script names the effect to play and eft_script_quake decides
    /// the screen shake.
    /// </summary>
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Gold_Minus() { }

    /// <summary>
    /// Single entry point: SetSUBNotice parses the JSON, resolves the rule and starts playback, so
    /// nothing else needs to call PlaySUBActor.
    /// </summary>
    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Gold_Minus>(_json);
        // List.Find scans effectlist in order and keeps the first row whose efidx equals the
        // notice's, so any later row with a duplicate efidx is never used.
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        Transform tr = null;

        // A who equal to the local uid means the gold loss is ours and the effect anchors on our
        // captain; any other uid anchors it on the opponent's captain.
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            tr = GameGUIManager.Instance.GetTransformCaptainMe();
        }
        else
        {
            tr = GameGUIManager.Instance.GetTransformCaptainYou();
        }

        // 우선 이펙트 하나만 사용하기로 함 (2017.03.17)
        Util.ShowSkillEffect(Start_Skill, skill.eft_script, tr, 55, CompleteSUBNotification);
    }

    /// <summary>
    /// Runs as the first argument of ShowSkillEffect, so the gold change lands during the effect
    /// rather than when the notice arrives.
    /// </summary>
    protected override void Start_Skill()
    {
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            // post is the gold total after the loss and amount is the size of the drop; the
            // captain's GUI reaction follows the value update.
            InGameManager.Instance.SetGoldMeDown(notice.post, notice.amount);
            GameGUIManager.Instance.CaptainGoldDown_Me();
        }
        else
        {
            InGameManager.Instance.SetGoldYouDown(notice.post, notice.amount);
            GameGUIManager.Instance.CaptainGoldDown_You();
        }

        // The constant is on the left, so a null eft_script_quake only fails the comparison; only
        // the exact string "quake" shakes the screen.
        if ("quake" == skill.eft_script_quake) // 화면 흔들림
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
/// <summary>
/// Mirrors the gold-loss actor step for step, but calls the Up variants, so the same side check,
/// anchor choice and quake rule apply.
/// </summary>
public class SActor_SNotice_SEN_Gold_Plus : SActor
{
    private SNotice_SEN_Gold_Plus notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Gold_Plus() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Gold_Plus>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();

    }

    protected override void PlaySUBActor()
    {
        Transform tr = null;

        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            tr = GameGUIManager.Instance.GetTransformCaptainMe();
        }
        else
        {
            tr = GameGUIManager.Instance.GetTransformCaptainYou();
        }

        // 우선 이펙트 하나만 사용하기로 함 (2017.03.17)
        Util.ShowSkillEffect(Start_Skill, skill.eft_script, tr, 55, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        // This side check has to agree with the one in PlaySUBActor so that the effect and the
        // gold rise hit the same captain.
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.SetGoldMeUp(notice.post, notice.amount);
            GameGUIManager.Instance.CaptainGoldUp_Me();
        }
        else
        {
            InGameManager.Instance.SetGoldYouUp(notice.post, notice.amount);
            GameGUIManager.Instance.CaptainGoldUp_You();
        }

        if ("quake" == skill.eft_script_quake) // 화면 흔들림
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
/// <summary>
/// Plays the effect over a horse model and then hands the whole notice to Set_Stolen, which applies
/// the gold transfer itself.
/// </summary>
public class SActor_SNotice_SEN_Gold_Stolen : SActor
{
    private SNotice_SEN_Gold_Stolen notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Gold_Stolen() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Gold_Stolen>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();

    }

    protected override void PlaySUBActor()
    {
        Transform tr = null;

        // giver, not who, chooses the anchor, so the effect plays over the horse of the player
        // whose gold is taken.
        if (notice.giver == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            tr = GameGUIManager.Instance.GetHorseModelTran_Me();
        }
        else
        {
            tr = GameGUIManager.Instance.GetHorseModelTran_You();
        }

        // 우선 이펙트 하나만 사용하기로 함 (2017.03.17)
        Util.ShowSkillEffect(Start_Skill, skill.eft_script, tr, 55, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        // Only the notice is passed on; the change in both players' gold is worked out inside
        // Set_Stolen.
        InGameManager.Instance.Set_Stolen(notice);

        if ("quake" == skill.eft_script_quake) // 화면 흔들림
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
/// <summary>
/// Damage to a captain's HP, with the effect anchored on the horse model of the player named by
/// who.
/// </summary>
public class SActor_SNotice_SEN_GuanYu_Captain_HP_Damage : SActor
{
    private SNotice_SEN_GuanYu_Captain_HP_Damage notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_GuanYu_Captain_HP_Damage() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_GuanYu_Captain_HP_Damage>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();

    }

    protected override void PlaySUBActor()
    {
        Transform tr = null;

        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            tr = GameGUIManager.Instance.GetHorseModelTran_Me();
        }
        else
        {
            tr = GameGUIManager.Instance.GetHorseModelTran_You();
        }

        // 우선 이펙트 하나만 사용하기로 함 (2017.03.17)
        Util.ShowSkillEffect(Start_Skill, skill.eft_script, tr, 55, CompleteSUBNotification, true);
    }

    /// <summary>
    /// A post_hp of 0 or less turns slow mode off before the HP bar drops; for example, post_hp -3
    /// calls SetSlow(false), while post_hp 5 leaves slow mode as it is.
    /// </summary>
    protected override void Start_Skill()
    {
        // 슬로우 종료
        if (notice.post_hp <= 0)
        {
            GameGUIManager.Instance.SetSlow(false);
        }

        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.SetHealthMeDown(notice.post_hp, notice.dmg, null, true);

            // A zero-damage notice still sets the HP bar to post_hp but plays no hit reaction.
            if (notice.dmg != 0)
            {
                GameGUIManager.Instance.CaptainHit_Me();
            }
        }
        else
        {
            InGameManager.Instance.SetHealthYouDown(notice.post_hp, notice.dmg, null, true);

            if (notice.dmg != 0)
            {
                GameGUIManager.Instance.CaptainHit_You();
            }
        }

        if ("quake" == skill.eft_script_quake) // 화면 흔들림
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
/// <summary>
/// Shows no skill effect: it moves our captain to totile and completes when the move reports back.
/// </summary>
public class SActor_SNotice_SEN_GuanYu_MoveToEnemy : SActor
{
    private SNotice_SEN_GuanYu_MoveToEnemy notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_GuanYu_MoveToEnemy() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_GuanYu_MoveToEnemy>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();

    }

    protected override void PlaySUBActor()
    {
        // MoveCaptain_Me is used whatever the notice's uids are, and CompleteSUBNotification is
        // the move's finish callback.
        InGameManager.Instance.MoveCaptain_Me(notice.totile, CompleteSUBNotification);
    }
}
/// <summary>
/// Unlike the gold actors, completion does not wait on the effect; it waits on the kick movement
/// started in Start_Skill.
/// </summary>
public class SActor_SNotice_SEN_Kick_MyHighLvFortress : SActor
{
    private SNotice_SEN_Kick_MyHighLvFortress notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Kick_MyHighLvFortress() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Kick_MyHighLvFortress>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();

    }

    protected override void PlaySUBActor()
    {
        Transform tr = null;

        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            tr = GameGUIManager.Instance.GetTransformCaptainMe();
        }
        else
        {
            tr = GameGUIManager.Instance.GetTransformCaptainYou();
        }

        // 우선 이펙트 하나만 사용하기로 함 (2017.03.17)
        Util.ShowSkillEffect(Start_Skill, skill.eft_script, tr, 55);
    }

    protected override void Start_Skill()
    {
        // Moves the captain of who from fromtile to totile; CompleteSUBNotification fires when
        // this kick ends, which is why PlaySUBActor passes no finish callback.
        GameGUIManager.Instance.KickCaptain(notice.who, notice.fromtile, notice.totile, CompleteSUBNotification);

        if ("quake" == skill.eft_script_quake) // 화면 흔들림
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
/// <summary>
/// Prepares the ninja on a tile, hides the caster's captain and plays the install effect, then
/// reveals the ninja from Start_Skill.
/// </summary>
public class SActor_SNotice_SEN_Ninja_Create : SActor
{
    private SNotice_SEN_Ninja_Create notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Ninja_Create() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Ninja_Create>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        // 닌자 이펙트 표시 
        InGameManager.Instance.Make_Ninja(skill.eft_script_finish_prepare, notice.tileidx);

        Transform tr = null;
        // The tile controller is used without a check, so tileidx must name a tile that
        // TileManager knows.
        TileController tile = TileManager.Instance.GetTileController(notice.tileidx);
        tr = tile.transform;

        // caster decides which captain is hidden while the ninja is on the board.
        if (notice.caster == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.HideCaptainMe();
        }
        else
        {
            GameGUIManager.Instance.HideCaptainYou();
        }
        // 닌자 소환 이펙트 표시 
        Util.ShowSkillEffect(Start_Skill, skill.eft_script_install, tr, 55, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        // Show_Ninja works on the ninja prepared by Make_Ninja in PlaySUBActor, so the two calls
        // must stay in this order.
        InGameManager.Instance.Show_Ninja();
    }
}
/// <summary>
/// Moves the ninja first and only afterwards applies the nested notifications it carries in
/// notilist.
/// </summary>
public class SActor_SNotice_SEN_Ninja_Move : SActor
{
    private SNotice_SEN_Ninja_Move notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Ninja_Move() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Ninja_Move>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        InGameManager.Instance.Move_Ninja(notice.tileidx, MoveComplete);
    }

    /// <summary>
    /// Runs as Move_Ninja's callback, so the nested notices take effect after the ninja has
    /// arrived.
    /// </summary>
    private void MoveComplete()
    {
        TileController tile = TileManager.Instance.GetTileController(notice.tileidx);
        Transform tr = tile.transform;
        // cnt counts the entries across every inner list; for example [[a,b],[]] gives 2 and the
        // sub effect plays once, while lists that are all empty give 0 and no effect.
        int cnt = 0;

        foreach (var Outerlist in notice.notilist)
        {
            foreach (var item in Outerlist)
            {
                cnt++;
            }
        }

        if (0 < cnt)    // 닌자 소환 이펙트 표시 
        {
            // No callbacks are given, so this effect is for show only and does not hold back
            // completion.
            Util.ShowSkillEffect(null, skill.eft_script_sub, tr, 55, null);


        }
        // 설치물 처리 
        foreach (var Outerlist in notice.notilist)
        {
            // Nested notices are handled in list order; each carries its own type in t_idx and its
            // payload in jsondata.
            foreach (var item in Outerlist)
            {
                ProcessSubNotification(item.t_idx, ref item.jsondata);
                cnt++;
            }
        }
        // Completion fires as soon as dispatch returns and does not wait for any FortressStDN
        // actor started above.
        CompleteSUBNotification();
    }

    /// <summary>
    /// Only Remove and FortressStDN are handled; any other type shows a red popup log and is
    /// skipped, and the loop carries on.
    /// </summary>
    private void ProcessSubNotification(GameRoomProtocolType _type, ref string _json)
    {
        switch (_type)
        {
            case GameRoomProtocolType.SNotice_SEN_Remove:
                Handle_SNotice_SEN_Remove(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_FortressStDN:
                Handle_SNotice_SEN_FortressStDN(ref _json);
                break;
            default:
                Util.Log("SActor_SNotice_SEN_Ninja_Move : 정의되지 않은 noti입니다. : " + _type.ToString(), LogOption.Popup, "FF0000");
                break;
        }
    }
    private void Handle_SNotice_SEN_Remove(ref string _json)
    {
        SNotice_SEN_Remove notiRecv = JsonConvert.DeserializeObject<SNotice_SEN_Remove>(_json);

        // Remove is applied directly through InGameManager, with no actor or effect of its own.
        InGameManager.Instance.SNotice_SEN_Remove(notiRecv);
    }
    private void Handle_SNotice_SEN_FortressStDN(ref string _json)
    {
        // FortressStDN gets a full actor of its own: a new GameObject with the component added,
        // which is then configured by Set_SActor.
        GameObject newGO = ObjectLoader.Instance.MakeGO("SActor"); // 이 후 스크립트가 붙기 때문에 SActor에서 가져옴 
        newGO.AddComponent<SActor_SNotice_SEN_FortressStDN>();
        Set_SActor(newGO, ref _json);
    }

    private void Set_SActor(GameObject _sactor, ref string _json)
    {
        // The new actor is parented under GameNotificationManager's transform before it is set up.
        Util.AttachTransform(_sactor, GameNotificationManager.Instance.transform);
        SActor act = _sactor.GetComponent<SActor>();
        // The complete delegate is set before SetSUBNotice because, in the actors here,
        // SetSUBNotice starts playback at once.
        act.SetCompleteDelegate(null);
        act.SetSUBNotice(ref _json);
    }
}
public class SActor_SNotice_SEN_Ninja_Occured_RemoveTrap : SActor
{
    private SNotice_SEN_Ninja_Occured_RemoveTrap notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Ninja_Occured_RemoveTrap() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Ninja_Occured_RemoveTrap>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
           p.efidx == notice.efidx);

        PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
    }
}
public class SActor_SNotice_SEN_Ninja_Occured_StatDown : SActor
{
    private SNotice_SEN_Ninja_Occured_StatDown notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Ninja_Occured_StatDown() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Ninja_Occured_StatDown>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
    }
}
/// <summary>
/// Removes the ninja with no effect and no side check; completion is the removal's callback.
/// </summary>
public class SActor_SNotice_SEN_Ninja_Remove : SActor
{
    private SNotice_SEN_Ninja_Remove notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Ninja_Remove() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Ninja_Remove>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        //닌자 제거
        InGameManager.Instance.Remove_Ninja(CompleteSUBNotification);
    }
}
/// <summary>
/// Maps effect sequence ids to the tiles they sit on, plays one removal effect per distinct tile,
/// and lets only the first tile drive the shake and completion.
/// </summary>
public class SActor_SNotice_SEN_Remove_All_Installed : SActor
{
    private SNotice_SEN_Remove_All_Installed notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Remove_All_Installed() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Remove_All_Installed>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);
        PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        // 제거하기 전에 전체 제거할 타일에 제거 이펙트를 실행한다.  

        // 이펙트를 타일 하나의 표시로 한정한다.
        List<int> searchTile = new List<int>();

        // targets holds keys into dicEffect; an id with no entry there is skipped.
        foreach (long efseqId in notice.targets)
        {
            if (!InGameManager.Instance.dicEffect.ContainsKey(efseqId))
                continue;

            AttachEffect_Fortress effFort = InGameManager.Instance.dicEffect[efseqId].GetComponent<AttachEffect_Fortress>();
            AttachTrap_Shark trapShark = InGameManager.Instance.dicEffect[efseqId].GetComponent<AttachTrap_Shark>();
            // -1 marks "no tile". When both components are present, the shark's target wins
            // because it is read second, and an object with neither component is skipped.
            int tileIdx = -1;

            if (null != effFort)
            {
                tileIdx = (int)effFort.target;
            }

            if (null != trapShark)
            {
                tileIdx = (int)trapShark.target;
            }

            if (tileIdx < 0)
                continue;


            // Removes duplicate tiles; for example, targets 7, 8 and 9 with 7 and 9 on tile 12 and
            // 8 on tile 30 give [12, 30], so two effects play.
            if (!searchTile.Contains(tileIdx))
            {
                searchTile.Add(tileIdx);
            }

        }

        // 목표 타일 갯수에 변화가 없으면 완료 처리 
        if (searchTile.Count < 1)
        {
            // CompleteSUBNotification is otherwise only handed to an effect, so without this early
            // exit an empty result would never complete.
            CompleteSUBNotification();
            return;
        }

        // 목표 타일에 이펙트 실행(첫번재 타일만 완료 이벤트를 완료)
        bool needResultTagetTileIdx = true;     // 완료때 처리되어야 할 타일

        foreach (var tileidx in searchTile)
        {
            Debug.Log(tileidx);
            Transform tr = null;
            TileController tile = TileManager.Instance.GetTileController(tileidx);

            if (tile != null)
            {
                tr = tile.transform;
            }
            if (tr != null)
            {
                // The first tile with a transform carries Start_Skill and CompleteSUBNotification,
                // so the shake and the completion each happen once; a tile without a controller is
                // passed over and the next tile takes that role.
                if (needResultTagetTileIdx)
                {
                    Util.ShowSkillEffect(Start_Skill, skill.eft_script, tr, 55, CompleteSUBNotification);
                    needResultTagetTileIdx = false;
                }
                else
                {
                    Util.ShowSkillEffect(null, skill.eft_script, tr, 55, null);
                }
            }
        }
    }

    protected override void Start_Skill()
    {
        //  흔들림 이벤트

        if ("quake" == skill.eft_script_quake) // 화면 흔들림
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
/// <summary>
/// Plays a tile-scoped variant of the rule's finish effect on one tile; this actor changes no HP
/// itself.
/// </summary>
public class SActor_SNotice_SEN_SetHP_E_Lightning : SActor
{
    private SNotice_SEN_SetHP_E_Lightning notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_SetHP_E_Lightning() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_SetHP_E_Lightning>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();

    }

    protected override void PlaySUBActor()
    {
        Transform tr = null;
        TileController tile = TileManager.Instance.GetTileController(notice.tileidx);

        tr = tile.transform;

        // The effect key is eft_script_finish with "_tile" appended; for example "FX_bolt" becomes
        // "FX_bolt_tile".
        Util.ShowSkillEffect(Start_Skill, skill.eft_script_finish + "_tile", tr, 55, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        if ("quake" == skill.eft_script_quake) // 화면 흔들림
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
/// <summary>
/// Plays no skill effect: it lowers the HP bar and then plays a hit reaction whose callback
/// completes the notification.
/// </summary>
public class SActor_SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos : SActor
{
    private SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();

    }

    protected override void PlaySUBActor()
    {
        // post_hp is also passed to CaptainHit as post_hp <= 0, so the hit call learns whether the
        // captain has been knocked out.
        if (notice.post_hp > 0)
        {
            // 말 체력 바 표시 
            if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                InGameManager.Instance.SetHealthMeDown(notice.post_hp, notice.fort_dmg, null, true);

                // Heavy hits use the second effect when fort_dmg is above dice_max / 2 in integer
                // division; with dice_max 6 the threshold is 3, so a damage of 4 picks hit_02 and
                // 3 picks hit_01, and dice_max 7 also gives 3.
                string effekeyType = "FX_horse_hit_01";
                if (notice.fort_dmg > (GameGUIManager.Instance.dice_max) / 2)
                    effekeyType = "FX_horse_hit_02";

                // CompleteSUBNotification ends the notification when the hit reaction finishes;
                // the third argument is false when fort_dmg is 0.
                InGameManager.Instance.CaptainHit_Me(effekeyType, CompleteSUBNotification, notice.fort_dmg != 0, notice.post_hp <= 0);


            }
            else
            {
                InGameManager.Instance.SetHealthYouDown(notice.post_hp, notice.fort_dmg, null, true);
                string effekeyType = "FX_horse_hit_01";
                if (notice.fort_dmg > (GameGUIManager.Instance.dice_max) / 2)
                    effekeyType = "FX_horse_hit_02";
                InGameManager.Instance.CaptainHit_You(effekeyType, CompleteSUBNotification, notice.fort_dmg != 0, notice.post_hp <= 0);
            }


        }
        else
        {

            if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                InGameManager.Instance.SetHealthMeDown(notice.post_hp, notice.fort_dmg, null, true);

                string effekeyType = "FX_horse_hit_01";
                if (notice.fort_dmg > (GameGUIManager.Instance.dice_max) / 2)
                    effekeyType = "FX_horse_hit_02";

                InGameManager.Instance.CaptainHit_Me(effekeyType, CompleteSUBNotification, notice.fort_dmg != 0, notice.post_hp <= 0);


            }
            else
            {
                InGameManager.Instance.SetHealthYouDown(notice.post_hp, notice.fort_dmg, null, true);
                string effekeyType = "FX_horse_hit_01";
                if (notice.fort_dmg > (GameGUIManager.Instance.dice_max) / 2)
                    effekeyType = "FX_horse_hit_02";
                InGameManager.Instance.CaptainHit_You(effekeyType, CompleteSUBNotification, notice.fort_dmg != 0, notice.post_hp <= 0);
            }

        }
    }

    protected override void Start_Skill()
    {
        if ("quake" == skill.eft_script_quake) // 화면 흔들림
        {
            GameGUIManager.Instance.Quake();
        }
    }
}

/// <summary>
/// Plays the install effect on a tile and registers the trap mid-effect through Start_Skill.
/// </summary>
public class SActor_SNotice_SEN_Trap_Gold_Burn : SActor
{
    private SNotice_SEN_Trap_Gold_Burn notice;
    private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

    public SActor_SNotice_SEN_Trap_Gold_Burn() { }

    public override void SetSUBNotice(ref string _json)
    {
        notice = JsonConvert.DeserializeObject<SNotice_SEN_Trap_Gold_Burn>(_json);
        skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p =>
         p.efidx == notice.efidx);

        PlaySUBActor();
    }

    protected override void PlaySUBActor()
    {
        Transform tr = null;
        TileController tile = TileManager.Instance.GetTileController(notice.tileidx);

        tr = tile.transform;

        Util.ShowSkillEffect(Start_Skill, skill.eft_script_install, tr, 55, CompleteSUBNotification);
    }

    protected override void Start_Skill()
    {
        // The trap is created with the notice's efseqid, caster and tile and the rule's efidx and
        // eft_script_sub, so it appears only once the install effect reaches its callback point.
        InGameManager.Instance.SNotice_SEN_Trap_Shark(notice.efseqid, notice.caster, notice.tileidx, skill.efidx, skill.eft_script_sub);
        if ("quake" == skill.eft_script_quake) // 화면 흔들림
        {
            GameGUIManager.Instance.Quake();
        }
    }
}
