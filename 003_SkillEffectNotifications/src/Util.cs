using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;

/// <summary>
/// Shared helpers of the client: the object tree, captions, logs, timers, skill effects, and the
/// card lookups over the card tables and the player's own cards and decks (MyUserData).
/// </summary>
public static class Util
{
    /// <summary>
    /// One builder shared by every caller; each clears it before use.
    /// </summary>
    public static StringBuilder sb = new StringBuilder();

    static Dictionary<float, WaitForSeconds> dicWait = new Dictionary<float, WaitForSeconds>();

    static string unitDay;
    static string unitHour;
    static string unitMinute;
    static string unitSecond;

    #region Object tree
    /// <summary>
    /// Depth first over the descendants of _root (not _root itself); null when none has the name.
    /// </summary>
    public static Transform FindChildRecursive(Transform _root, string _name)
    {
        foreach (Transform child in _root)
        {
            if (child.name == _name)
                return child;

            Transform found = FindChildRecursive(child, _name);
            if (found != null)
                return found;
        }

        return null;
    }

    public static GameObject FindChildRecursive(GameObject _root, string _name)
    {
        Transform found = FindChildRecursive(_root.transform, _name);
        return found == null ? null : found.gameObject;
    }

    /// <summary>
    /// Puts _go under _parent at the parent's origin, unrotated and at scale one.
    /// </summary>
    public static void AttachTransform(GameObject _go, Transform _parent)
    {
        Transform tr = _go.transform;
        tr.parent = _parent;
        tr.localPosition = Vector3.zero;
        tr.localRotation = Quaternion.identity;
        tr.localScale = Vector3.one;
    }

    public static GameObject GetRoot(GameObject _go)
    {
        return _go.transform.root.gameObject;
    }

    public static void ChangeLayersRecursively(Transform _tr, string _layerName)
    {
        ChangeLayersRecursively(_tr, LayerMask.NameToLayer(_layerName));
    }

    static void ChangeLayersRecursively(Transform _tr, int _layer)
    {
        _tr.gameObject.layer = _layer;
        foreach (Transform child in _tr)
        {
            ChangeLayersRecursively(child, _layer);
        }
    }

    /// <summary>
    /// Position of _tr in the space of its top parent (the UI root).
    /// </summary>
    public static Vector3 GetPosLocal(Transform _tr)
    {
        return _tr.root.InverseTransformPoint(_tr.position);
    }

    /// <summary>
    /// Position of _tr in the local space of _goal.
    /// </summary>
    public static Vector3 GetPosGoalLocal(Transform _tr, Transform _goal)
    {
        return _goal.InverseTransformPoint(_tr.position);
    }

    /// <summary>
    /// Position of _tr one level before _goal: in the local space of _goal's parent.
    /// </summary>
    public static Vector3 GetPosGoalLocal_BeforeGoal(Transform _tr, Transform _goal)
    {
        return GetPosGoalLocal(_tr, _goal.parent);
    }
    #endregion

    #region Captions, logs, timers
    /// <summary>
    /// The caption text in the player's language; a key with no caption is returned as it is.
    /// </summary>
    public static string GetCaption(string _key)
    {
        string caption;
        if (ConfigData.theDicCaption.TryGetValue(_key, out caption))
            return caption;

        return _key;
    }

    /// <summary>
    /// Logs "[option] message" in the given RGB hex colour, as an error for Error and ERROR.
    /// </summary>
    public static void Log(object _msg, LogOption _option = LogOption.Default, string _color = "FFFFFF")
    {
        string text = string.Format("<color=#{0}>[{1}] {2}</color>", _color, _option, _msg);
        if (_option == LogOption.Error || _option == LogOption.ERROR)
            Debug.LogError(text);
        else
            Debug.Log(text);
    }

    public static void Log(string _msg, string _color)
    {
        Log(_msg, LogOption.Default, _color);
    }

    /// <summary>
    /// One WaitForSeconds per duration, made on first use and shared after.
    /// </summary>
    public static WaitForSeconds GetWaitForSeconds(float _seconds)
    {
        WaitForSeconds wait;
        if (!dicWait.TryGetValue(_seconds, out wait))
        {
            wait = new WaitForSeconds(_seconds);
            dicWait.Add(_seconds, wait);
        }

        return wait;
    }

