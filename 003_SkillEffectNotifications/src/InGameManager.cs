/// <summary>
/// Holds the client-side state of a match between the local player, one opponent and a boss: gold,
/// health and max health for both players, boss health, and the live skill-effect objects keyed by
/// effect sequence id. Server notices arrive as calls on this singleton, which stores the new
/// numbers and hands the visual work to GameGUIManager, TileManager, PageManager, DiceManager and
/// SoundManager. Player choices travel the other way: popups and roll gauges call back here, and
/// the result is forwarded by SendMessage to the mode child that Awake activates, so Awake must
/// have run first. Every uid is compared with the account uid in MyUserData to pick the local or
/// opponent side. Most handlers take a completion delegate and pass it on, or invoke it directly,
/// so the caller's chain of notifications can go on.
/// </summary>
public class InGameManager : UnityEngine.MonoBehaviour
{
	public enum MODE
	{
		WebSocket
	}

	/// <summary>
	/// Cached by the Instance getter; it stays null until the first lookup.
	/// </summary>
	private static InGameManager _instance;

	/// <summary>
	/// Awake turns this value into its enum name and activates the child of "Mode" with that name,
	/// so the child must be named exactly "WebSocket".
	/// </summary>
	public InGameManager.MODE mode;

	public UnityEngine.Transform rootMode;

	/// <summary>
	/// The mode child activated in Awake. Every reply to the game logic in this class goes through
	/// SendMessage on this transform.
	/// </summary>
	private UnityEngine.Transform rull;

	/// <summary>
	/// SetRound sets this back to true at the start of each round.
	/// </summary>
	public bool canSkill = true;

	public int myGold;

	public int yourGold;

	public int myHealth;

	public int yourHealth;

	public int myMaxHealth;

	public int yourMaxHealth;

	public int bossHealth;

	public int bossMaxHealth;

	public UnityEngine.GameObject myHorse;

	public UnityEngine.GameObject yourHorse;

	/// <summary>
	/// Threshold handed to SetWarning together with both health values. It starts at 5, and
	/// IngameMatch replaces it with 3 or with the level-1 toll of the board's fortress tile.
	/// </summary>
	private int iWarningHp = 5;

	/// <summary>
	/// Effect objects keyed by the server's effect sequence id. Dictionary.Add throws on a
	/// duplicate key, so an id has to leave the map through SNotice_SEN_Remove or RemoveAllEffect
	/// before it can be added again.
	/// </summary>
	public System.Collections.Generic.Dictionary<long, UnityEngine.GameObject> dicEffect = new System.Collections.Generic.Dictionary<long, UnityEngine.GameObject>();

	public DLL_Common.Protocol.GameRoom.Notice_BeReadyGame.PlayerInfo player_info;

	public DLL_Common.Protocol.GameRoom.Notice_BeReadyGame.PlayerInfo other_info;

	/// <summary>
	/// Number of finish effects in SNotice_SEN_Remove_EquipSkill that have not reported back yet.
	/// CompleteRemove_Active_Common counts it down.
	/// </summary>
	private int count_Remove_EquipSkill;

	/// <summary>
	/// Callback that fires once the counter above drops below 1. It is cleared after it fires, and
	/// a new call to SNotice_SEN_Remove_EquipSkill replaces it.
	/// </summary>
	private CompleteSubNotification Complete_Remove_EquipSkill;

	public static InGameManager Instance
	{
		get
		{
			// Unity's bool conversion treats a destroyed object as false, so a destroyed manager
			// is looked up or created again instead of being returned.
			if (!_instance)
			{
				// The scene is searched first, so an InGameManager placed in the scene wins over a
				// created one.
				_instance = (UnityEngine.Object.FindObjectOfType(typeof(InGameManager)) as InGameManager);
				if (!_instance)
				{
					// Fallback when the scene has none. AddComponent runs Awake at once, on an
					// object that has no children.
					UnityEngine.GameObject gameObject = new UnityEngine.GameObject();
					gameObject.name = "InGameManager";
					_instance = (gameObject.AddComponent(typeof(InGameManager)) as InGameManager);
				}
			}
			return _instance;
		}
	}

	private void Awake()
	{
		// Awake needs a descendant named "Mode". All of its children are switched off first, so
		// only the selected mode ends up active.
		this.rootMode = Util.FindChildRecursive(base.gameObject.transform, "Mode");
		int num = this.rootMode.childCount;
		for (int i = 0; i < num; i++)
		{
			this.rootMode.GetChild(i).gameObject.SetActive(false);
		}
		// With mode set to WebSocket, this searches under "Mode" for a child named "WebSocket".
		this.rull = Util.FindChildRecursive(this.rootMode, this.mode.ToString());
		// When the child is missing, rull stays null and every mode child stays inactive.
		if (this.rull == null)
		{
			UnityEngine.Debug.LogWarning("Can't Find Rull");
			return;
		}
		this.rull.gameObject.SetActive(true);
	}

	private void Start()
	{
		// Frees assets left unreferenced by the previous scene, then sets up the base sound
		// effects and the background music.
		UnityEngine.Resources.UnloadUnusedAssets();
		SoundManager.Instance.SetBaseSoundEffect();
		SoundManager.Instance.BGMOn_Name("BGM_2");
	}

	public void ReconnectGame(DLL_Common.Protocol.GameRoom.Response_ReJoinGame _res)
	{
		// The UI, effects and buildings are cleared before anything is rebuilt. Without
		// RemoveAllEffect the dicEffect.Add calls below would throw on ids that are still stored.
		this.AllHide_UI();
		this.RemoveAllEffect();
		TileManager.Instance.ClearAllBuild();
		GameGUIManager.Instance.SetRound(_res.curTurnIdx, _res.curRound);
		foreach (DLL_Common.Protocol.GameRoom.Response_ReJoinGame.Player current in _res.players)
		{
			// The player whose uid matches the local account fills the "me" side. Every other
			// player fills the "you" side.
			if (current.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				this.SetPlayerMe(current);
			}
			else
			{
				this.SetPlayerYou(current);
			}
		}
		// Runs after both players are restored, so the GUI is shown with the restored values.
		GameGUIManager.Instance.ShowGUI_Reconnect();
		// Only the current boss HP comes from the response. bossMaxHealth keeps its earlier value.
		this.bossHealth = _res.boss.curHP;
		GameGUIManager.Instance.SetHealthBoss();
		foreach (DLL_Common.Protocol.GameRoom.Response_ReJoinGame.Tile current2 in _res.tiles)
		{
			// Tiles without a fort are skipped.
			if (current2.fort != null)
			{
				TileManager.Instance.SetBuildTile_Reconnect(current2.fort);
			}
		}
		foreach (DLL_Common.Protocol.GameRoom.Response_ReJoinGame.Horse current3 in _res.horse)
		{
			GameGUIManager.Instance.DirectMoveCaptain_Reconnect(current3.oweruid, current3.idx);
		}
		foreach (DLL_Common.Protocol.GameRoom.Response_ReJoinGame.Equip current4 in _res.horse_equips)
		{
			// Each restored captain effect is registered under its sequence id, so later
			// turn-info, finish and remove notices can find it.
			UnityEngine.GameObject value = GameGUIManager.Instance.AttachEffect_Captain_Reconnect(current4.casteruid, current4.targetuid, current4.efidx, current4.curtrun, current4.efseqid);
			this.dicEffect.Add(current4.efseqid, value);
		}
		foreach (DLL_Common.Protocol.GameRoom.Response_ReJoinGame.Equip current5 in _res.fort_equips)
		{
			// Only TRAP and FORTRESS categories create an object. Equips of any other category are
			// skipped and are not stored.
			if (current5.category == DLL_Common.Enums.GameRoom.EffectCategory.TRAP)
			{
				UnityEngine.GameObject value2 = GameGUIManager.Instance.AttachTrap_Reconnect(current5.casteruid, current5.tileidx, current5.efidx);
				this.dicEffect.Add(current5.efseqid, value2);
			}
			if (current5.category == DLL_Common.Enums.GameRoom.EffectCategory.FORTRESS)
			{
				UnityEngine.GameObject value3 = GameGUIManager.Instance.AttachEffect_Fortress_Reconnect(current5.casteruid, current5.tileidx, current5.efidx, current5.curtrun, current5.maxturn, current5.wise, current5.efseqid, current5.type);
				this.dicEffect.Add(current5.efseqid, value3);
			}
		}
	}

