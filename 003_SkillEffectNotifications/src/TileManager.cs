/*
 * Builds the battle board's tiles from the data tables and routes per-tile game events (building,
 * upgrades, ownership, skill targeting, range and dice previews) to the matching TileController,
 * found by its seq. Init must run first: it fills lsTiles from the rows for one tile-list key,
 * adds the boss tile last, and sets NGUI panel depths for the tile, building and range layers.
 * Most other methods do a linear List.Find on seq and forward the call to that controller, some
 * first setting its level, att or owner. Two pieces of shared state order asynchronous work: a
 * stack of land-skill commands, and a counter that fires one callback after a batch of building
 * destructions completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DLL_DataTables.BattleBoards;
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Protocol.GameRoom;

public class TileManager : MonoBehaviour
{
    private static TileManager _instance;

    /// <summary>
    /// Filled by Init in board order, with the boss tile appended last; every seq lookup below
    /// scans this list.
    /// </summary>
    public List<TileController> lsTiles = new List<TileController>();
    public Transform trRangeRoot;
    /// <summary>
    /// Land-skill selections; the top entry is the one shown, and popping it restores the one
    /// beneath (see SetSkillLandAll).
    /// </summary>
    public Stack<TileCmd> stTileCommand = new Stack<TileCmd>();

    /// <summary>
    /// Tile seqs a land skill may target, plus the callback handed to each of those tiles.
    /// </summary>
    [Serializable]
    public class TileCmd
    {
        public List<int> lsLandSeq = new List<int>();
        public ActiveLandSkillDelegate dele;
    }

    public static TileManager Instance
    {
        get
        {
            // Unity's overloaded bool test treats a destroyed instance as missing, so it is
            // resolved again: first any TileManager already in the scene, otherwise a new
            // GameObject carrying one.
            if(!_instance)
            {
                _instance = FindObjectOfType(typeof(TileManager)) as TileManager;
                if(!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "TileManager";
                    _instance = obj.AddComponent(typeof(TileManager)) as TileManager;
                }
            }

            return _instance;
        }
    }

    void Awake()
    {
        // lsTiles is public and therefore serialized, so clearing it here drops any entries saved
        // with the scene before Init rebuilds it.
        lsTiles.Clear();
    }

    public void Init(int _bbidx, int _tileListKey)
    {
        // Clearing first lets Init run again for a new board without the list holding the previous
        // board's controllers.
        lsTiles.Clear();

        // Tile holds one child slot per board position, Building is handed to each controller, and
        // Range gets its own panel below.
        Transform tr = Util.FindChildRecursive(GameGUIManager.Instance.map.transform, "Tile");
        Transform trBuild = Util.FindChildRecursive(GameGUIManager.Instance.map.transform, "Building");
        trRangeRoot = Util.FindChildRecursive(GameGUIManager.Instance.map.transform, "Range");

        // Only rows whose kidx equals the tile-list key belong to this board.
        List<BattleBoardTile> listA = ConfigData.theBattleBoardDataTable.tileList.FindAll(p => p.kidx == _tileListKey);

        foreach (BattleBoardTile tile in listA)
        {
            // tile.order picks the slot child, so the table's order values must be valid child
            // indices of the Tile root.
            Transform trOwner = tr.GetChild(tile.order);

            GameObject goObj = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Tile/" + tile.tilePrefabname);
            Util.AttachTransform(goObj, trOwner);

            TileController tc = null;

            // The controller is added to the prefab's parent rather than to the prefab itself, and
            // its subclass follows the tile type; unknown types get the base TileController.
            switch(tile.type)
            {
                case BattleBoardTileTileType.normal: tc = goObj.transform.parent.gameObject.AddComponent<TileNormal>(); break;
                case BattleBoardTileTileType.start:  tc = goObj.transform.parent.gameObject.AddComponent<TileStart>(); break;
                case BattleBoardTileTileType.free:   tc = goObj.transform.parent.gameObject.AddComponent<TileFree>(); break;
                case BattleBoardTileTileType.event1: tc = goObj.transform.parent.gameObject.AddComponent<TileEvent>(); break;
                default: tc = goObj.transform.parent.gameObject.AddComponent<TileController>(); break;
            }

            tc.Init(tile.order, trBuild);

            switch(tile.fortbuildtype)
            {
                case BattleBoardTileFortBuildType.none: break;
                case BattleBoardTileFortBuildType.attack: tc.SetAttAttack(); break;
                case BattleBoardTileFortBuildType.heal: tc.SetAttHeal(); break;
                case BattleBoardTileFortBuildType.attackAndheal: tc.SetAttAttackHeal(); break;
                default: break;
            }

            // A positive bdcost_refid links to the building cost rules sharing that gidx, shown as
            // the tile's tooltip; zero or less means no tooltip.
            if (tile.bdcost_refid > 0)
            {
                List<DLL_DataTables.BattleBoards.BuildingCostRule> rules = ConfigData.theBattleBoardDataTable.bdcostList.FindAll(p => p.gidx == tile.bdcost_refid);
                tc.SetToolTip(rules);
            }

            lsTiles.Add(tc);
        }

        // The map entry supplies the boss tile prefab, so a map with this tile-list key must exist
        // for the next lines to work.
        BattleMapDesc mapDesc
            = ConfigData.theBattleBoardDataTable.map_list
            .Find(p => p.tilelist_key == _tileListKey);

        // The boss tile goes into the Tile root's last child and is initialised with listA.Count
        // as its order, after the table tiles.
        Transform trOwner1 = tr.GetChild(tr.childCount - 1);

        GameObject goObj1 = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Tile/" + mapDesc.boss_tile_prefab);
        Util.AttachTransform(goObj1, trOwner1);

        TileController tc1 = goObj1.transform.parent.gameObject.AddComponent<TileMiddle>();
        tc1.Init(listA.Count, trBuild);
        lsTiles.Add(tc1);
        
        // NGUI draws panels with higher depth on top, so range markers (53) overlay buildings
        // (30), which overlay tiles (10).
        UIPanel panel = tr.gameObject.AddComponent<UIPanel>();
        panel.depth = 10;
        panel.sortingOrder = 10;

        UIPanel panelBuild = trBuild.gameObject.AddComponent<UIPanel>();
        panelBuild.depth = 30;
        panelBuild.sortingOrder = 30;

        UIPanel panelRange = trRangeRoot.gameObject.AddComponent<UIPanel>();
        panelRange.depth = 53;
        panelRange.sortingOrder = 53;
    }

    public void ClearAllBuild()
    {
        foreach(TileController tc in lsTiles)
        {
            tc.ClearBuild();
        }
    }

    /// <summary>
    /// On rejoin the server's fortress state is applied directly, with the level stored before the
    /// controller rebuilds the building.
    /// </summary>
    public void SetBuildTile_Reconnect(Response_ReJoinGame.Fortress _fort)
    {
        TileController tc =
            lsTiles.Find(p => p.seq == _fort.tileidx);

        tc.level = _fort.lv;
        tc.MakeBuild_Reconnect(_fort.oweruid, _fort.lv, _fort.stat);
    }

    /// <summary>
    /// Shared by AllDestroyBuild and CompleteDestroyBuild: the number of destructions still running
    /// and the callback to run once they are done.
    /// </summary>
    int countDestroyBuild = 0;
    DeleGenericNoParam CompleteAllDestroyBuild = null;

    /// <summary>
    /// Applies a build notice to the target tile and makes sure _dele runs, either here or through
    /// the tile's build or upgrade animation.
    /// </summary>
    public void SetBuildTile(Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele)
    {
        TileController tc =
            lsTiles.Find(p => _notice.whereTileIdx == p.seq);

        // Building info is shown before any early return, so even notices that change nothing
        // display it.
        GameGUIManager.Instance.ShowBuildingInfo(_notice.who, tc.trDummyText, _notice.situation);

        // When level and owner already match there is nothing to animate, so the callback runs at
        // once.
        if (tc.level == _notice.lv && tc.owner == _notice.who)
        {
            _dele();
            return;
        }

        // Only situation 1 or 2 goes on; 0 or anything above 2 just completes.
        if (_notice.situation > 2 || _notice.situation == 0)
        {
            _dele();
            return;
        }

        // A level outside 0 to 2 matches none of the branches below, so _dele is then not called
        // from this method.
        tc.level = _notice.lv;

        // Separate ifs, not else-if: level is read after assignment, and level 0 goes to
        // AttackBuild and then calls _dele.
        if (tc.level == 1)
        {
            tc.MakeBuild(_notice, _dele);
        }

        if (tc.level == 2)
        {
            tc.BuildUpgrade(_notice, _dele);
        }

        if (tc.level == 0)
        {
            AttackBuild(_notice);
            _dele();
        }
    }

    /// <summary>
    /// Overload for sub-notifications: it always records the level, but only level 1 starts a
    /// build, passing the owner, tile seq and callback.
    /// </summary>
    public void SetBuildTile(long _owner, int _fort, int _level, CompleteSubNotification _dele)
    {
        TileController tc =
            lsTiles.Find(p => _fort == p.seq);

        tc.level = _level;

        if (tc.level == 1)
        {
            tc.MakeBuild(_owner, _fort, _dele);
        }
    }

    /// <summary>
    /// Finds the tile again and resets its attack state for the new level: level 0 clears att and
    /// owner, level 1 restores att1. A null callback is passed because SetBuildTile invokes _dele
    /// itself right after.
    /// </summary>
    private void AttackBuild(Notice_ReplyFortressBuildAsk_Build _notice)
    {
        TileController tc =
            lsTiles.Find(p => p.seq == _notice.whereTileIdx);

        tc.level = _notice.lv;

        if (tc.level == 0)
        {
            tc.att = 0;
            tc.owner = 0;
        }
        else if (tc.level == 1)
        {
            tc.att = tc.att1;
        }

        tc.AttackBuild(_notice.who, null);
    }

    /// <summary>
    /// Same level reset as AttackBuild, but the callback goes to the tile's attack animation so the
    /// caller resumes when it finishes.
    /// </summary>
    public void LevelDownBuild(long _uid, int _seq, int _level, CompleteSubNotification _dele)
    {
        TileController tc =
            lsTiles.Find(p => p.seq == _seq);

        tc.level = _level;

        if (tc.level == 0)
        {
            tc.att = 0;
            tc.owner = 0;
        }
        else if (tc.level == 1)
        {
            tc.att = tc.att1;
        }

        tc.AttackBuild(_uid, _dele);
    }

    /// <summary>
    /// Level 2 takes att2 and level 0 clears att and owner; level 1 keeps the current att before
    /// UpgradeBuild runs with the callback.
    /// </summary>
    public void LevelUpBuild(long _uid, int _seq, int _level, CompleteSubNotification _dele)
    {
        TileController tc =
            lsTiles.Find(p => p.seq == _seq);

        tc.level = _level;

        if (tc.level == 0)
        {
            tc.att = 0;
            tc.owner = 0;
        }
        else if (tc.level == 2)
        {
            tc.att = tc.att2;
        }

        tc.UpgradeBuild(_uid, _dele);
    }

    public void DestroyBuild(int _seq, CompleteSubNotification _dele)
    {
        TileController tc =
            lsTiles.Find(p => p.seq == _seq);

        tc.DestroyBuild(_dele);
    }

    /// <summary>
    /// Returns null when no tile has this seq.
    /// </summary>
    public TileController GetTileController(int seq)
    {
        TileController tc =
            lsTiles.Find(p => seq == p.seq);

        return tc;
    }

    /// <summary>
    /// Unlike GetTileController this dereferences the result, so seq must match a tile or a
    /// NullReferenceException is thrown.
    /// </summary>
    public Transform GetTileTransform(int seq)
    {
        TileController tc =
            lsTiles.Find(p => seq == p.seq);

        return tc.transform;
    }

    public void SetChangeOwnerTile(long id, int seq, CompleteSubNotification _dele = null)
    {
        TileController tc =
            lsTiles.Find(p => seq == p.seq);

        tc.BuildChange(id, _dele);
    }

    public void SetAttibuteUp(long _id, int _seq, int _att)
    {
        TileController tc =
            lsTiles.Find(p => _seq == p.seq);

        tc.SetAttributeUp(_id, _att);
    }

    public void SetAttibuteDown(long _id, int _seq, int _att)
    {
        TileController tc =
            lsTiles.Find(p => _seq == p.seq);

        tc.SetAttributeDown(_id, _att);
    }

    public void SetCombo(long _owner, int _idx, int _combo, int _combostat)
    {
        TileController tc = lsTiles.Find(p => p.seq == _idx);

        tc.SetCombo(_owner, _combo, _combostat);
    }

    /// <summary>
    /// Pushes a new selection and shows it right away; the previous selection stays on the stack
    /// underneath.
    /// </summary>
    public void SetSkillLand(List<int> _lsLandSeq, ActiveLandSkillDelegate _dele)
    {
        TileCmd new_cmd = new TileCmd();
        new_cmd.lsLandSeq = _lsLandSeq;
        new_cmd.dele = _dele;

        stTileCommand.Push(new_cmd);
        Process(stTileCommand.Peek());
    }

    /// <summary>
    /// Deactivates every tile first so only the command's seqs end up active; seqs not on the board
    /// are skipped.
    /// </summary>
    void Process(TileCmd _tc)
    {
        foreach(TileController tc in lsTiles)
        {
            tc.SetActiveLandSkill(false, null);
        }

        foreach(int seq in _tc.lsLandSeq)
        {
            TileController tc =
                lsTiles.Find(p => seq == p.seq);

            if (null == tc)
                continue;

            tc.SetActiveLandSkill(true, _tc.dele);
        }
    }

    /// <summary>
    /// Applies _active to every tile, then drops the top command and, if an older one remains,
    /// reactivates its tiles. Example: two nested SetSkillLand calls followed by one
    /// SetSkillLandAll(false, null) leave the first selection's tiles active again.
    /// </summary>
    public void SetSkillLandAll(bool _active, ActiveLandSkillDelegate _dele)
    {
        foreach (TileController tc in lsTiles)
        {
            tc.SetActiveLandSkill(_active, _dele);
        }

        // Guarded so a call on an empty stack only changes the tiles.
        if (stTileCommand.Count > 0)
            stTileCommand.Pop();

        if (stTileCommand.Count > 0)
            Process(stTileCommand.Peek());
    }

    /// <summary>
    /// Exact type comparison, so only a TileMiddle itself matches; without one the tile count is
    /// returned.
    /// </summary>
    public int GetMiddleSeq()
    {
        foreach (TileController tc in lsTiles)
        {
            if (typeof(TileMiddle) == tc.GetType())
                return tc.seq;
        }

        return lsTiles.Count;
    }

    /// <summary>
    /// Same search for the TileStart tile, with the same fallback.
    /// </summary>
    public int GetEnterSeq()
    {
        foreach (TileController tc in lsTiles)
        {
            if (typeof(TileStart) == tc.GetType())
                return tc.seq;
        }

        return lsTiles.Count;
    }

    public void PlayBossDie()
    {
        foreach (TileController tc in lsTiles)
        {
            if (typeof(TileMiddle) == tc.GetType())
            {
                // The die animation plays on the first Animator found under the boss tile, if
                // there is one.
                Animator anim = tc.gameObject.GetComponentInChildren<Animator>();
                if (null != anim)
                    anim.Play("die", 0, 0);
            }
        }
    }

    public int GetTileCount()
    {
        return lsTiles.Count;
    }

    public void SetMonopoly_On(List<int> _lsSeq)
    {
        foreach(int seq in _lsSeq)
        {
            TileController tc =
                lsTiles.Find(p => seq == p.seq);

            if(null != tc)
                tc.Monopoly_On();
        }
    }

    public void SetMonopoly_Off(List<int> _lsSeq)
    {
        foreach (int seq in _lsSeq)
        {
            TileController tc =
                lsTiles.Find(p => seq == p.seq);

            if (null != tc)
                tc.Monopoly_Off();
        }
    }

    /// <summary>
    /// Every tile with this seq is changed, since the loop does not stop at the first match.
    /// </summary>
    public void SetTileRange(int seq, bool _isTuto = false)
    {
        foreach (TileController tc in lsTiles)
        {
            if (tc.seq == seq)
            {
                tc.SetAppearNonRange(_isTuto);
            }
        }
    }

    public void SetTileSelect(int seq, string mark_s, string mark_b, bool _isTuto = false)
    {
        foreach (TileController tc in lsTiles)
        {
            if (tc.seq == seq)
            {
                tc.SetAppearSelectRange(mark_s, mark_b, _isTuto);
            }
        }
    }

    public void SetTileRangeOff()
    {
        foreach (TileController tc in lsTiles)
        {
            tc.SetIdleRange();
        }
    }

    /// <summary>
    /// Each tile gets its forward distance from _curSeq, wrapping over GetTileCount() - 1, the
    /// number of table tiles before the appended boss tile. Example: 21 tiles, _curSeq 18, tile seq
    /// 2 gives 2 - 18 = -16, plus 20 gives 4.
    /// </summary>
    public void SetDicePreview_On(int _curSeq)
    {
        foreach(TileController tc in lsTiles)
        {
            int seq = tc.seq - _curSeq < 0 ? (tc.seq - _curSeq) + (GetTileCount() - 1) : (tc.seq - _curSeq);
            tc.SetDicePreview_On(seq);
        }
    }

    public void SetDicePreview_Off()
    {
        foreach (TileController tc in lsTiles)
        {
            tc.SetDicePreview_Off();
        }
    }

    /// <summary>
    /// Stops at the first matching tile.
    /// </summary>
    public void TileBound(int seq)
    {
        foreach(TileController tc in lsTiles)
        {
            if(tc.seq == seq)
            {
                tc.Bound();
                break;
            }
        }
    }

    /// <summary>
    /// Destroys every building owned by _uid and runs _dele once after all of them report back. The
    /// counter is reset on each call; with no owned tiles _dele runs immediately and is cleared so
    /// it cannot fire twice.
    /// </summary>
    public void AllDestroyBuild(long _uid, DeleGenericNoParam _dele)
    {
        CompleteAllDestroyBuild = _dele;
        countDestroyBuild = 0;

        foreach (TileController tc in lsTiles)
        {
            if(tc.owner == _uid)
            {
                countDestroyBuild++;
                tc.DestroyBuild(CompleteDestroyBuild);
            }
        }

        if (countDestroyBuild == 0 && null != CompleteAllDestroyBuild)
        {
            CompleteAllDestroyBuild();
            CompleteAllDestroyBuild = null;
        }
    }

    /// <summary>
    /// Each finished destruction decrements the counter; when it drops below 1 the stored callback
    /// runs and is cleared, so later calls do nothing.
    /// </summary>
    private void CompleteDestroyBuild()
    {
        countDestroyBuild--;

        if (countDestroyBuild < 1)
        {
            if (null != CompleteAllDestroyBuild)
            {
                CompleteAllDestroyBuild();
                CompleteAllDestroyBuild = null;
            }
        }
    }

    /// <summary>
    /// Counts tiles whose owner equals the local account's uid.
    /// </summary>
    public int GetBuildingCount_Me()
    {
        int count = 0;

        foreach (TileController tc in lsTiles)
        {
            if(tc.owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
                count++;
        }

        return count;
    }

    public int GetBuildingCount_Other()
    {
        int count = 0;

        foreach (TileController tc in lsTiles)
        {
            // Owner 0 marks an unowned tile, as set on level 0 above, so only positive owners
            // other than the local uid are counted.
            if (tc.owner != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid && tc.owner > 0)
                count++;
        }

        return count;
    }
}