    /// <summary>
    /// Reads the time unit captions, format strings such as "{0}h"; run after the captions load.
    /// </summary>
    public static void SetTimeUnit()
    {
        unitDay = GetCaption("caption_time_day");
        unitHour = GetCaption("caption_time_hour");
        unitMinute = GetCaption("caption_time_minute");
        unitSecond = GetCaption("caption_time_second");
    }

    /// <summary>
    /// The two largest units of a time in seconds: 3725 gives "1h 2m", 65 "1m 5s", 9 "9s".
    /// </summary>
    public static string GetStringTimerUnit(long _sec)
    {
        long hour = _sec / 3600;
        long minute = _sec % 3600 / 60;

        if (hour > 0)
            return string.Format(unitHour, hour) + " " + string.Format(unitMinute, minute);
        if (minute > 0)
            return string.Format(unitMinute, minute) + " " + string.Format(unitSecond, _sec % 60);

        return string.Format(unitSecond, _sec % 60);
    }

    /// <summary>
    /// As GetStringTimerUnit, but days and hours from one day up: 90000 gives "1d 1h".
    /// </summary>
    public static string GetStringTimerUnit_Day(long _sec)
    {
        if (_sec < 86400)
            return GetStringTimerUnit(_sec);

        return string.Format(unitDay, _sec / 86400) + " " + string.Format(unitHour, _sec % 86400 / 3600);
    }
    #endregion

    #region Skills and effects
    /// <summary>
    /// Skill range as a tile mask: bit 15 + n is the tile n steps from the captain (bit 15 is the
    /// captain's own tile). rangeinfo lists the steps, e.g. "-1,1,2"; "nouse" reaches every bit.
    /// </summary>
    public static int CalculateRange(SkillEffect_RangeType _type, string _rangeinfo)
    {
        if (_rangeinfo == "nouse")
            return int.MaxValue;

        int range = 0;
        foreach (string step in _rangeinfo.Split(','))
        {
            range |= 1 << (15 + int.Parse(step.Trim()));
        }

        return range;
    }

    /// <summary>
    /// An EventDelegate parameter that hands _obj to the called method.
    /// </summary>
    public static EventDelegate.Parameter MakeParameter(UnityEngine.Object _obj, Type _type)
    {
        EventDelegate.Parameter param = new EventDelegate.Parameter();
        param.obj = _obj;
        param.expectedType = _type;
        return param;
    }

    public static void ShowSkillEffect(string _effect, Transform _tr, int _sortOrder, DeleGenericNoParam _complete = null, bool _needEndAnim = false, bool _detach = false)
    {
        MakeSkillEffect(null, _effect, _tr, _sortOrder, _complete, _needEndAnim, _detach);
    }

    /// <summary>
    /// Plays the effect prefab _effect on _tr at _sortOrder (-1 keeps the prefab's). _start runs at
    /// its start event, _complete at its end event (_needEndAnim) or when its particles finish.
    /// _detach leaves it where it started.
    /// </summary>
    public static void ShowSkillEffect(DeleGenericNoParam _start, string _effect, Transform _tr, int _sortOrder, DeleGenericNoParam _complete = null, bool _needEndAnim = false, bool _detach = false)
    {
        MakeSkillEffect(_start, _effect, _tr, _sortOrder, _complete, _needEndAnim, _detach);
    }

    /// <summary>
    /// As ShowSkillEffect, for a buff shown in the battle popup: the effect takes the popup's layer.
    /// </summary>
    public static void ShowSkillEffect_BattleBuff(string _effect, Transform _tr, int _sortOrder, DeleGenericNoParam _complete = null, bool _needEndAnim = false, bool _detach = false)
    {
        GameObject go = MakeSkillEffect(null, _effect, _tr, _sortOrder, _complete, _needEndAnim, _detach);
        ChangeLayersRecursively(go.transform, _tr.gameObject.layer);
    }