	private void SetPlayerMe(DLL_Common.Protocol.GameRoom.Response_ReJoinGame.Player _player)
	{
		// The max is stored before SetHealthMe so the health display has both values.
		this.myMaxHealth = _player.maxHP;
		this.SetHealthMe(_player.curHP);
		this.SetGoldMe(_player.curGold);
		// Only the first card set is read, and only its first captain and first ship, for the
		// cooldown display.
		GameGUIManager.Instance.SetCoolTurn(_player.cardinfos[0].captains[0].cidx, _player.cardinfos[0].captains[0].curCharge, _player.cardinfos[0].captains[0].maxCharge);
		GameGUIManager.Instance.SetCoolTurn(_player.cardinfos[0].ships[0].cidx, _player.cardinfos[0].ships[0].curCharge, _player.cardinfos[0].ships[0].maxCharge);
		// Each crew card's used flag is restored on its button.
		foreach (DLL_Common.Protocol.GameRoom.Response_ReJoinGame.Player.Cards.Crew current in _player.cardinfos[0].crews)
		{
			GameGUIManager.Instance.buttonManager.Set_CardState(current.cidx, current.bUsed);
		}
		GameGUIManager.Instance.ShowPassCard_Me(_player.passcnt, true);
	}

	private void SetPlayerYou(DLL_Common.Protocol.GameRoom.Response_ReJoinGame.Player _player)
	{
		this.yourMaxHealth = _player.maxHP;
		this.SetHealthYou(_player.curHP);
		this.SetGoldYou(_player.curGold);
		int num = 0;
		// Counts the opponent's crews that are still unused. For bUsed values true, false, false
		// the count is 2.
		foreach (DLL_Common.Protocol.GameRoom.Response_ReJoinGame.Player.Cards.Crew current in _player.cardinfos[0].crews)
		{
			if (!current.bUsed)
			{
				num++;
			}
		}
		UnityEngine.Debug.Log(num);
		GameGUIManager.Instance.SetCrewDeckCountYou(num);
		GameGUIManager.Instance.ShowPassCard_Other(_player.passcnt, true);
	}

	public void AllHide_UI()
	{
		GameGUIManager.Instance.ResetDice();
		GameGUIManager.Instance.HideRoll();
		PageManager.Instance.AllClose();
		// Switches off the skill highlight on every tile.
		TileManager.Instance.SetSkillLandAll(false, null);
	}

	public int GetSeqCaptainMe()
	{
		return GameGUIManager.Instance.GetSeqCaptinMe();
	}

	public int GetSeqCaptainOther()
	{
		return GameGUIManager.Instance.GetSeqCaptinYou();
	}

	public void OnCanNotUseSkill(int _eidx)
	{
		string text = string.Empty;
		// When no error row matches _eidx, text stays empty and the GUI gets an empty caption.
		DLL_DataTables.ErrorCodeData errorCodeData = ConfigData.theErrorCodeTable.erlist.Find((DLL_DataTables.ErrorCodeData p) => p.idx == _eidx);
		if (errorCodeData != null)
		{
			text = Util.GetCaption(errorCodeData.caption);
		}
		GameGUIManager.Instance.OnCanNotUseSkill(text);
	}

