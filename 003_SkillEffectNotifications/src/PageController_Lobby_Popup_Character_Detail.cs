/*
 * Runs a lobby detail popup for one card (captain, ship or crew) or one move dice. A card can come
 * from the daily card shop, with buy buttons, or from the player's collection, with upgrade and
 * equip buttons. A dice can come from the dice shop, with a buy button, or from the collection,
 * with reroll, equip or go-to-shop buttons. One of the SetPageData overloads matches an index
 * against the captain, ship, dice and crew tables, fills the matching container and the shared
 * labels, and stores m_index, m_skill_type, dailyOrderID or dice_shop for the click handlers. Buy,
 * upgrade and reroll handlers check the currency, usually take it off locally, then send a
 * WebSocketStateLobby request. The Handle_Response_* methods animate the card-count bar and
 * starting gold with DOTween and call PageRefresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Constraints;
using DLL_Common.UserAssets;
using DLL_DataTables;
using DLL_DataTables.UserAssets;
using DLL_DataTables.Shops;
using GS2C = DLL_Common.Protocol.Lobby;

public class PageController_Lobby_Popup_Character_Detail : PageController
{
	/// <summary>
	/// Root of the card (non-dice) layout: name, skill, level-row list, card-count bar and the
	/// button groups. trCommon below is the transform of the same object.
	/// </summary>
	GameObject goCommon;
	
	/// <summary>
	/// Root of the dice layout. After any SetPageData path, only one of goCommon and goCommon_Dice
	/// is left active.
	/// </summary>
	GameObject goCommon_Dice;

	GameObject goCrew;
	GameObject goCaptain;
	GameObject goShip;
	GameObject goDice;

	GameObject goSpineImg;

	/// <summary>
	/// Index into theDailyCardCorner.innerList for a card opened from the daily shop.
	/// SetCommon_CardPrice treats 0 as "not a shop entry" and returns early. Close resets it to 0.
	/// </summary>
	int dailyOrderID = 0;

	Transform trCommon;
	
	/// <summary>
	/// ID of the card or dice on show. Upgrade, equip, reroll and PageRefresh all act on this value
	/// rather than on a parameter, so each SetPageData path must set it first.
	/// </summary>
	int m_index = 0;
	/// <summary>
	/// Skill type handed back to SetCommon_SkillPrime by PageRefresh. The dice paths set it to
	/// empty.
	/// </summary>
	string m_skill_type = string.Empty;

	// common
	Animator anim_gold;
	Animator anim_progress;
	UIProgressBar progress;
	UILabel lbCardCount;
	/// <summary>
	/// Card count needed for the next level, as read in the last buy or upgrade response. The tween
	/// callbacks OnShopProgressbar and OnUpgradeProgressbar read it on every step. -1 is drawn as
	/// "max" with a full bar, and 0 as an empty bar.
	/// </summary>
	int m_max_count = 0;
	
	/// <summary>
	/// Row prefab loaded once in Awake. SetCommon_SkillList instantiates one copy for each level
	/// above 1.
	/// </summary>
	GameObject pre_upgrade;
	UIScrollView scroll_upgrade;
	UIGrid grid_upgrade;
	/// <summary>
	/// Steps the level-row list. currentIndex is the row now centred; OnClickPre and OnClickNext
	/// move it by one and clamp it to the list.
	/// </summary>
	UICenterOnChildStep center_step;
	
	/// <summary>
	/// Shown in place of the buy group when Complete_Sell finds nothing left to buy.
	/// </summary>
	GameObject goBtSoldOut;
	
	/// <summary>
	/// Two-button group. Its "Buy" child holds the shop purchase buttons; its "Upgrade" child holds
	/// upgrade plus equip.
	/// </summary>
	GameObject goBt2;
	/// <summary>
	/// Upgrade-only group, used for an owned card that is already in the deck.
	/// </summary>
	GameObject goBt1;
	/// <summary>
	/// Group shown for a card the player does not own.
	/// </summary>
	GameObject goBt0;

	GameObject goBtDice0;
	GameObject goBtDice1;
	GameObject goBtDice2;
	
	Transform trGameGoldStart;
	
	/// <summary>
	/// Crew grade backgrounds. SetCrew turns on exactly one of them, by grade.
	/// </summary>
	GameObject goPadGrade1;
	GameObject goPadGrade2;
	GameObject goPadGrade3;
	GameObject goPadGrade4;
	
	// grade
	Color colorGrade1 = new Color(209f / 255f, 155f / 255f, 46f / 255f);
	Color colorGrade2 = new Color(36f / 255f, 159f / 255f, 239f / 255f);
	Color colorGrade3 = new Color(213f / 255f, 0f, 1f);
	Color colorGrade4 = new Color(1f, 141f / 255f, 0f);

	/// <summary>
	/// Effect and sound for the next daily-card purchase. OnClickBuy1 and OnClickBuyAll set both
	/// before sending the request, so ShowBuyFX and Handle_Response_Shop_DailyCard_Buy play the
	/// variant that matches the button pressed.
	/// </summary>
	string buyEffectName = "FX_card_buy";
	string buySoundName = "EF_1069";

	/// <summary>
	/// Two preview dice. Both always get the same mesh, material and effect, and Close clears the
	/// ground on both.
	/// </summary>
	DiceController_Lobby dice1;
	DiceController_Lobby dice2;

	/// <summary>
	/// Base-option slot of the dice layout. The label and its first two children always show the
	/// same number.
	/// </summary>
	UISlider slider1;
	UILabel lbSkillNum1;
	UILabel lbSkillNum1_1;
	UILabel lbSkillNum1_2;

	/// <summary>
	/// Added-option slot, kept in step the same way as the base slot.
	/// </summary>
	UISlider slider2;
	UILabel lbSkillNum2;
	UILabel lbSkillNum2_1;
	UILabel lbSkillNum2_2;

	/// <summary>
	/// Shop product behind the dice page when it was opened from the dice shop. OnClickBuyDice
	/// returns at once while it is null, and SetRefreshDicePage and CompleteBuyDice read it after
	/// the purchase.
	/// </summary>
	CommonProductDesc dice_shop = null;

	/// <summary>
	/// Both upgrade buttons are kept so that Handle_Response_Card_Upgrade can disable them during
	/// the starting-gold animation. SetUpgradeEnable or the AutoBTEnable timer turns them back on.
	/// </summary>
	UIButton upgrade1;
	UIButton upgrade2;

	/// <summary>
	/// Callback for the "not enough gems" prompt, created once in Awake and shared by
	/// OnClickBuyDice and OnClickReroll.
	/// </summary>
	DeleGenericOneParam<int> dele_move_gem_shop;

	UILabel lbGoldNum;
	/// <summary>
	/// Starting-gold gain from the last upgrade. A positive value starts the gold animation, and
	/// OnAnim_Gamegold_Up_Num passes it on to the lobby.
	/// </summary>
	int change_ingold = 0;
	/// <summary>
	/// Last whole value written to lbGoldNum. Label_StartingGold_Num compares against it so the
	/// label and lobby display change only when the integer part changes.
	/// </summary>
	long cur_gamegold = 0;
	
	/// <summary>
	/// Target option values for the reroll animation in AfterReroll.
	/// </summary>
	int  afterBaseOptValue = 0;
	int  afterAddOptValue = 0;

	/// <summary>
	/// Full-scale values for the two option sliders. AfterReroll treats value = max * slider.
	/// </summary>
	float baseMax = 0f;
	float addMax = 0f;

	/// <summary>
	/// Caches every widget once by child name or child index and wires the buttons. NGUI
	/// EventDelegate binds handlers by method-name string, so renaming a handler needs the matching
	/// string here changed too.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// goCommon must be found before the lookups below that search under it.
		goCommon = Util.FindChildRecursive( gameObject, "Common" );

		goCommon_Dice = Util.FindChildRecursive( gameObject, "Text_Dice" );
		
		goCrew = Util.FindChildRecursive( gameObject, "Container_Popup_Crew" );
		goCaptain = Util.FindChildRecursive( gameObject, "Container_Popup_Captain" );
		goShip = Util.FindChildRecursive( gameObject, "Container_Popup_Ship" );
		goDice = Util.FindChildRecursive( gameObject, "Container_Popup_Dice" );
		
		trCommon = Util.FindChildRecursive( gameObject, "Common" ).transform;

		pre_upgrade = Resources.Load( "LobbyItem/Popup_Character_Detail_LvUpgrade" ) as GameObject;
		
		// The gold animator is reached by child index, so reordering the first three levels of the
		// hierarchy changes what is found here.
		anim_gold = transform.GetChild( 0 ).GetChild( 0 ).GetChild( 0 ).GetComponent< Animator >();
		// The listener on the gold animator is pointed at this page's object.
		anim_gold.GetComponent< AnimEventListener >().parent = gameObject;
		anim_progress = goCommon.GetComponent< Animator >();
		progress = Util.FindChildRecursive( goCommon, "Progress Bar" ).GetComponent< UIProgressBar >();
		// The card-count label is the first child of the progress bar.
		lbCardCount = progress.transform.GetChild( 0 ).GetComponent< UILabel >();
		
		scroll_upgrade = Util.FindChildRecursive( goCommon, "Scroll View" ).GetComponent< UIScrollView >();
		grid_upgrade = Util.FindChildRecursive( goCommon, "Grid" ).GetComponent< UIGrid >();
		center_step = grid_upgrade.GetComponent< UICenterOnChildStep >();

		trGameGoldStart = Util.FindChildRecursive( gameObject, "Gold_glod_Start" ).transform;
		
		EventDelegate ed_close = new EventDelegate( this, "OnClickClose" );
		Util.FindChildRecursive( goCommon, "Button_Close" ).GetComponent< UIButton >().onClick.Add ( ed_close );
		Util.FindChildRecursive( goCommon_Dice, "Button_Close" ).GetComponent< UIButton >().onClick.Add ( ed_close );
		
		EventDelegate ed_pre = new EventDelegate( this, "OnClickPre" );
		Util.FindChildRecursive( goCommon, "Button_Pre" ).GetComponent< UIButton >().onClick.Add ( ed_pre );
		
		EventDelegate ed_next = new EventDelegate( this, "OnClickNext" );
		Util.FindChildRecursive( goCommon, "Button_Next" ).GetComponent< UIButton >().onClick.Add ( ed_next );

		goBtSoldOut = Util.FindChildRecursive( goCommon, "Botton_soldout" );
		goBt2 = Util.FindChildRecursive( goCommon, "Botton_2" );
		goBt1 = Util.FindChildRecursive( goCommon, "Botton_1" );
		goBt0 = Util.FindChildRecursive( goCommon, "Botton_non" );

		// The check button only closes the page, the same as the close button.
		EventDelegate ed2_check = new EventDelegate( this, "OnClickClose" );
		Util.FindChildRecursive( goCommon, "Button_Check" ).GetComponent< UIButton >().onClick.Add ( ed2_check );

		EventDelegate ed2_upgrade = new EventDelegate( this, "OnClickUpgrade" );
		// The upgrade and equip buttons in both groups share the same handlers; which group is
		// visible decides which pair the player sees.
		upgrade2 = Util.FindChildRecursive( goBt2, "Button_Upgrade" ).GetComponent< UIButton >();
		upgrade2.onClick.Add ( ed2_upgrade );

		EventDelegate ed3_equip = new EventDelegate( this, "OnClickEquip" );
		Util.FindChildRecursive( goBt2, "Button_Equip" ).GetComponent< UIButton >().onClick.Add ( ed3_equip );

		EventDelegate ed2_upgrade1 = new EventDelegate( this, "OnClickUpgrade" );
		upgrade1 = Util.FindChildRecursive( goBt1, "Button_Upgrade" ).GetComponent< UIButton >();
		upgrade1.onClick.Add ( ed2_upgrade1 );

		EventDelegate ed3_equip1 = new EventDelegate( this, "OnClickEquip" );
		Util.FindChildRecursive( goBt1, "Button_Equip" ).GetComponent< UIButton >().onClick.Add ( ed3_equip1 );
		
		goPadGrade1 = Util.FindChildRecursive( goCrew, "Sprite_GradeBg_1" );
		goPadGrade2 = Util.FindChildRecursive( goCrew, "Sprite_GradeBg_2" );
		goPadGrade3 = Util.FindChildRecursive( goCrew, "Sprite_GradeBg_3" );
		goPadGrade4 = Util.FindChildRecursive( goCrew, "Sprite_GradeBg_4" );
		
		EventDelegate ed_buy1 = new EventDelegate( this, "OnClickBuy1" );
		Util.FindChildRecursive( goBt2, "Button_Buy1" ).GetComponent< UIButton >().onClick.Add ( ed_buy1 );
		
		EventDelegate ed_buy_all = new EventDelegate( this, "OnClickBuyAll" );
		Util.FindChildRecursive( goBt2, "Button_Buy10" ).GetComponent< UIButton >().onClick.Add ( ed_buy_all );

		EventDelegate ed_dice_buy = new EventDelegate(this, "OnClickBuyDice");
		Util.FindChildRecursive(goCommon_Dice, "Button_Buy_Dice").GetComponent<UIButton>().onClick.Add(ed_dice_buy);

		EventDelegate ed6_check = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(goCommon_Dice, "Button_Check").GetComponent<UIButton>().onClick.Add(ed6_check);

		EventDelegate ed_reroll_click = new EventDelegate(this, "OnClickReroll");
		Util.FindChildRecursive(goCommon_Dice, "Button_Reroll").GetComponent<UIButton>().onClick.Add(ed_reroll_click);

		EventDelegate ed_equip_click = new EventDelegate(this, "OnClickEquip");
		Util.FindChildRecursive(goCommon_Dice, "Button_Equip").GetComponent<UIButton>().onClick.Add(ed_equip_click);

		EventDelegate ed_goshop_click = new EventDelegate(this, "OnClickGoShop");
		Util.FindChildRecursive(goCommon_Dice, "Button_GoShop").GetComponent<UIButton>().onClick.Add(ed_goshop_click);

		EventDelegate ed_diceinfo_click = new EventDelegate(this, "OnClickDiceInfo");
		Util.FindChildRecursive(goCommon_Dice, "Button_info").GetComponent<UIButton>().onClick.Add(ed_diceinfo_click);

		// All four containers start hidden, so only the container of the item on show is ever
		// turned on by a SetPageData path.
		goCaptain.SetActive( false );
		goShip.SetActive( false );
		goDice.SetActive( false );
		goCrew.SetActive( false );

		// Preview dice are looked up while their container is already deactivated above.
		dice1 = Util.FindChildRecursive(goDice, "dice_preview_1").GetComponent<DiceController_Lobby>();
		dice2 = Util.FindChildRecursive(goDice, "dice_preview_2").GetComponent<DiceController_Lobby>();

		// One delegate instance serves every gem-shortage prompt on this page.
		dele_move_gem_shop = new DeleGenericOneParam<int>(ResultMoveGemShop);

		// The two skill containers map to the base option (slot 0) and the added option (slot 1).
		GameObject go1 = Util.FindChildRecursive(goCommon_Dice, "Container_Skill_0");
		GameObject go2 = Util.FindChildRecursive(goCommon_Dice, "Container_Skill_1");
		slider1 = Util.FindChildRecursive(go1, "Progress Bar").GetComponent<UISlider>();
		Transform trSkillNum1 = Util.FindChildRecursive(go1, "Label_SkillNum").transform;
		lbSkillNum1 = trSkillNum1.GetComponent<UILabel>();
		lbSkillNum1_1 = trSkillNum1.GetChild(0).GetComponent<UILabel>();
		lbSkillNum1_2 = trSkillNum1.GetChild(1).GetComponent<UILabel>();

		slider2 = Util.FindChildRecursive(go2, "Progress Bar").GetComponent<UISlider>();
		Transform trSkillNum2 = Util.FindChildRecursive(go2, "Label_SkillNum").transform;
		lbSkillNum2 = trSkillNum2.GetComponent<UILabel>();
		lbSkillNum2_1 = trSkillNum2.GetChild(0).GetComponent<UILabel>();
		lbSkillNum2_2 = trSkillNum2.GetChild(1).GetComponent<UILabel>();

		lbGoldNum = Util.FindChildRecursive( gameObject, "Label_StartingGold_Num" ).GetComponent< UILabel >();
	}

	/// <summary>
	/// Stores the page count before anything is shown, because SetCaptain uses PageCount to compute
	/// the spine sorting order. It also re-enables the upgrade buttons in case a previous gold
	/// animation left them disabled.
	/// </summary>
	protected override void Open( int _pageCount )
	{
		PageCount = _pageCount;
		SetDisplay();
		SetUpgradeEnable();
	}
	
	/// <summary>
	/// Tears down per-item state so the next open starts clean. This includes re-enabling the
	/// upgrade buttons, returning the lobby dice, rewinding the gold animator, clearing the dice
	/// ground, unloading the captain spine and destroying the level rows.
	/// </summary>
	public override void Close()
	{
		base.Close();
		
		SetUpgradeEnable();
		
		LobbyGUIManager.Instance.ShowLobbyDice();
		// Rewinds the gold animation to its idle state at time 0, so a popup closed mid-animation
		// reopens without it.
		anim_gold.Play( "character_detail_upgrade_glod_idle", 0, 0f );

		dice1.RemoveGround();
		dice2.RemoveGround();

		// goSpineImg is only set by SetCaptain, so this unloads the captain's spine when one was
		// made.
		if ( goSpineImg != null )
		{
			ObjectLoader.Instance.Unload( goSpineImg );
		}
		
		// Level rows are appended by SetCommon_SkillList on every open. Without this loop, the
		// rows of earlier cards would pile up in the grid.
		foreach ( Transform child in grid_upgrade.GetChildList() )
		{
			grid_upgrade.RemoveChild( child );
			Destroy( child.gameObject );
		}

		dailyOrderID = 0;

		// Hides the buy effects so a half-played effect does not show on the next open.
		Util.FindChildRecursive( goCaptain, "FX_card_buy" ).gameObject.SetActive( false );
		Util.FindChildRecursive( goCaptain, "FX_card_buy" ).gameObject.SetActive( false );
		Util.FindChildRecursive( goShip, "FX_card_buy" ).gameObject.SetActive( false );
		Util.FindChildRecursive( goShip, "FX_card_buy" ).gameObject.SetActive( false );
		Util.FindChildRecursive( goCrew, "FX_card_buy" ).gameObject.SetActive( false );
		Util.FindChildRecursive( goCrew, "FX_card_buy" ).gameObject.SetActive( false );
	}

	/// <summary>
	/// Daily-shop entry. It reads the first item of the order as the card index and fills the page
	/// from each card table that contains it. The two-button group is put into Buy mode, and
	/// Complete_Sell then decides between the buy buttons and sold out. If no table has the index,
	/// the page asks to close itself.
	/// </summary>
	void SetPageData( int _dailyOrderID )
	{
		goCommon.SetActive( true );

		goCommon_Dice.SetActive( false );
		
		goCaptain.SetActive( false );
		goShip.SetActive( false );
		goDice.SetActive( false );
		goCrew.SetActive( false );

		// Stored before SetCommon_CardPrice and Complete_Sell, both of which index the shop list
		// with it.
		dailyOrderID = _dailyOrderID;
		
		goBt2.SetActive( true );
		goBt1.SetActive( false );
		goBt0.SetActive( false );

		Util.FindChildRecursive( goBt2, "Upgrade" ).SetActive( false );
		Util.FindChildRecursive( goBt2, "Buy" ).SetActive( true );
		
		goCaptain.SetActive( false );
		goShip.SetActive( false );
		goDice.SetActive( false );
		goCrew.SetActive( false );

		Debug.Log( _dailyOrderID );
		
	 	// The index is copied into a local for the Find lambdas and into m_index for the handlers.
	 	int index = MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].itm.v1;
		m_index = MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].itm.v1;
		// The three tables are searched one after another. If an index appeared in more than one,
		// each container would be filled and m_skill_type would keep the last match (crew over
		// ship over captain).
		CaptainCardDesc captain_card = ConfigData.theCaptainCardDataTable.card_list.Find( p => p.cidx == index );
		if ( captain_card != null )
		{
			SetCaptain( captain_card );
			m_skill_type = captain_card.c_skill_type;
		}

		ShipCardDesc ship_card = ConfigData.theShipCardDataTable.card_list.Find( p => p.cidx == index );
		if ( ship_card != null )
		{
			SetShip( ship_card );
			m_skill_type = ship_card.c_skill_type;
		}
		
		CrewCardDesc crew_card = ConfigData.theCrewCardDataTable.card_list.Find( p => p.cidx == index );
		if ( crew_card != null )
		{
			SetCrew( crew_card );
			m_skill_type = crew_card.c_skill_type;
		}

		// Called before the empty-result check, so prices are written even for an index that is
		// about to close the page.
		SetCommon_CardPrice();

		if ( captain_card == null && ship_card == null && crew_card == null )
		{
			PageManager.Instance.ClosePage( gameObject.name );
		}

		Complete_Sell();
	}

	/// <summary>
	/// Dice-shop entry. It shows the dice layout, fills it from the dice table and leaves exactly
	/// one button visible: Check if the player already owns the dice, otherwise Buy with its price.
	/// </summary>
	void SetPageData(CommonProductDesc _dice)
	{
		UILabel lb = Util.FindChildRecursive(goCommon_Dice, "Label_Dice_Skill_Description").GetComponent<UILabel>();
		lb.text = Util.GetCaption("dpop_desc_shop_01");

		dice_shop = _dice;

		goCommon.SetActive(false);
		goCommon_Dice.SetActive(true);

		goCaptain.SetActive(false);
		goShip.SetActive(false);
		goDice.SetActive(false);
		goCrew.SetActive(false);

		// The product's itm_v1 is the dice ID in movedice_list. If no row matches, SetDice is
		// skipped and the layout keeps whatever it held before.
		MoveDiceDesc card = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice_shop.itm_v1);
		if (card != null)
		{
			SetDice(card);

			m_skill_type = string.Empty;
		}

		UIGrid btGrid = Util.FindChildRecursive(goCommon_Dice, "Grid").GetComponent<UIGrid>();

		GameObject bt_1 = Util.FindChildRecursive(btGrid.gameObject, "Button_Check");
		GameObject bt_2 = Util.FindChildRecursive(btGrid.gameObject, "Button_Buy_Dice");
		GameObject bt_3 = Util.FindChildRecursive(btGrid.gameObject, "Button_Reroll");
		GameObject bt_4 = Util.FindChildRecursive(btGrid.gameObject, "Button_Equip");
		GameObject bt_5 = Util.FindChildRecursive(btGrid.gameObject, "Button_GoShop");
		
		// Every button is hidden first, so only the one chosen below stays visible after
		// Reposition.
		bt_1.SetActive(false);
		bt_2.SetActive(false);
		bt_3.SetActive(false);
		bt_4.SetActive(false);
		bt_5.SetActive(false);
		
		// The icon is switched only for gem and gold prices; any other price type keeps the sprite
		// already on the button.
		if (dice_shop.price_type == RewardType.GEM)
			Util.FindChildRecursive(bt_2, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
		if (dice_shop.price_type == RewardType.GOLD)
			Util.FindChildRecursive(bt_2, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
		// "N0" adds thousands separators with no decimals, so 12500 prints as "12,500" in an
		// English culture.
		Util.FindChildRecursive(bt_2, "Label_LobbyGold_Num").GetComponent<UILabel>().text = dice_shop.price_v1.ToString("N0");

		if (Util.IsMyCard_ID(dice_shop.itm_v1) == true)
		{
			bt_1.SetActive(true);
		}
		else
		{
			bt_2.SetActive(true);
		}

		// Reposition packs only the active buttons, so the single visible button sits where the
		// grid places it.
		btGrid.Reposition();
	}

	/// <summary>
	/// Redraws the dice-shop page after Handle_Response_Shop_Dice_Buy, using the stored dice_shop.
	/// It passes skip=true to SetDice and re-checks ownership, so the Buy button gives way to Check
	/// once the dice is in the player's list.
	/// </summary>
	void SetRefreshDicePage()
	{
		UILabel lb = Util.FindChildRecursive(goCommon_Dice, "Label_Dice_Skill_Description").GetComponent<UILabel>();
		lb.text = Util.GetCaption("dpop_desc_shop_01");

		goCommon.SetActive(false);
		goCommon_Dice.SetActive(true);

		goCaptain.SetActive(false);
		goShip.SetActive(false);
		goDice.SetActive(false);
		goCrew.SetActive(false);

		MoveDiceDesc card = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice_shop.itm_v1);
		if (card != null)
		{
			SetDice(card, true);

			m_skill_type = string.Empty;
		}

		UIGrid btGrid = Util.FindChildRecursive(goCommon_Dice, "Grid").GetComponent<UIGrid>();

		GameObject bt_1 = Util.FindChildRecursive(btGrid.gameObject, "Button_Check");
		GameObject bt_2 = Util.FindChildRecursive(btGrid.gameObject, "Button_Buy_Dice");
		GameObject bt_3 = Util.FindChildRecursive(btGrid.gameObject, "Button_Reroll");
		GameObject bt_4 = Util.FindChildRecursive(btGrid.gameObject, "Button_Equip");

		bt_1.SetActive(false);
		bt_2.SetActive(false);
		bt_3.SetActive(false);
		bt_4.SetActive(false);

		if (dice_shop.price_type == RewardType.GEM)
			Util.FindChildRecursive(bt_2, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
		if (dice_shop.price_type == RewardType.GOLD)
			Util.FindChildRecursive(bt_2, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
		Util.FindChildRecursive(bt_2, "Label_LobbyGold_Num").GetComponent<UILabel>().text = dice_shop.price_v1.ToString("N0");

		if (Util.IsMyCard_ID(dice_shop.itm_v1) == true)
		{
			bt_1.SetActive(true);
		}
		else
		{
			bt_2.SetActive(true);
		}

		btGrid.Reposition();
	}

	/// <summary>
	/// Shows the buy group only while something can still be bought. The purchasable amount is the
	/// smaller of the two counts below. For example, 3 more cards accepted and 5 left in the shop
	/// gives 3; 0 on either side gives sold out.
	/// </summary>
	void Complete_Sell()
	{
		// 사용자가 가지고 있는 해당 카드 갯수
		int remain_card_cnt = Util.GetRemainCardCount( MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].itm.v1 );
		// 상점에서 판매가능한 갯수
		int remain_price_cnt = MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].BCI.remaincnt;

		int remain_cnt = remain_card_cnt < remain_price_cnt ? remain_card_cnt : remain_price_cnt;
		if ( remain_cnt < 1 )
		{
			goBt2.SetActive( false );
			
			goBtSoldOut.SetActive( true );
		}
		else
		{
			goBt2.SetActive( true );
			
			goBtSoldOut.SetActive( false );
		}
	}

	/// <summary>
	/// Collection entry. The string must hold a decimal integer, since int.Parse throws on anything
	/// else. The ID is checked against all four tables; each match sets its buttons and fills its
	/// container. Upgrade prices are written afterwards, and the sold-out group is always hidden
	/// because nothing is on sale here.
	/// </summary>
	void SetPageData( string _result )
	{
		int index = int.Parse( _result );
		m_index = index;
		
		goCaptain.SetActive( false );
		goShip.SetActive( false );
		goDice.SetActive( false );
		goCrew.SetActive( false );
		
		CaptainCardDesc captain_card = ConfigData.theCaptainCardDataTable.card_list.Find( p => p.cidx == index );
		if ( captain_card != null )
		{
 			SetCommonButton( index );

			SetCaptain( captain_card );

			m_skill_type = captain_card.c_skill_type;
		}
		ShipCardDesc ship_card = ConfigData.theShipCardDataTable.card_list.Find( p => p.cidx == index );
		if ( ship_card != null )
		{
 			SetCommonButton( index );

			SetShip( ship_card );

			m_skill_type = ship_card.c_skill_type;
		}

		MoveDiceDesc dice_card = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == index);
		if (dice_card != null)
		{
			UILabel lb = Util.FindChildRecursive(goCommon_Dice, "Label_Dice_Skill_Description").GetComponent<UILabel>();
			// Collection dice get a different description caption from shop dice, which use
			// dpop_desc_shop_01.
			lb.text = Util.GetCaption("dpop_desc_shop_02");

			// Must run after m_index is set, because SetCommonButton_Dice reads the reroll price
			// row for m_index.
			SetCommonButton_Dice(index, dice_card.cnt_add_opt);

			SetDice(dice_card);

			m_skill_type = string.Empty;
		}

		CrewCardDesc crew_card = ConfigData.theCrewCardDataTable.card_list.Find( p => p.cidx == index );
		if ( crew_card != null )
		{
			SetCommonButton( index );

			SetCrew( crew_card );

			m_skill_type = crew_card.c_skill_type;
		}
		
		// Runs for dice too, and writes card upgrade prices into the hidden card layout.
		SetCommon_CardUpgrade();
		
		if ( captain_card == null && ship_card == null && dice_card == null && crew_card == null )
		{
			PageManager.Instance.ClosePage( gameObject.name );
		}

		goBtSoldOut.SetActive( false );
	}

	/// <summary>
	/// Same flow as the single-string overload; the only difference is that _diceSkip is passed on
	/// to the dice previews.
	/// </summary>
	void SetPageData( string _result, bool _diceSkip )
	{
		int index = int.Parse(_result);
		m_index = index;

		goCaptain.SetActive(false);
		goShip.SetActive(false);
		goDice.SetActive(false);
		goCrew.SetActive(false);

		CaptainCardDesc captain_card = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == index);
		if (captain_card != null)
		{
			SetCommonButton(index);

			SetCaptain(captain_card);

			m_skill_type = captain_card.c_skill_type;
		}
		ShipCardDesc ship_card = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == index);
		if (ship_card != null)
		{
			SetCommonButton(index);

			SetShip(ship_card);

			m_skill_type = ship_card.c_skill_type;
		}

		MoveDiceDesc dice_card = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == index);
		if (dice_card != null)
		{
			UILabel lb = Util.FindChildRecursive(goCommon_Dice, "Label_Dice_Skill_Description").GetComponent<UILabel>();
			lb.text = Util.GetCaption("dpop_desc_shop_02");

			SetCommonButton_Dice(index, dice_card.cnt_add_opt);

			SetDice(dice_card, _diceSkip);

			m_skill_type = string.Empty;
		}

		CrewCardDesc crew_card = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == index);
		if (crew_card != null)
		{
			SetCommonButton(index);

			SetCrew(crew_card);

			m_skill_type = crew_card.c_skill_type;
		}

		SetCommon_CardUpgrade();

		if (captain_card == null && ship_card == null && dice_card == null && crew_card == null)
		{
			PageManager.Instance.ClosePage(gameObject.name);
		}

		goBtSoldOut.SetActive(false);
	}
	
	/// <summary>
	/// Picks the button group for an owned-collection card. Not owned shows goBt0. Owned and in the
	/// deck shows goBt1 with upgrade only. Owned and not in the deck shows goBt2 in upgrade mode
	/// with equip.
	/// </summary>
	void SetCommonButton( int _index )
	{
		goCommon.SetActive( true );

		goCommon_Dice.SetActive( false );

		// "Upgrade" and "Buy" are the two layouts inside the two-button group; the daily-shop path
		// sets them the other way round.
		Util.FindChildRecursive( goCommon, "Upgrade" ).SetActive( true );
		Util.FindChildRecursive( goCommon, "Buy" ).SetActive( false );
		Util.FindChildRecursive( goCommon, "Button_Equip" ).SetActive( true );

		// The equip button is turned back on first, then hidden again when the card is not owned
		// or is already in the deck.
		if ( Util.IsMyCard_ID( _index ) == false )
		{
			Util.FindChildRecursive( goCommon, "Button_Equip" ).SetActive( false );
		}
		
		if ( Util.IsMyDeckCard_ID( _index ) == true )
		{
			Util.FindChildRecursive( goCommon, "Button_Equip" ).SetActive( false );	
		}
		
		if ( Util.IsMyCard_ID( _index ) == false )
		{
			goBt2.SetActive( false );
			goBt1.SetActive( false );
			goBt0.SetActive( true );
		}
		else if ( Util.IsMyDeckCard_ID( _index ) == true )
		{
			goBt2.SetActive( false );
			goBt1.SetActive( true );
			goBt0.SetActive( false );
			
			Util.FindChildRecursive( goBt1, "Button_Upgrade" ).SetActive( true );
			Util.FindChildRecursive( goBt1, "Button_Equip" ).SetActive( false );
		}
		else
		{
			goBt2.SetActive( true );
			goBt1.SetActive( false );
			goBt0.SetActive( false );
			
			Util.FindChildRecursive( goBt2, "Upgrade" ).SetActive( true );
			Util.FindChildRecursive( goBt2, "Buy" ).SetActive( false );
		}
	}

	/// <summary>
	/// Picks the dice buttons. It needs m_index set first, because the reroll price row is found by
	/// m_index, not by _index; both callers set m_index before calling. The price lookup expects a
	/// row to exist.
	/// </summary>
	void SetCommonButton_Dice(int _index, int _optcount)
	{
		goCommon.SetActive(false);

		goCommon_Dice.SetActive(true);

		UIGrid btGrid = Util.FindChildRecursive(goCommon_Dice, "Grid").GetComponent<UIGrid>();

		GameObject bt_1 = Util.FindChildRecursive(btGrid.gameObject, "Button_Check");
		GameObject bt_2 = Util.FindChildRecursive(btGrid.gameObject, "Button_Buy_Dice");
		GameObject bt_3 = Util.FindChildRecursive(btGrid.gameObject, "Button_Reroll");
		GameObject bt_4 = Util.FindChildRecursive(btGrid.gameObject, "Button_Equip");
		GameObject bt_5 = Util.FindChildRecursive(btGrid.gameObject, "Button_GoShop");

		bt_1.SetActive(false);
		bt_2.SetActive(false);
		bt_3.SetActive(false);
		bt_4.SetActive(false);
		bt_5.SetActive(false);

		MoveDicePriceDesc reroll_money = ConfigData.theDiceDataTable.movedice_price_list.Find(p => p.idx == m_index);
		Util.FindChildRecursive(bt_3, "Label_LobbyGold_Num").GetComponent<UILabel>().text = reroll_money.reroll_value.ToString("N0");

		bool myCard = Util.IsMyCard_ID(_index);
		// A dice counts as having an added option when its table row allows at least one
		// (cnt_add_opt > 0).
		bool isAddopt = _optcount > 0 ? true : false;
		bool isMydecked = Util.IsMyDeckCard_ID(_index);
		// Not owned shows only Check and returns early, after repositioning the grid so that one
		// button is laid out.
		if (myCard == false)
		{
			bt_1.SetActive(true);
			btGrid.Reposition();
			return;
		}

		// The four owned cases: no added option and in the deck shows GoShop; no added option and
		// not in the deck shows Equip; added option and in the deck shows Reroll; added option and
		// not in the deck shows Reroll and Equip.
		if (isAddopt == false)
		{//상점에서 제원을 받지 않았을 경우
			if (isMydecked == true)
			{//덱에 있을 경우
				bt_5.SetActive(true); //상점에 가기 클릭 
			}
			if (isMydecked == false)
			{//덱에 없을 경우
				bt_4.SetActive(true); //장착하기 클릭
			}
		}

		if (isAddopt == true)
		{
			if (isMydecked == true)
			{
				bt_3.SetActive(true); //리롤
			}
			if (isMydecked == false)
			{
				bt_3.SetActive(true); //리롤
				bt_4.SetActive(true); //장착하기
			}
		}
		btGrid.Reposition();
	}
	
	/// <summary>
	/// Shows a captain as an animated spine model. If the spine object fails to load, the method
	/// returns before any stats or shared labels are written, so they keep their previous values.
	/// </summary>
	void SetCaptain( CaptainCardDesc _card )
	{
		goCaptain.SetActive( true );

		string bundle = string.Format( "UI/Ingame/Unit/Captain/Spine/Captain_{0}", _card.cidx );
		goSpineImg = ObjectLoader.Instance.MakeGO( bundle );
		if ( goSpineImg == null )
		{
			return;
		}

		AnimController anim_ctrl = goSpineImg.GetComponent< AnimController >();

		// Gives the spine a sorting order above this page's layer. With baseCount 100, basePer 10,
		// PageCount 2 and a prefab sortOrder of 23, the order is 100 + 20 + 3 = 123; the modulo
		// keeps only the prefab's offset inside one page band.
		int order = baseCount + PageCount * basePer + anim_ctrl.sortOrder % basePer;
		anim_ctrl.InitAnim( "idle", true, order, true );

		Transform list = Util.FindChildRecursive( goCaptain, "Captain_Dummy" ).transform;
		// A child of the dummy named after the card ID supplies a per-card position; otherwise the
		// spine is attached to the dummy root.
		Transform target = Util.FindChildRecursive( list, _card.cidx.ToString() );
		if ( target == null )
		{
			Util.AttachTransform( goSpineImg, list ); // 기본위치 center
		}
		else
		{
			Util.AttachTransform( goSpineImg, target );
		}

		// A negative HP-gold lookup falls back to the card's level 1 value, so unowned cards still
		// show a number. The charge value below follows the same rule.
		int hp_gold = Util.GetCardHPGOLD_ID( _card.cidx );
		if ( hp_gold  < 0 )
		{
			Util.FindChildRecursive( goCaptain, "Label_HP_Num" ).GetComponent< UILabel >().text = Util.GetCardLv1HPGOLD_ID( _card.cidx ).ToString();
		}
		else
		{
			Util.FindChildRecursive( goCaptain, "Label_HP_Num" ).GetComponent< UILabel >().text = hp_gold.ToString();
		}
		
		int charge_up = Util.GetCardChargUP_ID( _card.cidx );
		if ( charge_up  < 0 )
		{
			Util.FindChildRecursive( goCaptain, "Label_Coolturn_Num" ).GetComponent< UILabel >().text = Util.GetCardLv1ChargUP_ID( _card.cidx ).ToString();
		}
		else
		{
			Util.FindChildRecursive( goCaptain, "Label_Coolturn_Num" ).GetComponent< UILabel >().text = charge_up.ToString();
		}

		SetCommon_CardName( _card.c_name );
		SetCommon_SkillName( _card.c_skill_name );
		SetCommon_CardDesc( _card.c_desc );
		SetCommon_Level( _card.cidx );
		SetCommon_CardLevel( _card.cidx );
		SetCommon_SkillPrime( _card.cidx, _card.c_skill_type );
		// SetCommon_SkillList must run before SetCommon_SkillList_Focus, because the focus step
		// indexes the rows the list step creates. SetCrew and SetShip keep the same order.
		SetCommon_SkillList( _card.cidx );
		SetCommon_SkillList_Focus( _card.cidx );

		SoundManager.Instance.PlayEffect_ID( "EF_64", false, false );
	}
	
	/// <summary>
	/// Shows a ship as a portrait loaded from the "portrait" bundle as ship_&lt;ID&gt;_portrait.
	/// Ships show a charge value but no HP label.
	/// </summary>
	void SetShip( ShipCardDesc _card )
	{
		UITexture taxTexture = Util.FindChildRecursive( goShip, "Texture_Character" ).GetComponent< UITexture >();
		taxTexture.mainTexture = ObjectLoader.Instance.Load( "portrait", "ship_" + _card.cidx + "_portrait" ) as Texture; 

		goShip.SetActive( true );
		
		int charge_up = Util.GetCardChargUP_ID( _card.cidx );
		if ( charge_up  < 0 )
		{
			Util.FindChildRecursive( goShip, "Label_Coolturn_Num" ).GetComponent< UILabel >().text = Util.GetCardLv1ChargUP_ID( _card.cidx ).ToString();
		}
		else
		{
			Util.FindChildRecursive( goShip, "Label_Coolturn_Num" ).GetComponent< UILabel >().text = charge_up.ToString();
		}
		
		SetCommon_CardName( _card.c_name );
		SetCommon_SkillName( _card.c_skill_name );
		SetCommon_CardDesc( _card.c_desc );
		SetCommon_Level( _card.cidx );
		SetCommon_CardLevel( _card.cidx );
		SetCommon_SkillPrime( _card.cidx, _card.c_skill_type );
		SetCommon_SkillList( _card.cidx );
		SetCommon_SkillList_Focus( _card.cidx );

		SoundManager.Instance.PlayEffect_ID( "EF_64", false, false );
	}
	
	/// <summary>
	/// Fills the dice layout from a table row and the player's copy of the dice. Slot 0 starts with
	/// the table's base option, and slot 1 starts with the "not purchased" text; both bars show
	/// "?". If the player owns the dice, its rolled base and added option values replace those
	/// defaults. _skip is passed straight to both preview dice.
	/// </summary>
	void SetDice(MoveDiceDesc _card, bool _skip = false)
	{
		goCommon.SetActive(false);

		goCommon_Dice.SetActive(true);

		goDice.SetActive(true);

		SoundManager.Instance.PlayEffect_ID("EF_64", false, false);

		Util.FindChildRecursive(goCommon_Dice, "Label_Name").GetComponent<UILabel>().text = Util.GetCaption(_card.name);
		Util.FindChildRecursive(goCommon_Dice, "Label_Name01").GetComponent<UILabel>().text = Util.GetCaption(_card.name);

		dice1.SetDice(_card.dice_mesh, _card.dice_material, _card.dice_texture, _card.dice_tail, _skip);
		dice2.SetDice(_card.dice_mesh, _card.dice_material, _card.dice_texture, _card.dice_tail, _skip);

		GameObject go0 = Util.FindChildRecursive(goCommon_Dice, "Container_Skill_0");
		GameObject go1 = Util.FindChildRecursive(goCommon_Dice, "Container_Skill_1");

		string iconPath = string.Empty;
		string description = string.Empty;

		//정지
		OptCaptionDesc stop = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == DLL_Common.Enums.eDiceOpt.Dice_StopNumber);
		iconPath = stop.opt_icon;
		description = Util.GetCaption(stop.opt_desc);

		
		//기본옵션
		OptCaptionDesc base_opt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == _card.base_opt);
		if (base_opt == null)
		{
			return;
		}
		
		iconPath = base_opt.opt_icon;
		description = Util.GetCaption(base_opt.opt_desc);

		UISprite iconDice1 = Util.FindChildRecursive(go0, "Sprite_Icon_DiceSkill0").GetComponent<UISprite>();
		UISprite iconBase1 = Util.FindChildRecursive(go0, "Sprite_Base_Skill_Slot").GetComponent<UISprite>();
		UILabel lbMin1 = Util.FindChildRecursive(go0, "Label_min").GetComponent<UILabel>();
		UILabel lbMax1 = Util.FindChildRecursive(go0, "Label_max").GetComponent<UILabel>();
		UILabel lbDesc1 = Util.FindChildRecursive(go0, "Label_Skill_Description").GetComponent<UILabel>();

		iconDice1.spriteName = iconPath;
		iconBase1.spriteName = "Frame_Dice_Skill01";
		lbMin1.text = base_opt.opt_min;
		lbMax1.text = base_opt.opt_max;
		lbDesc1.text = description;

		slider1.value = 0f;
		lbSkillNum1.text = "?";
		lbSkillNum1_1.text = "?";
		lbSkillNum1_2.text = "?";

		//추가옵션
		UISprite iconDice2 = Util.FindChildRecursive(go1, "Sprite_Icon_DiceSkill0").GetComponent<UISprite>();
		UISprite iconBase2 = Util.FindChildRecursive(go1, "Sprite_Base_Skill_Slot").GetComponent<UISprite>();
		UILabel lbMin2 = Util.FindChildRecursive(go1, "Label_min").GetComponent<UILabel>();
		UILabel lbMax2 = Util.FindChildRecursive(go1, "Label_max").GetComponent<UILabel>();
		UILabel lbDesc2 = Util.FindChildRecursive(go1, "Label_Skill_Description").GetComponent<UILabel>();

		iconDice2.spriteName = "-";
		iconBase2.spriteName = "Frame_Dice_Skill01_dis";
		lbMin2.text = string.Empty;
		lbMax2.text = string.Empty;
		lbDesc2.text = Util.GetCaption("cd_n_dice_desc_no_purchase");

		slider2.value = 0f;
		lbSkillNum2.text = "?";
		lbSkillNum2_1.text = "?";
		lbSkillNum2_2.text = "?";

		int diceControl = 0;

		// The player's copy is matched by dice ID. Without one, both slots keep "?" and the
		// previews get the plain ground effect.
		DLL_Common.UserAssets.DiceItem my_dice = MyUserData.instance.srvData.diceList.Find(p => p.ID == _card.idx);
		if(my_dice == null)
		{
			Util.FindChildRecursive(go0, "Progress Bar").SetActive(true);
			Util.FindChildRecursive(go0, "Label_SkillNum").SetActive(true);
			Util.FindChildRecursive(go0, "Sprite_Base_DiceSkil_Num").SetActive(true);
			slider1.value = 0f;
			lbSkillNum1.text = "?";
			lbSkillNum1_1.text = "?";
			lbSkillNum1_2.text = "?";

			slider2.value = 0f;
			lbSkillNum2.text = "?";
			lbSkillNum2_1.text = "?";
			lbSkillNum2_2.text = "?";

			dice1.SetEffect_Option("FX_dice_ground_00");
			dice2.SetEffect_Option("FX_dice_ground_00");
		}
		else
		{
			// Only the first entry of each option list is displayed.
			if (my_dice.opts.base_list.Count > 0)
			{
				Util.FindChildRecursive(go0, "Progress Bar").SetActive(true);
				Util.FindChildRecursive(go0, "Label_SkillNum").SetActive(true);
				Util.FindChildRecursive(go0, "Sprite_Base_DiceSkil_Num").SetActive(true);

				OptCaptionDesc bopt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.base_list[0].dice_opt);

				iconDice1.spriteName = bopt.opt_icon;
				iconBase1.spriteName = "Frame_Dice_Skill01";
				lbMin1.text = bopt.opt_min;
				lbMax1.text = bopt.opt_max;
				lbDesc1.text = Util.GetCaption(bopt.opt_desc);

				// The slider shows where the rolled value sits in the option's range: min 10, max
				// 30 and value 25 gives (25 - 10) / 20 = 0.75. The float cast keeps the division
				// from being done in integers.
				slider1.value = (my_dice.opts.base_list[0].value - bopt.min) / ((float)bopt.max - bopt.min);

				string val = my_dice.opts.base_list[0].value.ToString("0");
				lbSkillNum1.text = val;
				lbSkillNum1_1.text = val;
				lbSkillNum1_2.text = val;

				// Only options of type SectionUpgrage add to the dice-control total shown at the
				// end.
				if (my_dice.opts.base_list[0].dice_opt == DLL_Common.Enums.eDiceOpt.SectionUpgrage)
				{//기본 주사위 제어
					diceControl = diceControl + my_dice.opts.base_list[0].value;
				}
			}
			else
			{
				iconBase1.spriteName = "-";
				Util.FindChildRecursive(go0, "Progress Bar").SetActive(false);
				Util.FindChildRecursive(go0, "Label_SkillNum").SetActive(false);
				Util.FindChildRecursive(go0, "Sprite_Base_DiceSkil_Num").SetActive(false);
				lbDesc2.text = Util.GetCaption("cd_n_dice_desc_40001002");
			}

			// Only the added option picks the effect the preview dice show, so its effect replaces
			// the plain ground set for unowned dice.
			if (my_dice.opts.add_list.Count > 0)
			{
				Util.FindChildRecursive(go1, "Progress Bar").SetActive(true);
				Util.FindChildRecursive(go1, "Label_SkillNum").SetActive(true);
				Util.FindChildRecursive(go1, "Sprite_Base_DiceSkil_Num").SetActive(true);

				OptCaptionDesc baddopt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.add_list[0].dice_opt);

				iconDice2.spriteName = baddopt.opt_icon;
				iconBase2.spriteName = "Frame_Dice_Skill01";
				lbMin2.text = baddopt.opt_min;
				lbMax2.text = baddopt.opt_max;
				lbDesc2.text = Util.GetCaption(baddopt.opt_desc);

				slider2.value = (my_dice.opts.add_list[0].value - baddopt.min) / ((float)baddopt.max - baddopt.min);

				string val = my_dice.opts.add_list[0].value.ToString("0");
				lbSkillNum2.text = val;
				lbSkillNum2_1.text = val;
				lbSkillNum2_2.text = val;

				dice1.SetEffect_Option(baddopt.opt_effect);
				dice2.SetEffect_Option(baddopt.opt_effect);

				if (my_dice.opts.add_list[0].dice_opt == DLL_Common.Enums.eDiceOpt.SectionUpgrage)
				{//추가 주사위 제어
					diceControl = diceControl + my_dice.opts.add_list[0].value;
				}
			}
			else
			{
				iconBase2.spriteName = "-";
				Util.FindChildRecursive(go1, "Progress Bar").SetActive(false);
				Util.FindChildRecursive(go1, "Label_SkillNum").SetActive(false);
				Util.FindChildRecursive(go1, "Sprite_Base_DiceSkil_Num").SetActive(false);
				lbDesc2.text = Util.GetCaption("cd_n_dice_desc_40001002");
			}
		}

		// Worked case: sectionRate 2, a base SectionUpgrage value of 1 and an added one of 3 give
		// 6. Options of other types add nothing.
		UILabel lbDiceControl = Util.FindChildRecursive(goCommon_Dice, "Label_DiceControl_Num").GetComponent<UILabel>();
		lbDiceControl.text = (_card.sectionRate + diceControl).ToString(); // 디자인상 주사위 제어값은 등급 + (기본옵션의 주사위 제어값 + 추가옵션의 주사위 제어값)을 보여준다.
	}
	
	/// <summary>
	/// Shows a crew card as a portrait, an HP value and a grade pad. The grade also selects the
	/// sound effect.
	/// </summary>
	void SetCrew( CrewCardDesc _card )
	{
		UITexture taxTexture = Util.FindChildRecursive( goCrew, "Texture_Character" ).GetComponent< UITexture >();
		// The texture comes from _card's bundle, but the portrait name comes from the table row
		// with the same ID.
		CrewCardDesc card = ConfigData.theCrewCardDataTable.card_list.Find( p => p.cidx == _card.cidx );
		taxTexture.mainTexture = ObjectLoader.Instance.Load( _card.bundle, card.portrait ) as Texture; 

		goCrew.SetActive( true );
		
		int hp_gold = Util.GetCardHPGOLD_ID( _card.cidx );
		if ( hp_gold  < 0 )
		{
			Util.FindChildRecursive( goCrew, "Label_HP_Num" ).GetComponent< UILabel >().text = Util.GetCardLv1HPGOLD_ID( _card.cidx ).ToString();
		}
		else
		{
			Util.FindChildRecursive( goCrew, "Label_HP_Num" ).GetComponent< UILabel >().text = hp_gold.ToString();
		}
		
		SetCommon_CardName( _card.c_name );
		SetCommon_SkillName( _card.c_skill_name );
		SetCommon_CardDesc( _card.c_desc );
		SetCommon_Level( _card.cidx );
		SetCommon_CardLevel( _card.cidx );
		SetCommon_SkillPrime( _card.cidx, _card.c_skill_type );
		SetCommon_SkillList( _card.cidx );
		SetCommon_SkillList_Focus( _card.cidx );

		goPadGrade1.SetActive( false );
		goPadGrade2.SetActive( false );
		goPadGrade3.SetActive( false );
		goPadGrade4.SetActive( false );
		
		// Grades 1 to 4 each have their own pad and sound; any other grade uses the grade 1 pad
		// and sound.
		switch( _card.grade )
		{
			case 1 : 
				goPadGrade1.SetActive( true );
				SoundManager.Instance.PlayEffect_ID( "EF_64", false, false );
				break;
			case 2 : 
				goPadGrade2.SetActive( true );				
				SoundManager.Instance.PlayEffect_ID( "EF_65", false, false );
				break;
			case 3 : 
				goPadGrade3.SetActive( true );
				SoundManager.Instance.PlayEffect_ID( "EF_66", false, false );
				break;
			case 4 : 
				goPadGrade4.SetActive( true );
				SoundManager.Instance.PlayEffect_ID( "EF_67", false, false );
				break;
			default: 
				goPadGrade1.SetActive( true );
				SoundManager.Instance.PlayEffect_ID( "EF_64", false, false );
				break;
		}
	}
	
	/// <summary>
	/// Both name labels always get the same localized caption.
	/// </summary>
	void SetCommon_CardName( string _c_name )
	{
		Util.FindChildRecursive( trCommon, "Label_Name" ).GetComponent< UILabel >().text = Util.GetCaption( _c_name );
		Util.FindChildRecursive( trCommon, "Label_Name01" ).GetComponent< UILabel >().text = Util.GetCaption( _c_name );
	}
	
	void SetCommon_SkillName( string _c_skill_name )
	{
		Util.FindChildRecursive( trCommon, "Label_Skill_Name" ).GetComponent< UILabel >().text = Util.GetCaption( _c_skill_name );
	}

	void SetCommon_CardDesc( string _c_desc )
	{
		Util.FindChildRecursive( trCommon, "Label_Skill_Description" ).GetComponent< UILabel >().text = Util.GetCaption( _c_desc );
	}
	
	/// <summary>
	/// Levels above 0 are written through the caption format; 0 or below leaves the label empty.
	/// </summary>
	void SetCommon_Level( int _cidx )
	{
		int level = Util.GetCardLevel_ID( _cidx );
		if ( level > 0 )
		{
			Util.FindChildRecursive( trCommon, "Label_Level7" ).GetComponent< UILabel >().text = string.Format( Util.GetCaption( "caption_all_113" ), Util.GetCardLevel_ID( _cidx ) );
		}
		else
		{
			Util.FindChildRecursive( trCommon, "Label_Level7" ).GetComponent< UILabel >().text = string.Empty;
		}
	}
	
	// progress_value = cur_count / max_count
	void SetCommon_CardLevel( int _cidx )
	{
		int cur_count = Util.GetCardCurCount_ID( _cidx );
		int max_count = Util.GetCardMaxCount_ID( _cidx );

		
		if ( cur_count < 1 || max_count == 0 )
		{
			progress.value = 0f;
		}
		else
		{
			progress.value = (float)cur_count / (float)max_count;	
		}	
		
		// The max check comes after the ratio, so max -1 always wins and the bar shows full.
		if ( max_count == -1 )
		{
			progress.value = 1f;
		}
		
		if ( max_count == -1 )
		{
			lbCardCount.text = "max";
		}
		else
		{
			lbCardCount.text = cur_count.ToString() + "/" + max_count.ToString();
		}

		if ( progress.value < 1f )
		{
			anim_progress.Play( "character_detail_progress_idle", 0, 0f );
		}
		else
		{
			anim_progress.Play( "character_detail_progress_full_idle", 0, 0f );
		}
		
		if ( Util.IsMyCard_ID( _cidx ) == false )
		{
			lbCardCount.text = Util.GetCaption( "deck_unlock_crew" );
		}
	}
	
	/// <summary>
	/// Writes the active skill's effect descriptions and icons. If the card has no current skill
	/// (-1), its level 1 skill is used. When no effect table has rows for that ID, the method
	/// returns and leaves the previous text and icons in place.
	/// </summary>
	void SetCommon_SkillPrime( int _cidx, string _c_skill_type )
	{
		int skill_id = Util.GetCardCurSkill_ID( _cidx );

		List< CardSkillEffectDesc > listCaptain;
		List< CardSkillEffectDesc > listShip;
		List< CardSkillEffectDesc > listCrew;
		List< CardSkillEffectDesc > listCur = null;

		if ( skill_id == -1 )
		{
			skill_id = Util.GetCardLv1Skill_ID( _cidx );

			listCaptain = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll( p => p.sid == skill_id );
			listShip = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll( p => p.sid == skill_id );
			listCrew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll( p => p.sid == skill_id );
		}
		else
		{
			listCaptain = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll( p => p.sid == skill_id );
			listShip = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll( p => p.sid == skill_id );
			listCrew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll( p => p.sid == skill_id );
		}
		
		// The effect tables are checked in order, and a later match replaces an earlier one, so
		// crew rows win over ship rows and ship rows over captain rows.
		if ( listCaptain.Count > 0 )
		{
			listCur = listCaptain;
		}
		if ( listShip.Count > 0 )
		{
			listCur = listShip;
		}
		if ( listCrew.Count > 0 )
		{
			listCur = listCrew;
		}
		if ( listCur == null )
		{
			return;
		}

		UISprite sp_icon1 = null;
		UISprite sp_icon2 = null;
		Transform trSkill = Util.FindChildRecursive( trCommon, "Skill" ).transform;
		// One effect uses the single-icon child 0. Two or more use child 1, which has two icons,
		// and only the first two effects get an icon.
		if ( listCur.Count < 2 )
		{
			trSkill.GetChild( 0 ).gameObject.SetActive( true );
			trSkill.GetChild( 1 ).gameObject.SetActive( false );
			
			sp_icon1 = trSkill.GetChild( 0 ).GetComponent< UISprite >();
		}
		else
		{
			trSkill.GetChild( 0 ).gameObject.SetActive( false );
			trSkill.GetChild( 1 ).gameObject.SetActive( true );
			
			sp_icon1 = trSkill.GetChild( 1 ).GetChild( 0 ).GetComponent< UISprite >();
			sp_icon2 = trSkill.GetChild( 1 ).GetChild( 1 ).GetComponent< UISprite >();
		}
		
		int index = 0;
		// Util.sb is a shared builder, so it is cleared before use.
		Util.sb.Remove( 0, Util.sb.Length );

		foreach( CardSkillEffectDesc skill in listCur )
		{
			// Each effect's caption is a format string whose {0} to {4} placeholders take ev1 to
			// ev5.
			Util.sb.Append( string.Format( Util.GetCaption( skill.c_skill_desc ), skill.ev1, skill.ev2, skill.ev3, skill.ev4, skill.ev5 ) );
			
			if ( index == 0 )
			{
				sp_icon1.spriteName = skill.icon1;
				
				// A line break is added only after the first description, and only when more than
				// one effect follows.
				if ( listCur.Count > 1 )
				{
					Util.sb.AppendLine();
				}
			}
			if ( index == 1 )
			{
				sp_icon2.spriteName = skill.icon1;
			}
			index++;
		}
		
		Util.FindChildRecursive( trCommon, "Label_Skill0_Description00" ).GetComponent< UILabel >().text = Util.sb.ToString();
	}

	/// <summary>
	/// Adds one row per level above 1 from whichever level tables contain the ID, in table order,
	/// then lays the grid out and scrolls back to the start. Rows are appended, so Close has to
	/// clear them between opens.
	/// </summary>
	void SetCommon_SkillList( int _cidx )
	{
		List< CaptainCardLevelStatDesc > listCaptain = ConfigData.theCaptainCardDataTable.card_lvlist.FindAll( p => p.cidx == _cidx );
		foreach( CaptainCardLevelStatDesc card in listCaptain )
		{
			if ( card.clv == 1 )
			{
				continue;
			}
			
			GameObject goPop = Instantiate( pre_upgrade ) as GameObject;
			goPop.GetComponent< Controller_Popup_Character_Detail_LvUpgrade >().SetLvUpgrade( card );
			
			Util.AttachTransform( goPop, grid_upgrade.transform );
		}

		List< ShipCardLevelStatDesc > listShip = ConfigData.theShipCardDataTable.card_lvlist.FindAll( p => p.cidx == _cidx );
		foreach( ShipCardLevelStatDesc card in listShip )
		{
			if ( card.lv == 1 )
			{
				continue;
			}

			GameObject goPop = Instantiate( pre_upgrade ) as GameObject;
			goPop.GetComponent< Controller_Popup_Character_Detail_LvUpgrade >().SetLvUpgrade( card );

			Util.AttachTransform( goPop, grid_upgrade.transform );
		}

		List< CrewCardLevelStatDesc > listCrew = ConfigData.theCrewCardDataTable.card_lvlist.FindAll( p => p.cidx == _cidx );
		foreach( CrewCardLevelStatDesc card in listCrew )
		{
			if ( card.clv == 1 )
			{
				continue;
			}
			
			GameObject goPop = Instantiate( pre_upgrade ) as GameObject;
			goPop.GetComponent< Controller_Popup_Character_Detail_LvUpgrade >().SetLvUpgrade( card );
			
			Util.AttachTransform( goPop, grid_upgrade.transform );
		}
		
		grid_upgrade.Reposition();
		scroll_upgrade.ResetPosition();
	}
	
	/// <summary>
	/// Centres the level-row list on the row at index level - 1. Level 1 has no row, so if the
	/// table lists levels in ascending order this is the next level up: level 3 gives index 2, the
	/// row for level 4. Levels below 1 count as 1, and the index is capped at the last row.
	/// </summary>
	void SetCommon_SkillList_Focus( int _cidx )
	{
		int level = Util.GetCardLevel_ID( _cidx );
		if ( level < 1 )
		{
			level = 1;
		}

		if ( level - 1 >= grid_upgrade.transform.childCount )
		{
			level = grid_upgrade.transform.childCount;
		}

		center_step.currentIndex = level - 1;
		center_step.CenterOn( grid_upgrade.GetChild( level - 1 ) );
	}

	/// <summary>
	/// Writes the daily-shop prices and the remaining-count caption. It does nothing when there is
	/// no shop data or when the page did not come from the shop (dailyOrderID 0).
	/// </summary>
	void SetCommon_CardPrice()
	{
		if ( MyUserData.instance.srvShop == null )
		{
			return;
		}

		if ( dailyOrderID == 0 )
		{
			return;
		}
		
		// A missing order entry blanks the price labels instead of reading its items.
		if ( MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ] == null )
		{
			Util.FindChildRecursive( goCommon, "Button_Buy10" ).transform.GetChild( 1 ).GetComponent< UILabel >().text = string.Empty;
			Util.FindChildRecursive( goCommon, "Button_Buy1" ).transform.GetChild( 3 ).GetComponent< UILabel >().text = string.Empty;
			Util.FindChildRecursive( goCommon, "Button_Buy10" ).transform.GetChild( 3 ).GetComponent< UILabel >().text = string.Empty;
		}
		else
		{
			// 사용자가 가지고 있는 해당 카드 갯수
			int remain_card_cnt = Util.GetRemainCardCount( MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].itm.v1 );
			// 상점에서 판매가능한 갯수
			int remain_price_cnt = MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].BCI.remaincnt;

			// Same smaller-of-two rule as Complete_Sell, so the caption and the sold-out state
			// agree.
			int remain_cnt = remain_card_cnt < remain_price_cnt ? remain_card_cnt : remain_price_cnt;
		
			Util.FindChildRecursive( goCommon, "Button_Buy10" ).transform.GetChild( 1 ).GetComponent< UILabel >().text = string.Format( Util.GetCaption( "lobby_shop_caption014" ), remain_cnt );
			// Item 0 is the single purchase and item 1 is the bulk purchase; the button labels
			// show their prices in the matching order.
			Util.FindChildRecursive( goBt2, "Button_Buy1" ).transform.GetChild( 3 ).GetComponent< UILabel >().text = MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].price.a.ToString("N0");	
			Util.FindChildRecursive( goBt2, "Button_Buy10" ).transform.GetChild( 3 ).GetComponent< UILabel >().text = MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 1 ].price.a.ToString("N0");
		}
	}

	// 골드값
	// card_cur_count = user_card_count
	// card_total_count = 사용자 카드 레벨의 total 값
	// card_upgrade_price = user_card_lvl + 1 레벨의 업데이트 대상 골드 값
	void SetCommon_CardUpgrade()
	{
		UILabel goldNum1 = Util.FindChildRecursive( Util.FindChildRecursive( goBt2, "Button_Upgrade" ), "Label_LobbyGold_Num" ).GetComponent< UILabel >();
		UILabel goldNum2 = Util.FindChildRecursive( Util.FindChildRecursive( goBt1, "Button_Upgrade" ), "Label_LobbyGold_Num" ).GetComponent< UILabel >();
		
		int price = Util.GetCardUpgradePrice_ID( m_index );
		
		if ( price < 0 )
		{
			Util.FindChildRecursive( progress.gameObject, "Foreground_red" ).SetActive( true );

			goldNum1.text = "max";
			goldNum2.text = "max";
		}
		else
		{
			goldNum1.text = price.ToString();
			goldNum2.text = price.ToString();
		}
	}
	
	/// <summary>
	/// Rebuilds the parts of the page that change after a buy or upgrade: level text, skill text,
	/// each level row, upgrade prices, list focus and shop prices. It does not touch the card-count
	/// bar, so a running bar tween is not overwritten.
	/// </summary>
	public override void PageRefresh( string _name )
	{
		SetCommon_Level( m_index );
		SetCommon_SkillPrime( m_index, m_skill_type );
		
		int count = grid_upgrade.transform.childCount;
		for ( int i = 0; i < count; ++i )
		{
			// Each level row gets the card ID via SendMessage; DontRequireReceiver lets rows
			// without a handler ignore it.
			grid_upgrade.transform.GetChild( i ).SendMessage( "SkillLvUpdate", m_index, SendMessageOptions.DontRequireReceiver );
		}

		SetCommon_CardUpgrade();
		SetCommon_SkillList_Focus( m_index );

		SetCommon_CardPrice();
	}
	
	void SetDisplay()
	{
	}
	
	// { event
	void OnClickClose()
	{
		// Both button layouts are hidden before closing, so the next SetPageData starts from a
		// known state.
		Util.FindChildRecursive( goCommon, "Upgrade" ).SetActive( false );
		Util.FindChildRecursive( goCommon, "Buy" ).SetActive( false );
		
		PageManager.Instance.ClosePage( gameObject.name );
	}
	
	/// <summary>
	/// Steps one row back, clamped at the first row.
	/// </summary>
	void OnClickPre()
	{
		center_step.currentIndex--;
		if ( center_step.currentIndex < 0 )
		{
			center_step.currentIndex = 0;
		}

		center_step.CenterOn( center_step.transform.GetChild( center_step.currentIndex ) );
	}
	
	/// <summary>
	/// Steps one row forward, clamped at the last child of the grid.
	/// </summary>
	void OnClickNext()
	{
		center_step.currentIndex++;
		if ( center_step.currentIndex > center_step.transform.childCount - 1 )
		{
			center_step.currentIndex = center_step.transform.childCount - 1;
		}
		
		center_step.CenterOn( center_step.transform.GetChild( center_step.currentIndex ) );
	}

	/// <summary>
	/// Validates, charges and applies an upgrade locally, then sends it to the server. No next
	/// level shows an error popup with result code 23; too few cards shows code 24; too little gold
	/// opens the shortfall popup. Otherwise the gold, level and card count are changed in the local
	/// data before the request.
	/// </summary>
	void OnClickUpgrade()
	{
		long price = Util.GetCardUpgradePrice_ID( m_index );
		
		int max_count = Util.GetCardMaxCount_ID( m_index );
		int cur_count = Util.GetCardCurCount_ID( m_index );

		if ( price < 0 || max_count < 0  )
		{
			GS2C.CommonErrorResponse res = new GS2C.CommonErrorResponse();
			res.reqn = 0;
			res.emsg = null;
			res.rt = 23;
			
			PageManager.Instance.OpenPageParam<GS2C.CommonErrorResponse>( "Popup_Common0", res );
			
			PageManager.Instance.GetPageGameObject( "Popup_Common0" ).GetComponent< PageController_Lobby_Popup_Common0 >().SetButton( Util.GetCaption( "common_popup_btn01" ), string.Empty );
			PageManager.Instance.GetPageGameObject( "Popup_Common0" ).SendMessage( "SetTitle", Util.GetCaption( "caption_all_133" ), SendMessageOptions.DontRequireReceiver );
			return;
		}

		// Upgrading needs at least max_count cards: 8 owned against 10 needed stops here.
		if ( max_count > cur_count )
		{
			GS2C.CommonErrorResponse res = new GS2C.CommonErrorResponse();
			res.reqn = 0;
			res.emsg = null;
			res.rt = 24;
			
			PageManager.Instance.OpenPageParam<GS2C.CommonErrorResponse>( "Popup_Common0", res );
			
			PageManager.Instance.GetPageGameObject( "Popup_Common0" ).GetComponent< PageController_Lobby_Popup_Common0 >().SetButton( Util.GetCaption( "common_popup_btn01" ), string.Empty );
			PageManager.Instance.GetPageGameObject( "Popup_Common0" ).SendMessage( "SetTitle", Util.GetCaption( "caption_all_133" ), SendMessageOptions.DontRequireReceiver );
			return;
		}

		// The popup receives the shortfall: a price of 5000 with 3200 gold passes 1800.
		if ( price > MyUserData.instance.srvData.fcPack.GOLD.Currency )
		{
			PageManager.Instance.OpenPageParam<long>( "Popup_Notenough", price - MyUserData.instance.srvData.fcPack.GOLD.Currency );
			return;
		}
		
		RewardType card_type = RewardType.None;
		long sid = 0;

		// Gold is taken from free_cur locally, while the check above reads Currency.
		MyUserData.instance.srvData.fcPack.GOLD.free_cur -= price;

		// Each list that holds the ID gets its level raised by one and its count reduced by the
		// cards spent: Cnt 12 with max 10 becomes Lv + 1 and Cnt 2. If no list matches, the
		// request goes out with RewardType.None and sid 0.
		int captainCount = MyUserData.instance.srvData.captainCardList.Count;
		for ( int i = 0; i < captainCount; ++i  )
		{
			if ( MyUserData.instance.srvData.captainCardList[ i ].ID == m_index )
			{
				card_type = RewardType.CARD_CAPTAIN;
				sid = MyUserData.instance.srvData.captainCardList[ i ].SID;
				MyUserData.instance.srvData.captainCardList[ i ].Lv++;
				MyUserData.instance.srvData.captainCardList[ i ].Cnt -= max_count;
				break;
			}
		}

		int shipCount = MyUserData.instance.srvData.shipCardList.Count;
		for ( int i = 0; i < shipCount; ++i  )
		{
			if ( MyUserData.instance.srvData.shipCardList[ i ].ID == m_index )
			{
				card_type = RewardType.CARD_SHIP;
				sid = MyUserData.instance.srvData.shipCardList[ i ].SID;
				MyUserData.instance.srvData.shipCardList[ i ].Lv++;
				MyUserData.instance.srvData.shipCardList[ i ].Cnt -= max_count;
				break;
			}
		}

		int crewCount = MyUserData.instance.srvData.crewCardList.Count;
		for ( int i = 0; i < crewCount; ++i  )
		{
			if ( MyUserData.instance.srvData.crewCardList[ i ].ID == m_index )
			{
				card_type = RewardType.CARD_CREW;
				sid = MyUserData.instance.srvData.crewCardList[ i ].SID;
				MyUserData.instance.srvData.crewCardList[ i ].Lv++;
				MyUserData.instance.srvData.crewCardList[ i ].Cnt -= max_count;
				break;
			}
		}
		
		ShowUpgradeFX();

		SoundManager.Instance.PlayEffect_ID( "EF_57", false, false );
		
		WebSocketStateLobby.Instance.Request_Card_Upgrade( card_type, sid );
	}
	
	/// <summary>
	/// Only an owned card that is not already in the deck can be equipped. The page closes before
	/// the lobby takes over with the card ID.
	/// </summary>
	void OnClickEquip()
	{
		if(Util.IsMyCard_ID(m_index) == false)
		{
			return;
		}

		if(Util.IsMyDeckCard_ID(m_index) == true)
		{
			return;
		}

		PageManager.Instance.ClosePage( gameObject.name );

		LobbyGUIManager.Instance.OnClickCardUse( m_index ); 
	}

	/// <summary>
	/// Closes this popup before the lobby opens the dice shop.
	/// </summary>
	void OnClickGoShop()
	{
		PageManager.Instance.ClosePage(gameObject.name);

		LobbyGUIManager.Instance.OnClickShop_Dice();
	}
	// } event
	
	void OnClickBuy1()
	{
		// Single daily purchase. It compares item 0's price against gold, takes the gold off
		// locally and refreshes the lobby gold display, picks the single-buy effect and sound,
		// then sends a date check; the purchase is sent from the callback.
		if ( MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].price.a > MyUserData.instance.srvData.fcPack.GOLD.Currency )
		{
			PageManager.Instance.OpenPageParam<long>( "Popup_Notenough", MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].price.a - MyUserData.instance.srvData.fcPack.GOLD.Currency );
			return;
		}
		
		MyUserData.instance.srvData.fcPack.GOLD.free_cur -= MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].price.a;
		LobbyGUIManager.Instance.SetGold();

		buyEffectName = "FX_card_buy";
		buySoundName = "EF_1069";
		
		DeleGenericNoParam dele = new DeleGenericNoParam( CompleteBuyDaily1Card );
		WebSocketStateLobby.Instance.Request_Shop_CheckDate(ShopCorner.DailyCard, MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].SICODE, dele );
	}

	/// <summary>
	/// Date-check callback that sends a buy of quantity 1 for item 0 of the stored order.
	/// </summary>
	void CompleteBuyDaily1Card()
	{
		WebSocketStateLobby.Instance.Request_Shop_DailyCard_Buy( 1, MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 0 ].SICODE, MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].order_id );
	}
	
	/// <summary>
	/// Bulk daily purchase. It follows the single-buy flow but uses item 1's price and code and
	/// picks the bulk effect and sound.
	/// </summary>
	void OnClickBuyAll()
	{
		if ( MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 1 ].price.a > MyUserData.instance.srvData.fcPack.GOLD.Currency )
		{
			PageManager.Instance.OpenPageParam<long>( "Popup_Notenough", MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 1 ].price.a - MyUserData.instance.srvData.fcPack.GOLD.Currency );
			return;
		}
		
		MyUserData.instance.srvData.fcPack.GOLD.free_cur -= MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 1 ].price.a;
		LobbyGUIManager.Instance.SetGold();
		
		buyEffectName = "FX_card_buy_10";
		buySoundName = "EF_1070";
		
		DeleGenericNoParam dele = new DeleGenericNoParam( CompleteBuyDailyAllCard );
		WebSocketStateLobby.Instance.Request_Shop_CheckDate(ShopCorner.DailyCard, MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 1 ].SICODE, dele );
	}
	
	/// <summary>
	/// The quantity is the order's remaining shop count read when the callback runs, not a fixed
	/// 10.
	/// </summary>
	void CompleteBuyDailyAllCard()
	{
		WebSocketStateLobby.Instance.Request_Shop_DailyCard_Buy( MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].BCI.remaincnt, MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].itmList[ 1 ].SICODE, MyUserData.instance.srvShop.theDailyCardCorner.innerList[ dailyOrderID ].order_id );
	}

	/// <summary>
	/// Buys the shop dice. Gold-priced dice follow the same check, local deduction and date-check
	/// flow as the card purchases.
	/// </summary>
	void OnClickBuyDice()
	{
		if (dice_shop == null)
		{
			return;
		}

		if (dice_shop.price_type == RewardType.GOLD)
		{
			if (dice_shop.price_v1 > MyUserData.instance.srvData.fcPack.GOLD.Currency)
			{
				PageManager.Instance.OpenPageParam<long>("Popup_Notenough", dice_shop.price_v1 - MyUserData.instance.srvData.fcPack.GOLD.Currency);
				return;
			}

			MyUserData.instance.srvData.fcPack.GOLD.free_cur -= dice_shop.price_v1;
			LobbyGUIManager.Instance.SetGold();

			DeleGenericNoParam dele_gold = new DeleGenericNoParam(CompleteBuyDice);
			WebSocketStateLobby.Instance.Request_Shop_CheckDate(ShopCorner.Dice, dice_shop.SICODE, dele_gold);
			return;
		}

		// Other dice are paid in gems; too few opens a prompt whose confirm goes to the gem shop.
		if (dice_shop.price_v1 > MyUserData.instance.srvData.fcPack.GEM.Currency)
		{
			PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_gem_shop);
			PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
			return;
		}
		else
		{
			// Gems are taken off locally and the lobby gem display is refreshed before the date
			// check.
			MyUserData.instance.srvData.fcPack.GEM.free_cur -= dice_shop.price_v1;
			LobbyGUIManager.Instance.SetGem();

			DeleGenericNoParam dele = new DeleGenericNoParam(CompleteBuyDice);
			WebSocketStateLobby.Instance.Request_Shop_CheckDate(ShopCorner.Dice, dice_shop.SICODE, dele);
		}
	}

	/// <summary>
	/// Result of the gem-shortage prompt. A value below 1 means the prompt was dismissed without
	/// confirming; otherwise every page closes and the gem shop opens.
	/// </summary>
	void ResultMoveGemShop(int _value)
	{
		if (_value < 1)
		{
			return;
		}

		PageManager.Instance.AllClose();
		LobbyGUIManager.Instance.OnClickShop_Gem();
	}

	/// <summary>
	/// The purchase is sent only after the date check calls back, using the stored product code.
	/// </summary>
	void CompleteBuyDice()
	{
		WebSocketStateLobby.Instance.Request_Shop_Dice_Buy(dice_shop.SICODE);
	}

	/// <summary>
	/// Rerolls the owned dice's options. The price row for m_index must exist. Too few gems opens
	/// the gem-shop prompt; otherwise the request goes out with the player's dice SID, and no gems
	/// are taken locally here.
	/// </summary>
	void OnClickReroll()
	{
		MoveDicePriceDesc price_list = ConfigData.theDiceDataTable.movedice_price_list.Find(p => p.idx == m_index);

		if (price_list.reroll_value > MyUserData.instance.srvData.fcPack.GEM.Currency)
		{
			PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_gem_shop);
			PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
		}
		else
		{
			DLL_Common.UserAssets.DiceItem my_dice = MyUserData.instance.srvData.diceList.Find(p => p.ID == m_index);
			WebSocketStateLobby.Instance.Request_Dice_Reroll(my_dice.SID);
		}
	}

	/// <summary>
	/// Turning each effect off and then on restarts it even if it is still playing. Only containers
	/// visible in the hierarchy get the effect.
	/// </summary>
	void ShowUpgradeFX()
	{
		if ( goCaptain.activeInHierarchy == true )
		{
			Util.FindChildRecursive( goCaptain, "FX_upgrade_detailpage" ).gameObject.SetActive( false );
			Util.FindChildRecursive( goCaptain, "FX_upgrade_detailpage" ).gameObject.SetActive( true );
		}
		if ( goShip.activeInHierarchy == true )
		{
			Util.FindChildRecursive( goShip, "FX_upgrade_detailpage" ).gameObject.SetActive( false );
			Util.FindChildRecursive( goShip, "FX_upgrade_detailpage" ).gameObject.SetActive( true );
		}
		if ( goCrew.activeInHierarchy == true )
		{
			Util.FindChildRecursive( goCrew, "FX_upgrade_detailpage" ).gameObject.SetActive( false );
			Util.FindChildRecursive( goCrew, "FX_upgrade_detailpage" ).gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Plays the effect named by buyEffectName, so the single and bulk purchases restart different
	/// effect objects.
	/// </summary>
	void ShowBuyFX()
	{
		if ( goCaptain.activeInHierarchy == true )
		{
			Util.FindChildRecursive( goCaptain, buyEffectName ).gameObject.SetActive( false );
			Util.FindChildRecursive( goCaptain, buyEffectName ).gameObject.SetActive( true );
		}
		if ( goShip.activeInHierarchy == true )
		{
			Util.FindChildRecursive( goShip, buyEffectName ).gameObject.SetActive( false );
			Util.FindChildRecursive( goShip, buyEffectName ).gameObject.SetActive( true );
		}
		if ( goCrew.activeInHierarchy == true )
		{
			Util.FindChildRecursive( goCrew, buyEffectName ).gameObject.SetActive( false );
			Util.FindChildRecursive( goCrew, buyEffectName ).gameObject.SetActive( true );
		}
	}
		
	/// <summary>
	/// Animates the card-count bar from the count before the purchase to the count after it, then
	/// refreshes the page and the sold-out state. If nothing was received, it only logs and
	/// returns, with no sound, effect or refresh.
	/// </summary>
	void Handle_Response_Shop_DailyCard_Buy( GS2C.Response_Shop_DailyCard_Buy _res )
	{
		if ( _res.updateinfo.rcvinfos.Count < 1 )
		{
			Util.Log( "받은 카드가 없습니다.", LogOption.Red );
			return;
		}
		
		SoundManager.Instance.PlayEffect_ID( buySoundName, false, false );
		ShowBuyFX();

		// The first received entry supplies the card ID (v1) and the amount gained (v2). The
		// previous count is taken back out of the current one: 7 now after gaining 3 gives 4.
		int cur_cnt = Util.GetCardCurCount_ID( _res.updateinfo.rcvinfos[ 0 ].v1 );
		int pre_cnt = cur_cnt - _res.updateinfo.rcvinfos[ 0 ].v2;
		
		int get_count = _res.updateinfo.rcvinfos[ 0 ].v2;
		m_max_count = Util.GetCardMaxCount_ID( _res.updateinfo.rcvinfos[ 0 ].v1 );

		// Float division, so a max of 0 raises no exception; the checks below replace the result
		// for 0 and -1.
		progress.value = (float)pre_cnt / (float)m_max_count;
		
		if ( m_max_count == 0 )
		{
			progress.value = 0f;
		}
		
		if ( m_max_count == -1 )
		{
			progress.value = 1f;
		}
		
		// Tween length in seconds grows with the share of a level gained, clamped to 0.1 to 1.
		// Gaining 3 of 10 takes 0.3 s, gaining 20 of 10 takes 1 s, and at max level the gain is
		// measured against 100.
		float tween = 1f;
		if ( m_max_count < 0 )
		{			
			lbCardCount.text = "max";
			tween = (float)get_count / (float)100;
		}
		else
		{
			lbCardCount.text = pre_cnt.ToString( "0" ) + "/" + m_max_count.ToString();
			tween = (float)get_count / (float)m_max_count;
		}
		
		if ( tween > 1f )
		{
			tween = 1f;
		}
		if ( tween < 0.1f ) // float tweening 중 value 값이 너무 세밀해서 진행이 되지 않음
		{
			tween = 0.1f;
		}
		
		// The tween steps from the old count to the new one and calls OnShopProgressbar with each
		// value.
		Tweener t = DOVirtual.Float( pre_cnt, cur_cnt, tween, OnShopProgressbar ).SetEase( Ease.Linear );

		PageRefresh(string.Empty);
		
		Complete_Sell();
	}
	
	/// <summary>
	/// Per-step callback of the purchase tween. It shows the whole-number count against m_max_count
	/// and the matching bar value. Reaching full plays the full animation once: if the animator is
	/// already in the full or full idle state, it returns so the animation is not restarted on
	/// every step.
	/// </summary>
	void OnShopProgressbar( float _value )
	{
		if ( m_max_count < 0 )
		{
			lbCardCount.text = "max";
		}
		else
		{
			lbCardCount.text = _value.ToString("0") + "/" + m_max_count.ToString();
		}
		
		if ( m_max_count > 0 )
		{
			progress.value = (_value / (float)m_max_count);
		}
		if ( m_max_count == 0 )
		{
			progress.value = 0f;
		}		
		if ( m_max_count < 0 )
		{
			progress.value = 1f;
		}

		if ( progress.value < 1f )
		{
			anim_progress.Play( "character_detail_progress_idle", 0, 0f );
		}
		else
		{
			if ( anim_progress.GetCurrentAnimatorStateInfo( 0 ).IsName( "character_detail_progress_full" ) == true )
			{
				return;
			}
			
			if ( anim_progress.GetCurrentAnimatorStateInfo( 0 ).IsName( "character_detail_progress_full_idle" ) == true )
			{
				return;
			}

			Debug.Log( "character_detail_progress_full" );
			anim_progress.Play( "character_detail_progress_full", 0, 0f );
		}
	}
	
	/// <summary>
	/// Redraws the card after the server confirms an upgrade. It refreshes the HP and charge labels
	/// of the synced card type, runs the bar tween and refreshes the page. When the new level adds
	/// starting gold, it disables the upgrade buttons and starts the gold animation.
	/// </summary>
	void Handle_Response_Card_Upgrade( GS2C.Response_Card_Upgrade _res )
	{
		// pre_cnt is read after OnClickUpgrade already took the spent cards off locally, and
		// cur_cnt stays 0. The tween therefore runs from 0 up to the count now held.
		int index = Util.GetCardID_SID( _res.ctype, _res.card_sid );
		
		int pre_cnt = Util.GetCardCurCount_ID( index );
		int cur_cnt = 0;

		m_max_count = Util.GetCardMaxCount_ID( index );
		
		int total_count = 0;

		change_ingold = 0;
		
		// Each synced card type overwrites total_count and change_ingold, so if several were
		// present the last one (crew) would be used.
		if ( _res.synch_captainCard != null )
		{
			total_count = _res.synch_captainCard.Cnt;
			
			int hp_gold = Util.GetCardHPGOLD_ID( _res.synch_captainCard.ID );
			if ( hp_gold  < 0 )
			{
				Util.FindChildRecursive( goCaptain, "Label_HP_Num" ).GetComponent< UILabel >().text = Util.GetCardLv1HPGOLD_ID( _res.synch_captainCard.ID ).ToString();
			}
			else
			{
				Util.FindChildRecursive( goCaptain, "Label_HP_Num" ).GetComponent< UILabel >().text = hp_gold.ToString();
			}
			
			int charge_up = Util.GetCardChargUP_ID( _res.synch_captainCard.ID );
			if ( charge_up  < 0 )
			{
				Util.FindChildRecursive( goCaptain, "Label_Coolturn_Num" ).GetComponent< UILabel >().text = Util.GetCardLv1ChargUP_ID( _res.synch_captainCard.ID ).ToString();
			}
			else
			{
				Util.FindChildRecursive( goCaptain, "Label_Coolturn_Num" ).GetComponent< UILabel >().text = charge_up.ToString();
			}
		
			change_ingold = Util.GetCardChangeGold_ID( _res.synch_captainCard.ID );
		}

		if ( _res.synch_shipCard != null )
		{
			total_count = _res.synch_shipCard.Cnt;
			
			int charge_up = Util.GetCardChargUP_ID( _res.synch_shipCard.ID );
			if ( charge_up  < 0 )
			{
				Util.FindChildRecursive( goShip, "Label_Coolturn_Num" ).GetComponent< UILabel >().text = Util.GetCardLv1ChargUP_ID( _res.synch_shipCard.ID ).ToString();
			}
			else
			{
				Util.FindChildRecursive( goShip, "Label_Coolturn_Num" ).GetComponent< UILabel >().text = charge_up.ToString();
			}
			
			change_ingold = Util.GetCardChangeGold_ID( _res.synch_shipCard.ID );
		}

		if ( _res.synch_crewCard != null )
		{
			total_count = _res.synch_crewCard.Cnt;
			
			int hp_gold = Util.GetCardHPGOLD_ID( _res.synch_crewCard.ID );
			if ( hp_gold  < 0 )
			{
				Util.FindChildRecursive( goCrew, "Label_HP_Num" ).GetComponent< UILabel >().text = Util.GetCardLv1HPGOLD_ID( _res.synch_crewCard.ID ).ToString();
			}
			else
			{
				Util.FindChildRecursive( goCrew, "Label_HP_Num" ).GetComponent< UILabel >().text = hp_gold.ToString();
			}
			
			change_ingold = Util.GetCardChangeGold_ID( _res.synch_crewCard.ID );
		}
		
		progress.value = (float)cur_cnt / (float)m_max_count;
		
		if ( m_max_count == 0 )
		{
			progress.value = 0f;
		}
		
		if ( m_max_count == -1 )
		{
			progress.value = 1f;
		}
		
		float tween = 1f;
		if ( m_max_count < 0 )
		{			
			lbCardCount.text = "max";
			tween = (float)total_count / (float)100;
		}
		else
		{
			lbCardCount.text = cur_cnt.ToString( "0" ) + "/" + m_max_count.ToString();
			// Same 0.1 to 1 second clamp as the purchase tween, here scaled by the synced card
			// count.
			tween = (float)total_count / (float)m_max_count;
		}
		
		if ( tween > 1f )
		{
			tween = 1f;
		}
		if ( tween < 0.1f ) // float tweening 중 value 값이 너무 세밀해서 진행이 되지 않음
		{
			tween = 0.1f;
		}

		// The animator's "full" flag is set from the current count's ratio before the upgrade
		// animation restarts from time 0.
		if ( (float)pre_cnt / (float)m_max_count < 1f )
		{
			anim_progress.SetBool( "full", false ); 
		}
		else
		{
			anim_progress.SetBool( "full", true );
		}
		anim_progress.Play( "character_detail_progress_full_upgrade", 0, 0f ); 
		
		Tweener t = DOVirtual.Float( cur_cnt, pre_cnt, tween, OnUpgradeProgressbar ).SetEase( Ease.Linear );
		
		PageRefresh( string.Empty );
		
		if ( change_ingold > 0 )
		{
			// Coroutines cannot be started on an inactive object, so the two-second fallback that
			// re-enables the buttons only runs while the page is shown.
			if ( gameObject.activeInHierarchy == true )
			{
				StopCoroutine( "AutoBTEnable" );
				StartCoroutine( "AutoBTEnable" );
			}
			
			upgrade1.enabled = false;
			upgrade2.enabled = false;
			
			// Starting gold is the base value plus the ingame_gold of every owned card at its
			// current level, capped at the maximum. For example, base 1000 plus 300 and 200 gives
			// 1500. The label first shows the total minus this upgrade's gain (1400 for a gain of
			// 100), and then the gold animation plays.
			long curGameGold = CommonConstraints.BaseValue_InGameGold;
			foreach ( CaptainCardItem card_cap in MyUserData.instance.srvData.captainCardList )
			{
				CaptainCardLevelStatDesc captainCard = ConfigData.theCaptainCardDataTable.card_lvlist.Find( p => p.cidx == card_cap.ID && p.clv == card_cap.Lv );
				if ( captainCard != null )
				{
					curGameGold += captainCard.ingame_gold;
				}
			}
			foreach ( ShipCardItem card_ship in MyUserData.instance.srvData.shipCardList )
			{
				ShipCardLevelStatDesc shipCard = ConfigData.theShipCardDataTable.card_lvlist.Find( p => p.cidx == card_ship.ID && p.lv == card_ship.Lv );
				if ( shipCard != null )
				{
					curGameGold += shipCard.ingame_gold;
				}
			}
			foreach ( CrewCardItem card_crew in MyUserData.instance.srvData.crewCardList )
			{
				CrewCardLevelStatDesc crewCard = ConfigData.theCrewCardDataTable.card_lvlist.Find( p => p.cidx == card_crew.ID && p.clv == card_crew.Lv );
				if ( crewCard != null )
				{
					curGameGold += crewCard.ingame_gold;
				}
			}
			if ( curGameGold > CommonConstraints.BaseValue_InGameGold_Max )
			{
				curGameGold = CommonConstraints.BaseValue_InGameGold_Max;
			}

			long preGameGold = curGameGold - change_ingold;
			cur_gamegold = preGameGold;
			lbGoldNum.text = preGameGold.ToString( "N0" );	
			anim_gold.Play( "character_detail_upgrade_glod", 0, 0f );
		}
	}
	
	/// <summary>
	/// Gives the gain to the lobby, recomputes the same capped starting-gold total and tweens the
	/// label from the old total to the new one over 0.3 s.
	/// </summary>
	void OnAnim_Gamegold_Up_Num()
	{		
		LobbyGUIManager.Instance.GetGameGold( change_ingold );
		
		long curGameGold = CommonConstraints.BaseValue_InGameGold;
		foreach ( CaptainCardItem card_cap in MyUserData.instance.srvData.captainCardList )
		{
			CaptainCardLevelStatDesc captainCard = ConfigData.theCaptainCardDataTable.card_lvlist.Find( p => p.cidx == card_cap.ID && p.clv == card_cap.Lv );
			if ( captainCard != null )
			{
				curGameGold += captainCard.ingame_gold;
			}
		}
		foreach ( ShipCardItem card_ship in MyUserData.instance.srvData.shipCardList )
		{
			ShipCardLevelStatDesc shipCard = ConfigData.theShipCardDataTable.card_lvlist.Find( p => p.cidx == card_ship.ID && p.lv == card_ship.Lv );
			if ( shipCard != null )
			{
				curGameGold += shipCard.ingame_gold;
			}
		}
		foreach ( CrewCardItem card_crew in MyUserData.instance.srvData.crewCardList )
		{
			CrewCardLevelStatDesc crewCard = ConfigData.theCrewCardDataTable.card_lvlist.Find( p => p.cidx == card_crew.ID && p.clv == card_crew.Lv );
			if ( crewCard != null )
			{
				curGameGold += crewCard.ingame_gold;
			}
		}
		if ( curGameGold > CommonConstraints.BaseValue_InGameGold_Max )
		{
			curGameGold = CommonConstraints.BaseValue_InGameGold_Max;
		}

		long preGameGold = curGameGold - change_ingold;
		cur_gamegold = preGameGold;
		lbGoldNum.text = preGameGold.ToString( "N0" );

		Tweener t = DOVirtual.Float( preGameGold, curGameGold, 0.3f, Label_StartingGold_Num ).SetEase( Ease.Linear );
	}

	/// <summary>
	/// The cast drops the fraction (1400.6 becomes 1400), so the label and the lobby display update
	/// once per whole number rather than every frame.
	/// </summary>
	void Label_StartingGold_Num( float _value )
	{
		long value = (long)_value;
		if ( cur_gamegold != value )
		{
			lbGoldNum.text = value.ToString( "N0" );
			
			LobbyGUIManager.Instance.SetDisplayIngameGold( value );
			
			cur_gamegold = value;
		}
	}

	/// <summary>
	/// The end of the gold animation re-enables the upgrade buttons; other animation names are
	/// ignored.
	/// </summary>
	void OnCompleteAnimPage(string _name)
	{
		if (_name.Equals("character_detail_upgrade_glod") == true)
		{ 
			SetUpgradeEnable();
		}
	}
	
	/// <summary>
	/// Also stops the fallback timer, so it cannot fire again after the buttons are already
	/// enabled.
	/// </summary>
	void SetUpgradeEnable()
	{
		StopCoroutine("AutoBTEnable");
		upgrade1.enabled = true;
		upgrade2.enabled = true;
	}

	/// <summary>
	/// Fallback that re-enables the upgrade buttons two seconds after an upgrade, in case the gold
	/// animation never reports its end.
	/// </summary>
	IEnumerator AutoBTEnable()
	{    
		yield return Util.GetWaitForSeconds(2f);
		upgrade1.enabled = true;
		upgrade2.enabled = true;
	}

	/// <summary>
	/// The purchase is already applied when this arrives, so the page is redrawn from dice_shop
	/// before the result popup opens with the dice ID.
	/// </summary>
	void Handle_Response_Shop_Dice_Buy(GS2C.Response_Shop_Dice_Buy _res)
	{
		SetRefreshDicePage();
		PageManager.Instance.OpenPageParam("Popup_Dice_Purchase_Result", dice_shop.itm_v1);
	}

	/// <summary>
	/// Animates both option slots from their current state to the post-reroll values over 0.3 s.
	/// The starting numbers come from the sliders: baseMax 30 with the slider at 0.5 starts the
	/// text at 15.
	/// </summary>
	void AfterReroll()
	{
		//변경 전 제원
		float beforeBaseOptValue = baseMax * slider1.value;
		float beforeAddOptValue = addMax * slider2.value;

		//변경 후 제원
		Tweener base_prog = DOVirtual.Float(slider1.value, afterBaseOptValue/baseMax, 0.3f, OptionBaseProgress).SetEase( Ease.Linear );
		Tweener add_prog = DOVirtual.Float(slider2.value, afterAddOptValue/addMax, 0.3f, OptionAddProgress).SetEase( Ease.Linear );

		Tweener base_opt = DOVirtual.Float(beforeBaseOptValue, afterBaseOptValue, 0.3f, OptionBaseText).SetEase(Ease.Linear);
		Tweener add_opt = DOVirtual.Float(beforeAddOptValue, afterAddOptValue, 0.3f, OptionAddText).SetEase(Ease.Linear);
	}

	/// <summary>
	/// Opens the reroll popup.
	/// </summary>
	void CompleteProgree()
	{
		PageManager.Instance.OpenPage("Popup_Dice_Reroll", string.Empty);
	}

	void OptionBaseProgress(float _value)
	{ 
		slider1.value = _value;
	}

	/// <summary>
	/// The value is floored, so 14.8 shows as "14" on all three labels of the slot.
	/// </summary>
	void OptionBaseText(float _value)
	{
		string _iValue = Mathf.FloorToInt(_value).ToString("0");

		lbSkillNum1.text = _iValue;
		lbSkillNum1_1.text = _iValue;
		lbSkillNum1_2.text = _iValue;
	}

	void OptionAddProgress(float _value)
	{
		slider2.value = _value;
	}

	void OptionAddText(float _value)
	{
		string _iValue = Mathf.FloorToInt(_value).ToString("0");

		lbSkillNum2.text = _iValue;
		lbSkillNum2_1.text = _iValue;
		lbSkillNum2_2.text = _iValue;
	}

	/// <summary>
	/// Per-step callback of the upgrade tween. It follows the same label and bar rules as
	/// OnShopProgressbar but leaves the animator alone, since the upgrade handler already chose the
	/// animation.
	/// </summary>
	void OnUpgradeProgressbar(float _value)
	{
		if (m_max_count < 0)
		{
			lbCardCount.text = "max";
		}
		else
		{
			lbCardCount.text = _value.ToString("0") + "/" + m_max_count.ToString();
		}

		if (m_max_count > 0)
		{
			progress.value = (_value / (float)m_max_count);
		}
		if (m_max_count == 0)
		{
			progress.value = 0f;
		}
		if (m_max_count < 0)
		{
			progress.value = 1f;
		}
	}
	/// <summary>
	/// Opens the dice skill list popup.
	/// </summary>
	void OnClickDiceInfo()
	{
		PageManager.Instance.OpenPage("Popup_Dice_SkillList", string.Empty);
	}

	public void PageAnimFinish()
	{
	}

	 public override void Recv_Error( int _rt )
    {
    }
}