    static GameObject MakeSkillEffect(DeleGenericNoParam _start, string _effect, Transform _tr, int _sortOrder, DeleGenericNoParam _complete, bool _needEndAnim, bool _detach)
    {
        GameObject go = ObjectLoader.Instance.MakeGO(_effect);
        AttachTransform(go, _tr);

        if (_sortOrder >= 0)
        {
            foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
            {
                renderer.sortingOrder = _sortOrder;
            }
        }

        ParticleEndAutoObjectPoolReturn effect = go.GetComponent<ParticleEndAutoObjectPoolReturn>();
        if (effect == null)
            effect = go.AddComponent<ParticleEndAutoObjectPoolReturn>();
        effect.SetStartDele(_start);
        effect.SetCompleteDele(_complete, _needEndAnim);

        if (_detach)
            go.transform.parent = null;

        return go;
    }
    #endregion

    #region Cards
    // A card of the player's, of any kind; dice have no count.
    class MyCard
    {
        public int id;
        public int lv;
        public int cnt;
        public long sid;
    }

    // One level row of a captain, ship or crew card. hpgold is the HP of captains and crew and
    // the in-game gold of ships; cnt and gold are what the next upgrade takes (crew have no charge).
    class CardLv
    {
        public int hpgold;
        public int cnt;
        public int gold;
        public int skill;
        public int chargup = -1;
        public int ingold;
    }

    // The table entry of a captain, ship, crew or dice card; gold is paid per card past the top.
    class CardInfo
    {
        public string name = string.Empty;
        public string icon = string.Empty;
        public string anim = string.Empty;
        public int grade;
        public int bbid;
        public int gold;
    }

    // The player's cards of one kind (CARD_CAPTAIN, CARD_SHIP, CARD_CREW, DICE), or of all kinds
    // for None.
    static List<MyCard> GetMyCards(RewardType _type)
    {
        Response_CheckIn data = MonoSingleton<MyUserData>.instance.srvData;
        List<MyCard> list = new List<MyCard>();

        if (_type == RewardType.None || _type == RewardType.CARD_CAPTAIN)
            foreach (CaptainCardItem p in data.captainCardList) list.Add(new MyCard { id = p.ID, lv = p.Lv, cnt = p.Cnt, sid = p.SID });
        if (_type == RewardType.None || _type == RewardType.CARD_SHIP)
            foreach (ShipCardItem p in data.shipCardList) list.Add(new MyCard { id = p.ID, lv = p.Lv, cnt = p.Cnt, sid = p.SID });
        if (_type == RewardType.None || _type == RewardType.CARD_CREW)
            foreach (CrewCardItem p in data.crewCardList) list.Add(new MyCard { id = p.ID, lv = p.Lv, cnt = p.Cnt, sid = p.SID });
        if (_type == RewardType.None || _type == RewardType.DICE)
            foreach (DiceItem p in data.diceList) list.Add(new MyCard { id = p.ID, lv = p.Lv, sid = p.SID });

        return list;
    }

    static MyCard FindMy(int _cidx)
    {
        return GetMyCards(RewardType.None).Find(p => p.id == _cidx);
    }

    static MyCard FindMy(RewardType _type, long _sid)
    {
        return GetMyCards(_type).Find(p => p.sid == _sid);
    }

    static CardLv FindLv(int _cidx, int _lv)
    {
        CaptainCardLevelStatDesc cap = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == _cidx && p.clv == _lv);
        if (cap != null)
            return new CardLv { hpgold = cap.maxhp, cnt = cap.u_cnt, gold = cap.u_gold, skill = cap.as_id, chargup = cap.as_chargup, ingold = cap.ingame_gold };