	public void IngameMatch(DLL_Common.Protocol.GameRoom.Notice_BeReadyGame _notice, DelegateClose _dele)
	{
		GameGUIManager.Instance.SetTutorial(_notice.tuto_step);
		// Dice face counts for the local player and the opponent. They keep the value 6 unless a
		// matching player entry is found below.
		int battleDice = 6;
		int battleDice2 = 6;
		foreach (DLL_Common.Protocol.GameRoom.Notice_BeReadyGame.PlayerInfo current in _notice.playerinfolist)
		{
			if (current.primeinfo.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				// The face count is the number of table rows whose idx equals the dice in the
				// player's first dice slot. For example, 8 rows sharing that idx give 8.
				System.Collections.Generic.List<DLL_DataTables.UserAssets.BattleDiceNum> list = ConfigData.theDiceDataTable.battledice_numlist.FindAll((DLL_DataTables.UserAssets.BattleDiceNum p) => p.idx == current.deck.adiceSlots[0].dice_idx);
				if (list != null)
				{
					battleDice = list.Count;
				}
			}
			else
			{
				System.Collections.Generic.List<DLL_DataTables.UserAssets.BattleDiceNum> list2 = ConfigData.theDiceDataTable.battledice_numlist.FindAll((DLL_DataTables.UserAssets.BattleDiceNum p) => p.idx == current.deck.adiceSlots[0].dice_idx);
				if (list2 != null)
				{
					battleDice2 = list2.Count;
				}
			}
		}
		// The local count goes first and the opponent's count second.
		GameGUIManager.Instance.SetBattleBoard(_notice.bbidx, battleDice, battleDice2, _notice.tilelist_key);
		DLL_DataTables.BattleBoards.BattleMapDesc battleMapDesc = ConfigData.theBattleBoardDataTable.map_list.Find((DLL_DataTables.BattleBoards.BattleMapDesc p) => p.tilelist_key == _notice.tilelist_key);
		// Current and max boss health both start at the map's boss_HP, which is found by
		// tilelist_key.
		this.bossMaxHealth = battleMapDesc.boss_HP;
		this.bossHealth = battleMapDesc.boss_HP;
		GameGUIManager.Instance.SetHealthBoss();
		GameGUIManager.Instance.SetHealthBossMax(this.bossHealth);
		foreach (DLL_Common.Protocol.GameRoom.Notice_BeReadyGame.PlayerInfo current2 in _notice.playerinfolist)
		{
			if (current2.primeinfo.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				this.player_info = current2;
				this.SetHealthMe(current2.primeinfo.curHP);
				this.myMaxHealth = current2.primeinfo.maxHP;
				GameGUIManager.Instance.SetMaxHealthMe(current2.primeinfo.maxHP);
				this.SetGoldMe(current2.primeinfo.curGold);
				GameGUIManager.Instance.SetMyDeck(current2.deck);
				GameGUIManager.Instance.SetMyCaptainID(current2.deck.captainSlots[0].card_idx);
				GameGUIManager.Instance.SetHorse(true, current2.deck.captainSlots[0].card_idx, -10f);
				// The dice option keeps its default value unless the first dice slot's add_list
				// has at least one entry. In that case the first entry's option is used.
				DLL_Common.Enums.eDiceOpt dice_opt = default(DLL_Common.Enums.eDiceOpt);
				if (current2.deck.mdiceSlots[0].ab.add_list.Count > 0)
				{
					dice_opt = current2.deck.mdiceSlots[0].ab.add_list[0].dice_opt;
				}
				DiceManager.Instance.SetDice_Me(current2.deck.mdiceSlots[0].dice_idx, dice_opt);
			}
			else
			{
				this.other_info = current2;
				this.SetHealthYou(current2.primeinfo.curHP);
				this.yourMaxHealth = current2.primeinfo.maxHP;
				GameGUIManager.Instance.SetMaxHealthYou(current2.primeinfo.maxHP);
				this.SetGoldYou(current2.primeinfo.curGold);
				GameGUIManager.Instance.SetOtherDeck(current2.deck);
				GameGUIManager.Instance.SetOtherCaptainID(current2.deck.captainSlots[0].card_idx);
				GameGUIManager.Instance.SetHorse(false, current2.deck.captainSlots[0].card_idx, 20f);
				GameGUIManager.Instance.SetInfoOther(current2.primeinfo.nickname, current2.primeinfo.btpt, current2.primeinfo.streakwin, current2.primeinfo.league_grade);
				DLL_Common.Enums.eDiceOpt dice_opt2 = default(DLL_Common.Enums.eDiceOpt);
				if (current2.deck.mdiceSlots[0].ab.add_list.Count > 0)
				{
					dice_opt2 = current2.deck.mdiceSlots[0].ab.add_list[0].dice_opt;
				}
				DiceManager.Instance.SetDice_You(current2.deck.mdiceSlots[0].dice_idx, dice_opt2);
			}
		}
		// The start page opens only after both sides' health, gold, decks and dice are set. It
		// gets the caller's close delegate.
		PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.Notice_BeReadyGame>("Game_Start", _notice, _dele);
		// The value is reset here so a threshold from an earlier match does not carry over when
		// the tables below have no match.
		this.iWarningHp = 3;
		// Finds the fortress tile of board bbidx, then that tile's level-1 toll rule. A costvalue
		// of 4 makes the warning threshold 4, and if either lookup fails the threshold stays 3.
		DLL_DataTables.BattleBoards.BattleBoardTile battleBoardTile = ConfigData.theBattleBoardDataTable.tileList.Find((DLL_DataTables.BattleBoards.BattleBoardTile p) => p.kidx == _notice.bbidx && p.fortbuildtype == DLL_Common.Enums.BattleBoardTileFortBuildType.Fortress);
		if (battleBoardTile != null)
		{
			DLL_DataTables.BattleBoards.BuildingCostRule buildingCostRule = ConfigData.theBattleBoardDataTable.bdcostList.Find((DLL_DataTables.BattleBoards.BuildingCostRule p) => p.gidx == battleBoardTile.bdcost_refid && p.lv == 1 && p.type == DLL_DataTables.BattleBoards.BuildingCostRule.ContextType.toll);
			if (buildingCostRule != null)
			{
				this.iWarningHp = buildingCostRule.costvalue;
			}
		}
		// Runs after SetHealthMe and SetHealthYou above, so both stored values are current.
		GameGUIManager.Instance.InitHealth(this.myHealth, this.yourHealth);
	}

	public void IngameStart(DLL_Common.Protocol.GameRoom.Notice_StartGame _notice, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.ShowGUI(_notice, _dele);
	}

	/// <summary>
	/// The GUI call takes no value, so the new total is stored before the call.
	/// </summary>
	public void SetGoldMe(int _value)
	{
		this.myGold = _value;
		GameGUIManager.Instance.SetPlayerGoldMe();
	}

	public void SetGoldYou(int _value)
	{
		this.yourGold = _value;
		GameGUIManager.Instance.SetPlayerGoldYou();
	}

	/// <summary>
	/// _gold is the new total from the server and _value is only the amount shown in the animation.
	/// Paying a 30 toll from 100 gives _gold 70 and _value 30.
	/// </summary>
	public void SetGoldMeDown(int _gold, int _value)
	{
		this.myGold = _gold;
		GameGUIManager.Instance.SetGoldMeDown(_value);
	}

	public void SetGoldMeUp(int _gold, int _value)
	{
		this.myGold = _gold;
		GameGUIManager.Instance.SetGoldMeUp(_value);
	}

	public void SetGoldYouDown(int _gold, int _value)
	{
		this.yourGold = _gold;
		GameGUIManager.Instance.SetGoldYouDown(_value);
	}

	public void SetGoldYouUp(int _gold, int _value)
	{
		this.yourGold = _gold;
		GameGUIManager.Instance.SetGoldYouUp(_value);
	}

	public void Set_Stolen(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Gold_Stolen _notice, DeleGenericNoParam _dele = null)
	{
		GameGUIManager.Instance.Set_Stolen(_notice, _dele);
	}

	public void CaptainHit_Me(string _effect, DeleGenericNoParam _dele, bool playHit = true, bool slow = false)
	{
		GameGUIManager.Instance.CaptainHit_Me(_effect, _dele, playHit, slow);
	}

	public void CaptainHit_Me(string _effect, DeleGenericOneParam<DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_2> _dele, DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit = true, bool slow = false)
	{
		GameGUIManager.Instance.CaptainHit_Me(_effect, _dele, _notice, playHit, slow);
	}

	public void CaptainHit_You(string _effect, DeleGenericNoParam _dele, bool playHit = true, bool slow = false)
	{
		GameGUIManager.Instance.CaptainHit_You(_effect, _dele, playHit, slow);
	}

	public void CaptainHit_You(string _effect, DeleGenericOneParam<DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_2> _dele, DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit = true, bool slow = false)
	{
		GameGUIManager.Instance.CaptainHit_You(_effect, _dele, _notice, playHit, slow);
	}

	public void CaptainHeal_Me()
	{
		GameGUIManager.Instance.CaptainHeal_Me();
	}

	public void CaptainHeal_You()
	{
		GameGUIManager.Instance.CaptainHeal_You();
	}

	public void CaptainGoldDown_Me()
	{
		GameGUIManager.Instance.CaptainGoldDown_Me();
	}

	public void CaptainGoldDown_You()
	{
		GameGUIManager.Instance.CaptainGoldDown_You();
	}

	/// <summary>
	/// Negative health is clamped, so a server value of -3 is stored and shown as 0.
	/// </summary>
	public void SetHealthMe(int _health)
	{
		this.myHealth = _health;
		if (this.myHealth < 0)
		{
			this.myHealth = 0;
		}
		GameGUIManager.Instance.SetPlayerHealthMe();
	}

	public void SetHealthYou(int _health)
	{
		this.yourHealth = _health;
		if (this.yourHealth < 0)
		{
			this.yourHealth = 0;
		}
		GameGUIManager.Instance.SetPlayerHealthYou();
	}

