/*
 * Runs the in-game board screen for a two-player match. It builds the HUD, the map, the dice
 * prefabs and the two captain pieces, and gives other game code many thin calls for animating
 * health, gold, turns, rounds, dice and skill effects. Many calls forward to one of two
 * HorseController instances, picked either by a _Me/_You suffix or by comparing a uid with the
 * local account uid. Awake must run first, and SetBattleBoard and SetHorse must run before any
 * call that touches tiles or horses. Many visual steps end in animation callbacks that run
 * delegates stored earlier. Skill targeting flows from SetSkillRange through GetSelect into
 * SetTargetMark, which marks tiles through TileManager.
 */
using DG.Tweening;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_DataTables;
using DLL_DataTables._CommonClasses;
using DLL_DataTables.BattleBoards;
using DLL_DataTables.InGames;
using DLL_DataTables.League;
using DLL_DataTables.UserAssets;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGUIManager : MonoBehaviour
{
	/// <summary>
	/// Backing field for Instance; it is filled lazily on first access, not in Awake.
	/// </summary>
	private static GameGUIManager _instance;

	/// <summary>
	/// Inverse of this object's x scale, set in Start; for example, a local scale of 0.5 gives a
	/// ratio of 2.
	/// </summary>
	public float ratio = 1f;

	/// <summary>
	/// False from Awake until Start has run, so other code can poll whether the GUI has finished
	/// setting up.
	/// </summary>
	[NonSerialized]
	public bool isLoadedGUI;

	[NonSerialized]
	public CheatController cheat;

	[NonSerialized]
	public GameObject ui;

	[NonSerialized]
	public Transform trMapRoot;

	[NonSerialized]
	public GameObject map;

	private Transform trMy;

	private Transform trYour;

	private Transform trSkillTime;

	private UILabel lbSkillTime;

	/// <summary>
	/// Animator hash of the skill-time idle state's full path, built in SetUIComp and compared in
	/// ShowSkillTime_NoSound.
	/// </summary>
	private int skill_time_idle;

	private NinjaController ninjaController;

	public RollController roll;

	private HorseController myHorseController;

	private HorseController yourHorseController;

	private HealthPlayer hp_player;

	private GoldPlayer gold_player;

	private BossPlayer boss_player;

	/// <summary>
	/// Sound ID picked by SetMyCaptainID; it stays empty if the captain ID matches no case.
	/// </summary>
	public string capWinSoundID_Me = string.Empty;

	public string capWinSoundID_You = string.Empty;

	private AnchorPlayer anchor_player;

	private Animator animGUI;

	private Animator animQuake;

	private Animator animROUND;

	private UILabel lbROUND;

	private Animator animROUND_Warning;

	private UILabel lbROUND_Warning_F;

	private UILabel lbROUND_Warning_B;

	public int capID_Me;

	public int capID_You;

	public int bbidx;

	public int tilelistKey;

	public int boss_id;

	/// <summary>
	/// Chooses icon colours in SetHorse: my horse gets this value and the other horse gets its
	/// inverse, so the two icons never share a colour; it must be set before SetHorse.
	/// </summary>
	public bool red_my_color;

	/// <summary>
	/// Side count for the current board's battle dice, reset to 6 and then replaced from the dice
	/// table in SetBattleBoard; SetHealthMeDown and SetHealthYouDown compare damage against half of
	/// it.
	/// </summary>
	public int dice_max = 6;

	/// <summary>
	/// Per-player dice values passed into SetBattleBoard; they are stored without any check.
	/// </summary>
	public int dice_max_me = 6;

	public int dice_max_you = 6;

	[NonSerialized]
	public ButtonManager buttonManager;

	private GameObject Tile_Text;

	private UILabel lbTileText;

	private UILabel lbTileTextB;

	public Tutorial_Controller tutorial;

	private UILabel lbTutorialBubbleTalk;

	private UILabel lbTutorialBubbleTalkRed;

	[NonSerialized]
	public GameObject pre_battle_dice6;

	[NonSerialized]
	public GameObject pre_battle_dice8;

	private GameObject goNetwork;

	/// <summary>
	/// Run once the start label animation finishes; ShowGUI_Reconnect sets it to null so the label
	/// step is skipped.
	/// </summary>
	private DeleGenericNoParam deleStartGUIComplete;

	private GameObject pre_passball;

	public int round;

	public int turn;

	/// <summary>
	/// Set by ShowHalfRound and ShowFinalRound, and run from OnCompleteAnimation when the matching
	/// label animation ends.
	/// </summary>
	private DeleGenericNoParam completeHalfRound;

	private DeleGenericNoParam completeFinalRound;

	private GameObject pre_attach_trap;

	private GameObject pre_attach_effect;

	private GameObject pre_attach_effect_captain;

	/// <summary>
	/// Recorded by SetSlow from its argument; nothing in this class reads it.
	/// </summary>
	public bool FinishCaptainFight;

	/// <summary>
	/// Callback for the current bubble talk, run once by HideBubbleTalk and cleared before it runs.
	/// </summary>
	private DeleGenericNoParam deleCompleteBubbleTalk;

	/// <summary>
	/// Plain flag toggled by LockButtons/UnLockButtons and read back by IsLockButtons; this class
	/// does not check it itself.
	/// </summary>
	private bool lockButton;

	/// <summary>
	/// Looks first for a GameGUIManager already in the scene and only builds a new GameObject with
	/// the component when none exists, so repeated reads return the same cached object.
	/// </summary>
	public static GameGUIManager Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = (UnityEngine.Object.FindObjectOfType(typeof(GameGUIManager)) as GameGUIManager);
				// A component created here runs Awake at once, and Awake expects "MapRoot" and
				// "Camera" children on this object.
				if (!_instance)
				{
					GameObject gameObject = new GameObject();
					gameObject.name = "GameGUIManager";
					_instance = (gameObject.AddComponent(typeof(GameGUIManager)) as GameGUIManager);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Builds or finds the HUD, caches its animators and labels, and preloads effect prefabs. The
	/// order matters: ui must exist before the lookups below and before SetUIComp, which reads "me"
	/// and "other" under it.
	/// </summary>
	private void Awake()
	{
		isLoadedGUI = false;
		buttonManager = base.gameObject.AddComponent<ButtonManager>();
		trMapRoot = Util.FindChildRecursive(base.gameObject, "MapRoot").transform.GetChild(0);
		// An "Ingame_Player" object already active in the scene is reused, so re-entering the
		// scene does not stack a second HUD.
		if (null == GameObject.Find("Ingame_Player"))
		{
			ui = ObjectLoader.Instance.MakeGO("UI/Ingame/GUI/Ingame_Player");
			Transform parent = Util.FindChildRecursive(base.gameObject.transform, "Camera").GetChild(0);
			ui.transform.parent = parent;
			ui.transform.localPosition = Vector3.zero;
			ui.transform.localScale = Vector3.one;
			ui.name = "Ingame_Player";
		}
		else
		{
			ui = GameObject.Find("Ingame_Player");
		}
		// All HUD animator layers used later (0, 2, 4–10) belong to this one animator.
		animGUI = Util.FindChildRecursive(ui, "Ingame_Player").GetComponent<Animator>();
		animQuake = Util.FindChildRecursive(base.gameObject, "MapRoot").GetComponent<Animator>();
		animROUND = Util.FindChildRecursive(ui, "Round").GetComponent<Animator>();
		lbROUND = Util.FindChildRecursive(animROUND.gameObject, "Label_RoundNum").GetComponent<UILabel>();
		lbROUND.text = "1";
		animROUND_Warning = Util.FindChildRecursive(ui, "RoundWarning").GetComponent<Animator>();
		lbROUND_Warning_F = Util.FindChildRecursive(animROUND_Warning.transform, "Label_RoundNum_warning").GetComponent<UILabel>();
		lbROUND_Warning_B = Util.FindChildRecursive(animROUND_Warning.transform, "Label_RoundNum_warning_W").GetComponent<UILabel>();
		// The plain round label starts visible and both warning labels start hidden; SetRound
		// swaps them when round 7 begins.
		lbROUND.enabled = true;
		lbROUND_Warning_F.enabled = false;
		lbROUND_Warning_B.enabled = false;
		// The network warning object is found by fixed child positions (first child, then its
		// tenth child), so changing the HUD prefab's child order changes what WarningNetWork_On
		// shows.
		goNetwork = ui.transform.GetChild(0).GetChild(9).gameObject;
		// SetUIComp also creates the roll controller and the health, gold and boss components that
		// many later calls use.
		SetUIComp();
		cheat = GetComponentInChildren<CheatController>(true);
		// The cheat panel is shown only when the game manager's dice_cheat flag is on.
		if (MonoSingleton<GameManager>.instance.dice_cheat)
		{
			cheat.gameObject.SetActive(true);
		}
		else
		{
			cheat.gameObject.SetActive(false);
		}
		red_my_color = false;
		// These prefabs are loaded once here and instantiated many times by AttachTrap,
		// AttachEffect and SetPassCount_*.
		pre_attach_effect = (Resources.Load("UI/Ingame/Unit/Building/Building_Skill") as GameObject);
		pre_attach_effect_captain = (Resources.Load("UI/Ingame/Unit/Captain/Horse_Skill") as GameObject);
		pre_attach_trap = (Resources.Load("UI/Ingame/Unit/Building/Building_Skill_Trap") as GameObject);
		pre_passball = (Resources.Load("FX_pass_ball") as GameObject);
		// The anchor HUD is instantiated and parented under ui; DropAnchor and CompleteDropAnchor
		// still check it for null.
		anchor_player = UnityEngine.Object.Instantiate((Resources.Load("UI/Ingame/GUI/Ingame_Anchor") as GameObject)).GetComponent<AnchorPlayer>();
		Util.AttachTransform(anchor_player.gameObject, ui.transform);
		// A single shared tile text object is reused by ShowBuildingInfo and moved to each
		// building it describes.
		Tile_Text = (UnityEngine.Object.Instantiate(Resources.Load("UI/Ingame/Unit/Tile/Tile_Text")) as GameObject);
		lbTileText = Util.FindChildRecursive(Tile_Text, "Label_Tile_Text").GetComponent<UILabel>();
		lbTileTextB = Util.FindChildRecursive(Tile_Text, "Label_Tile_Text01").GetComponent<UILabel>();
	}

	/// <summary>
	/// Only a positive step adds a tutorial controller and binds the bubble-talk labels; with zero
	/// or less, tutorial stays null, and SetRound and HideRoll check for that.
	/// </summary>
	public void SetTutorial(int _tutoStep)
	{
		if (_tutoStep > 0)
		{
			tutorial = base.gameObject.AddComponent<Tutorial_Controller>();
			tutorial.SetTutorialStep(_tutoStep);
			lbTutorialBubbleTalk = Util.FindChildRecursive(animGUI.gameObject, "Label_Description").GetComponent<UILabel>();
			lbTutorialBubbleTalkRed = Util.FindChildRecursive(animGUI.gameObject, "Label_Description_Red").GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// Stores the captain ID and picks the matching win sound for IDs 1001–1007; any other ID keeps
	/// the earlier sound.
	/// </summary>
	public void SetMyCaptainID(int _id)
	{
		capID_Me = _id;
		switch (capID_Me)
		{
		case 1001:
			capWinSoundID_Me = "EF_1089";
			break;
		case 1002:
			capWinSoundID_Me = "EF_1090";
			break;
		case 1003:
			capWinSoundID_Me = "EF_1091";
			break;
		case 1004:
			capWinSoundID_Me = "EF_1092";
			break;
		case 1005:
			capWinSoundID_Me = "EF_1093";
			break;
		case 1006:
			capWinSoundID_Me = "EF_1094";
			break;
		case 1007:
			capWinSoundID_Me = "EF_1095";
			break;
		}
	}

	/// <summary>
	/// Same mapping as SetMyCaptainID, written to the opponent's fields.
	/// </summary>
	public void SetOtherCaptainID(int _id)
	{
		capID_You = _id;
		switch (capID_You)
		{
		case 1001:
			capWinSoundID_You = "EF_1089";
			break;
		case 1002:
			capWinSoundID_You = "EF_1090";
			break;
		case 1003:
			capWinSoundID_You = "EF_1091";
			break;
		case 1004:
			capWinSoundID_You = "EF_1092";
			break;
		case 1005:
			capWinSoundID_You = "EF_1093";
			break;
		case 1006:
			capWinSoundID_You = "EF_1094";
			break;
		case 1007:
			capWinSoundID_You = "EF_1095";
			break;
		}
	}

	/// <summary>
	/// Plays the HUD appear animation from its start and keeps the callback that
	/// OnCompleteAnimation runs after the label animation that follows; _notice is not read.
	/// </summary>
	public void ShowGUI(Notice_StartGame _notice, DeleGenericNoParam _dele)
	{
		deleStartGUIComplete = _dele;
		animGUI.Play("ingame_start_ui_appear", 0, 0f);
	}

	/// <summary>
	/// Jumps the appear animation to its last frame and drops the callback, so a reconnect skips
	/// the start label and its sound.
	/// </summary>
	public void ShowGUI_Reconnect()
	{
		deleStartGUIComplete = null;
		animGUI.Play("ingame_start_ui_appear", 0, 1f);
	}

	/// <summary>
	/// Dispatches on the name of a finished animation. A completed appear chains into the start
	/// label on layer 10 (only when a callback is pending), and the label's end runs that callback.
	/// The round label animations run the delegates stored by ShowHalfRound and ShowFinalRound.
	/// </summary>
	private void OnCompleteAnimation(string _animName)
	{
		if (_animName.Equals("ingame_start_ui_appear") && deleStartGUIComplete != null)
		{
			SoundManager.Instance.PlayEffect_ID("EF_221");
			animGUI.Play("start_label_appear", 10, 0f);
		}
		if (_animName.Equals("start_label_appear"))
		{
			deleStartGUIComplete();
		}
		if (_animName.Equals("4round_label_appear"))
		{
			completeHalfRound();
		}
		if (_animName.Equals("final_round_label_appear"))
		{
			completeFinalRound();
		}
	}

	/// <summary>
	/// Caches the "me", "other" and skill-time HUD parts, then builds the roll controller under the
	/// camera's first child and hides it until ShowRoll.
	/// </summary>
	private void SetUIComp()
	{
		trMy = Util.FindChildRecursive(ui, "me").transform;
		trYour = Util.FindChildRecursive(ui, "other").transform;
		trSkillTime = Util.FindChildRecursive(ui, "Skill").transform;
		lbSkillTime = Util.FindChildRecursive(ui, "Label_Skill_move").GetComponent<UILabel>();
		// The path has to match the "SkillTime Layer" state name in the animator, or
		// ShowSkillTime_NoSound never sees the idle state.
		skill_time_idle = Animator.StringToHash("SkillTime Layer.ingame_skilltime_idle");
		GameObject gameObject = ObjectLoader.Instance.MakeGO("Roll");
		Transform parent = Util.FindChildRecursive(base.gameObject.transform, "Camera").GetChild(0);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		roll = gameObject.GetComponent<RollController>();
		roll.Hide();
		// Health, gold and boss helpers are added as components on this same object rather than
		// found in the scene.
		hp_player = base.gameObject.AddComponent<HealthPlayer>();
		gold_player = base.gameObject.AddComponent<GoldPlayer>();
		boss_player = base.gameObject.AddComponent<BossPlayer>();
		// This runs last because it needs trMy and trYour, which are set above.
		InitPassCount();
	}

	public void InitHealth(int _myMaxHealth, int _yourMaxHealth)
	{
		hp_player.Init(_myMaxHealth, _yourMaxHealth);
	}

	/// <summary>
	/// The calls from here through IsMoved forward directly to the matching horse controller; they
	/// need SetHorse to have run for that side first.
	/// </summary>
	public Transform GetHorseModelTran_Me()
	{
		return myHorseController.modelTran;
	}

	public Transform GetHorseModelTran_You()
	{
		return yourHorseController.modelTran;
	}

	public void ShowCaptainMe()
	{
		myHorseController.Show();
	}

	public void ShowCaptainYou()
	{
		yourHorseController.Show();
	}

	public void HideCaptainMe()
	{
		myHorseController.Hide();
	}

	public void HideCaptainYou()
	{
		yourHorseController.Hide();
	}

	public void Start_Idle_Captain_Me()
	{
		myHorseController.Start_Idle();
	}

	public void Start_Idle_Captain_You()
	{
		yourHorseController.Start_Idle();
	}

	public void Start_Scale_Captain_Me()
	{
		myHorseController.Start_Scale();
	}

	public void Start_Scale_Captain_You()
	{
		yourHorseController.Start_Scale();
	}

	public void Start_Fall_Captain_Me()
	{
		myHorseController.Start_Fall();
	}

	public void Start_Fall_Captain_You()
	{
		yourHorseController.Start_Fall();
	}

	public void Start_Fall_Idle_Captain_Me()
	{
		myHorseController.Start_Fall_Idle();
	}

	public void Start_Fall_Idle_Captain_You()
	{
		yourHorseController.Start_Fall_Idle();
	}

	public void ShowCaptainMeTitle()
	{
		myHorseController.ShowMeTitle();
	}

	public void HideCaptainMeTitle()
	{
		myHorseController.HideMeTitle();
	}

	public Vector3 GetPosTileCaptainMe(int _tileidx)
	{
		return myHorseController.GetTilePos(_tileidx);
	}

	public Vector3 GetPosTileCaptainYou(int _tileidx)
	{
		return yourHorseController.GetTilePos(_tileidx);
	}

	public Transform GetTransformCaptainMe()
	{
		return myHorseController.transform;
	}

	public Transform GetTransformCaptainYou()
	{
		return yourHorseController.transform;
	}

	public int GetSeqCaptinMe()
	{
		return myHorseController.nowTileIndex;
	}

	public int GetSeqCaptinYou()
	{
		return yourHorseController.nowTileIndex;
	}

	/// <summary>
	/// Picks my horse when _isMe is true and the opponent's horse otherwise.
	/// </summary>
	public bool IsMoved(bool _isMe)
	{
		if (_isMe)
		{
			return myHorseController.IsMoved();
		}
		return yourHorseController.IsMoved();
	}

	/// <summary>
	/// Fills the opponent's name, bounty and win-count labels, and looks up the league icon by
	/// grade.
	/// </summary>
	public void SetInfoOther(string _name, int _btpt, int _stwins, int _league)
	{
		Util.FindChildRecursive(trYour, "Label_ID").GetComponent<UILabel>().text = _name;
		Util.FindChildRecursive(trYour, "Label_Bounty").GetComponent<UILabel>().text = _btpt.ToString();
		Util.FindChildRecursive(trYour, "Label_wins_Num").GetComponent<UILabel>().text = _stwins.ToString();
		LeagueGrade leagueGrade = ConfigData.theLeagueTable.league_grade.Find((LeagueGrade p) => p.grade == _league);
		// An unknown league grade shows the "-" sprite name instead of an icon.
		if (leagueGrade == null)
		{
			Util.FindChildRecursive(trYour, "Sprite_Icon_League_empty").GetComponent<UISprite>().spriteName = "-";
		}
		else
		{
			Util.FindChildRecursive(trYour, "Sprite_Icon_League_empty").GetComponent<UISprite>().spriteName = leagueGrade.icon;
		}
	}

	/// <summary>
	/// Creates one captain piece under the camera, lets it lay out tile positions using _offset,
	/// then reparents it under the map root. The _my flag decides which controller field,
	/// InGameManager slot, name and draw depth it gets.
	/// </summary>
	public void SetHorse(bool _my, int _cap, float _offset)
	{
		Transform parent = Util.FindChildRecursive(base.gameObject.transform, "Camera").GetChild(0);
		GameObject gameObject = ObjectLoader.Instance.MakeGO("Horse");
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		UIPanel uIPanel = gameObject.AddComponent<UIPanel>();
		HorseController horseController = gameObject.GetComponent<HorseController>();
		horseController.SetTilesTran(_offset);
		if (_my)
		{
			gameObject.name = "my";
			// My icon uses red_my_color as it stands; the other branch passes the inverse.
			horseController.SetIcon(_my, _cap, red_my_color);
			myHorseController = horseController;
			InGameManager.Instance.myHorse = myHorseController.gameObject;
			// Depth 51 for my horse against 50 for the opponent draws mine on top where they
			// overlap; attached effects use 46, below both.
			uIPanel.depth = 51;
			uIPanel.sortingOrder = 51;
		}
		else
		{
			gameObject.name = "other";
			horseController.SetIcon(_my, _cap, !red_my_color);
			yourHorseController = horseController;
			InGameManager.Instance.yourHorse = yourHorseController.gameObject;
			uIPanel.depth = 50;
			uIPanel.sortingOrder = 50;
		}
		// The final parent is the map root, so the horse moves with the map and shakes with Quake.
		Util.AttachTransform(gameObject, trMapRoot);
	}

	/// <summary>
	/// Runs after Awake, once the object's scale is final, so ratio reflects the real scale.
	/// </summary>
	private void Start()
	{
		ratio = 1f / base.transform.localScale.x;
		isLoadedGUI = true;
	}

	/// <summary>
	/// Sets up one board: picks the ambient sound and background from the map table by tile list
	/// key, loads or reuses the map, starts tiles and the boss, hooks the background click, and
	/// sets dice sizes. TileManager must be initialised here before any skill targeting runs.
	/// </summary>
	public void SetBattleBoard(int _bbidx, int _dice_num_me, int _dice_num_you, int _tileListKey)
	{
		string text = "Ingame_tile_Stage01";
		bbidx = _bbidx;
		tilelistKey = _tileListKey;
		// This first lookup is read without a null check, so the tile list key has to exist in the
		// map table.
		BattleMapDesc battleMapDesc = ConfigData.theBattleBoardDataTable.map_list.Find((BattleMapDesc p) => p.tilelist_key == _tileListKey);
		boss_id = battleMapDesc.boss_id;
		// Boss IDs 1–6 each pick an ambient sound ID; any other ID falls back to the one used for
		// boss 1.
		switch (boss_id)
		{
		case 1:
			SoundManager.Instance.PlayEffectAmbient("EF_205");
			break;
		case 2:
			SoundManager.Instance.PlayEffectAmbient("EF_206");
			break;
		case 3:
			SoundManager.Instance.PlayEffectAmbient("EF_207");
			break;
		case 4:
			SoundManager.Instance.PlayEffectAmbient("EF_208");
			break;
		case 5:
			SoundManager.Instance.PlayEffectAmbient("EF_209");
			break;
		case 6:
			SoundManager.Instance.PlayEffectAmbient("EF_1102");
			break;
		default:
			SoundManager.Instance.PlayEffectAmbient("EF_205");
			break;
		}
		// Same lookup again; when it finds nothing, the default background name above is kept.
		BattleMapDesc battleMapDesc2 = ConfigData.theBattleBoardDataTable.map_list.Find((BattleMapDesc p) => p.tilelist_key == _tileListKey);
		if (battleMapDesc2 != null)
		{
			text = battleMapDesc2.background_prefab;
		}
		// A background already in the scene under that name is reused rather than created again.
		if (null == GameObject.Find(text))
		{
			map = ObjectLoader.Instance.MakeGO("map", text);
			Transform parent = Util.FindChildRecursive(base.gameObject.transform, "Camera").GetChild(0);
			Util.AttachTransform(map, parent);
			map.name = text;
		}
		else
		{
			map = GameObject.Find(text);
		}
		// Whether new or reused, the map ends up under the map root.
		Util.AttachTransform(map, trMapRoot);
		TileManager.Instance.Init(_bbidx, _tileListKey);
		boss_player.SetBoss();
		// Clicking the map background calls OnClickBackground, which clears the card selection.
		EventDelegate item = new EventDelegate(this, "OnClickBackground");
		Util.FindChildRecursive(map, "Bg").transform.GetChild(0).GetComponent<UIButton>().onClick.Add(item);
		// Falls back to 6 sides when the dice table has no entry for this board.
		dice_max = 6;
		BattleDiceDesc battleDiceDesc = ConfigData.theDiceDataTable.battledice_list.Find((BattleDiceDesc p) => p.bbid == _bbidx);
		if (battleDiceDesc != null)
		{
			dice_max = battleDiceDesc.side;
		}
		// Both the 6-sided and 8-sided prefabs are loaded whatever the board uses.
		pre_battle_dice6 = (Resources.Load($"UI/Dice/dice_{6}") as GameObject);
		pre_battle_dice8 = (Resources.Load($"UI/Dice/dice_{8}") as GameObject);
		// The battle popups' SetDice runs after the dice fields above are set, so anything it
		// reads from this object already holds this board's values.
		dice_max_me = _dice_num_me;
		dice_max_you = _dice_num_you;
		PageManager.Instance.GetPageGameObject("popup_battle").GetComponent<PageController_Ingame_Battle>().SetDice();
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").GetComponent<PageController_Ingame_Battle_Boss>().SetDice();
	}

	public void CaptainHit_Me()
	{
		myHorseController.PlayHit();
	}

	public void CaptainHit_You()
	{
		yourHorseController.PlayHit();
	}

	public void CaptainHitFlat_Me()
	{
		myHorseController.PlayHitFlat();
	}

	public void CaptainHitFlat_You()
	{
		yourHorseController.PlayHitFlat();
	}

	/// <summary>
	/// When slow is true, the slow-motion time-scale dip from SetSlow starts before the hit plays.
	/// </summary>
	public void CaptainHit_Me(string _effectName, DeleGenericNoParam _dele, bool playHit = true, bool slow = false)
	{
		if (slow)
		{
			SetSlow();
		}
		myHorseController.PlayHit(_effectName, _dele, playHit);
	}

	/// <summary>
	/// Same as the callback overload above, but the damage notice is handed through to the horse so
	/// its callback gets it back.
	/// </summary>
	public void CaptainHit_Me(string _effectName, DeleGenericOneParam<SNotice_SEN_Captain_HP_Damage_2> _dele, SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit = true, bool slow = false)
	{
		if (slow)
		{
			SetSlow();
		}
		myHorseController.PlayHit(_effectName, _dele, _notice, playHit);
	}

	public void CaptainHit_You(string _effectName, DeleGenericNoParam _dele, bool playHit = true, bool slow = false)
	{
		if (slow)
		{
			SetSlow();
		}
		yourHorseController.PlayHit(_effectName, _dele, playHit);
	}

	public void CaptainHit_You(string _effectName, DeleGenericOneParam<SNotice_SEN_Captain_HP_Damage_2> _dele, SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit = true, bool slow = false)
	{
		if (slow)
		{
			SetSlow();
		}
		yourHorseController.PlayHit(_effectName, _dele, _notice, playHit);
	}

	public void CaptainHeal_Me()
	{
		myHorseController.PlayHeal();
	}

	public void CaptainHeal_You()
	{
		yourHorseController.PlayHeal();
	}

	public void CaptainGoldUp_Me()
	{
		myHorseController.PlayGoldUp();
	}

	public void CaptainGoldUp_You()
	{
		yourHorseController.PlayGoldUp();
	}

	public void CaptainGoldDown_Me()
	{
		myHorseController.PlayGoldDown();
	}

	public void CaptainGoldDown_You()
	{
		yourHorseController.PlayGoldDown();
	}

	/// <summary>
	/// Shows a floating caption at _trDummy. Situations 0–6 pick a pair of caption keys, and the
	/// second key of each pair ends in "_nc" and fills the second label. _who is not read.
	/// </summary>
	public void ShowBuildingInfo(long _who, Transform _trDummy, int _situation)
	{
		string text = "ingame_bug";
		string text2 = "ingame_bug_nc";
		switch (_situation)
		{
		case 0:
			text = "ingame_bug";
			text2 = "ingame_bug_nc";
			break;
		case 1:
			text = "ingame_build";
			text2 = "ingame_build_nc";
			break;
		case 2:
			text = "ingame_fortressupgrade";
			text2 = "ingame_fortressupgrade_nc";
			break;
		case 3:
			text = "ingame_goldshortage";
			text2 = "ingame_goldshortage_nc";
			break;
		case 4:
			text = "ingame_fortressLvMax";
			text2 = "ingame_fortressLvMax_nc";
			break;
		case 5:
			text = "ingame_fortressget";
			text2 = "ingame_fortressget_nc";
			break;
		case 6:
			text = "ingame_fortresslost";
			text2 = "ingame_fortresslost_nc";
			break;
		// Any situation outside 0–6 uses the same keys as situation 0.
		default:
			text = "ingame_bug";
			text2 = "ingame_bug_nc";
			break;
		}
		lbTileText.text = Util.GetCaption(text);
		lbTileTextB.text = Util.GetCaption(text2);
		Util.AttachTransform(Tile_Text, _trDummy);
		// Turning the object off and on, then playing from time 0, restarts the animation even
		// when the text is already showing elsewhere.
		Tile_Text.SetActive(value: false);
		Tile_Text.SetActive(value: true);
		Tile_Text.GetComponentInChildren<Animator>().Play("Tile_Text_show", 0, 0f);
	}

	/// <summary>
	/// Counts come from TileManager each time; the labels keep no state of their own.
	/// </summary>
	public void UpdateBuildingCount()
	{
		Util.FindChildRecursive(ui, "Label_Building_B").GetComponent<UILabel>().text = TileManager.Instance.GetBuildingCount_Me().ToString();
		Util.FindChildRecursive(ui, "Label_Building_R").GetComponent<UILabel>().text = TileManager.Instance.GetBuildingCount_Other().ToString();
	}

	/// <summary>
	/// Hides the first two pass markers for both players; ShowPassCard_* turns them on one by one.
	/// </summary>
	private void InitPassCount()
	{
		Util.FindChildRecursive(trMy, "Pass").transform.GetChild(0).gameObject.SetActive(value: false);
		Util.FindChildRecursive(trMy, "Pass").transform.GetChild(1).gameObject.SetActive(value: false);
		Util.FindChildRecursive(trYour, "Pass").transform.GetChild(0).gameObject.SetActive(value: false);
		Util.FindChildRecursive(trYour, "Pass").transform.GetChild(1).gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Spawns a pass ball that flies to my horse and carries the count, HP and damage values to
	/// PassBallController, which runs _dele.
	/// </summary>
	public void SetPassCount_Me(int _count, int _hp, int _dmg, DeleGenericNoParam _dele)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_passball);
		Util.AttachTransform(gameObject, roll.trDummyPass);
		// It is placed under the roll's pass dummy and then unparented, so it keeps that start
		// point but no longer moves with the roll.
		gameObject.transform.parent = null;
		gameObject.GetComponent<PassBallController>().Set_Target(myHorseController.transform, true, _count, _hp, _dmg, _dele);
	}

	public void SetPassCount_Other(int _count, int _hp, int _dmg, DeleGenericNoParam _dele)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_passball);
		Util.AttachTransform(gameObject, roll.trDummyPass);
		gameObject.transform.parent = null;
		gameObject.GetComponent<PassBallController>().Set_Target(yourHorseController.transform, false, _count, _hp, _dmg, _dele);
	}

	/// <summary>
	/// A count of N turns on marker N-1 and plays "ingame_pass_0N" on layer 6; counts below 1 do
	/// nothing. For example, 2 turns on child 1 and plays "ingame_pass_02".
	/// </summary>
	public void ShowPassCard_Me(int _count, bool reconnect = false)
	{
		if (_count >= 1)
		{
			Util.FindChildRecursive(trMy, "Pass").transform.GetChild(_count - 1).gameObject.SetActive(value: true);
			// On reconnect the animation starts at normalized time 1, so the marker appears in its
			// final state without playing through.
			if (reconnect)
			{
				animGUI.Play($"ingame_pass_{_count:00}", 6, 1f);
			}
			else
			{
				animGUI.Play($"ingame_pass_{_count:00}", 6, 0f);
			}
		}
	}

	/// <summary>
	/// Mirror of ShowPassCard_Me for the opponent's markers, with "_other" added to the animation
	/// name.
	/// </summary>
	public void ShowPassCard_Other(int _count, bool reconnect = false)
	{
		if (_count >= 1)
		{
			Util.FindChildRecursive(trYour, "Pass").transform.GetChild(_count - 1).gameObject.SetActive(value: true);
			if (reconnect)
			{
				animGUI.Play($"ingame_pass_{_count:00}_other", 6, 1f);
			}
			else
			{
				animGUI.Play($"ingame_pass_{_count:00}_other", 6, 0f);
			}
		}
	}

	public void SetPlayerHealthMe()
	{
		hp_player.SetHealthMe();
	}

	public void SetMaxHealthMe(int _value)
	{
		hp_player.SetMaxHealthMe(_value);
	}

	public GameObject GetGameObjectMyHP()
	{
		return hp_player.GetGameObjectMyHP();
	}

	/// <summary>
	/// Plays the hit flash on layer 8, then picks the strong or light flash on layer 9 by comparing
	/// damage with half of dice_max (integer division). With 6 sides the cut is 3, so 4 or more
	/// uses light_02; with 8 sides the cut is 4.
	/// </summary>
	public void SetHealthMeDown(int _value, DeleGenericNoParam _dele, bool _horseAnim = true)
	{
		animGUI.Play("ingame_ui_hit_me", 8, 0f);
		if (_value > dice_max / 2)
		{
			animGUI.Play("ingame_ui_hit_light_02", 9, 0f);
		}
		else
		{
			animGUI.Play("ingame_ui_hit_light_01", 9, 0f);
		}
		// The health bar and its callback are handled by HealthPlayer; the floating number on the
		// horse can be skipped with _horseAnim false.
		hp_player.SetHealthMeDown(_value, _dele);
		if (_horseAnim)
		{
			myHorseController.PlayLabel_Hit(_value);
		}
	}

	/// <summary>
	/// Unlike SetHealthYouUp, this takes no callback.
	/// </summary>
	public void SetHealthMeUp(int _value)
	{
		hp_player.SetHealthMeUp(_value);
		myHorseController.PlayLabel_Heal(_value);
	}

	public void SetPlayerHealthYou()
	{
		hp_player.SetHealthYou();
	}

	public void SetMaxHealthYou(int _value)
	{
		hp_player.SetMaxHealthYou(_value);
	}

	/// <summary>
	/// Mirror of SetHealthMeDown for the opponent, using the same dice_max threshold.
	/// </summary>
	public void SetHealthYouDown(int _value, DeleGenericNoParam _dele, bool _horseAnim = true)
	{
		animGUI.Play("ingame_ui_hit_other", 8, 0f);
		if (_value > dice_max / 2)
		{
			animGUI.Play("ingame_ui_hit_light_02", 9, 0f);
		}
		else
		{
			animGUI.Play("ingame_ui_hit_light_01", 9, 0f);
		}
		hp_player.SetHealthYouDown(_value, _dele);
		if (_horseAnim)
		{
			yourHorseController.PlayLabel_Hit(_value);
		}
	}

	public void SetHealthYouUp(int _value, DeleGenericNoParam _dele)
	{
		hp_player.SetHealthYouUp(_value, _dele);
		yourHorseController.PlayLabel_Heal(_value);
	}

	public void SetHealthBoss()
	{
		hp_player.SetHealthBoss();
	}

	public void SetHealthBossMax(int _value)
	{
		hp_player.SetMaxHealthBoss(_value);
	}

	/// <summary>
	/// These OnAnim and Complete handlers only forward animation timing points to HealthPlayer.
	/// </summary>
	private void OnAnim_hp_down()
	{
		hp_player.OnAnim_hp_down_Player();
	}

	private void OnAnim_hp_up()
	{
		hp_player.OnAnim_hp_up_Player();
	}

	private void OnAnim_hp_down_you()
	{
		hp_player.OnAnim_hp_down_you_Player();
	}

	private void OnAnim_hp_up_you()
	{
		hp_player.OnAnim_hp_up_you_Player();
	}

	private void Complete_hp_up()
	{
		Debug.Log("Complete_hp_up");
		hp_player.Complete_hp_up();
	}

	/// <summary>
	/// Both gold labels copy the current totals from InGameManager; nothing here changes the
	/// totals.
	/// </summary>
	public void SetPlayerGold()
	{
		UILabel component = Util.FindChildRecursive(trMy, "Label_Gold").GetComponent<UILabel>();
		component.text = InGameManager.Instance.myGold.ToString();
		UILabel component2 = Util.FindChildRecursive(trYour, "Label_Gold").GetComponent<UILabel>();
		component2.text = InGameManager.Instance.yourGold.ToString();
	}

	public void SetPlayerGoldMe()
	{
		UILabel component = Util.FindChildRecursive(trMy, "Label_Gold").GetComponent<UILabel>();
		component.text = InGameManager.Instance.myGold.ToString();
	}

	public void SetPlayerGoldYou()
	{
		UILabel component = Util.FindChildRecursive(trYour, "Label_Gold").GetComponent<UILabel>();
		component.text = InGameManager.Instance.yourGold.ToString();
	}

	/// <summary>
	/// Shows the gain amount and starts the layer-4 animation. The total label changes only when
	/// OnAnim_gold_up_me fires, so InGameManager.myGold must already hold the new total by then.
	/// </summary>
	public void SetGoldMeUp(int _value)
	{
		Util.FindChildRecursive(trMy, "Label_Gold_up").GetComponent<UILabel>().text = _value.ToString();
		animGUI.Play("ingame_gold_up_me", 4, 0f);
		SoundManager.Instance.PlayEffect_ID("EF_34");
	}

	/// <summary>
	/// Reads the total from InGameManager at the moment the animation event fires.
	/// </summary>
	public void OnAnim_gold_up_me()
	{
		Util.FindChildRecursive(trMy, "Label_Gold").GetComponent<UILabel>().text = InGameManager.Instance.myGold.ToString();
	}

	public void SetGoldMeDown(int _value)
	{
		Animator component = Util.FindChildRecursive(trMy, "Ship").GetComponent<Animator>();
		Util.FindChildRecursive(trMy, "Label_Gold_down").GetComponent<UILabel>().text = _value.ToString();
		animGUI.Play("ingame_gold_down_me", 4, 0f);
		SoundManager.Instance.PlayEffect_ID("EF_35");
	}

	public void OnAnim_gold_down_me()
	{
		Util.FindChildRecursive(trMy, "Label_Gold").GetComponent<UILabel>().text = InGameManager.Instance.myGold.ToString();
	}

	/// <summary>
	/// The opponent's gain and loss labels have their own names ending in " (1)", separate from the
	/// "me" side.
	/// </summary>
	public void SetGoldYouUp(int _value)
	{
		Animator component = Util.FindChildRecursive(trYour, "Ship").GetComponent<Animator>();
		Util.FindChildRecursive(trYour, "Label_Gold_up (1)").GetComponent<UILabel>().text = _value.ToString();
		animGUI.Play("ingame_gold_up_other", 4, 0f);
		SoundManager.Instance.PlayEffect_ID("EF_34");
	}

	public void OnAnim_gold_up_you()
	{
		Util.FindChildRecursive(trYour, "Label_Gold").GetComponent<UILabel>().text = InGameManager.Instance.yourGold.ToString();
	}

	public void SetGoldYouDown(int _value)
	{
		Animator component = Util.FindChildRecursive(trYour, "Ship").GetComponent<Animator>();
		Util.FindChildRecursive(trYour, "Label_Gold_down (1)").GetComponent<UILabel>().text = _value.ToString();
		animGUI.Play("ingame_gold_down_other", 4, 0f);
		SoundManager.Instance.PlayEffect_ID("EF_35");
	}

	public void OnAnim_gold_down_you()
	{
		Util.FindChildRecursive(trYour, "Label_Gold").GetComponent<UILabel>().text = InGameManager.Instance.yourGold.ToString();
	}

	public void Set_Stolen(SNotice_SEN_Gold_Stolen _notice, DeleGenericNoParam _dele)
	{
		gold_player.SetStolen(_notice, _dele);
	}

	public void SetEmotionSelect_Other()
	{
		yourHorseController.Emotion_Select();
	}

	/// <summary>
	/// Restarts the opponent's thinking emotion with a countdown; the timer is stopped first so
	/// only one runs.
	/// </summary>
	public void SetEmotionSelect_Roll_Other(int _timeOut)
	{
		// Stopping by string name only reaches coroutines started by the same string, which is how
		// this class starts them.
		StopCoroutine("EmotionSelectTimer");
		StartCoroutine("EmotionSelectTimer", _timeOut);
	}

	/// <summary>
	/// Shows the normal select emotion, then switches to the red one 3 seconds before the timeout;
	/// for example, a 10-second timeout turns red after 7 seconds.
	/// </summary>
	private IEnumerator EmotionSelectTimer(int _timeOut)
	{
		yourHorseController.Emotion_Select();
		yield return Util.GetWaitForSeconds(_timeOut - 3f);
		Debug.Log("EmotionSelectTimer1");
		yourHorseController.Emotion_Select_Red();
	}

	/// <summary>
	/// Stops any pending red switch and returns the opponent's emotion to idle.
	/// </summary>
	public void SetEmotionIdle_Other()
	{
		StopCoroutine("EmotionSelectTimer");
		yourHorseController.Emotion_Idle();
	}

	/// <summary>
	/// A true _red means it is my turn: my horse is marked active and the opponent's emotion timer
	/// is cleared. False marks the opponent active and shows its thinking emotion; each case plays
	/// its own layer-2 turn animation.
	/// </summary>
	public void SetTurn(bool _red)
	{
		if (_red)
		{
			myHorseController.SetTurn(_isMe: true);
			yourHorseController.SetTurn(_isMe: false);
			StopCoroutine("EmotionSelectTimer");
			SetEmotionIdle_Other();
			animGUI.Play("ingame_turn_me", 2, 0f);
		}
		else
		{
			myHorseController.SetTurn(_isMe: false);
			yourHorseController.SetTurn(_isMe: true);
			SetEmotionSelect_Other();
			animGUI.Play("ingame_turn_other", 2, 0f);
		}
	}

	/// <summary>
	/// Updates the round labels and plays the turn-1 or turn-2 banner with sounds. Each call also
	/// clears card selection and resets both horses' moved flags, so it is expected once per turn.
	/// </summary>
	public void SetRound(int _turn, int _round)
	{
		// Only the first turn of round 7 switches to the warning labels and changes the music;
		// later calls leave that state as it is.
		if (_round == 7 && _turn == 1)
		{
			SoundManager.Instance.BGMOn_Name("BGM_3");
			lbROUND.enabled = false;
			lbROUND_Warning_F.enabled = true;
			lbROUND_Warning_B.enabled = true;
			animROUND_Warning.gameObject.SetActive(value: true);
			animROUND_Warning.Play("warning", 0, 0f);
		}
		// The values are stored and all three round labels are written every call, so the warning
		// labels stay current after the switch.
		turn = _turn;
		round = _round;
		lbROUND.text = _round.ToString();
		lbROUND_Warning_F.text = _round.ToString();
		lbROUND_Warning_B.text = _round.ToString();
		// Turns other than 1 and 2 play no banner and no sound.
		if (_turn == 1)
		{
			animROUND.Play("turn1", 0, 0f);
			SoundManager.Instance.PlayEffect_ID("EF_10");
			SoundManager.Instance.PlayEffect_ID("EF_187");
		}
		if (_turn == 2)
		{
			animROUND.Play("turn2", 0, 0f);
			SoundManager.Instance.PlayEffect_ID("EF_11");
			SoundManager.Instance.PlayEffect_ID("EF_187");
		}
		// A tutorial game logs one custom event per round, on turn 1 only.
		if (tutorial != null && _turn == 1)
		{
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog($"Tutorial_Game{tutorial.tutoStep}_Round_{_round}");
		}
		buttonManager.ClickCard();
		myHorseController.InitMoved();
		yourHorseController.InitMoved();
	}

	/// <summary>
	/// Resets the skill-time layer to idle before hiding the HUD, so the skill prompt does not
	/// linger.
	/// </summary>
	public void HideUI()
	{
		animGUI.Play("ingame_skilltime_idle", 5, 0f);
		animGUI.Play("ingame_ui_disappear", 0, 0f);
	}

	public void ShowRoll()
	{
		roll.Show();
	}

	/// <summary>
	/// Hiding the roll also closes any tutorial prompt shown over it.
	/// </summary>
	public void HideRoll()
	{
		if (null != tutorial)
		{
			tutorial.SetTutorialOff();
		}
		roll.Hide();
	}

	public void SetRollTimeout(int _sec)
	{
		roll.SetTimeout(_sec);
	}

	public void UnLockRoll()
	{
		roll.Lock(_lock: false);
	}

	public void LockRoll()
	{
		roll.Lock(_lock: true);
	}

	/// <summary>
	/// Battle popup calls go through SendMessage with DontRequireReceiver, so a page without the
	/// method ignores the call instead of raising an error.
	/// </summary>
	public void CloseCaptainFight()
	{
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("HideBattlePopupPage", SendMessageOptions.DontRequireReceiver);
	}

	public void CaptainFightResult(int _me, int _you, int _meHP, int _youHP, int _dmg, DeleGenericNoParam _dele)
	{
		PageManager.Instance.GetPageGameObject("popup_battle").GetComponent<PageController_Ingame_Battle>().PlayResultDamagedMeYou(_me, _you, _meHP, _youHP, _dmg, _dele);
	}

	public void ResultFortressFight(Notice_ReplySiegeWarAsk_Battle _notice, DeleGenericNoParam _dele)
	{
		PageManager.Instance.GetPageGameObject("popup_battle").GetComponent<PageController_Ingame_Battle>().PlayResultFortress(_notice, _dele);
	}

	public void ResultBossFight(Notice_BossCombat _notice, DeleGenericNoParam _dele)
	{
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").GetComponent<PageController_Ingame_Battle_Boss>().PlayResultBoss(_notice, _dele);
	}

	public void BossKill(DeleGenericNoParam _dele)
	{
		boss_player.BossKill(_dele);
	}

	public void BossTalk(DeleGenericNoParam _dele, string _comment = "")
	{
		boss_player.BossTalk(_dele, _comment);
	}

	public void BossMedalGet_Attack()
	{
		boss_player.BossMedalGet_Attack();
	}

	/// <summary>
	/// Only in Normal game mode and when ButtonManager allows a skill now. It then shows the prompt
	/// with a sound if InGameManager allows skills, and otherwise forces the idle state.
	/// </summary>
	public void ShowSkillTime()
	{
		if (GameManager.GameMode == DLL_Common.Enums.GameMode.Normal && buttonManager.NowAbleSkill())
		{
			if (InGameManager.Instance.canSkill)
			{
				SoundManager.Instance.PlayEffect_ID("EF_37");
				animGUI.Play("ingame_skilltime_show", 5, 0f);
			}
			else
			{
				animGUI.Play("ingame_skilltime_idle", 5, 0f);
			}
		}
	}

	/// <summary>
	/// Same gates as ShowSkillTime, without the sound.
	/// </summary>
	public void ShowSkillTime_NoSound()
	{
		if (GameManager.GameMode == DLL_Common.Enums.GameMode.Normal && buttonManager.NowAbleSkill())
		{
			if (InGameManager.Instance.canSkill)
			{
				// Starts the show animation only from the idle state, so repeat calls do not
				// restart a prompt that is already showing.
				if (animGUI.GetCurrentAnimatorStateInfo(5).fullPathHash == skill_time_idle)
				{
					animGUI.Play("ingame_skilltime_show", 5, 0f);
				}
			}
			else
			{
				animGUI.Play("ingame_skilltime_idle", 5, 0f);
			}
		}
	}

	/// <summary>
	/// Outside Normal mode this leaves the skill-time layer alone.
	/// </summary>
	public void HideSkillTime_NoSound()
	{
		if (GameManager.GameMode == DLL_Common.Enums.GameMode.Normal)
		{
			animGUI.Play("ingame_skilltime_idle", 5, 0f);
		}
	}

	/// <summary>
	/// These four setters only change the caption on the skill-time label; they do not show it.
	/// </summary>
	public void SetSkillTimeBeforeMove()
	{
		lbSkillTime.text = Util.GetCaption("caption_skill_before_move");
	}

	public void SetSkillTimeBeforeBuild()
	{
		lbSkillTime.text = Util.GetCaption("caption_skill_before_build");
	}

	public void SetSkillTimeBeforeAttack()
	{
		lbSkillTime.text = Util.GetCaption("caption_skill_before_attack");
	}

	public void SetSkillTimeBeforeTurnEnd()
	{
		lbSkillTime.text = Util.GetCaption("caption_skill_before_turnend");
	}

	/// <summary>
	/// Stores the callback for OnCompleteAnimation and writes the remaining-round text into the
	/// label and into the label's first child. The caption key's text gets _remain through
	/// string.Format.
	/// </summary>
	public void ShowHalfRound(int _remain, DeleGenericNoParam _dele)
	{
		completeHalfRound = _dele;
		UILabel component = Util.FindChildRecursive(animGUI.gameObject, "RoundLeft").transform.GetChild(0).GetChild(0)
			.GetComponent<UILabel>();
		component.text = string.Format(Util.GetCaption("caption_round_4"), _remain);
		component.transform.GetChild(0).GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_round_4"), _remain);
		animGUI.Play("4round_label_appear", 10, 0f);
	}

	/// <summary>
	/// No text is set here; the callback runs when the final-round label animation ends.
	/// </summary>
	public void ShowFinalRound(DeleGenericNoParam _dele)
	{
		completeFinalRound = _dele;
		animGUI.Play("final_round_label_appear", 10, 0f);
	}

	public void HideFightRoll()
	{
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("HideRoll", SendMessageOptions.DontRequireReceiver);
	}

	public void HideFightBossRoll()
	{
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("HideRoll", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The callback is sent before the dice, so it is in place on the battle page before the roll
	/// starts; the crit flag follows as its own message.
	/// </summary>
	public void RollDiceFightMe(List<int> _diceList, bool _cri, DeleGenericNoParam _dele)
	{
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("SetCompleteDeleMe", _dele, SendMessageOptions.DontRequireReceiver);
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("RollDiceFightMe", _diceList, SendMessageOptions.DontRequireReceiver);
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("RollDiceFightMe_Cri", _cri, SendMessageOptions.DontRequireReceiver);
	}

	public void RollDiceFightYou(List<int> _diceList, DeleGenericNoParam _dele)
	{
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("SetCompleteDeleYou", _dele, SendMessageOptions.DontRequireReceiver);
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("RollDiceFightYou", _diceList, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Routes the roll to the "me" or "you" side of the boss popup by comparing _uid with the local
	/// account uid; only my rolls send the crit flag.
	/// </summary>
	public void RollDiceFightBoss_User(long _uid, List<int> _diceList, bool _cri, DeleGenericNoParam _dele)
	{
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("SetCompleteDeleUser", _dele, SendMessageOptions.DontRequireReceiver);
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("RollDiceFightMe", _diceList, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("RollDiceFightYou", _diceList, SendMessageOptions.DontRequireReceiver);
		}
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("RollDiceFightMe_Cri", _cri, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void RollDiceFightBoss_Boss(List<int> _diceList, DeleGenericNoParam _dele)
	{
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("SetCompleteDeleBoss", _dele, SendMessageOptions.DontRequireReceiver);
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("RollDiceFightBoss", _diceList, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Passes the roll value straight to InGameManager, which handles the dice request.
	/// </summary>
	public void OnClickRoll(float _value)
	{
		InGameManager.Instance.RollDice(_value);
	}

	public void RollDice_Me(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
	{
		DiceManager.Instance.RollDice_Me(_dice1, _dice2, _bTwinkle, _dele);
	}

	/// <summary>
	/// The opponent's thinking emotion is cleared before its dice roll.
	/// </summary>
	public void RollDice_Other(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
	{
		SetEmotionIdle_Other();
		DiceManager.Instance.RollDice_Other(_dice1, _dice2, _bTwinkle, _dele);
	}

	/// <summary>
	/// Skipped quietly when there is no anchor object.
	/// </summary>
	public void DropAnchor(int _tseq, DeleGenericNoParam _dele)
	{
		if (!(anchor_player == null))
		{
			anchor_player.DropAnchor(_tseq, _dele);
		}
	}

	public void CompleteDropAnchor()
	{
		if (!(anchor_player == null))
		{
			anchor_player.CompleteDropAnchor();
		}
	}

	/// <summary>
	/// Unlike the two calls above, this one does not check for a missing anchor.
	/// </summary>
	public void DisappearAnchor()
	{
		anchor_player.DisappearAnchor();
	}

	public void ResetDice()
	{
		DiceManager.Instance.Reset();
	}

	public void InitCaptainInRunningGame()
	{
		myHorseController.InitInRunningGame();
		yourHorseController.InitInRunningGame();
	}

	/// <summary>
	/// The calls below that take a uid use the same rule: the local account uid picks my horse, and
	/// any other uid picks the opponent's.
	/// </summary>
	public void DirectMoveCaptain(long owner, int _index)
	{
		if (owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			myHorseController.SetDirectMoveTile(_index);
		}
		else
		{
			yourHorseController.SetDirectMoveTile(_index);
		}
	}

	public void DirectMoveCaptain_Reconnect(long owner, int _index)
	{
		if (owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			myHorseController.SetDirectMoveTile_Reconnect(_index);
		}
		else
		{
			yourHorseController.SetDirectMoveTile_Reconnect(_index);
		}
	}

	public void DirectMovePosCaptain(long owner, int tidx, Vector3 _pos)
	{
		if (owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			myHorseController.SetDirectMovePos(tidx, _pos);
		}
		else
		{
			yourHorseController.SetDirectMovePos(tidx, _pos);
		}
	}

	public void MoveCaptainFight_Me(DeleGenericNoParam _dele)
	{
		myHorseController.MoveCaptainFight(_dele, _isMe: true);
	}

	public void MoveCaptainFight_Other(DeleGenericNoParam _dele)
	{
		yourHorseController.MoveCaptainFight(_dele, _isMe: false);
	}

	public void MoveCaptainBoss_Me(DeleGenericNoParam _dele)
	{
		myHorseController.MoveBoss(_dele);
	}

	public void MoveCaptainBoss_You(DeleGenericNoParam _dele)
	{
		yourHorseController.MoveBoss(_dele);
	}

	public void MoveCaptainEnter_Me(DeleGenericNoParam _dele)
	{
		myHorseController.MoveEnter(_dele);
	}

	public void MoveCaptainEnter_You(DeleGenericNoParam _dele)
	{
		yourHorseController.MoveEnter(_dele);
	}

	/// <summary>
	/// Builds a new ninja under the camera and places it on _tileidx; the field is replaced each
	/// time, so later ninja calls act on the newest one.
	/// </summary>
	public void Make_Ninja(string _prefabName, int _tileidx)
	{
		Debug.Log(_prefabName);
		ninjaController = null;
		Transform parent = Util.FindChildRecursive(base.gameObject.transform, "Camera").GetChild(0);
		GameObject gameObject = ObjectLoader.Instance.MakeGO(_prefabName);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		ninjaController = gameObject.GetComponent<NinjaController>();
		ninjaController.SetTilesTran(0f, _tileidx);
	}

	public void Show_Ninja()
	{
		ninjaController.Show_Ninja();
	}

	public void Remove_Ninja(CompleteSubNotification _dele)
	{
		ninjaController.Remove_Ninja(_dele);
	}

	public void Move_Ninja(int _tile, CompleteSubNotification _dele)
	{
		ninjaController.Move(_tile, _dele);
	}

	public void MoveCaptain_Me(int _tile, CompleteSubNotification _dele)
	{
		myHorseController.Move(_tile, _dele);
	}

	public void MoveCaptain_You(int _tile, CompleteSubNotification _dele)
	{
		yourHorseController.Move(_tile, _dele);
	}

	public void JumpCaptain_Me(int _tile, CompleteSubNotification _dele)
	{
		myHorseController.Jump(_tile, _dele);
	}

	public void JumpCaptain_You(int _tile, CompleteSubNotification _dele)
	{
		yourHorseController.Jump(_tile, _dele);
	}

	public void ReSetOrgMove_Me()
	{
		myHorseController.ReSetOrg();
	}

	public void ReSetOrgMove_You()
	{
		yourHorseController.ReSetOrg();
	}

	public void WarpStart_Me(DeleGenericNoParam _dele)
	{
		myHorseController.WarpStart(_dele);
	}

	public void WarpStart_Other(DeleGenericNoParam _dele)
	{
		yourHorseController.WarpStart(_dele);
	}

	/// <summary>
	/// Both warp completion handlers tell both horses, and each horse's own handler is responsible
	/// for acting only if it is warping.
	/// </summary>
	private void CompleteWarpStart()
	{
		myHorseController.CompleteWarpStart_Horse();
		yourHorseController.CompleteWarpStart_Horse();
	}

	public void WarpArrive_Me(int _totile, DeleGenericNoParam _dele)
	{
		myHorseController.WarpArrive(_totile, _dele);
	}

	public void WarpArrive_Other(int _totile, DeleGenericNoParam _dele)
	{
		yourHorseController.WarpArrive(_totile, _dele);
	}

	private void CompleteWarpArrive()
	{
		myHorseController.CompleteWarpArrive_Horse();
		yourHorseController.CompleteWarpArrive_Horse();
	}

	/// <summary>
	/// Kick and smash move the horse selected by uid from _fromTile to _toTile and then run _dele.
	/// </summary>
	public void KickCaptain(long _uid, int _fromTile, int _toTile, DeleGenericNoParam _dele)
	{
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			myHorseController.Kicked(_fromTile, _toTile, _dele);
		}
		else
		{
			yourHorseController.Kicked(_fromTile, _toTile, _dele);
		}
	}

	public void SmashCaptain(long _uid, int _fromTile, int _toTile, DeleGenericNoParam _dele)
	{
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			myHorseController.Smash(_fromTile, _toTile, _dele);
		}
		else
		{
			yourHorseController.Smash(_fromTile, _toTile, _dele);
		}
	}

	/// <summary>
	/// Builds my captain, ship and crew buttons in deck order and registers each with
	/// ButtonManager.
	/// </summary>
	public void SetMyDeck(DLL_Common.UserAssets.DeckData deck)
	{
		foreach (DLL_Common.UserAssets.DeckData.CardSlot captainSlot in deck.captainSlots)
		{
			SetMyDeckCaptain(captainSlot);
		}
		foreach (DLL_Common.UserAssets.DeckData.CardSlot shipSlot in deck.shipSlots)
		{
			SetMyDeckShip(shipSlot);
		}
		// Crew slots are numbered from 0 so each goes to the matching holder under "Crew".
		int num = 0;
		foreach (DLL_Common.UserAssets.DeckData.CardSlot crewSlot in deck.crewSlots)
		{
			SetMyDeckCrew(num, crewSlot);
			num++;
		}
	}

	/// <summary>
	/// The opponent gets display sprites and skill text only; no buttons are made, and crew slots
	/// are not read here.
	/// </summary>
	public void SetOtherDeck(DLL_Common.UserAssets.DeckData deck)
	{
		foreach (DLL_Common.UserAssets.DeckData.CardSlot captainSlot in deck.captainSlots)
		{
			SetOtherDeckCaptain(captainSlot);
		}
		foreach (DLL_Common.UserAssets.DeckData.CardSlot shipSlot in deck.shipSlots)
		{
			SetDeckShip("other", shipSlot.card_idx);
		}
	}

	/// <summary>
	/// Creates a captain button under "Dummy_Captain" and gives it ID 1.
	/// </summary>
	private void SetMyDeckCaptain(DLL_Common.UserAssets.DeckData.CardSlot _slot)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("UI/Ingame/GUI/Button_Captain_Ship")) as GameObject;
		Transform tr = Util.FindChildRecursive(Util.FindChildRecursive(ui, "me"), "Dummy_Captain").transform;
		Util.AttachTransform(gameObject, tr);
		ButtonController_Captain buttonController_Captain = gameObject.AddComponent<ButtonController_Captain>();
		buttonController_Captain.Init(1, _slot);
		buttonManager.AddButtonController(buttonController_Captain);
	}

	private void SetMyDeckShip(DLL_Common.UserAssets.DeckData.CardSlot _slot)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("UI/Ingame/GUI/Button_Captain_Ship")) as GameObject;
		Transform tr = Util.FindChildRecursive(Util.FindChildRecursive(ui, "me"), "Dummy_Ship").transform;
		Util.AttachTransform(gameObject, tr);
		ButtonController_Ship buttonController_Ship = gameObject.AddComponent<ButtonController_Ship>();
		buttonController_Ship.Init(1, _slot);
		buttonManager.AddButtonController(buttonController_Ship);
	}

	/// <summary>
	/// Fills the opponent's captain sprite in up to three places and writes the skill name and
	/// description for the card's current level.
	/// </summary>
	private void SetOtherDeckCaptain(DLL_Common.UserAssets.DeckData.CardSlot _slot)
	{
		Transform transform = Util.FindChildRecursive(trYour, "Captain");
		Transform transform2 = Util.FindChildRecursive(transform, "dis");
		Transform transform3 = Util.FindChildRecursive(transform, "me_character");
		Transform transform4 = Util.FindChildRecursive(transform, "SKill_captain");
		// The card must exist in both the card list and the level list; a missing level row would
		// fail when card_level.as_id is read in the next lookup.
		CaptainCardDesc captainCardDesc = ConfigData.theCaptainCardDataTable.card_list.Find((CaptainCardDesc p) => p.cidx == _slot.card_idx);
		CaptainCardLevelStatDesc card_level = ConfigData.theCaptainCardDataTable.card_lvlist.Find((CaptainCardLevelStatDesc p) => p.cidx == _slot.card_idx && p.clv == _slot.card_lv);
		List<CardSkillEffectDesc> list = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == card_level.as_id);
		Util.FindChildRecursive(transform, "Sprite_Character").GetComponent<UISprite>().spriteName = captainCardDesc.icon;
		if (transform2 != null)
		{
			Util.FindChildRecursive(transform2, "Sprite_Character").GetComponent<UISprite>().spriteName = captainCardDesc.icon;
		}
		if (transform3 != null)
		{
			Util.FindChildRecursive(transform3, "Sprite_Character").GetComponent<UISprite>().spriteName = captainCardDesc.icon;
		}
		// Util.sb is a shared builder, so it is cleared first; each effect's caption is formatted
		// with ev1–ev5 and joined with no separator.
		Util.sb.Remove(0, Util.sb.Length);
		foreach (CardSkillEffectDesc skill in list)
		{
			Util.sb.Append(string.Format(Util.GetCaption(skill.c_ingame_skill_desc), skill.ev1, skill.ev2, skill.ev3, skill.ev4, skill.ev5));
		}
		// The skill name gets the level added, for example "(Lv3)".
		string text = Util.GetCaption(captainCardDesc.c_skill_name) + $"(Lv{_slot.card_lv})";
		string text2 = Util.sb.ToString();
		// The skill text and icons are optional children and are skipped when the prefab lacks
		// them.
		if (transform4 != null)
		{
			Util.FindChildRecursive(transform4, "Label_SkillName").GetComponent<UILabel>().text = text + " : ";
			Util.FindChildRecursive(transform4, "Label_SkillDescription").GetComponent<UILabel>().text = text2;
		}
		SetIconSkill(_slot.card_idx, transform);
	}

	/// <summary>
	/// Sets the ship thumbnail from _shipIndex and fills the skill name and description from the
	/// ship level table.
	/// </summary>
	private void SetDeckShip(string _who, int _shipIndex)
	{
		Transform transform = Util.FindChildRecursive(ui, _who).transform;
		Transform transform2 = Util.FindChildRecursive(transform, "Ship");
		Transform transform3 = Util.FindChildRecursive(transform2, "SKill_ship");
		// Sprite names follow the pattern ship_<index>_thumnail; for index 5 that is
		// "ship_5_thumnail".
		Util.FindChildRecursive(transform2, "Sprite_Ship").GetComponent<UISprite>().spriteName = "ship_" + _shipIndex + "_thumnail";
		int idx;
		int lv;
		// Index and level come from shipSlots[0] of whichever player _who names, not from
		// _shipIndex.
		if (_who.Equals("me"))
		{
			idx = InGameManager.Instance.player_info.deck.shipSlots[0].card_idx;
			lv = InGameManager.Instance.player_info.deck.shipSlots[0].card_lv;
		}
		else
		{
			idx = InGameManager.Instance.other_info.deck.shipSlots[0].card_idx;
			lv = InGameManager.Instance.other_info.deck.shipSlots[0].card_lv;
		}
		ShipCardDesc shipCardDesc = ConfigData.theShipCardDataTable.card_list.Find((ShipCardDesc p) => p.cidx == idx);
		int as_id = ConfigData.theShipCardDataTable.card_lvlist.Find((ShipCardLevelStatDesc p) => p.cidx == idx && p.lv == lv).as_id;
		List<CardSkillEffectDesc> list = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == as_id);
		Util.sb.Remove(0, Util.sb.Length);
		foreach (CardSkillEffectDesc skill in list)
		{
			Util.sb.Append(string.Format(Util.GetCaption(skill.c_ingame_skill_desc), skill.ev1, skill.ev2, skill.ev3, skill.ev4, skill.ev5));
		}
		string text = Util.GetCaption(shipCardDesc.c_skill_name) + $"(Lv{lv})";
		string text2 = Util.sb.ToString();
		if (transform3 != null)
		{
			Util.FindChildRecursive(transform3, "Label_SkillName").GetComponent<UILabel>().text = text + " : ";
			Util.FindChildRecursive(transform3, "Label_SkillDescription").GetComponent<UILabel>().text = text2;
		}
		SetIconSkill(_shipIndex, transform2);
	}

	/// <summary>
	/// Creates one crew button for slot _seq and gives it ID _seq+1.
	/// </summary>
	private void SetMyDeckCrew(int _seq, DLL_Common.UserAssets.DeckData.CardSlot _slot)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("UI/Ingame/GUI/Button_Crew")) as GameObject;
		Transform transform = Util.FindChildRecursive(trMy, "Crew").GetChild(0);
		// A crew slot beyond the holders under "Crew" gets no button and is not registered.
		if (_seq < transform.childCount)
		{
			Util.AttachTransform(gameObject, transform.GetChild(_seq));
			ButtonController_Crew buttonController_Crew = gameObject.AddComponent<ButtonController_Crew>();
			buttonController_Crew.Init(_seq + 1, _slot);
			buttonManager.AddButtonController(buttonController_Crew);
		}
	}

	/// <summary>
	/// Builds a synthetic card slot for the tutorial and always places it in the first crew holder
	/// with ID 1.
	/// </summary>
	public void SetTutorialCrew(int _cidx, int _level)
	{
		DLL_Common.UserAssets.DeckData.CardSlot cardSlot = new DLL_Common.UserAssets.DeckData.CardSlot();
		cardSlot.card_idx = _cidx;
		cardSlot.card_lv = _level;
		cardSlot.card_sid = 0L;
		cardSlot.idx = 0;
		int num = 0;
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("UI/Ingame/GUI/Button_Crew")) as GameObject;
		Transform transform = Util.FindChildRecursive(trMy, "Crew").GetChild(0);
		Util.AttachTransform(gameObject, transform.GetChild(num));
		ButtonController_Crew buttonController_Crew = gameObject.AddComponent<ButtonController_Crew>();
		buttonController_Crew.Init(num + 1, cardSlot);
		buttonManager.AddButtonController(buttonController_Crew);
	}

	/// <summary>
	/// Looks up the card's skill effects and writes their icons into the "Skill_Icon" child
	/// sprites, first clearing every sprite to "-".
	/// </summary>
	private void SetIconSkill(int _cidx, Transform trObject)
	{
		int num = Util.GetCardCurSkill_ID(_cidx);
		List<CardSkillEffectDesc> list = null;
		List<CardSkillEffectDesc> list2;
		List<CardSkillEffectDesc> list3;
		List<CardSkillEffectDesc> list4;
		// A result of -1 means there is no current skill ID, so the level-1 skill ID is used for
		// the lookups.
		if (num == -1)
		{
			num = Util.GetCardLv1Skill_ID(_cidx);
			list2 = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == num);
			list3 = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == num);
			list4 = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == num);
		}
		else
		{
			list2 = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == num);
			list3 = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == num);
			list4 = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == num);
		}
		// Captain, ship and crew tables are checked in that order, and a later non-empty list
		// replaces an earlier one, so the crew table wins when the same ID is in several tables.
		if (list2.Count > 0)
		{
			list = list2;
		}
		if (list3.Count > 0)
		{
			list = list3;
		}
		if (list4.Count > 0)
		{
			list = list4;
		}
		// With no matching effects at all, the icons are left exactly as they were, not cleared.
		if (list == null)
		{
			return;
		}
		Transform transform = Util.FindChildRecursive(trObject, "Skill_Icon");
		if (!(transform == null))
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).GetComponent<UISprite>().spriteName = "-";
			}
			int num2 = 0;
			foreach (CardSkillEffectDesc item in list)
			{
				// When there are more effects than icon slots, the index is clamped to the last
				// slot, so later effects keep overwriting it: with 3 slots and 5 effects, slots 0
				// and 1 get the first two icons and slot 2 ends with the fifth.
				if (num2 > transform.childCount - 1)
				{
					num2 = transform.childCount - 1;
				}
				transform.GetChild(num2).GetComponent<UISprite>().spriteName = item.icon1;
				num2++;
			}
		}
	}

	/// <summary>
	/// Cooldown display is handled by ButtonManager, keyed by card index.
	/// </summary>
	public void SetCoolTurn(int _cidx, int _cur, int _max)
	{
		buttonManager.Set_CoolTurn(_cidx, _cur, _max);
	}

	public void SetCoolTurn(int _cidx, int _cur)
	{
		buttonManager.Set_CoolTurn(_cidx, _cur);
	}

	public void SetCoolTurnMax(int _cidx)
	{
		buttonManager.Set_CoolTurnMax(_cidx);
	}

	public void SetCoolTurnInit(int _cidx)
	{
		buttonManager.Set_CoolTurnInit(_cidx);
	}

	/// <summary>
	/// Shows the refusal caption with its animation and clears the card selection.
	/// </summary>
	public void OnCanNotUseSkill(string _caption)
	{
		Util.FindChildRecursive(ui, "Label_SKill_X").GetComponent<UILabel>().text = _caption;
		Util.FindChildRecursive(ui, "skill_x").GetComponent<Animator>().Play("ingame_skill_x", 0, 0f);
		buttonManager.ClickCard();
	}

	private void SetSkillCrew_Me()
	{
	}

	private void SetSkillCrew_Other()
	{
	}

	public void OnUseSkill_CaptainShip(int _cidx)
	{
		buttonManager.Set_Use(_cidx);
	}

	public void OnUseSkill_Crew(int _cidx, DelegateClose _dele)
	{
		buttonManager.Set_Use(_cidx, _dele);
	}

	/// <summary>
	/// Opens the skill page for the opponent's crew card and tells it to play the opponent version
	/// at the given level.
	/// </summary>
	public void OnUseSkillYou_Crew(int _cidx, int _lv, DelegateClose _dele)
	{
		PageManager.Instance.OpenPageParam("Ingame_Character_Skill", _cidx, _dele);
		PageManager.Instance.GetPageGameObject("Ingame_Character_Skill").SendMessage("PlaySkillCharacter_Other", _lv, SendMessageOptions.DontRequireReceiver);
	}

	public void OnCompleteUseSkill()
	{
	}

	/// <summary>
	/// Scans the opponent's crew holders from the last one down and hides the first visible one, so
	/// cards are removed from the end. With 4 holders and 0–2 visible, holder 2 is hidden.
	/// </summary>
	public void RemoveCrewDeck()
	{
		Transform transform = Util.FindChildRecursive(trYour, "Crew").transform.GetChild(0);
		int i = transform.childCount;
		while (i > 0)
		{
			i--;
			if (transform.GetChild(i).gameObject.GetComponent<UISprite>().enabled)
			{
				transform.GetChild(i).gameObject.GetComponent<UISprite>().enabled = false;
				break;
			}
		}
	}

	/// <summary>
	/// Uses the same backwards scan as RemoveCrewDeck without changing anything; returns null when
	/// no holder is visible.
	/// </summary>
	public Transform GetCardTransform_You()
	{
		Transform transform = Util.FindChildRecursive(trYour, "Crew").transform.GetChild(0);
		int i = transform.childCount;
		while (i > 0)
		{
			i--;
			if (transform.GetChild(i).gameObject.GetComponent<UISprite>().enabled)
			{
				return transform.GetChild(i);
			}
		}
		return null;
	}

	/// <summary>
	/// Hides every holder, then shows the first _cnt.
	/// </summary>
	public void SetCrewDeckCountYou(int _cnt)
	{
		Transform transform = Util.FindChildRecursive(trYour, "Crew").transform.GetChild(0);
		int childCount = transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			transform.GetChild(i).gameObject.GetComponent<UISprite>().enabled = false;
		}
		// _cnt has to be at most the holder count, since GetChild has no holder past the last one.
		for (int j = 0; j < _cnt; j++)
		{
			transform.GetChild(j).gameObject.GetComponent<UISprite>().enabled = true;
		}
	}

	/// <summary>
	/// Called by the background button hooked up in SetBattleBoard, and by AllButtonCancle.
	/// </summary>
	private void OnClickBackground()
	{
		buttonManager.ClickCard();
	}

	public void AllButtonCancle()
	{
		OnClickBackground();
	}

	/// <summary>
	/// Returns tile indices a skill can target. _target and _team are joined as
	/// "&lt;target&gt;_&lt;team&gt;" to pick a collector, and for equip skills the result is then
	/// filtered by CheckEquip.
	/// </summary>
	public List<int> GetSelect(string _target, string _team, DLL_Common.Enums.GameRoom.EffectSkillType _type)
	{
		int num = myHorseController.nowTileIndex;
		int num2 = yourHorseController.nowTileIndex;
		// For example, target "Fortress" with team "Enemy" gives the key "Fortress_Enemy".
		string text = _target + "_" + _team;
		List<int> list = new List<int>();
		list.Clear();
		// A key matching no case returns an empty list.
		switch (text)
		{
		case "Captain_My":
			list.Add(num);
			break;
		case "Captain_Enemy":
			list.Add(num2);
			break;
		case "MapTile_None":
			MapTile_None(ref list);
			break;
		case "MapTile_EmptyAddCaptain":
			MapTile_EmptyAddCaptain(ref list);
			break;
		case "MapTile_Empty":
			MapTile_Empty(ref list);
			break;
		case "MapTile_Enemy":
			MapTile_Enemy(ref list);
			break;
		case "Fortress_My":
			Fortress_My(ref list);
			break;
		case "Fortress_Enemy":
			Fortress_Enemy(ref list);
			break;
		case "Fortress_EnemyWithoutCaptain":
			Fortress_EnemyWithoutCaptain(ref list);
			break;
		case "Fortress_MyWithoutCaptain":
			Fortress_MyWithoutCaptain(ref list);
			break;
		case "Trap_My":
			Trap_My(ref list);
			break;
		case "Trap_Enemy":
			Trap_Enemy(ref list);
			break;
		case "Install_All":
			Install_All(ref list);
			break;
		case "BuffCaptain_My":
			BuffCaptain_My(ref list);
			break;
		case "BuffCaptain_Enemy":
			BuffCaptain_Enemy(ref list);
			break;
		case "BuffCaptain_All":
			BuffCaptain_All(ref list);
			break;
		case "BuffTile_My":
			BuffTile_My(ref list);
			break;
		case "BuffTile_Enemy":
			BuffTile_Enemy(ref list);
			break;
		case "BuffTile_All":
			BuffTile_All(ref list);
			break;
		}
		// Skill types other than equip and aura leave the list unfiltered; CheckAura leaves it
		// unchanged.
		switch (_type)
		{
		case DLL_Common.Enums.GameRoom.EffectSkillType.equip:
			CheckEquip(_target, ref list);
			break;
		case DLL_Common.Enums.GameRoom.EffectSkillType.aura:
			CheckAura(_target, ref list);
			break;
		}
		return list;
	}

	/// <summary>
	/// Removes tiles that already carry an equip of the same kind: traps for "MapTile" and fortress
	/// effects for "Fortress". Captain targets and other targets are left as they are.
	/// </summary>
	private void CheckEquip(string _target, ref List<int> list)
	{
		if (_target.Equals("Captain"))
		{
			return;
		}
		if (_target.Equals("MapTile"))
		{
			foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
			{
				AttachTrap_Shark component = item.Value.GetComponent<AttachTrap_Shark>();
				if (component != null && list.Contains((int)component.target))
				{
					list.Remove((int)component.target);
				}
			}
		}
		if (_target.Equals("Fortress"))
		{
			foreach (KeyValuePair<long, GameObject> item2 in InGameManager.Instance.dicEffect)
			{
				AttachEffect_Fortress component2 = item2.Value.GetComponent<AttachEffect_Fortress>();
				if (component2 != null && list.Contains((int)component2.target))
				{
					list.Remove((int)component2.target);
				}
			}
		}
	}

	private void CheckAura(string _target, ref List<int> list)
	{
	}

	/// <summary>
	/// Adds my horse's tile once for each captain effect whose target is my uid, so two such
	/// effects add the index twice.
	/// </summary>
	private void BuffCaptain_My(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect_Captain component = item.Value.GetComponent<AttachEffect_Captain>();
			if (!(component == null) && component.target == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				list.Add(myHorseController.nowTileIndex);
			}
		}
	}

	/// <summary>
	/// Counts only captain effects aimed at a positive uid other than mine; a target of 0 or less
	/// is ignored.
	/// </summary>
	private void BuffCaptain_Enemy(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect_Captain component = item.Value.GetComponent<AttachEffect_Captain>();
			if (!(component == null) && component.target != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid && component.target > 0)
			{
				list.Add(yourHorseController.nowTileIndex);
			}
		}
	}

	/// <summary>
	/// Any captain effect with a positive target adds the tile of the horse it targets.
	/// </summary>
	private void BuffCaptain_All(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect_Captain component = item.Value.GetComponent<AttachEffect_Captain>();
			if (!(component == null) && component.target > 0)
			{
				if (component.target == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
				{
					list.Add(myHorseController.nowTileIndex);
				}
				else
				{
					list.Add(yourHorseController.nowTileIndex);
				}
			}
		}
	}

	/// <summary>
	/// Collects the tiles of fortress effects and traps cast by me. An object with both components
	/// can add its target twice.
	/// </summary>
	private void BuffTile_My(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect component = item.Value.GetComponent<AttachEffect_Fortress>();
			AttachEffect component2 = item.Value.GetComponent<AttachTrap_Shark>();
			// Entries with neither component are skipped.
			if (!(component == null) || !(component2 == null))
			{
				if (component != null && component.caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
				{
					list.Add((int)component.target);
				}
				if (component2 != null && component2.caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
				{
					list.Add((int)component2.target);
				}
			}
		}
	}

	/// <summary>
	/// Same as BuffTile_My, but for casters that are not me and have a positive uid.
	/// </summary>
	private void BuffTile_Enemy(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect component = item.Value.GetComponent<AttachEffect_Fortress>();
			AttachEffect component2 = item.Value.GetComponent<AttachTrap_Shark>();
			if (!(component == null) || !(component2 == null))
			{
				if (component != null && component.caster != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid && component.caster > 0)
				{
					list.Add((int)component.target);
				}
				if (component2 != null && component2.caster != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid && component2.caster > 0)
				{
					list.Add((int)component2.target);
				}
			}
		}
	}

	/// <summary>
	/// Any positive caster counts, mine or the opponent's.
	/// </summary>
	private void BuffTile_All(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect component = item.Value.GetComponent<AttachEffect_Fortress>();
			AttachEffect component2 = item.Value.GetComponent<AttachTrap_Shark>();
			if (!(component == null) || !(component2 == null))
			{
				if (component != null && component.caster > 0)
				{
					list.Add((int)component.target);
				}
				if (component2 != null && component2.caster > 0)
				{
					list.Add((int)component2.target);
				}
			}
		}
	}

	/// <summary>
	/// Lists every tile flagged as an attack, heal or attack-heal tile, whoever owns it.
	/// </summary>
	private void MapTile_None(ref List<int> list)
	{
		foreach (TileController lsTile in TileManager.Instance.lsTiles)
		{
			if (lsTile.attackTile || lsTile.healTile || lsTile.attackHealTile)
			{
				list.Add(lsTile.seq);
			}
		}
	}

	/// <summary>
	/// Keeps unowned tiles (owner below 1) of those three kinds, and drops any tile either captain
	/// stands on.
	/// </summary>
	private void MapTile_Empty(ref List<int> list)
	{
		foreach (TileController lsTile in TileManager.Instance.lsTiles)
		{
			if (lsTile.owner >= 1)
			{
				continue;
			}
			if (!lsTile.attackTile && !lsTile.healTile && !lsTile.attackHealTile)
			{
				continue;
			}
			if (myHorseController.nowTileIndex == lsTile.seq)
			{
				continue;
			}
			if (yourHorseController.nowTileIndex == lsTile.seq)
			{
				continue;
			}
			list.Add(lsTile.seq);
		}
	}

	/// <summary>
	/// Same as MapTile_Empty, but tiles with a captain on them are allowed.
	/// </summary>
	private void MapTile_EmptyAddCaptain(ref List<int> list)
	{
		foreach (TileController lsTile in TileManager.Instance.lsTiles)
		{
			if (lsTile.owner < 1 && (lsTile.attackTile || lsTile.healTile || lsTile.attackHealTile))
			{
				list.Add(lsTile.seq);
			}
		}
	}

	/// <summary>
	/// Combines tiles with opponent traps and tiles owned by the opponent, with no duplicates.
	/// </summary>
	private void MapTile_Enemy(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect component = item.Value.GetComponent<AttachTrap_Shark>();
			if (!(component != null))
			{
				continue;
			}
			if (component.caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				continue;
			}
			if (!list.Contains((int)component.target))
			{
				list.Add((int)component.target);
			}
		}
		// Owner values below 1 mean unowned, so they are never counted as the opponent's.
		foreach (TileController lsTile in TileManager.Instance.lsTiles)
		{
			if (lsTile.owner >= 1 && lsTile.owner != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid && !list.Contains(lsTile.seq))
			{
				list.Add(lsTile.seq);
			}
		}
	}

	/// <summary>
	/// Tiles whose owner equals my uid.
	/// </summary>
	private void Fortress_My(ref List<int> list)
	{
		foreach (TileController lsTile in TileManager.Instance.lsTiles)
		{
			if (lsTile.owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				list.Add(lsTile.seq);
			}
		}
	}

	/// <summary>
	/// Owned tiles (owner 1 or more) belonging to anyone but me.
	/// </summary>
	private void Fortress_Enemy(ref List<int> list)
	{
		foreach (TileController lsTile in TileManager.Instance.lsTiles)
		{
			if (lsTile.owner >= 1 && lsTile.owner != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				list.Add(lsTile.seq);
			}
		}
	}

	/// <summary>
	/// The opponent's tiles, leaving out any tile either captain is on.
	/// </summary>
	private void Fortress_EnemyWithoutCaptain(ref List<int> list)
	{
		foreach (TileController lsTile in TileManager.Instance.lsTiles)
		{
			if (lsTile.owner >= 1 && myHorseController.nowTileIndex != lsTile.seq && yourHorseController.nowTileIndex != lsTile.seq && lsTile.owner != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				list.Add(lsTile.seq);
			}
		}
	}

	/// <summary>
	/// My tiles, leaving out only the one the opponent's captain is on.
	/// </summary>
	private void Fortress_MyWithoutCaptain(ref List<int> list)
	{
		foreach (TileController lsTile in TileManager.Instance.lsTiles)
		{
			if (yourHorseController.nowTileIndex != lsTile.seq && lsTile.owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				list.Add(lsTile.seq);
			}
		}
	}

	private void Trap_My(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect component = item.Value.GetComponent<AttachTrap_Shark>();
			if (!(component != null))
			{
				continue;
			}
			if (component.caster != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				continue;
			}
			if (!list.Contains((int)component.target))
			{
				list.Add((int)component.target);
			}
		}
	}

	/// <summary>
	/// Tiles where the opponent has a trap, with no duplicates.
	/// </summary>
	private void Trap_Enemy(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect component = item.Value.GetComponent<AttachTrap_Shark>();
			if (!(component != null))
			{
				continue;
			}
			if (component.caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				continue;
			}
			if (!list.Contains((int)component.target))
			{
				list.Add((int)component.target);
			}
		}
	}

	/// <summary>
	/// Collects the target tile of every fortress effect or trap, with no duplicates.
	/// </summary>
	private void Install_All(ref List<int> list)
	{
		foreach (KeyValuePair<long, GameObject> item in InGameManager.Instance.dicEffect)
		{
			AttachEffect component = item.Value.GetComponent<AttachEffect_Fortress>();
			AttachEffect component2 = item.Value.GetComponent<AttachTrap_Shark>();
			int num = -1;
			if (null != component)
			{
				num = (int)component.target;
			}
			// When an object has both components, the trap's target replaces the fortress one; -1
			// remains when it has neither, and those are skipped.
			if (null != component2)
			{
				num = (int)component2.target;
			}
			if (num >= 0 && !list.Contains(num))
			{
				list.Add(num);
			}
		}
	}

	/// <summary>
	/// The three SetSkillRange* helpers look up the skill effects for my deck slot _seq at its
	/// current level and pass them to SetSkillRange.
	/// </summary>
	private void SetSkillRangeCaptain(int _seq)
	{
		int idx = InGameManager.Instance.player_info.deck.captainSlots[_seq].card_idx;
		int lv = InGameManager.Instance.player_info.deck.captainSlots[_seq].card_lv;
		int as_id = ConfigData.theCaptainCardDataTable.card_lvlist.Find((CaptainCardLevelStatDesc p) => p.cidx == idx && p.clv == lv).as_id;
		List<CardSkillEffectDesc> skills = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == as_id);
		SetSkillRange(ref skills);
	}

	private void SetSkillRangeShip(int _seq)
	{
		int idx = InGameManager.Instance.player_info.deck.shipSlots[_seq].card_idx;
		int lv = InGameManager.Instance.player_info.deck.shipSlots[_seq].card_lv;
		int as_id = ConfigData.theShipCardDataTable.card_lvlist.Find((ShipCardLevelStatDesc p) => p.cidx == idx && p.lv == lv).as_id;
		List<CardSkillEffectDesc> skills = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == as_id);
		SetSkillRange(ref skills);
	}

	private void SetSkillRangeCrew(int _seq)
	{
		int idx = InGameManager.Instance.player_info.deck.crewSlots[_seq].card_idx;
		int lv = InGameManager.Instance.player_info.deck.crewSlots[_seq].card_lv;
		int as_id = ConfigData.theCrewCardDataTable.card_lvlist.Find((CrewCardLevelStatDesc p) => p.cidx == idx && p.clv == lv).as_id;
		List<CardSkillEffectDesc> skills = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == as_id);
		SetSkillRange(ref skills);
	}

	/// <summary>
	/// Marks the board for a set of skill effects. It first ORs all effects' range masks into one,
	/// then for each effect finds its rule by effect name and marks that rule's targets inside the
	/// combined range. For example, masks covering bits 14–16 and bit 17 combine into 14–17.
	/// </summary>
	public void SetSkillRange(ref List<CardSkillEffectDesc> skills)
	{
		if (skills == null)
		{
			return;
		}
		int tileCount = TileManager.Instance.GetTileCount();
		int num = 0;
		// All ranges are merged before any marking, so every effect is drawn against the same
		// combined area.
		foreach (CardSkillEffectDesc skill in skills)
		{
			num |= Util.CalculateRange(skill.rangetype, skill.rangeinfo);
		}
		foreach (CardSkillEffectDesc skill2 in skills)
		{
			// Effect names are trimmed before matching rule names; a missing rule would fail when
			// its fields are read.
			string skill_type = skill2.eftype.Trim();
			SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((SkillEffectRuleDesc p) => p.effectname.Equals(skill_type));
			SetTargetMark(GetSelect(skillEffectRuleDesc.targettype, skillEffectRuleDesc.teamspec, skillEffectRuleDesc.skilltype), tileCount, num, skillEffectRuleDesc.mark_small, skillEffectRuleDesc.mark_big);
		}
	}

	/// <summary>
	/// Same as SetSkillRange, with marks drawn in tutorial mode.
	/// </summary>
	public void SetSkillRange_Tutorial(ref List<CardSkillEffectDesc> skills)
	{
		if (skills == null)
		{
			return;
		}
		int tileCount = TileManager.Instance.GetTileCount();
		int num = 0;
		foreach (CardSkillEffectDesc skill in skills)
		{
			num |= Util.CalculateRange(skill.rangetype, skill.rangeinfo);
		}
		foreach (CardSkillEffectDesc skill2 in skills)
		{
			string skill_type = skill2.eftype.Trim();
			SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((SkillEffectRuleDesc p) => p.effectname.Equals(skill_type));
			SetTargetMark(GetSelect(skillEffectRuleDesc.targettype, skillEffectRuleDesc.teamspec, skillEffectRuleDesc.skilltype), tileCount, num, skillEffectRuleDesc.mark_small, skillEffectRuleDesc.mark_big, _isTuto: true);
		}
	}

	/// <summary>
	/// Walks the range mask bit by bit, and each set bit becomes one tile relative to my horse. On
	/// my turn, a tile that is also in the target list gets the select mark; every other tile in
	/// range gets the plain range mark.
	/// </summary>
	private void SetTargetMark(List<int> skill, int _maxTilesCount, int range, string _mark_s, string _mark_b, bool _isTuto = false)
	{
		for (int i = 0; i < 32; i++)
		{
			// Unset bits are skipped. Bit 31 is also skipped, because its AND result is negative,
			// so offsets run from -15 to +15.
			if (0 >= (range & (1 << i)))
			{
				continue;
			}
			// Bit i is the tile i-15 steps from my horse, so bit 15 is the horse's own tile; for
			// example, with the horse on tile 10, bit 12 gives tile 7.
			int num = myHorseController.nowTileIndex + (i - 15);
			// Negative indices wrap by _maxTilesCount-1: with 20 tiles and the horse on tile 2,
			// bit 10 gives -3, which becomes 16.
			if (num < 0)
			{
				num = _maxTilesCount - 1 + num;
			}
			// Indices above _maxTilesCount-2 wrap back: with 20 tiles and the horse on tile 17,
			// bit 18 gives 20, which becomes 1.
			if (num > _maxTilesCount - 1 - 1)
			{
				num -= _maxTilesCount - 1;
			}
			bool flag = false;
			// On the opponent's turn nothing is selectable, so every tile in range gets only the
			// range mark.
			if (MonoSingleton<WebSocketGameManager>.instance.IsMyTurn())
			{
				foreach (int item in skill)
				{
					if (item == num)
					{
						TileManager.Instance.SetTileSelect(num, _mark_s, _mark_b, _isTuto);
						flag = true;
						break;
					}
				}
			}
			if (!flag)
			{
				TileManager.Instance.SetTileRange(num, _isTuto);
			}
			else
			{
				// A selected tile is removed from the list, so a later bit that wraps onto the
				// same tile gets only the range mark.
				skill.Remove(num);
			}
		}
	}

	public void SetSkillRangeOff()
	{
		TileManager.Instance.SetTileRangeOff();
	}

	/// <summary>
	/// Clears all range marks before handing the chosen tile to ButtonManager.
	/// </summary>
	public void Click_Target(int _seq)
	{
		TileManager.Instance.SetTileRangeOff();
		buttonManager.Click_Target(_seq);
	}

	/// <summary>
	/// Every trap overload below builds the same object: the trap prefab on a UIPanel at depth 46,
	/// below both horses, with an AttachTrap_Shark set from the caster, tile and effect index. The
	/// notice versions pass an empty icon.
	/// </summary>
	public GameObject AttachTrap(long _caster, int _tileidx, int _efidx, string _icon)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_trap);
		UIPanel uIPanel = gameObject.AddComponent<UIPanel>();
		uIPanel.depth = 46;
		uIPanel.sortingOrder = 46;
		AttachTrap_Shark attachTrap_Shark = gameObject.AddComponent<AttachTrap_Shark>();
		attachTrap_Shark.SetAttachEffectTrap(_caster, _tileidx, _efidx, _icon);
		return gameObject;
	}

	public GameObject AttachTrap(SNotice_SEN_Trap_SharkAndGoldBurn _notice, CompleteSubNotification _dele)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_trap);
		UIPanel uIPanel = gameObject.AddComponent<UIPanel>();
		uIPanel.depth = 46;
		uIPanel.sortingOrder = 46;
		AttachTrap_Shark attachTrap_Shark = gameObject.AddComponent<AttachTrap_Shark>();
		attachTrap_Shark.SetAttachEffectTrap(_notice.caster, _notice.tileidx, _notice.efidx, string.Empty);
		return gameObject;
	}

	public GameObject AttachTrap(SNotice_SEN_Trap_SharkAndBuff _notice, CompleteSubNotification _dele)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_trap);
		UIPanel uIPanel = gameObject.AddComponent<UIPanel>();
		uIPanel.depth = 46;
		uIPanel.sortingOrder = 46;
		AttachTrap_Shark attachTrap_Shark = gameObject.AddComponent<AttachTrap_Shark>();
		attachTrap_Shark.SetAttachEffectTrap(_notice.caster, _notice.tileidx, _notice.efidx, string.Empty);
		return gameObject;
	}

	public GameObject AttachTrap(SNotice_SEN_Trap_SharkAndMagnet _notice, CompleteSubNotification _dele)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_trap);
		UIPanel uIPanel = gameObject.AddComponent<UIPanel>();
		uIPanel.depth = 46;
		uIPanel.sortingOrder = 46;
		AttachTrap_Shark attachTrap_Shark = gameObject.AddComponent<AttachTrap_Shark>();
		attachTrap_Shark.SetAttachEffectTrap(_notice.caster, _notice.tileidx, _notice.efidx, string.Empty);
		return gameObject;
	}

	/// <summary>
	/// The reconnect version calls the trap's reconnect setup instead of the normal one.
	/// </summary>
	public GameObject AttachTrap_Reconnect(long _caster, int _tileidx, int _efidx)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_trap);
		UIPanel uIPanel = gameObject.AddComponent<UIPanel>();
		uIPanel.depth = 46;
		uIPanel.sortingOrder = 46;
		AttachTrap_Shark attachTrap_Shark = gameObject.AddComponent<AttachTrap_Shark>();
		attachTrap_Shark.SetAttachEffectTrap_Reconnect(_caster, _tileidx, _efidx);
		return gameObject;
	}

	/// <summary>
	/// Routes captain targets to a captain effect and tile targets to a fortress effect; any other
	/// target type returns null.
	/// </summary>
	public GameObject AttachEffect(DLL_Common.Enums.SkillEffect_TargetType _type, long _caster, long _t_idx, int _efidx, int _curturn, int _maxturn, DLL_Common.Enums.eDestroyedWise _wise, long _efseqid, string _icon, DLL_Common.Enums.GameRoom.EffectSkillType _sType)
	{
		GameObject result = null;
		switch (_type)
		{
		case DLL_Common.Enums.SkillEffect_TargetType.Captain:
			result = AttachEffect_Captain(_caster, _t_idx, _efidx, _curturn, _efseqid, _icon);
			break;
		case DLL_Common.Enums.SkillEffect_TargetType.Tile:
			result = AttachEffect_Fortress(_caster, _t_idx, _efidx, _curturn, _maxturn, _wise, _efseqid, _icon, _sType);
			break;
		}
		return result;
	}

	/// <summary>
	/// Builds a fortress effect from the notice, using its turn count as the turn and passing the
	/// callback through.
	/// </summary>
	public GameObject AttachEffect(SNotice_SEN_Trap_BuildAndStolen _notice, DeleGenericNoParam _dele)
	{
		return AttachEffect_Fortress(_notice.caster, _notice.tileidx, _notice.efidx, _notice.turncnt, _notice.efseqid, _dele);
	}

	private GameObject AttachEffect_Fortress(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, DeleGenericNoParam _dele)
	{
		SoundManager.Instance.PlayEffect_ID("EF_1015");
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_effect);
		UIPanel uIPanel = gameObject.AddComponent<UIPanel>();
		uIPanel.depth = 46;
		uIPanel.sortingOrder = 46;
		AttachEffect_Fortress attachEffect_Fortress = gameObject.AddComponent<AttachEffect_Fortress>();
		attachEffect_Fortress.SetAttachEffect(_uid, _tidx, _efidx, _turn, _efseqid, _dele);
		return gameObject;
	}

	/// <summary>
	/// Equip effects use the building effect prefab on a depth-46 panel. Aura effects load a prefab
	/// named by _icon and add an aura component. Any other skill type returns null, though the
	/// sound still plays.
	/// </summary>
	private GameObject AttachEffect_Fortress(long _uid, long _tidx, int _efidx, int _curturn, int _maxturn, DLL_Common.Enums.eDestroyedWise _wise, long _efseqid, string _icon, DLL_Common.Enums.GameRoom.EffectSkillType _sType)
	{
		SoundManager.Instance.PlayEffect_ID("EF_1015");
		GameObject gameObject = null;
		if (_sType == DLL_Common.Enums.GameRoom.EffectSkillType.equip)
		{
			gameObject = UnityEngine.Object.Instantiate(pre_attach_effect);
			UIPanel uIPanel = gameObject.AddComponent<UIPanel>();
			uIPanel.depth = 46;
			uIPanel.sortingOrder = 46;
			AttachEffect_Fortress attachEffect_Fortress = gameObject.AddComponent<AttachEffect_Fortress>();
			attachEffect_Fortress.SetAttachEffect(_uid, _tidx, _efidx, _curturn, _maxturn, _wise, _efseqid, _icon);
		}
		// For auras, _icon serves as the prefab name given to ObjectLoader, not as a sprite name.
		if (_sType == DLL_Common.Enums.GameRoom.EffectSkillType.aura)
		{
			gameObject = ObjectLoader.Instance.MakeGO(_icon);
			AttachEffect_Fortress_Aura attachEffect_Fortress_Aura = gameObject.AddComponent<AttachEffect_Fortress_Aura>();
			attachEffect_Fortress_Aura.SetAttachEffect(_uid, _tidx, _efidx, _efseqid, _icon);
		}
		return gameObject;
	}

	/// <summary>
	/// Reconnect version of the equip fortress effect, with no sound, taking the equip type instead
	/// of an icon.
	/// </summary>
	public GameObject AttachEffect_Fortress_Reconnect(long _uid, int _tidx, int _efidx, int _curturn, int _maxturn, DLL_Common.Enums.eDestroyedWise _wise, long _efseqid, DLL_Common.Enums.GameRoom.EffectEquipType _type)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_effect);
		UIPanel uIPanel = gameObject.AddComponent<UIPanel>();
		uIPanel.depth = 46;
		uIPanel.sortingOrder = 46;
		AttachEffect_Fortress attachEffect_Fortress = gameObject.AddComponent<AttachEffect_Fortress>();
		attachEffect_Fortress.SetAttachEffect_Reconnect(_uid, _tidx, _efidx, _curturn, _maxturn, _wise, _efseqid, _type);
		return gameObject;
	}

	/// <summary>
	/// The captain effects use the horse skill prefab and get no UIPanel or depth, unlike the tile
	/// effects above.
	/// </summary>
	private GameObject AttachEffect_Captain(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, DeleGenericNoParam _dele)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_effect_captain);
		AttachEffect_Captain attachEffect_Captain = gameObject.AddComponent<AttachEffect_Captain>();
		attachEffect_Captain.SetAttachEffect(_uid, _tidx, _efidx, _turn, _efseqid, _dele);
		return gameObject;
	}

	private GameObject AttachEffect_Captain(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, string _icon)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_effect_captain);
		AttachEffect_Captain attachEffect_Captain = gameObject.AddComponent<AttachEffect_Captain>();
		attachEffect_Captain.SetAttachEffect(_uid, _tidx, _efidx, _turn, _efseqid, _icon);
		return gameObject;
	}

	public GameObject AttachEffect_Captain_Reconnect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(pre_attach_effect_captain);
		AttachEffect_Captain attachEffect_Captain = gameObject.AddComponent<AttachEffect_Captain>();
		attachEffect_Captain.SetAttachEffect(_uid, _tidx, _efidx, _turn, _efseqid);
		return gameObject;
	}

	/// <summary>
	/// Chooses the warning animation on layer 7 from the two health values: both, only me, only the
	/// opponent, or idle when neither is at or below _warningHealth.
	/// </summary>
	public void SetWarning(int _myHealth, int _yourHealth, int _warningHealth)
	{
		bool flag = false;
		if (_myHealth <= _warningHealth)
		{
			flag = true;
		}
		bool flag2 = false;
		if (_yourHealth <= _warningHealth)
		{
			flag2 = true;
		}
		string text = string.Empty;
		// When both are low, the shared "both" state wins over the single-side states.
		if (flag && flag2)
		{
			text = "ingame_warning_both";
		}
		else
		{
			if (flag)
			{
				text = "ingame_warning_me";
			}
			if (flag2)
			{
				text = "ingame_warning_other";
			}
		}
		if (string.IsNullOrEmpty(text))
		{
			text = "ingame_warning_idle";
		}
		// The state is replayed only when it changes, so repeated calls with the same health do
		// not restart it.
		if (!animGUI.GetCurrentAnimatorStateInfo(7).IsName("warning." + text))
		{
			// The warning sound plays only when leaving idle, not when switching between the
			// warning states.
			if (animGUI.GetCurrentAnimatorStateInfo(7).IsName("warning.ingame_warning_idle"))
			{
				SoundManager.Instance.PlayEffect_ID("EF_28");
			}
			animGUI.Play(text, 7, 0f);
		}
	}

	/// <summary>
	/// Hides the boss health bar, then dips Time.timeScale from 1 to 0.1 over 0.1 and back to 1
	/// over 0.9 with InOutQuad easing. DOTween tweens run on scaled time by default, so both phases
	/// last longer in real time as the scale drops.
	/// </summary>
	public void SetSlow(bool _FinishCaptainFight = false)
	{
		FinishCaptainFight = _FinishCaptainFight;
		hp_player.HideHealthBoss();
		// The second phase starts only from the first tween's OnComplete, so the two phases never
		// overlap.
		DOVirtual.Float(1f, 0.1f, 0.1f, OnKOWin).SetEase(Ease.InOutQuad).OnComplete(CompleteKOWin);
	}

	private void OnKOWin(float _value)
	{
		Time.timeScale = _value;
	}

	private void CompleteKOWin()
	{
		DOVirtual.Float(0.1f, 1f, 0.9f, OnKOWinNext).SetEase(Ease.InOutQuad).OnComplete(CompleteKOWinNext);
	}

	private void OnKOWinNext(float _value)
	{
		Time.timeScale = _value;
	}

	/// <summary>
	/// Sets the scale to exactly 1 after the recovery tween, so the last eased step does not leave
	/// time slightly slowed.
	/// </summary>
	private void CompleteKOWinNext()
	{
		Time.timeScale = 1f;
	}

	public void GameStartTalk_Me()
	{
		myHorseController.StartTalk();
	}

	public void GameStartTalk_You()
	{
		yourHorseController.StartTalk();
	}

	/// <summary>
	/// A health below 1 always shows the KO-lose emotion, whatever emotion was asked for; emotions
	/// with no case do nothing.
	/// </summary>
	public void SetEmotion_Me(Emotion _emotion)
	{
		if (InGameManager.Instance.myHealth < 1)
		{
			myHorseController.Emotion_KoLose();
			return;
		}
		switch (_emotion)
		{
		case Emotion.joy:
			myHorseController.Emotion_Joy();
			break;
		case Emotion.fluster:
			myHorseController.Emotion_Fluster();
			break;
		case Emotion.sarcasm:
			myHorseController.Emotion_Sarcasm();
			break;
		case Emotion.disappointment:
			myHorseController.Emotion_Disappointment();
			break;
		case Emotion.win:
			myHorseController.Emotion_Win();
			break;
		case Emotion.decision_lose:
			myHorseController.Emotion_DecisionLose();
			break;
		}
	}

	/// <summary>
	/// Mirror of SetEmotion_Me, checked against the opponent's health.
	/// </summary>
	public void SetEmotion_Other(Emotion _emotion)
	{
		if (InGameManager.Instance.yourHealth < 1)
		{
			yourHorseController.Emotion_KoLose();
			return;
		}
		switch (_emotion)
		{
		case Emotion.joy:
			yourHorseController.Emotion_Joy();
			break;
		case Emotion.fluster:
			yourHorseController.Emotion_Fluster();
			break;
		case Emotion.sarcasm:
			yourHorseController.Emotion_Sarcasm();
			break;
		case Emotion.disappointment:
			yourHorseController.Emotion_Disappointment();
			break;
		case Emotion.win:
			yourHorseController.Emotion_Win();
			break;
		case Emotion.decision_lose:
			yourHorseController.Emotion_DecisionLose();
			break;
		}
	}

	private void OnAnim_Legend_Skill_Use()
	{
		PageManager.Instance.GetPageGameObject("Ingame_Skill_Legend").SendMessage("OnAnim_Legend_Skill_Use", SendMessageOptions.DontRequireReceiver);
	}

	public void Quake()
	{
		animQuake.Play("ingame_camera_shake", 0, 0f);
	}

	/// <summary>
	/// The handlers from here to OnRemoveNinjaEnd pass animation events on by SendMessage to both
	/// horses, the ninja, or a named page; receivers without the method are ignored.
	/// </summary>
	private void OnBlizzardEnd()
	{
		myHorseController.SendMessage("OnBlizzardEnd", SendMessageOptions.DontRequireReceiver);
		yourHorseController.SendMessage("OnBlizzardEnd", SendMessageOptions.DontRequireReceiver);
	}

	private void OnGround()
	{
		myHorseController.SendMessage("OnGround", SendMessageOptions.DontRequireReceiver);
		yourHorseController.SendMessage("OnGround", SendMessageOptions.DontRequireReceiver);
	}

	private void OnCompleteCaptainFall()
	{
		PageManager.Instance.GetPageGameObject("Game_Start").SendMessage("OnCompleteCaptainFall", SendMessageOptions.DontRequireReceiver);
	}

	private void OnSmashRightEnd()
	{
		myHorseController.SendMessage("OnSmashRightEnd", SendMessageOptions.DontRequireReceiver);
		yourHorseController.SendMessage("OnSmashRightEnd", SendMessageOptions.DontRequireReceiver);
	}

	private void OnSmashLeftEnd()
	{
		myHorseController.SendMessage("OnSmashLeftEnd", SendMessageOptions.DontRequireReceiver);
		yourHorseController.SendMessage("OnSmashLeftEnd", SendMessageOptions.DontRequireReceiver);
	}

	private void OnRemoveNinjaEnd()
	{
		ninjaController.SendMessage("OnRemoveNinjaEnd", SendMessageOptions.DontRequireReceiver);
	}

	public void WinnerHide(long _uid)
	{
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			myHorseController.WinnerHIde();
		}
		else
		{
			yourHorseController.WinnerHIde();
		}
	}

	public void WinnerHIde_Skip(long _uid)
	{
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			myHorseController.WinnerHIde_Skip();
		}
		else
		{
			yourHorseController.WinnerHIde_Skip();
		}
	}

	/// <summary>
	/// The horse that does not match _uid plays the finishing blow and is passed the cap of the
	/// horse that does.
	/// </summary>
	public void FinishBlowPlay(long _uid)
	{
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			yourHorseController.FinshedBlow(myHorseController.cap);
		}
		else
		{
			myHorseController.FinshedBlow(yourHorseController.cap);
		}
	}

	public void FinshedBlow_Skip(long _uid)
	{
		if (_uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			yourHorseController.FinshedBlow_Skip(myHorseController.cap);
		}
		else
		{
			myHorseController.FinshedBlow_Skip(yourHorseController.cap);
		}
	}

	private void OnCompleteFinishBlow()
	{
		PageManager.Instance.GetPageGameObject("Popup_GameOver_Notice").SendMessage("OnCompleteFinishBlow", SendMessageOptions.DontRequireReceiver);
	}

	private void OnAnim_GameResult_Throw_BOUNTY_GOLD()
	{
		PageManager.Instance.GetPageGameObject("Popup_GameOver").SendMessage("OnAnim_GameResult_Throw_BOUNTY_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	private void OnAnim_GameResult_Throw_GOLD()
	{
		PageManager.Instance.GetPageGameObject("Popup_GameOver").SendMessage("OnAnim_GameResult_Throw_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	private void OnAnim_GameResult_Lable_BOUNTY()
	{
		PageManager.Instance.GetPageGameObject("Popup_GameOver").SendMessage("OnAnim_GameResult_Lable_BOUNTY", SendMessageOptions.DontRequireReceiver);
	}

	private void OnAnim_GameResult_Lable_GOLD()
	{
		PageManager.Instance.GetPageGameObject("Popup_GameOver").SendMessage("OnAnim_GameResult_Lable_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	private void OnExit_LoadingDisappear()
	{
		MonoSingleton<GameManager>.instance.goLoading.SetActive(value: false);
	}

	/// <summary>
	/// Writes the text into both bubble labels, replaces the pending callback, clears any trigger
	/// left from a previous bubble, and starts the 3-second display timer.
	/// </summary>
	public void ShowBubbleTalk(string _contents, DeleGenericNoParam _dele, bool _isRed)
	{
		if (lbTutorialBubbleTalk != null)
		{
			lbTutorialBubbleTalk.text = _contents;
		}
		if (lbTutorialBubbleTalkRed != null)
		{
			lbTutorialBubbleTalkRed.text = _contents;
		}
		deleCompleteBubbleTalk = null;
		deleCompleteBubbleTalk = _dele;
		// Clearing all three triggers first stops a trigger left from an earlier bubble from
		// firing out of order.
		animGUI.ResetTrigger("appear");
		animGUI.ResetTrigger("appear_red");
		animGUI.ResetTrigger("disappear");
		StartCoroutine("BubbleTalkTimer", _isRed);
	}

	/// <summary>
	/// Sets the red or normal appear trigger, then hides the bubble after 3 seconds unless
	/// HideBubbleTalk has already stopped this timer.
	/// </summary>
	private IEnumerator BubbleTalkTimer(bool _isRed)
	{
		if (_isRed)
		{
			animGUI.SetTrigger("appear_red");
		}
		else
		{
			animGUI.SetTrigger("appear");
		}
		yield return Util.GetWaitForSeconds(3f);
		HideBubbleTalk();
	}

	/// <summary>
	/// Stops the timer, sets the disappear trigger, and runs the pending callback at most once.
	/// </summary>
	public void HideBubbleTalk()
	{
		StopCoroutine("BubbleTalkTimer");
		animGUI.SetTrigger("disappear");
		if (deleCompleteBubbleTalk != null)
		{
			// The field is cleared before the call, so a callback that opens a new bubble keeps
			// its new callback.
			DeleGenericNoParam deleGenericNoParam = deleCompleteBubbleTalk;
			deleCompleteBubbleTalk = null;
			deleGenericNoParam();
		}
	}

	public void WarningNetWork_On()
	{
		goNetwork.SetActive(value: true);
	}

	public void WarningNetWork_Off()
	{
		goNetwork.SetActive(value: false);
	}

	/// <summary>
	/// These only set and report a flag for other code to check; they do not disable any button
	/// here.
	/// </summary>
	public void LockButtons()
	{
		lockButton = true;
	}

	public void UnLockButtons()
	{
		lockButton = false;
	}

	public bool IsLockButtons()
	{
		return lockButton;
	}

	/// <summary>
	/// Both calls only forward the value to the cheat panel's display.
	/// </summary>
	public void DispalyCheat1(int _value)
	{
		cheat.DisplayCheatDice1(_value);
	}

	public void DispalyCheat2(int _value)
	{
		cheat.DisplayCheatDice2(_value);
	}
}