        ShipCardLevelStatDesc ship = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == _cidx && p.lv == _lv);
        if (ship != null)
            return new CardLv { hpgold = ship.ingame_gold, cnt = ship.u_cnt, gold = ship.u_gold, skill = ship.as_id, chargup = ship.as_chargup, ingold = ship.ingame_gold };

        CrewCardLevelStatDesc crew = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == _cidx && p.clv == _lv);
        if (crew != null)
            return new CardLv { hpgold = crew.maxhp, cnt = crew.u_cnt, gold = crew.u_gold, skill = crew.as_id, ingold = crew.ingame_gold };

        return null;
    }

    // The level row of the player's own level of the card; null when the card is not owned.
    static CardLv MyLv(int _cidx)
    {
        MyCard my = FindMy(_cidx);
        return my == null ? null : FindLv(_cidx, my.lv);
    }

    static CardInfo FindCard(int _cidx)
    {
        CaptainCardDesc cap = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == _cidx);
        if (cap != null)
            return new CardInfo { name = cap.c_name, icon = cap.icon, anim = cap.get_card_anim_name, grade = cap.grade, bbid = cap.bb_id, gold = cap.gold };

        ShipCardDesc ship = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == _cidx);
        if (ship != null)
            return new CardInfo { name = ship.c_name, icon = ship.icon, anim = ship.get_card_anim_name, grade = ship.grade, bbid = ship.bb_id, gold = ship.gold };

        CrewCardDesc crew = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _cidx);
        if (crew != null)
            return new CardInfo { name = crew.c_name, icon = crew.icon, anim = crew.get_card_anim_name, grade = crew.grade, bbid = crew.bb_id, gold = crew.gold };

        MoveDiceDesc dice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _cidx);
        if (dice != null)
            return new CardInfo { name = dice.name, icon = dice.icon, grade = dice.grade };

        return new CardInfo();
    }

    public static bool IsMyCard_ID(int _cidx)
    {
        return FindMy(_cidx) != null;
    }

    /// <summary>
    /// Whether the card is in a slot of the deck in use (deckid counts from 1).
    /// </summary>
    public static bool IsMyDeckCard_ID(int _cidx)
    {
        DeckData deck = MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata;

        return deck.captainSlots.Exists(p => p.card_idx == _cidx)
            || deck.shipSlots.Exists(p => p.card_idx == _cidx)
            || deck.crewSlots.Exists(p => p.card_idx == _cidx)
            || deck.mdiceSlots.Exists(p => p.dice_idx == _cidx)
            || deck.adiceSlots.Exists(p => p.dice_idx == _cidx);
    }

    /// <summary>
    /// The player's level of the card, -1 when it is not owned.
    /// </summary>
    public static int GetCardLevel_ID(int _cidx)
    {
        MyCard my = FindMy(_cidx);
        return my == null ? -1 : my.lv;
    }

    public static int GetCardCurCount_ID(int _cidx)
    {
        MyCard my = FindMy(_cidx);
        return my == null ? 0 : my.cnt;
    }

    /// <summary>
    /// Cards the next upgrade takes: 0 when the card is not owned, -1 at the top level.
    /// </summary>
    public static int GetCardMaxCount_ID(int _cidx)
    {
        MyCard my = FindMy(_cidx);
        if (my == null)
            return 0;
        if (FindLv(_cidx, my.lv + 1) == null)
            return -1;

        return FindLv(_cidx, my.lv).cnt;
    }

    /// <summary>
    /// Gold of the upgrade to the next level; -1 at the top level or when the card is not owned.
    /// </summary>
    public static int GetCardUpgradePrice_ID(int _cidx)
    {
        MyCard my = FindMy(_cidx);
        CardLv next = my == null ? null : FindLv(_cidx, my.lv + 1);
        return next == null ? -1 : next.gold;
    }

    /// <summary>
    /// Cards still to be gathered up to the top level, less those already held.
    /// </summary>
    public static int GetRemainCardCount(int _cidx)
    {
        MyCard my = FindMy(_cidx);
        int lv = my == null ? 1 : my.lv;
        int remain = my == null ? 0 : -my.cnt;

        for (; FindLv(_cidx, lv + 1) != null; lv++)
        {
            remain += FindLv(_cidx, lv).cnt;
        }

        return remain;
    }

    /// <summary>
    /// HP (gold for ships) at the player's level; -1 when the card is not owned.
    /// </summary>
    public static int GetCardHPGOLD_ID(int _cidx)
    {
        CardLv lv = MyLv(_cidx);
        return lv == null ? -1 : lv.hpgold;
    }

    public static int GetCardHPGOLD_ID_Level(int _cidx, int _lv)
    {
        return FindLv(_cidx, _lv).hpgold;
    }

    public static int GetCardLv1HPGOLD_ID(int _cidx)
    {
        return FindLv(_cidx, 1).hpgold;
    }

    public static int GetCardChargUP_ID(int _cidx)
    {
        CardLv lv = MyLv(_cidx);
        return lv == null ? -1 : lv.chargup;
    }

    public static int GetCardLv1ChargUP_ID(int _cidx)
    {
        return FindLv(_cidx, 1).chargup;
    }

    /// <summary>
    /// Skill id at the player's level; -1 when the card is not owned.
    /// </summary>
    public static int GetCardCurSkill_ID(int _cidx)
    {
        CardLv lv = MyLv(_cidx);
        return lv == null ? -1 : lv.skill;
    }

    public static int GetCardLv1Skill_ID(int _cidx)
    {
        return FindLv(_cidx, 1).skill;
    }

    public static int GetCardSkill_ID_Level(int _cidx, int _lv)
    {
        CardLv lv = FindLv(_cidx, _lv);
        return lv == null ? -1 : lv.skill;
    }

    /// <summary>
    /// In-game gold the player's level adds over the level below; 0 below level 2.
    /// </summary>
    public static int GetCardChangeGold_ID(int _cidx)
    {
        MyCard my = FindMy(_cidx);
        CardLv cur = my == null ? null : FindLv(_cidx, my.lv);
        CardLv before = my == null ? null : FindLv(_cidx, my.lv - 1);
        return (cur == null || before == null) ? 0 : cur.ingold - before.ingold;
    }

    /// <summary>
    /// How many of the received cards were paid out as _goldTrans gold, at the card's gold each.
    /// </summary>
    public static long GetCardCount_TransCoin(int _cidx, int _goldTrans)
    {
        int gold = FindCard(_cidx).gold;
        return gold == 0 ? 0 : _goldTrans / gold;
    }

    public static string GetCardName_ID(int _cidx)
    {
        return GetCaption(FindCard(_cidx).name);
    }

    public static string GetCardIcon_ID(int _cidx)
    {
        return FindCard(_cidx).icon;
    }

    public static int GetCardGrade_ID(int _cidx)
    {
        return FindCard(_cidx).grade;
    }

    public static int GetCardBBID_ID(int _cidx)
    {
        return FindCard(_cidx).bbid;
    }

    public static string GetCardOpenAnimName_ID(int _cidx)
    {
        return FindCard(_cidx).anim;
    }

    /// <summary>
    /// Table id of the player's card of kind _type with serial _sid; -1 when there is none.
    /// </summary>
    public static int GetCardID_SID(RewardType _type, long _sid)
    {
        MyCard my = FindMy(_type, _sid);
        return my == null ? -1 : my.id;
    }

    public static string GetCardIcon_SID(RewardType _type, long _sid)
    {
        return GetCardIcon_ID(GetCardID_SID(_type, _sid));
    }

    public static int GetCardGrade_SID(RewardType _type, long _sid)
    {
        return GetCardGrade_ID(GetCardID_SID(_type, _sid));
    }

    public static int GetCardLevel_SID(RewardType _type, long _sid)
    {
        MyCard my = FindMy(_type, _sid);
        return my == null ? -1 : my.lv;
    }

    public static int GetCardHPGOLD_SID(RewardType _type, long _sid)
    {
        MyCard my = FindMy(_type, _sid);
        return GetCardHPGOLD_ID_Level(my.id, my.lv);
    }

    /// <summary>
    /// Puts the server's copy of a card in place of the player's card with the same serial; a
    /// card not held before is added and marked new.
    /// </summary>
    public static void UpdateCard_SID(CaptainCardItem _card)
    {
        UpdateCard(MonoSingleton<MyUserData>.instance.srvData.captainCardList, _card, _card.ID, p => p.SID == _card.SID);
    }

    public static void UpdateCard_SID(ShipCardItem _card)
    {
        UpdateCard(MonoSingleton<MyUserData>.instance.srvData.shipCardList, _card, _card.ID, p => p.SID == _card.SID);
    }

    public static void UpdateCard_SID(CrewCardItem _card)
    {
        UpdateCard(MonoSingleton<MyUserData>.instance.srvData.crewCardList, _card, _card.ID, p => p.SID == _card.SID);
    }

    public static void UpdateCard_SID(DiceItem _card)
    {
        UpdateCard(MonoSingleton<MyUserData>.instance.srvData.diceList, _card, _card.ID, p => p.SID == _card.SID);
    }

    static void UpdateCard<T>(List<T> _list, T _card, int _cidx, Predicate<T> _sameSID)
    {
        int index = _list.FindIndex(_sameSID);
        if (index >= 0)
        {
            _list[index] = _card;
            return;
        }

        _list.Add(_card);
        MonoSingleton<MyUserData>.instance.AddNewCard(_cidx);
    }
    #endregion
}