	/// <summary>
	/// Clamps like SetHealthMe, plays the damage animation, and then refreshes the warning with
	/// both stored health values and the threshold.
	/// </summary>
	public void SetHealthMeDown(int _health, int _value, DeleGenericNoParam _dele = null, bool _horseAnim = true)
	{
		this.myHealth = _health;
		if (this.myHealth < 0)
		{
			this.myHealth = 0;
		}
		GameGUIManager.Instance.SetHealthMeDown(_value, _dele, _horseAnim);
		GameGUIManager.Instance.SetWarning(this.myHealth, this.yourHealth, this.iWarningHp);
	}

	/// <summary>
	/// Unlike the damage path, healing does not clamp the stored value.
	/// </summary>
	public void SetHealthMeUp(int _health, int _value)
	{
		this.myHealth = _health;
		GameGUIManager.Instance.SetHealthMeUp(_value);
		GameGUIManager.Instance.SetWarning(this.myHealth, this.yourHealth, this.iWarningHp);
	}

	public void SetHealthYouDown(int _health, int _value, DeleGenericNoParam _dele = null, bool _horseAnim = true)
	{
		this.yourHealth = _health;
		if (this.yourHealth < 0)
		{
			this.yourHealth = 0;
		}
		GameGUIManager.Instance.SetHealthYouDown(_value, _dele, _horseAnim);
		GameGUIManager.Instance.SetWarning(this.myHealth, this.yourHealth, this.iWarningHp);
	}

	public void SetHealthYouUp(int _health, int _value, DeleGenericNoParam _dele = null)
	{
		this.yourHealth = _health;
		GameGUIManager.Instance.SetHealthYouUp(_value, _dele);
		GameGUIManager.Instance.SetWarning(this.myHealth, this.yourHealth, this.iWarningHp);
	}

	public void SetBossHP(int _hp)
	{
		this.bossHealth = _hp;
		GameGUIManager.Instance.SetHealthBoss();
	}

	public void SetRound(int _turn, int _round)
	{
		this.canSkill = true;
		GameGUIManager.Instance.SetRound(_turn, _round);
	}

	public void MoveCaptainFight_Me(DeleGenericNoParam _param)
	{
		GameGUIManager.Instance.MoveCaptainFight_Me(_param);
	}

	public void MoveCaptainFight_Other(DeleGenericNoParam _param)
	{
		GameGUIManager.Instance.MoveCaptainFight_Other(_param);
	}

	public void ReadyDiceFightCaptain(DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombatAsk _notice, DelegateClose _dele)
	{
		PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombatAsk>("popup_battle", _notice, _dele);
	}

