/*
 * Plays lobby reward animations for gold, gems, in-game gold and three medal types. Coroutines
 * spawn prefabs loaded in Awake, the prefabs fly to the matching lobby icon, and the displayed
 * number is then counted up with a DOTween virtual float. For gold, gems and in-game gold, two
 * signals must both arrive before the count-up starts, in either order: the first flying effect
 * reaching its target through its deleFinish callback, and a call to the public label method
 * carrying the granted amount. Each effect coroutine resets that handshake, so it has to start
 * before the label call. The medal effects have no handshake and count up as soon as their single
 * effect arrives.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using DLL_Common.UserAssets;
using DLL_DataTables;

public class FCPlayer : MonoBehaviour
{
    /// <summary>
    /// Total spawn window in seconds for a multi-coin burst; per_time is this value divided by the
    /// coin count.
    /// </summary>
    float all_time = 0.25f;
    /// <summary>
    /// Delay between spawns, recomputed by each burst coroutine at its start; it is a single shared
    /// field that every running burst reads at each wait.
    /// </summary>
    float per_time;
    GameObject pre_gem;
    GameObject pre_coin;
    GameObject pre_gold;
    GameObject pre_ko;
    GameObject pre_boss;
    GameObject pre_combo;

    Transform trGold;
    Transform trGem;
    Transform trInGold;

    /// <summary>
    /// For each currency, get_* holds the granted amount, arrive_* is set when the first effect
    /// reaches its target, and arrive_*_res is set when the label method has been called; the
    /// count-up runs only once both flags are true.
    /// </summary>
    long get_gold;
    bool arrive_gold;
    bool arrive_gold_res;
    long get_gem;
    bool arrive_gem;
    bool arrive_gem_res;
    long get_gamegold;
    bool arrive_gamegold;
    bool arrive_gamegold_res;

    /// <summary>
    /// Last whole value written to each display, so the per-step tween callbacks redraw only when
    /// the integer part changes.
    /// </summary>
    long cur_gamegold;
    long cur_gold;
    long cur_gem;

    /// <summary>
    /// Loads the six prefabs and looks up the three target icons once; LobbyGUIManager.Instance,
    /// its trCommon and its deck must already exist when this component wakes.
    /// </summary>
    void Awake()
    {
        pre_gem = Resources.Load("GET_GEM") as GameObject;
        pre_coin = Resources.Load("GET_COIN") as GameObject;
        pre_gold = Resources.Load("GET_GOLD") as GameObject;
        pre_ko = Resources.Load("GET_KO") as GameObject;
        pre_boss = Resources.Load("GET_BOSS") as GameObject;
        pre_combo = Resources.Load("GET_COMBO") as GameObject;

        trGold = Util.FindChildRecursive(LobbyGUIManager.Instance.trCommon, "Sprite_LobbyGold").transform;
        trGem = Util.FindChildRecursive(LobbyGUIManager.Instance.trCommon, "Sprite_Gem").transform;
        trInGold = Util.FindChildRecursive(LobbyGUIManager.Instance.deck.transform, "Sprite_Gold");

        all_time = 0.25f;
        per_time = 0;
    }

    //인게임골드 효과
    public IEnumerator GetGameGoldEffectPlay(Transform _tr, int _count)
    {
        SoundManager.Instance.PlayEffect_ID("EF_1038");

        // Clearing both flags starts a new handshake; a label call made before this point would
        // have its flag wiped, which is why the coroutine must start first.
        get_gamegold = 0;
        arrive_gamegold = false;
        arrive_gamegold_res = false;

        int count = _count;

        // Spreads the burst over all_time, so 5 coins spawn 0.05 s apart. With a count of 0 the
        // loop body never runs, no coin arrives and the count-up never starts.
        per_time = all_time / count;

        for (int i = 0; i < count; i++)
        {
            GameObject goEffect = GameObject.Instantiate(pre_gold) as GameObject;
            // Every coin reports to ArriveGameGold on arrival, but only the first report gets past
            // that method's guard.
            goEffect.GetComponent<TestRewardAnimation>().target = trInGold;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = ArriveGameGold;
            Util.AttachTransform(goEffect, _tr);
            // Setting transform.parent keeps the world position, so the coin starts where
            // AttachTransform placed it at the source but renders under trFront.
            goEffect.transform.parent = LobbyGUIManager.Instance.trFront;
            // Turning the object off and on re-runs Unity's OnEnable on its components now that
            // the target, callback and position are set.
            goEffect.SetActive(false);
            goEffect.SetActive(true);
            yield return Util.GetWaitForSeconds(per_time);
        }

        yield return null;
    }
    //인게임골드 보상후
    public void GetGameGoldLabelPlay(int _gamegold)
    {
        // The displayed in-game gold is a derived total: the base value plus the ingame_gold of
        // each table level entry matching an owned captain, ship or crew card's ID and level,
        // capped at the maximum. For example, a base of 100 with cards adding 30 and 20 gives 150,
        // and with a maximum of 120 the total becomes 120.
        Int64 bonus_gamegold = DLL_Common.Constraints.CommonConstraints.BaseValue_InGameGold;

        foreach (CaptainCardItem card_cap in MonoSingleton<MyUserData>.instance.srvData.captainCardList)
        {
            // A card whose ID and level have no entry in the table adds nothing.
            var ch_cap = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == card_cap.ID && p.clv == card_cap.Lv);
            if (ch_cap != null)
                bonus_gamegold += ch_cap.ingame_gold;
        }

        foreach (ShipCardItem card_ship in MonoSingleton<MyUserData>.instance.srvData.shipCardList)
        {
            var ch_ship = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == card_ship.ID && p.lv == card_ship.Lv);
            if (ch_ship != null)
                bonus_gamegold += ch_ship.ingame_gold;
        }

        foreach (CrewCardItem card_crew in MonoSingleton<MyUserData>.instance.srvData.crewCardList)
        {
            var ch_crew = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == card_crew.ID && p.clv == card_crew.Lv);
            if (ch_crew != null)
                bonus_gamegold += ch_crew.ingame_gold;
        }

        if (bonus_gamegold > DLL_Common.Constraints.CommonConstraints.BaseValue_InGameGold_Max)
            bonus_gamegold = DLL_Common.Constraints.CommonConstraints.BaseValue_InGameGold_Max;

        Int64 now = bonus_gamegold;
        Int64 get = _gamegold;
        // Shows the total minus the grant first, so the count-up can later rise to the full total:
        // a total of 150 with 20 granted shows 130.
        Int64 res = now - get;

        LobbyGUIManager.Instance.SetDisplayIngameGold(res);

        arrive_gamegold_res = true;
        get_gamegold = _gamegold;

        // Finishes the handshake if a coin has already arrived; otherwise ArriveGameGold does it
        // later.
        GetUpGameGoldLabel();
    }

    //인게임골드 보상 후
    void ArriveGameGold()
    {
        // Only the first arriving coin passes this check; later coins from the same burst do
        // nothing.
        if (arrive_gamegold == false)
        {
            arrive_gamegold = true;
            GetUpGameGoldLabel();
        }
    }

    //인게임골드 보상 후
    void GetUpGameGoldLabel()
    {
        // With both guards, this method does nothing until the arrival and the label call have
        // both happened, and whichever of the two comes last starts the count-up.
        if (arrive_gamegold_res == false)
            return;

        if (arrive_gamegold == false)
            return;

        trInGold.GetChild(0).gameObject.SetActive(true);

        // Recomputes the same capped total as GetGameGoldLabelPlay, so the tween ends at the
        // card-derived value current at this moment.
        Int64 bonus_gamegold = DLL_Common.Constraints.CommonConstraints.BaseValue_InGameGold;

        foreach (CaptainCardItem card_cap in MonoSingleton<MyUserData>.instance.srvData.captainCardList)
        {
            var ch_cap = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == card_cap.ID && p.clv == card_cap.Lv);
            if (ch_cap != null)
                bonus_gamegold += ch_cap.ingame_gold;
        }

        foreach (ShipCardItem card_ship in MonoSingleton<MyUserData>.instance.srvData.shipCardList)
        {
            var ch_ship = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == card_ship.ID && p.lv == card_ship.Lv);
            if (ch_ship != null)
                bonus_gamegold += ch_ship.ingame_gold;
        }

        foreach (CrewCardItem card_crew in MonoSingleton<MyUserData>.instance.srvData.crewCardList)
        {
            var ch_crew = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == card_crew.ID && p.clv == card_crew.Lv);
            if (ch_crew != null)
                bonus_gamegold += ch_crew.ingame_gold;
        }

        if (bonus_gamegold > DLL_Common.Constraints.CommonConstraints.BaseValue_InGameGold_Max)
            bonus_gamegold = DLL_Common.Constraints.CommonConstraints.BaseValue_InGameGold_Max;

        Int64 after = bonus_gamegold;
        Int64 get = get_gamegold;
        Int64 before = after - get;

        cur_gamegold = before;
        // Counts from before to after over 0.3 s at a constant rate; unlike gold and gems, there
        // is no completion callback.
        DOVirtual.Float(before, after, 0.3f, GetGameGold_Sound).SetEase(Ease.Linear);

        LobbyGUIManager.Instance.deck.ShowGainGameGold(get);
    }

    void GetGameGold_Sound(float _value)
    {
        Int64 value = (Int64)_value;

        // The float is truncated first, so a step from 130.4 to 130.9 stays at 130 and causes no
        // redraw.
        if (cur_gamegold != value)
        {
            LobbyGUIManager.Instance.SetDisplayIngameGold(value);
            cur_gamegold = value;
        }
    }

    //긴급상점 골드 획득 효과
    public IEnumerator GetGoldEffectPlay_Shop(Int64 _sicode)
    {
        SoundManager.Instance.PlayEffect_ID("EF_74");

        get_gold = 0;
        arrive_gold = false;
        arrive_gold_res = false;

        // The coin count comes from the last decimal digit of the shop code: 1002 gives 3 + 2×2 =
        // 7 coins spaced 0.25/7 ≈ 0.036 s apart, and a code ending in 0 gives 3.
        int count = 3 + ((int)(_sicode % 10) * 2);

        per_time = all_time / count;

        for (int i = 0; i < count; i++)
        {
            GameObject goEffect = GameObject.Instantiate(pre_coin) as GameObject;
            goEffect.GetComponent<TestRewardAnimation>().target = trGold;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = ArriveGold;

            // Each coin starts at the first shop gold item whose SICODE matches and is then
            // reparented under trCommon rather than trFront.
            foreach (var goGold in LobbyGUIManager.Instance.shop.lsGold)
            {
                if (goGold.GetComponent<ShopItemController>().gold.SICODE == _sicode)
                {
                    Util.AttachTransform(goEffect, goGold.transform);
                    goEffect.transform.parent = LobbyGUIManager.Instance.trCommon;
                    goEffect.SetActive(false);
                    goEffect.SetActive(true);
                    break;
                }
            }

            yield return Util.GetWaitForSeconds(per_time);
        }

        yield return null;
    }
    //골드 획득 효과
    public IEnumerator GetGoldEffectPlay(Transform _tr, int _count)
    {
        SoundManager.Instance.PlayEffect_ID("EF_74");

        get_gold = 0;
        arrive_gold = false;
        arrive_gold_res = false;

        int count = _count;

        per_time = all_time / count;

        for (int i = 0; i < count; i++)
        {
            GameObject goEffect = GameObject.Instantiate(pre_coin) as GameObject;
            goEffect.GetComponent<TestRewardAnimation>().target = trGold;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = ArriveGold;
            // Same placement as the in-game gold burst, but these coins fly to the lobby gold icon
            // and report to ArriveGold.
            Util.AttachTransform(goEffect, _tr);
            goEffect.transform.parent = LobbyGUIManager.Instance.trFront;
            goEffect.SetActive(false);
            goEffect.SetActive(true);
            yield return Util.GetWaitForSeconds(per_time);
        }

        yield return null;
    }
    //골드 획득 효과(Local)
    public IEnumerator GetGoldEffectPlay(Vector3 _localPos, int _count)
    {
        SoundManager.Instance.PlayEffect_ID("EF_74");

        get_gold = 0;
        arrive_gold = false;
        arrive_gold_res = false;

        int count = _count;

        per_time = all_time / count;

        for (int i = 0; i < count; i++)
        {
            GameObject goEffect = GameObject.Instantiate(pre_coin) as GameObject;
            goEffect.GetComponent<TestRewardAnimation>().target = trGold;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = ArriveGold;
            // The parent is set before the local values, so _localPos, unit scale and identity
            // rotation are all measured in trFront's space.
            goEffect.transform.parent = LobbyGUIManager.Instance.trFront;
            goEffect.transform.localPosition = _localPos;
            goEffect.transform.localScale = Vector3.one;
            goEffect.transform.localRotation = Quaternion.identity;
            goEffect.SetActive(false);
            goEffect.SetActive(true);
            yield return Util.GetWaitForSeconds(per_time);
        }

        yield return null;
    }
    //골드 보상 후
    public void GetGoldLabelPlay(int _gold)
    {
        // The currency minus the grant is treated as the pre-reward figure: holding 1500 with 200
        // granted shows 1300, which later counts up to 1500.
        Int64 now = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency;
        Int64 get = _gold;
        Int64 res = now - get;

        LobbyGUIManager.Instance.SetDisplayGold(res);

        arrive_gold_res = true;
        get_gold = _gold;

        GetUpGoldLabel();
    }
    //골드 보상 후
    void ArriveGold()
    {
        if (arrive_gold == false)
        {
            arrive_gold = true;
            GetUpGoldLabel();
        }
    }
    //골드 보상 후
    void GetUpGoldLabel()
    {
        // Same two-flag gate as the in-game gold path.
        if (arrive_gold_res == false)
            return;

        if (arrive_gold == false)
            return;

        trGold.GetChild(0).gameObject.SetActive(true);

        // The end value is read from the stored currency at tween time, not from the value shown
        // earlier.
        Int64 after = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency;
        Int64 get = get_gold;
        Int64 before = after - get;

        cur_gold = before;
        // OnComplete rewrites the display from the stored currency, so the label ends on the exact
        // amount even if the last tween step was truncated.
        DOVirtual.Float(before, after, 0.3f, GetGold_Sound).SetEase(Ease.Linear).OnComplete(CompleteGoldLabel);
    }

    /// <summary>
    /// Redraws through SetDisplayGold_WithSound only when the truncated value differs from
    /// cur_gold.
    /// </summary>
    void GetGold_Sound(float _value)
    {
        Int64 value = (Int64)_value;

        if (cur_gold != value)
        {
            LobbyGUIManager.Instance.SetDisplayGold_WithSound(value);
            cur_gold = value;
        }
    }

    void CompleteGoldLabel()
    {
        LobbyGUIManager.Instance.SetDisplayGold_WithSound(MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency);
    }

    /// <summary>
    /// Uses the same change check as GetGold_Sound but writes through SetDisplayGold, and it shares
    /// cur_gold with that method.
    /// </summary>
    void GetGold_NoSound(float _value)
    {
        Int64 value = (Int64)_value;

        if (cur_gold != value)
        {
            LobbyGUIManager.Instance.SetDisplayGold(value);
            cur_gold = value;
        }
    }

    public IEnumerator GetGemEffectPlay_Shop(Int64 _sicode)
    {
        SoundManager.Instance.PlayEffect_ID("EF_75");

        get_gem = 0;
        arrive_gem = false;
        arrive_gem_res = false;

        // Follows the same digit rule as the gold shop burst, so a code ending in 5 spawns 13
        // gems.
        int count = 3 + ((int)(_sicode % 10) * 2);

        per_time = all_time / count;

        for (int i = 0; i < count; i++)
        {
            GameObject goEffect = GameObject.Instantiate(pre_gem) as GameObject;
            goEffect.GetComponent<TestRewardAnimation>().target = trGem;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = ArriveGem;

            // Takes the source from the shop's gem list, matching on the gem entry's SICODE.
            foreach (var goGem in LobbyGUIManager.Instance.shop.lsGem)
            {
                if (goGem.GetComponent<ShopItemController>().gem.SICODE == _sicode)
                {
                    Util.AttachTransform(goEffect, goGem.transform);
                    goEffect.transform.parent = LobbyGUIManager.Instance.trCommon;
                    goEffect.SetActive(false);
                    goEffect.SetActive(true);
                    break;
                }
            }

            yield return Util.GetWaitForSeconds(per_time);
        }

        yield return null;
    }
    //엠블럼 획득 효과
    public IEnumerator GetGemEffectPlay(Transform _tr, int _count)
    {
        SoundManager.Instance.PlayEffect_ID("EF_75");

        get_gem = 0;
        arrive_gem = false;
        arrive_gem_res = false;

        int count = _count;

        per_time = all_time / count;

        for (int i = 0; i < count; i++)
        {
            // These gems fly to the gem icon and report to ArriveGem.
            GameObject goEffect = GameObject.Instantiate(pre_gem) as GameObject;
            goEffect.GetComponent<TestRewardAnimation>().target = trGem;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = ArriveGem;
            Util.AttachTransform(goEffect, _tr);
            goEffect.transform.parent = LobbyGUIManager.Instance.trFront;
            goEffect.SetActive(false);
            goEffect.SetActive(true);
            yield return Util.GetWaitForSeconds(per_time);
        }

        yield return null;
    }
    //엠블럼 보상 후
    void ArriveGem()
    {
        if (arrive_gem == false)
        {
            arrive_gem = true;
            GetUpGemLabel();
        }
    }
    //엠블럼 보상 후
    public void GetGemLabelPlay(Int64 _gem)
    {
        // The grant is an Int64 here, unlike the int used for gold and in-game gold; as with gold,
        // the display shows held gems minus the grant until the count-up.
        Int64 now = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency;
        Int64 get = _gem;
        Int64 res = now - get;

        LobbyGUIManager.Instance.SetDisplayGem(res);

        arrive_gem_res = true;
        get_gem = _gem;

        GetUpGemLabel();
    }

    //엠블럼 보상 후
    void GetUpGemLabel()
    {
        if (arrive_gem_res == false)
            return;

        if (arrive_gem == false)
            return;

        trGem.GetChild(0).gameObject.SetActive(true);

        Int64 after = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency;
        Int64 get = get_gem;
        Int64 before = after - get;

        cur_gem = before;

        // Counts from before to after over 0.3 s, then writes the stored gem currency once the
        // tween completes.
        DOVirtual.Float(before, after, 0.3f, GetGem_Sound).SetEase(Ease.Linear).OnComplete(CompleteGemLabel);
    }

    void GetGem_Sound(float _value)
    {
        Int64 value = (Int64)_value;

        if (cur_gem != value)
        {
            LobbyGUIManager.Instance.SetDisplayGem_WithSound(value);
            cur_gem = value;
        }
    }

    void CompleteGemLabel()
    {
        LobbyGUIManager.Instance.SetDisplayGem_WithSound(MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency);
    }

    /// <summary>
    /// Uses the same change check as GetGem_Sound but writes through SetDisplayGem, and it shares
    /// cur_gem with that method.
    /// </summary>
    void GetGem_NoSound(float _value)
    {
        Int64 value = (Int64)_value;

        if (cur_gem != value)
        {
            LobbyGUIManager.Instance.SetDisplayGem(value);
            cur_gem = value;
        }
    }

    //KO획득 효과
    public IEnumerator GetKOEffectPlay()
    {
        SoundManager.Instance.PlayEffect_ID("EF_74");

        // A single effect flies from trMedalStart to the KO icon, so there is no spawn spacing and
        // no handshake; its arrival alone drives the medal count-up.
        GameObject goEffect = GameObject.Instantiate(pre_ko) as GameObject;
        goEffect.GetComponent<TestRewardAnimation>().target = Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_KO");
        goEffect.GetComponent<TestRewardAnimation>().deleFinish = ArriveKO;
        Util.AttachTransform(goEffect, LobbyGUIManager.Instance.trMedalStart);
        goEffect.transform.parent = LobbyGUIManager.Instance.trLobby;
        goEffect.SetActive(false);
        goEffect.SetActive(true);

        yield return null;
    }
    //KO보상 후
    void ArriveKO()
    {
        // Plays a skill effect on the KO icon, then starts the count-up.
        Util.ShowSkillEffect("Fx_bonusbox_possible_ko", 
            Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_KO")
            , 101, null);
        GetKOMedalLabel();
    }
    //KO보상 후
    void GetKOMedalLabel()
    {
        int chidx = 1;
        // Requires an entry with chidx 1 in gpBC.list, because Find returns null otherwise and
        // reading cnt then throws; cnt is the value the display ends on.
        var max_medal = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find(p => p.chidx == chidx).cnt;
        var my_medal = MonoSingleton<MyUserData>.instance.srvMedal.ko;
        // Counts from cnt minus the held KO medals up to cnt: a cnt of 10 with 3 KO medals tweens
        // from 7 to 10.
        var remain = max_medal - my_medal;

        DOVirtual.Float(remain, max_medal, 0.3f, LobbyGUIManager.Instance.SetDisplayMedal_KO).SetEase(Ease.Linear).OnComplete(CompleteKOMedal);

        // The held count is cleared right after the tween is created, so a later arrival would
        // count from cnt itself.
        MonoSingleton<MyUserData>.instance.srvMedal.ko = 0;
    }

    void CompleteKOMedal()
    {
        // Writes cnt directly, so the display ends exactly on the maximum.
        int chidx = 1;
        var max_medal = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find(p => p.chidx == chidx).cnt;

        LobbyGUIManager.Instance.SetDisplayMedal_KO(max_medal);
    }

    //BOSS획득 효과
    public IEnumerator GetBossEffectPlay()
    {
        SoundManager.Instance.PlayEffect_ID("EF_74");

        GameObject goEffect = GameObject.Instantiate(pre_boss) as GameObject;
        goEffect.GetComponent<TestRewardAnimation>().target = Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_Boss");
        goEffect.GetComponent<TestRewardAnimation>().deleFinish = ArriveBOSS;
        Util.AttachTransform(goEffect, LobbyGUIManager.Instance.trMedalStart);
        goEffect.transform.parent = LobbyGUIManager.Instance.trLobby;
        goEffect.SetActive(false);
        goEffect.SetActive(true);

        yield return null;
    }
    //BOSS보상 후
    void ArriveBOSS()
    {
        // BOSS and COMBO both use this skill effect name, while KO uses its own.
        Util.ShowSkillEffect("Fx_bonusbox_possible_s", 
            Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_Boss")
            , 101, null);
        GetBOSSMedalLabel();
    }
    //BOSS보상 후
    void GetBOSSMedalLabel()
    {
        // Same flow as KO, using chidx 2 and takenBossMedals: a cnt of 5 with 2 taken tweens from
        // 3 to 5.
        int chidx = 2;
        var max_medal = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find(p => p.chidx == chidx).cnt;
        var my_medal = MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals;
        var remain = max_medal - my_medal;

        DOVirtual.Float(remain, max_medal, 0.3f, LobbyGUIManager.Instance.SetDisplayMedal_BOSS).SetEase(Ease.Linear).OnComplete(CompleteBOSSMedal);

        // Cleared after the tween starts, as in the KO path.
        MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals = 0;
    }

    void CompleteBOSSMedal()
    {
        int chidx = 2;
        var max_medal = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find(p => p.chidx == chidx).cnt;
        
        LobbyGUIManager.Instance.SetDisplayMedal_BOSS(max_medal);
    }

    //COMBO획득 효과
    public IEnumerator GetComboEffectPlay()
    {
        SoundManager.Instance.PlayEffect_ID("EF_74");

        GameObject goEffect = GameObject.Instantiate(pre_combo) as GameObject;
        goEffect.GetComponent<TestRewardAnimation>().target = Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_Combo");
        goEffect.GetComponent<TestRewardAnimation>().deleFinish = ArriveCOMBO;
        Util.AttachTransform(goEffect, LobbyGUIManager.Instance.trMedalStart);
        goEffect.transform.parent = LobbyGUIManager.Instance.trLobby;
        goEffect.SetActive(false);
        goEffect.SetActive(true);

        yield return null;
    }
    //COMBO보상 후
    void ArriveCOMBO()
    {
        Util.ShowSkillEffect("Fx_bonusbox_possible_s", 
            Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_Combo")
            , 101, null);
        GetCOMBOMedalLabel();
    }

    //COMBO보상 후
    void GetCOMBOMedalLabel()
    {
        // Same flow as KO, using chidx 3 and the combo count, which is also cleared once the tween
        // is created.
        int chidx = 3;
        var max_medal = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find(p => p.chidx == chidx).cnt;
        var my_medal = MonoSingleton<MyUserData>.instance.srvMedal.combo;
        var remain = max_medal - my_medal;

        DOVirtual.Float(remain, max_medal, 0.3f, LobbyGUIManager.Instance.SetDisplayMedal_COMBO).SetEase(Ease.Linear).OnComplete(CompleteCOMBOMedal);

        MonoSingleton<MyUserData>.instance.srvMedal.combo = 0;
    }

    void CompleteCOMBOMedal()
    {
        // Requires an entry with chidx 3 and writes its cnt, so the display ends exactly on the
        // maximum.
        int chidx = 3;
        var max_medal = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find(p => p.chidx == chidx).cnt;

        LobbyGUIManager.Instance.SetDisplayMedal_COMBO(max_medal);
    }
}