	public void FightCaptainRollDice(float _gagebar)
	{
		// The gauge fraction is turned into an integer percent by truncation toward zero. For
		// example, 0.737 gives 73.
		int num = (int)(_gagebar * 100f);
		// With DontRequireReceiver, SendMessage raises no error when no component on the mode
		// object has the method. It reaches only components on that one GameObject, not its
		// children.
		this.rull.SendMessage("Reply_RollCombatDiceForCaptainCombat", num, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void FightCaptainResultDice_Me(System.Collections.Generic.List<int> _diceList, bool _cri, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.RollDiceFightMe(_diceList, _cri, _dele);
	}

	public void FightCaptainResultDice_You(System.Collections.Generic.List<int> _diceList, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.RollDiceFightYou(_diceList, _dele);
	}

	public void FightCaptainResult(int _me, int _you, int _meHP, int _youHP, int _dmg, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.CaptainFightResult(_me, _you, _meHP, _youHP, _dmg, _dele);
	}

	public void TileFortressAttack(DLL_Common.Protocol.GameRoom.Notice_FortressAttackInvader _notice, DelegateClose _dele)
	{
		PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.Notice_FortressAttackInvader>("popup_battle_Tile", _notice, _dele);
	}

	public void TileFightAsk(DLL_Common.Protocol.GameRoom.Notice_SiegeWarAsk _notice)
	{
		// The popup returns the player's yes/no choice through TileFingtAnswer, which forwards it
		// to the mode object.
		DeleGenericOneParam<bool> dele = new DeleGenericOneParam<bool>(this.TileFingtAnswer);
		GameGUIManager.Instance.ShowSkillTime();
		PageManager.Instance.OpenPageParamDele<DLL_Common.Protocol.GameRoom.Notice_SiegeWarAsk, bool>("popup_use_skill_attack", _notice, dele);
	}

	private void TileFingtAnswer(bool _battle)
	{
		this.rull.SendMessage("Reply_SiegeWarAsk", _battle, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void TileFightPayToll(DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_PayToll _notice)
	{
		// The toll always moves from giver to receiver. If the local player is the giver, their
		// gold goes down and the opponent's goes up; otherwise the local player is the receiver.
		if (_notice.giver.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			this.SetGoldMeDown(_notice.giver.curGold, _notice.toll);
			this.SetGoldYouUp(_notice.receiver.curGold, _notice.toll);
		}
		else
		{
			this.SetGoldMeUp(_notice.receiver.curGold, _notice.toll);
			this.SetGoldYouDown(_notice.giver.curGold, _notice.toll);
		}
		// The mode object is told right after the gold calls start. None of them takes a
		// completion callback, so nothing waits for their animations.
		this.CompletePayToll(_notice);
	}

	private void CompletePayToll(DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_PayToll _notice)
	{
		this.rull.SendMessage("OnCompletePayToll", _notice, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void TileFortressFighting(DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWarAsk _notice, DelegateClose _dele)
	{
		PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWarAsk>("popup_battle", _notice, _dele);
	}

	public void FightFortressRollDice(float _gagebar)
	{
		int num = (int)(_gagebar * 100f);
		this.rull.SendMessage("Reply_RollCombatDiceForSiegeWar", num, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void ResultFortressFight(DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_Battle _notice, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.ResultFortressFight(_notice, _dele);
	}

	public void ChangeBuildOwner(int _id, int _index)
	{
		TileManager.Instance.SetChangeOwnerTile(_id, _index, null);
	}

	public void MoveCaptainBoss_Me(DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.MoveCaptainBoss_Me(_dele);
	}

	public void MoveCaptainBoss_Other(DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.MoveCaptainBoss_You(_dele);
	}

	public void MoveCaptainEnter_Me(DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.MoveCaptainEnter_Me(_dele);
	}

	public void MoveCaptainEnter_Other(DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.MoveCaptainEnter_You(_dele);
	}

	public void ReadyDiceFightBoss(DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombatAsk _notice, DeleGenericNoParam _dele)
	{
		// The page is opened with no close delegate. Once it exists, the caller's delegate is
		// passed to it by SendMessage, so the page must be open before GetPageGameObject is
		// called.
		PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombatAsk>("popup_battle_Boss", _notice, null);
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("SetCompleteDeleReadyRollDice", _dele, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void FightBossRollDice(float _gagebar)
	{
		int num = (int)(_gagebar * 100f);
		this.rull.SendMessage("Reply_RollCombatDiceForBossCombat", num, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void FightBossResultDice_User(long _uid, System.Collections.Generic.List<int> _diceList, bool _cri, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.RollDiceFightBoss_User(_uid, _diceList, _cri, _dele);
	}

	public void FightBossResultDice_Boss(System.Collections.Generic.List<int> _diceList, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.RollDiceFightBoss_Boss(_diceList, _dele);
	}

	public void ResultBossFight(DLL_Common.Protocol.GameRoom.Notice_BossCombat _notice, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.ResultBossFight(_notice, _dele);
	}

	public void BossKill(DeleGenericNoParam _dele)
	{
		// A kill sets the boss to 0 no matter what value was stored.
		this.bossHealth = 0;
		GameGUIManager.Instance.SetHealthBoss();
		GameGUIManager.Instance.BossKill(_dele);
	}

	public void BossTalk(DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.BossTalk(_dele, string.Empty);
	}

	public void ReadyDiceMy()
	{
		// Starts the local turn. Open pages are closed, the turn marker is set to the local side,
		// and skill use, the roll control and the card buttons are enabled.
		PageManager.Instance.AllClose();
		GameGUIManager.Instance.SetTurn(true);
		GameGUIManager.Instance.ShowSkillTime();
		GameGUIManager.Instance.ShowRoll();
		GameGUIManager.Instance.buttonManager.All_Idle_Able();
	}

	public void ReadyDiceOther()
	{
		PageManager.Instance.AllClose();
		GameGUIManager.Instance.SetTurn(false);
		GameGUIManager.Instance.HideRoll();
	}

	public void RollDice(float _gagebar)
	{
		int num = (int)(_gagebar * 100f);
		// The roll control is hidden before the value is sent to the mode object.
		GameGUIManager.Instance.HideRoll();
		this.rull.SendMessage("OnClickRollDiceMy", num, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void SetDicePreviewMy()
	{
		// The preview starts from the tile sequence of the local player's captain, as reported by
		// the GUI.
		TileManager.Instance.SetDicePreview_On(this.GetSeqCaptainMe());
	}

	public void SetDicePreviewOther()
	{
		TileManager.Instance.SetDicePreview_On(this.GetSeqCaptainOther());
	}

	public void SetDicePreviewOff()
	{
		TileManager.Instance.SetDicePreview_Off();
	}

	public void Fortress_Combo(long _owner, int _idx, int _combo, int _combostat)
	{
		TileManager.Instance.SetCombo(_owner, _idx, _combo, _combostat);
	}

	public void DirectMoveCaptain(long _owner, int _tile)
	{
		GameGUIManager.Instance.DirectMoveCaptain(_owner, _tile);
	}

	public void ResultDiceMove_Me(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.RollDice_Me(_dice1, _dice2, _bTwinkle, _dele);
	}

	public void ResultDiceMove_Other(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.RollDice_Other(_dice1, _dice2, _bTwinkle, _dele);
	}

	public void DropAnchor(long _uid, int _tseq, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.DropAnchor(_tseq, _dele);
		// The title of the local captain is hidden only when the anchor belongs to the local
		// player. DisappearAnchor shows it again under the same condition.
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.HideCaptainMeTitle();
		}
	}

	public void DisappearAnchor(long _uid)
	{
		GameGUIManager.Instance.DisappearAnchor();
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.ShowCaptainMeTitle();
		}
	}

	public void Make_Ninja(string _prefabName, int _tileidx)
	{
		GameGUIManager.Instance.Make_Ninja(_prefabName, _tileidx);
	}

	public void Show_Ninja()
	{
		GameGUIManager.Instance.Show_Ninja();
	}

	public void Remove_Ninja(CompleteSubNotification _dele)
	{
		GameGUIManager.Instance.Remove_Ninja(_dele);
	}

	public void Move_Ninja(int _tile, CompleteSubNotification _dele)
	{
		GameGUIManager.Instance.Move_Ninja(_tile, _dele);
	}

	public void MoveCaptain_Me(int _tile, CompleteSubNotification _dele)
	{
		GameGUIManager.Instance.MoveCaptain_Me(_tile, _dele);
	}

	public void MoveCaptain_Other(int _tile, CompleteSubNotification _dele)
	{
		GameGUIManager.Instance.MoveCaptain_You(_tile, _dele);
	}

	public void JumpCaptain_Me(int _tile, CompleteSubNotification _dele)
	{
		GameGUIManager.Instance.JumpCaptain_Me(_tile, _dele);
	}

	public void JumpCaptain_Other(int _tile, CompleteSubNotification _dele)
	{
		GameGUIManager.Instance.JumpCaptain_You(_tile, _dele);
	}

	public void ReSetOrgMove_Me()
	{
		GameGUIManager.Instance.ReSetOrgMove_Me();
	}

	public void ReSetOrgMove_You()
	{
		GameGUIManager.Instance.ReSetOrgMove_You();
	}

	public void TileFreeMoveChoice(DLL_Common.Protocol.GameRoom.Notice_WarpAsk _notice, ActiveLandSkillDelegate _dele)
	{
		// Only the player named in the notice gets the popup and the selectable tiles. For the
		// other client this does nothing.
		if (_notice.who != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			return;
		}
		PageManager.Instance.OpenPage("Popup_freemove", string.Empty, null);
		// Highlights the tiles the server allows, with _dele as the tile-click handler.
		TileManager.Instance.SetSkillLand(_notice.canwarptileidxlist, _dele);
	}

	public void ClickFreeMoveDestTile(int _destTile)
	{
		// Closes the popup and clears the highlights before reporting the chosen tile, so no other
		// tile can be picked.
		PageManager.Instance.ClosePage("Popup_freemove");
		TileManager.Instance.SetSkillLandAll(false, null);
		this.rull.SendMessage("OnClickFreeMoveDestTile", _destTile, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void WarpStart_Me(DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.WarpStart_Me(_dele);
		GameGUIManager.Instance.HideCaptainMeTitle();
	}

	public void WarpStart_Other(DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.WarpStart_Other(_dele);
	}

	public void WarpArrive_Me(int _totile, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.WarpArrive_Me(_totile, _dele);
	}

	public void WarpArrive_Other(int _totile, DeleGenericNoParam _dele)
	{
		GameGUIManager.Instance.WarpArrive_Other(_totile, _dele);
	}

	public void ReadyTilePurchase(DLL_Common.Protocol.GameRoom.Notice_FortressBuildAsk _notice)
	{
		// The purchase popup returns true or false through CompleteSelect_TileBuy, which forwards
		// the answer to the mode object.
		DeleGenericOneParam<bool> dele = new DeleGenericOneParam<bool>(this.CompleteSelect_TileBuy);
		PageManager.Instance.OpenPageParamDele<DLL_Common.Protocol.GameRoom.Notice_FortressBuildAsk, bool>("Popup_purchase", _notice, dele);
	}

	private void CompleteSelect_TileBuy(bool _buy)
	{
		this.rull.SendMessage("Reply_FortressBuildAsk", _buy, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void SetBuild(DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele)
	{
		// The building cost comes off whichever side built. totGold is the builder's new total and
		// cost is the amount shown.
		if (_notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			this.SetGoldMeDown(_notice.totGold, _notice.cost);
		}
		else
		{
			this.SetGoldYouDown(_notice.totGold, _notice.cost);
		}
		TileManager.Instance.SetBuildTile(_notice, _dele);
	}

	public void SetBuild(long _owner, int _fort, int _level, CompleteSubNotification _dele)
	{
		TileManager.Instance.SetBuildTile(_owner, _fort, _level, _dele);
	}

	public void UsingSkill_Captain(long _sid)
	{
		this.rull.SendMessage("Request_UsingSkill_Captain", _sid, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void UsingSkill_Ship(long _sid)
	{
		this.rull.SendMessage("Request_UsingSkill_Ship", _sid, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void UsingSkill_ShipTarget(long _sid, int _seq)
	{
		// SendMessage passes a single argument, so the skill id and target sequence are packed
		// into one ShipTarget.
		ShipTarget arg = new ShipTarget
		{
			sid = _sid,
			seq = _seq
		};
		this.rull.SendMessage("Request_UsingSkill_ShipTraget", arg, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void UsingSkill_Crew(long _sid)
	{
		this.rull.SendMessage("Request_UsingSkill_Crew", _sid, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void DisplaySkillCrewMe(DLL_Common.Protocol.GameRoom.Notice_UsingSkill _notice, DelegateClose _dele)
	{
		// Only crew-card skills are shown. For any other category nothing runs and _dele is not
		// called.
		if (_notice.category == DLL_Common.Enums.RewardType.CARD_CREW)
		{
			GameGUIManager.Instance.OnUseSkill_Crew(_notice.cidx, _dele);
		}
	}

	public void DisplaySkillCrewYou(DLL_Common.Protocol.GameRoom.Notice_UsingSkill _notice, DelegateClose _dele)
	{
		if (_notice.category == DLL_Common.Enums.RewardType.CARD_CREW)
		{
			GameGUIManager.Instance.OnUseSkillYou_Crew(_notice.cidx, _notice.clv, _dele);
		}
	}

	public void SNotice_SEN_Captain_HP_Damage(long _who)
	{
	}

	public void SNotice_SEN_FortressStUP(long _uid, int _seq, int _st)
	{
		TileManager.Instance.SetAttibuteUp(_uid, _seq, _st);
	}

	public void SNotice_SEN_FortressStDN(long _uid, int _seq, int _st)
	{
		TileManager.Instance.SetAttibuteDown(_uid, _seq, _st);
	}

	public void SNotice_SEN_FortressLvDN(long _uid, int _seq, int _level, CompleteSubNotification _dele)
	{
		TileManager.Instance.LevelDownBuild(_uid, _seq, _level, _dele);
	}

	public void SNotice_SEN_FortressLvUP(long _uid, int _seq, int _level, CompleteSubNotification _dele)
	{
		TileManager.Instance.LevelUpBuild(_uid, _seq, _level, _dele);
	}

	public void SNotice_SEN_FortressChangeOwner(long _uid, int _seq, CompleteSubNotification _dele)
	{
		TileManager.Instance.SetChangeOwnerTile(_uid, _seq, _dele);
	}

	public void ChangeTileLevelStart(int _tidx)
	{
		// Every stored effect object gets the tile index and decides for itself whether it reacts
		// to it.
		foreach (System.Collections.Generic.KeyValuePair<long, UnityEngine.GameObject> current in this.dicEffect)
		{
			current.Value.SendMessage("SEND_Tile_Level_Change_Start", _tidx, UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ChangeTileLevelEnd(int _tidx)
	{
		foreach (System.Collections.Generic.KeyValuePair<long, UnityEngine.GameObject> current in this.dicEffect)
		{
			current.Value.SendMessage("SEND_Tile_Level_Change_End", _tidx, UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SNotice_SEN_Trap_Shark(long _efseqid, long _caster, int _tileidx, int _efidx, string _icon)
	{
		// The trap object is stored under the server's sequence id, so a repeated id makes Add
		// throw before the sound plays.
		UnityEngine.GameObject value = GameGUIManager.Instance.AttachTrap(_caster, _tileidx, _efidx, _icon);
		this.dicEffect.Add(_efseqid, value);
		SoundManager.Instance.PlayEffect_ID("EF_1015", false, false);
	}

	public void SNotice_SEN_Trap_SharkAndBuff(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Trap_SharkAndBuff _notice, CompleteSubNotification _dele)
	{
		UnityEngine.GameObject value = GameGUIManager.Instance.AttachTrap(_notice, _dele);
		this.dicEffect.Add(_notice.efseqid, value);
		SoundManager.Instance.PlayEffect_ID("EF_1015", false, false);
	}

	public void SNotice_SEN_Trap_SharkAndMagnet(long _efseqid, long _caster, int _tileidx, int _efidx, string _icon)
	{
		UnityEngine.Debug.Log("SNotice_SEN_Trap_SharkAndMagnet");
		UnityEngine.GameObject value = GameGUIManager.Instance.AttachTrap(_caster, _tileidx, _efidx, _icon);
		this.dicEffect.Add(_efseqid, value);
		SoundManager.Instance.PlayEffect_ID("EF_1015", false, false);
	}

	public void SNotice_SEN_Finish_Magnet(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Finish_Magnet _notice, CompleteSubNotification _dele)
	{
	}

	public void SNotice_SEN_Trap_BuildAndStolen(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Trap_BuildAndStolen _notice, DeleGenericNoParam _dele)
	{
		UnityEngine.GameObject value = GameGUIManager.Instance.AttachEffect(_notice, _dele);
		this.dicEffect.Add(_notice.efseqid, value);
		SoundManager.Instance.PlayEffect_ID("EF_1015", false, false);
	}

	public void SNotice_SEN_Add(DLL_Common.Enums.SkillEffect_TargetType _type, long _caster, long _t_idx, int _efidx, int _curturn, int _maxturn, DLL_Common.Enums.eDestroyedWise _wise, long _efseqid, string _icon, DLL_Common.Enums.GameRoom.EffectSkillType _sType)
	{
		// Generic effect creation. All targeting details go to the GUI, and the returned object is
		// stored for later finish, turn and remove notices.
		UnityEngine.GameObject value = GameGUIManager.Instance.AttachEffect(_type, _caster, _t_idx, _efidx, _curturn, _maxturn, _wise, _efseqid, _icon, _sType);
		this.dicEffect.Add(_efseqid, value);
	}

	public void SNotice_SEN_Immune(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Immune _notice, CompleteSubNotification _dele)
	{
		// Immunity uses the same routing as the combat buffs. See SetCombatBuff.
		this.SetCombatBuff(_notice.caster, _notice.efidx, _notice.efseqid, _dele);
	}

	public void SNotice_SEN_Finish(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Finish _notice, CompleteSubNotification _dele)
	{
		// For an unknown id, the error is logged and _dele still runs, so the notification chain
		// is not left waiting.
		if (!this.dicEffect.ContainsKey(_notice.efseqid))
		{
			UnityEngine.Debug.LogError("null이면 안된다.");
			if (_dele != null)
			{
				_dele();
			}
			return;
		}
		// Finish plays the effect's finish and hands it _dele. The entry stays in dicEffect until
		// a remove notice arrives.
		AttachEffect component = this.dicEffect[_notice.efseqid].GetComponent<AttachEffect>();
		component.Finish(_dele);
	}

	public void SNotice_SEN_Defend_StatDN(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Defend_StatDN _notice, CompleteSubNotification _dele)
	{
		if (!this.dicEffect.ContainsKey(_notice.efseqid))
		{
			UnityEngine.Debug.LogError("null이면 안된다.");
			if (_dele != null)
			{
				_dele();
			}
			return;
		}
		// Same lookup as SNotice_SEN_Finish, but it starts the effect's activation instead of its
		// finish.
		AttachEffect component = this.dicEffect[_notice.efseqid].GetComponent<AttachEffect>();
		component.Activate(_dele);
	}

	public void SNotice_SEN_PopUpCannon(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_PopUpCannon _notice, DelegateClose _dele)
	{
		PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_PopUpCannon>("popup_battle_Tile", _notice, _dele);
	}

	public void SNotice_SEN_TakeDamageBYKickMyHighLvFortress(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_TakeDamageBYKickMyHighLvFortress _notice, DeleGenericNoParam _dele)
	{
		// Both halves of this check run the same steps. For either side, the health is stored and
		// clamped, and then the hit effect plays.
		if (_notice.post_hp > 0)
		{
			if (_notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				Instance.SetHealthMeDown(_notice.post_hp, _notice.fort_dmg, null, true);
				string text = "FX_horse_hit_01";
				// A heavy hit is damage above half of dice_max, using integer division. With
				// dice_max 12 the cutoff is 6, so 7 damage picks the second effect and 6 picks the
				// first.
				if (_notice.fort_dmg > GameGUIManager.Instance.dice_max / 2)
				{
					text = "FX_horse_hit_02";
				}
				// The hit animation plays only for nonzero damage. The last flag is true only when
				// health reached 0 or less.
				Instance.CaptainHit_Me(text, _dele, _notice.fort_dmg != 0, _notice.post_hp <= 0);
			}
			else
			{
				Instance.SetHealthYouDown(_notice.post_hp, _notice.fort_dmg, null, true);
				string text2 = "FX_horse_hit_01";
				if (_notice.fort_dmg > GameGUIManager.Instance.dice_max / 2)
				{
					text2 = "FX_horse_hit_02";
				}
				Instance.CaptainHit_You(text2, _dele, _notice.fort_dmg != 0, _notice.post_hp <= 0);
			}
		}
		else if (_notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			Instance.SetHealthMeDown(_notice.post_hp, _notice.fort_dmg, null, true);
			string text3 = "FX_horse_hit_01";
			if (_notice.fort_dmg > GameGUIManager.Instance.dice_max / 2)
			{
				text3 = "FX_horse_hit_02";
			}
			Instance.CaptainHit_Me(text3, _dele, _notice.fort_dmg != 0, _notice.post_hp <= 0);
		}
		else
		{
			Instance.SetHealthYouDown(_notice.post_hp, _notice.fort_dmg, null, true);
			string text4 = "FX_horse_hit_01";
			if (_notice.fort_dmg > GameGUIManager.Instance.dice_max / 2)
			{
				text4 = "FX_horse_hit_02";
			}
			Instance.CaptainHit_You(text4, _dele, _notice.fort_dmg != 0, _notice.post_hp <= 0);
		}
	}

	public void RemoveAllEffect()
	{
		// Destroy is deferred by Unity to the end of the frame. Clear runs immediately, so the ids
		// can be added again in the same frame, as ReconnectGame does.
		foreach (System.Collections.Generic.KeyValuePair<long, UnityEngine.GameObject> current in this.dicEffect)
		{
			UnityEngine.Object.Destroy(current.Value);
		}
		this.dicEffect.Clear();
	}

	public void SNotice_SEN_Remove(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Remove _notice, CompleteSubNotification _dele = null)
	{
		// The removal sound plays even when the id is unknown.
		SoundManager.Instance.PlayEffect_ID("EF_40", false, false);
		if (!this.dicEffect.ContainsKey(_notice.efseqid))
		{
			// In both paths _dele runs exactly once when it is not null.
			if (_dele != null)
			{
				_dele();
			}
			return;
		}
		// The object is destroyed and its key removed, so the same id can be added again.
		UnityEngine.Object.Destroy(this.dicEffect[_notice.efseqid]);
		this.dicEffect.Remove(_notice.efseqid);
		if (_dele != null)
		{
			_dele();
		}
	}

	public void SNotice_SEN_EquipTurnInfo(long _efseqid, int _curturn, int _maxturn)
	{
		// Unknown ids and objects without an AttachEffect are ignored without a callback.
		if (this.dicEffect.ContainsKey(_efseqid))
		{
			AttachEffect component = this.dicEffect[_efseqid].GetComponent<AttachEffect>();
			if (component != null)
			{
				component.TurnChange(_curturn, _maxturn);
			}
		}
	}

	public void SNotice_SEN_Remove_EquipSkill(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Remove_EquipSkill _notice, CompleteSubNotification _dele)
	{
		SoundManager.Instance.PlayEffect_ID("EF_40", false, false);
		// With no targets there is nothing to wait for, so the callback runs at once.
		if (_notice.targets.Count < 1)
		{
			_dele();
			return;
		}
		// Sets the counter and callback before any effect starts, because a finish effect may call
		// back before the loop ends.
		this.count_Remove_EquipSkill = _notice.targets.Count;
		this.Complete_Remove_EquipSkill = _dele;
		// Finds the effect rule by efidx to get the finish script played on each target.
		DLL_DataTables.InGames.SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == _notice.efidx);
		foreach (long current in _notice.targets)
		{
			// Each target plays the finish script on its stored object, and each one reports back
			// through CompleteRemove_Active_Common. The targets' entries stay in dicEffect.
			Util.ShowSkillEffect(skillEffectRuleDesc.eft_script_finish, this.dicEffect[current].transform, 55, new DeleGenericNoParam(this.CompleteRemove_Active_Common), true, false);
		}
	}

	private void CompleteRemove_Active_Common()
	{
		// With 3 targets the counter goes 3 → 2 → 1 → 0. The callback fires on the third report
		// and is then cleared, so later reports cannot fire it again.
		this.count_Remove_EquipSkill--;
		if (this.Complete_Remove_EquipSkill != null && this.count_Remove_EquipSkill < 1)
		{
			this.Complete_Remove_EquipSkill();
			this.Complete_Remove_EquipSkill = null;
		}
	}

	public void SNotice_SEN_FortressDemolish(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_FortressDemolish _notice, CompleteSubNotification _dele)
	{
		TileManager.Instance.DestroyBuild(_notice.fort, _dele);
	}

	public void SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk _notice, CompleteSubNotification _dele)
	{
		this.SetCombatBuff(_notice.caster, _notice.efidx, _notice.efseqid, _dele);
	}

	public void SNotice_SEN_Captain_CombatBuff_ReduceDMG(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_CombatBuff_ReduceDMG _notice, CompleteSubNotification _dele)
	{
		this.SetCombatBuff(_notice.caster, _notice.efidx, _notice.efseqid, _dele);
	}

	public void SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG _notice, CompleteSubNotification _dele)
	{
		this.SetCombatBuff(_notice.caster, _notice.efidx, _notice.efseqid, _dele);
	}

	public void SNotice_SEN_Cantain_HP_Damage_DOT(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Cantain_HP_Damage_DOT _notice, DeleGenericNoParam _dele)
	{
		// Looks up the effect rule to get the hit effect played for this damage-over-time tick.
		DLL_DataTables.InGames.SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == _notice.efidx);
		if (_notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			Instance.SetHealthMeDown(_notice.post_hp, _notice.dotdmg, null, true);
			// The animation plays only for nonzero damage. The last flag is true once health
			// reached 0 or less.
			Instance.CaptainHit_Me(skillEffectRuleDesc.eft_script_finish, _dele, _notice.dotdmg != 0, _notice.post_hp <= 0);
		}
		else
		{
			Instance.SetHealthYouDown(_notice.post_hp, _notice.dotdmg, null, true);
			Instance.CaptainHit_You(skillEffectRuleDesc.eft_script_finish, _dele, _notice.dotdmg != 0, _notice.post_hp <= 0);
		}
	}

	private void SetCombatBuff(long _caster, int _efidx, long _efseqid, CompleteSubNotification _dele)
	{
		// A buff goes to the open battle popup first, then to the open boss battle popup. A popup
		// counts only when it exists and is active in the hierarchy.
		if (null != PageManager.Instance.GetPageGameObject_EmptyNull("popup_battle") && PageManager.Instance.GetPageGameObject("popup_battle").activeInHierarchy)
		{
			PageManager.Instance.GetPageGameObject("popup_battle").GetComponent<PageController_Ingame_Battle>().SetBuff(_caster, _efidx, _dele);
		}
		else if (null != PageManager.Instance.GetPageGameObject_EmptyNull("popup_battle_Boss") && PageManager.Instance.GetPageGameObject("popup_battle_Boss").activeInHierarchy)
		{
			PageManager.Instance.GetPageGameObject("popup_battle_Boss").GetComponent<PageController_Ingame_Battle_Boss>().SetBuff(_caster, _efidx, _dele);
		}
		else
		{
			// With no battle popup showing, the buff's stored effect plays its finish. If the
			// object has no AttachEffect, _dele is called directly so the chain continues.
			AttachEffect component = this.dicEffect[_efseqid].GetComponent<AttachEffect>();
			if (component != null)
			{
				component.Finish(_dele);
			}
			else
			{
				_dele();
			}
		}
	}

	public void SNotice_SEN_Direction_Blizzard(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Direction_Blizzard _notice, DeleGenericNoParam _dele)
	{
		DLL_DataTables.InGames.SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == _notice.efidx);
		// The page is opened before its GameObject is fetched, so the component lookup finds the
		// open page.
		PageManager.Instance.OpenPage("Ingame_Skill_Legend", string.Empty, null);
		PageController_Ingame_Skill_Legend component = PageManager.Instance.GetPageGameObject("Ingame_Skill_Legend").GetComponent<PageController_Ingame_Skill_Legend>();
		component.PlayLegendSkill(skillEffectRuleDesc.eft_script_finish_prepare, _dele);
	}

	public void SNotice_TakeDamageByPass(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_TakeDamageByPass _notice, DeleGenericNoParam _dele)
	{
		// The pass sound plays before the side is chosen, so it plays for both sides.
		SoundManager.Instance.PlayEffect_ID("EF_16", false, false);
		if (_notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			// The pass count, health after the damage, and damage amount are all handed to the
			// GUI. Health is not stored here.
			GameGUIManager.Instance.SetPassCount_Me(_notice.passcnt, _notice.post_hp, _notice.dmg, _dele);
		}
		else
		{
			GameGUIManager.Instance.SetPassCount_Other(_notice.passcnt, _notice.post_hp, _notice.dmg, _dele);
		}
	}

	public void SNotice_Tutorial_PopUp(DLL_Common.Protocol.GameRoom.Tutorial.SNotice_Tutorial_PopUp _notice, DelegateClose _dele)
	{
		PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.Tutorial.SNotice_Tutorial_PopUp>("Popup_Tutorial", _notice, _dele);
	}

	public void SNotice_Round_Alarm(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_Round_Alarm _notice, DeleGenericNoParam _dele)
	{
		// When the current round is the last one, the final-round banner is shown. Otherwise the
		// count shown includes the current round: max 10 and current 8 show 3.
		if (_notice.maxround == _notice.curround)
		{
			GameGUIManager.Instance.ShowFinalRound(_dele);
		}
		else
		{
			GameGUIManager.Instance.ShowHalfRound(_notice.maxround - _notice.curround + 1, _dele);
		}
	}

	public void AllDestroyBuild(long _uid, DeleGenericNoParam _dele)
	{
		TileManager.Instance.AllDestroyBuild(_uid, _dele);
	}

	public void EndGame(DLL_Common.Protocol.GameRoom.Notice_EndGame _notice, DelegateClose _dele)
	{
		// The UI is hidden and every page closed before the notice opens, so AllClose cannot close
		// the notice itself.
		GameGUIManager.Instance.HideUI();
		GameGUIManager.Instance.HideRoll();
		PageManager.Instance.AllClose();
		PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.Notice_EndGame>("Popup_GameOver_Notice", _notice, _dele);
	}

	public void GameResult(DLL_Common.Protocol.GameRoom.Notice_GameResult _notice)
	{
		PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.Notice_GameResult>("Popup_GameOver", _notice, null);
	}

	public void CloseGameResult()
	{
		// The game socket is closed before the lobby scene is loaded.
		MonoSingleton<WebSocketGameManager>.instance.Disconnect();
		MonoSingleton<GameManager>.instance.LoadLobbyFromIngame();
	}

	public void SetEmotion_Me(Emotion _emotion)
	{
		GameGUIManager.Instance.SetEmotion_Me(_emotion);
	}

	public void SetEmotion_Other(Emotion _emotion)
	{
		GameGUIManager.Instance.SetEmotion_Other(_emotion);
	}

	public void SetCoolTurn(long _uid, int _cidx, int _cur, int _max, CompleteSubNotification _dele)
	{
		// Only the local player's cooldown is shown. _dele runs for either uid, so the
		// notification chain moves on for opponent updates too.
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.SetCoolTurn(_cidx, _cur, _max);
		}
		_dele.Invoke();
	}

	public void SetCoolTurnMax(long _uid, int _cidx, CompleteSubNotification _dele)
	{
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.SetCoolTurnMax(_cidx);
		}
		_dele.Invoke();
	}

	public void SetCoolTurnInit(long _uid, int _cidx, CompleteSubNotification _dele)
	{
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.SetCoolTurnInit(_cidx);
		}
		_dele.Invoke();
	}

	public void SNotice_SEN_Charge_CoolTrun_Captian(long _uid, int _cidx, int _cur)
	{
		// Charge updates are shown only for the local player, and this variant takes no completion
		// callback.
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.SetCoolTurn(_cidx, _cur);
		}
	}

	public void SetCheatLeft(int _value)
	{
		// Forwards the given value to the mode object under the first-die message. SetCheatRight
		// does the same for the second die.
		this.rull.SendMessage("SetCheatDice1", _value, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public void SetCheatRight(int _value)
	{
		this.rull.SendMessage("SetCheatDice2", _value, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}
