/*
 * Runs a deck-editing screen. Awake caches the UI nodes, slot objects, labels and toggle handlers.
 * SetDisplay then builds a CardController for each table entry in the list grids, marks which
 * cards the user owns from the server data, and fills the equipped slots for
 * MyUserData.instance.deckid. List controllers and deck-slot controllers (category my) share
 * lsCard, and every lookup tells them apart by index, sid, seq, type and category. CardUseClick
 * queues a card for equipping, LateUpdate opens equip mode on the next button release, and a later
 * slot click runs ChangeDeck. ChangeDeck writes deckList, recomputes the HP, gold and section
 * totals and sends a save request.
 */
using UnityEngine;
using System.Collections.Generic;

using DLL_Common;
using DLL_Common.Constraints;
using DLL_Common.Enums;
using DLL_Common.UserAssets;
using DLL_DataTables;
using DLL_DataTables.UserAssets;

public class DeckController : MonoBehaviour
{
	/// <summary>
	/// trAllDeck is the owned/unowned card list container. trMyDeck is the equipped-deck container,
	/// and its Animator plays the deck-change and gold-gain clips.
	/// </summary>
	Transform trAllDeck;
	Transform trMyDeck;
	
	UIGrid gridCaptain;
	UIGrid gridShip;
	UIGrid gridDice;
	/// <summary>
	/// gridCrew takes the crew cards passed to SetMyCard together with its transform. gridCrewDis
	/// starts with every crew card and is laid out below gridCrew by CompleteReposition.
	/// </summary>
	public UIGrid gridCrew;
	UIGrid gridCrewDis;
	
	/// <summary>
	/// Holds both list controllers and the slot controllers that SetMyDeck adds, so each lookup
	/// here filters on category (list or my) and often on type to pick the right one.
	/// </summary>
	public List<CardController> lsCard = new List<CardController>();
	/// <summary>
	/// Each slot object is addressed as deck slot idx - 1, so slot numbers in deckdata are 1-based.
	/// Child 0 of each slot is the highlight that EquipOn shows and EquipOff hides.
	/// </summary>
	public List<GameObject> slots_captain = new List<GameObject>();
	public List<GameObject> slots_ship = new List<GameObject>();
	public List<GameObject> slots_dice = new List<GameObject>();
	public List<GameObject> slots_crew = new List<GameObject>();
	
	/// <summary>
	/// Set by the click handlers and consumed on the next Fire1 release in LateUpdate, which
	/// focuses it and clears it again.
	/// </summary>
	CardController clickedCard;
	/// <summary>
	/// equipCard is the card queued by CardUseClick and is cleared after LateUpdate handles it.
	/// equipCardSave keeps that card so that a later slot click can still pass it to ChangeDeck.
	/// </summary>
	CardController equipCard;
	CardController equipCardSave;

	UIPanel panelScrollView;
	GameObject goBlock;
	GameObject goEquipShadow;

	Transform trTotal;
	UILabel lbTotalHP;
	public UILabel lbTotalGOLD;
	public UILabel lbTotalGainGOLD;
	UILabel lbTotalControll;

	/// <summary>
	/// The vectors are offsets from the Captain label to each section label in scroll-view space,
	/// so captainPos is always zero.
	/// </summary>
	SpringPanel spring;
	Vector3 captainPos;
	Vector3 shipPos;
	Vector3 dicePos;
	public Vector3 crewPos;

	/// <summary>
	/// When true, LateUpdate keeps existing focus and equip mode instead of clearing them on
	/// release.
	/// </summary>
	bool tutorial;
	Animator anim;

	UIToggle toggle0;
	UIToggle toggle1;
	UIToggle toggle2;

	/// <summary>
	/// The equip shadow is placed 20 units below the scroll view's current clip offset.
	/// </summary>
	Vector2 offset;

	/// <summary>
	/// Total labels turn color_buff whenever the selected dice's options add to that total, and
	/// white otherwise.
	/// </summary>
	Color color_buff;
	Color color_nobuff;

	void Awake()
	{
		// Channels 12/255, 251/255 and 0/255 give a bright green at full alpha.
		color_buff = new Color( 12f /255f, 251f /255f, 0f /255f, 1f );
		color_nobuff = Color.white;

		Transform trTop = this.gameObject.transform;

		// Every lookup below is by child name, so renaming these objects in the prefab breaks
		// Awake with a null dereference.
		panelScrollView = Util.FindChildRecursive( this.gameObject, "Scroll View" ).GetComponent<UIPanel>();

		trAllDeck = Util.FindChildRecursive( trTop, "Container_List" );
		trMyDeck = Util.FindChildRecursive( trTop, "Container_Equip" );

		anim = trMyDeck.GetComponent<Animator>();

		gridCaptain = Util.FindChildRecursive( trAllDeck, "Captain" ).GetComponentInChildren<UIGrid>();
		gridShip = Util.FindChildRecursive( trAllDeck, "Ship" ).GetComponentInChildren<UIGrid>();
		gridDice = Util.FindChildRecursive( trAllDeck, "Dice" ).GetComponentInChildren<UIGrid>();
		gridCrew = Util.FindChildRecursive( trAllDeck, "Crew" ).GetComponentInChildren<UIGrid>();
		gridCrewDis = Util.FindChildRecursive( trAllDeck, "Crew_dis" ).GetComponentInChildren<UIGrid>();

		goBlock = Util.FindChildRecursive( this.gameObject, "Block" );
		goEquipShadow = Util.FindChildRecursive( this.gameObject, "Equip_Shadow" );
		goBlock.SetActive( false );
		goEquipShadow.SetActive( false );
		
		// Captain, ship and dice each have a single slot object, so their deck slot idx is
		// expected to be 1.
		slots_captain.Add( Util.FindChildRecursive( trMyDeck, "Captain" ).gameObject );
		slots_ship.Add( Util.FindChildRecursive( trMyDeck, "Ship" ).gameObject );
		slots_dice.Add( Util.FindChildRecursive( trMyDeck, "Dice" ).gameObject );

		// Crew slots are the children of the first child under Crew, and their sibling order
		// defines slot numbers: child 0 is slot 1, child 1 is slot 2, and so on.
		Transform cr = Util.FindChildRecursive(trMyDeck,"Crew").GetChild(0);
		
		for( int i = 0; i<cr.childCount; i++ )
		{
			slots_crew.Add( cr.GetChild(i).gameObject );
		}

		// Starts the controller registry empty before SetDisplay and SetMyDeck fill it.
		lsCard.Clear();

		trTotal = Util.FindChildRecursive( this.gameObject, "Container_TotalL" ).transform;
		lbTotalHP = Util.FindChildRecursive( trTotal, "Label_HP_Num" ).GetComponent<UILabel>();
		lbTotalGOLD = Util.FindChildRecursive( trTotal, "Label_Gold_Num" ).GetComponent<UILabel>();
		lbTotalGainGOLD = Util.FindChildRecursive( trTotal, "Label_Gold" ).GetComponent<UILabel>();
		lbTotalControll = Util.FindChildRecursive( trTotal, "Label_Cotnrol_Num" ).GetComponent<UILabel>();

		// The NGUI EventDelegate binds by method name, so OnClickDeck_1 and its siblings must keep
		// these exact names.
		EventDelegate evt = new EventDelegate( this, "OnClickDeck_1" );
		Util.FindChildRecursive( this.gameObject, "Toggle_0" ).GetComponent<UIButton>().onClick.Add( evt );

		toggle0 = Util.FindChildRecursive( this.gameObject, "Toggle_0" ).GetComponent<UIToggle>();


		evt = new EventDelegate( this, "OnClickDeck_2" );
		Util.FindChildRecursive( this.gameObject, "Toggle_1" ).GetComponent<UIButton>().onClick.Add( evt );

		toggle1 = Util.FindChildRecursive( this.gameObject, "Toggle_1" ).GetComponent<UIToggle>();


		evt = new EventDelegate( this, "OnClickDeck_3" );
		Util.FindChildRecursive( this.gameObject, "Toggle_2" ).GetComponent<UIButton>().onClick.Add( evt );

		toggle2 = Util.FindChildRecursive( this.gameObject, "Toggle_2" ).GetComponent<UIToggle>();


		evt = new EventDelegate( this, "OnClickSorting" );
		Util.FindChildRecursive( this.gameObject, "Button_Sorting" ).GetComponent<UIButton>().onClick.Add( evt );

		// After every gridCrew layout, CompleteReposition moves the undiscovered-crew block below
		// the last owned crew card.
		gridCrew.onReposition = CompleteReposition;

		spring = Util.FindChildRecursive( this.gameObject, "Scroll View" ).GetComponent<SpringPanel>();

		Transform tr_scrollv = panelScrollView.transform;

		// Each section position is the captain label minus that label, both in scroll-view space.
		// For example, Captain at y=0 and Ship at y=-400 give shipPos = (0, 400, 0).
		Vector3 anchorpos = Util.GetPosGoalLocal( Util.FindChildRecursive( trTop, "Label_Captain" ), tr_scrollv );

		captainPos = anchorpos - anchorpos;

		shipPos = anchorpos - Util.GetPosGoalLocal( Util.FindChildRecursive( trTop, "Label_Ship" ), tr_scrollv );

		dicePos = anchorpos - Util.GetPosGoalLocal( Util.FindChildRecursive( trTop, "Label_Dice" ), tr_scrollv );

		crewPos = anchorpos - Util.GetPosGoalLocal( Util.FindChildRecursive( trTop, "Label_Crew" ), tr_scrollv );

		offset = new Vector2( 0, -20 );
	}

	/// <summary>
	/// deckid is 1-based. SetMyDeck must run before Refresh_Deck, because Refresh_Deck finds slot
	/// controllers by seq and dereferences them without a null check.
	/// </summary>
	void OnClickDeck_1()
	{
		MonoSingleton<MyUserData>.instance.deckid = 1;
		
		SetToggle();

		SetMyDeck();

		Refresh_Deck();
	}
	
	void OnClickDeck_2()
	{
		MonoSingleton<MyUserData>.instance.deckid = 2;

		SetToggle();

		SetMyDeck();
		
		Refresh_Deck();
	}
	
	void OnClickDeck_3()
	{
		MonoSingleton<MyUserData>.instance.deckid = 3;

		SetToggle();

		SetMyDeck();
		
		Refresh_Deck();
	}

	/// <summary>
	/// Shows child 0 of each toggle when it is selected and child 1 when it is not, so exactly one
	/// of the two children is visible per toggle.
	/// </summary>
	void SetToggle()
	{
		toggle0.transform.GetChild(0).gameObject.SetActive( toggle0.value );
		toggle0.transform.GetChild(1).gameObject.SetActive( !toggle0.value );

		toggle1.transform.GetChild(0).gameObject.SetActive( toggle1.value );
		toggle1.transform.GetChild(1).gameObject.SetActive( !toggle1.value );

		toggle2.transform.GetChild(0).gameObject.SetActive( toggle2.value );
		toggle2.transform.GetChild(1).gameObject.SetActive( !toggle2.value );
	}
	
	/// <summary>
	/// A list controller with this index must exist, because the result of the first Find is used
	/// without a check. The matching deck-slot controller is optional and is only redrawn from its
	/// current sid.
	/// </summary>
	public void UpdateCard( CaptainCardItem _card )
	{
		CardController temp_card = lsCard.Find( delegate( CardController p ) { return p.index == _card.ID && p.category == CardController.CATEGORY.list; } );
		temp_card.SetMyCard( _card );

		CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.index == _card.ID && p.category == CardController.CATEGORY.my; } );

		if( deck_card != null )
		{
			deck_card.SetMyDeckCaptain( deck_card.sid );
		}
	}
	
	public void UpdateCard( ShipCardItem _card )
	{
		CardController temp_card = lsCard.Find( delegate( CardController p ) { return p.index == _card.ID && p.category == CardController.CATEGORY.list; } );
		temp_card.SetMyCard( _card );

		CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.index == _card.ID && p.category == CardController.CATEGORY.my; } );
		
		if( deck_card != null )
		{
			deck_card.SetMyDeckShip( deck_card.sid );
		}
	}
	
	public void UpdateCard( DiceItem _card )
	{
		CardController temp_card = lsCard.Find( delegate( CardController p ) { return p.index == _card.ID && p.category == CardController.CATEGORY.list; } );
		temp_card.SetMyCard( _card );

		CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.index == _card.ID && p.category == CardController.CATEGORY.my; } );
		
		if( deck_card != null )
		{
			deck_card.SetMyDeckDice( deck_card.sid );
		}
	}
	
	/// <summary>
	/// The crew version passes gridCrew's transform to SetMyCard and then re-lays out the grid.
	/// Through onReposition, that layout also moves the undiscovered-crew block.
	/// </summary>
	public void UpdateCard( CrewCardItem _card )
	{
		CardController temp_card = lsCard.Find( delegate( CardController p ) { return p.index == _card.ID && p.category == CardController.CATEGORY.list; } );
		temp_card.SetMyCard( _card, gridCrew.transform );
		
		CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.index == _card.ID && p.category == CardController.CATEGORY.my; } );
		
		if( deck_card != null )
		{
			deck_card.SetMyDeckCrew( deck_card.sid );
		}

		gridCrew.Reposition();
	}

	/// <summary>
	/// Writes owned/total counts for captain, ship and crew, for example "12/40" for 12 owned of 40
	/// table entries. Dice get no count.
	/// </summary>
	void SetCardCountInfo()
	{
		int cap_max = ConfigData.theCaptainCardDataTable.card_list.Count;

		int ship_max = ConfigData.theShipCardDataTable.card_list.Count;

		int crew_max = ConfigData.theCrewCardDataTable.card_list.Count;

		int cap_cnt = MonoSingleton<MyUserData>.instance.srvData.captainCardList.Count;

		int ship_cnt = MonoSingleton<MyUserData>.instance.srvData.shipCardList.Count;

		int crew_cnt = MonoSingleton<MyUserData>.instance.srvData.crewCardList.Count;

		Util.FindChildRecursive( gridCaptain.transform.parent, "Label_Character_Num" ).GetComponent<UILabel>().text = string.Format( "{0}/{1}", cap_cnt, cap_max );

		Util.FindChildRecursive( gridShip.transform.parent, "Label_Ship_Num" ).GetComponent<UILabel>().text = string.Format( "{0}/{1}", ship_cnt, ship_max );

		Util.FindChildRecursive( gridCrew.transform.parent, "Label_Crew_Num" ).GetComponent<UILabel>().text = string.Format( "{0}/{1}", crew_cnt, crew_max );
	}

	/// <summary>
	/// Order matters here. First, one list controller is created per table row. Next, owned items
	/// mark their controllers. Then in-deck flags are reset and rebuilt for the current deck, and
	/// the slots are filled. Finally the crew grid is sorted and the section offsets are measured
	/// from the finished layout.
	/// </summary>
	public void SetDisplay()
	{
		foreach(  CaptainCardDesc card_get in ConfigData.theCaptainCardDataTable.card_list )
		{
			GameObject go = ObjectLoader.Instance.MakeGO( "UI/Lobby/Deck_Captain" );
			Util.AttachTransform( go, gridCaptain.transform );
			CardController ctl = go.GetComponent<CardController>();
			ctl.InitCard( card_get, this );
			lsCard.Add( ctl );
		}

		foreach(  ShipCardDesc card_get in ConfigData.theShipCardDataTable.card_list )
		{
			GameObject go = ObjectLoader.Instance.MakeGO( "UI/Lobby/Deck_Ship" );
			Util.AttachTransform( go, gridShip.transform );
			CardController ctl = go.GetComponent<CardController>();
			ctl.InitCard( card_get, this );
			lsCard.Add( ctl );
		}
	
		foreach(  MoveDiceDesc card_get in ConfigData.theDiceDataTable.movedice_list )
		{
			GameObject go = ObjectLoader.Instance.MakeGO( "UI/Lobby/Deck_Dice" );
			Util.AttachTransform( go, gridDice.transform );
			CardController ctl = go.GetComponent<CardController>();
			ctl.InitCard( card_get, this );
			lsCard.Add( ctl );
		}

		// Every crew card is first parented under gridCrewDis. Owned ones are handed gridCrew's
		// transform in the loop below.
		foreach(  CrewCardDesc card_get in ConfigData.theCrewCardDataTable.card_list )
		{
			GameObject go = ObjectLoader.Instance.MakeGO( "UI/Lobby/Deck_Crew" );
			Util.AttachTransform( go, gridCrewDis.transform );
			CardController ctl = go.GetComponent<CardController>();
			ctl.InitCard( card_get, this );
			lsCard.Add( ctl );
		}

		foreach( CaptainCardItem card_cap in MonoSingleton<MyUserData>.instance.srvData.captainCardList )
		{
			// No category filter is applied, because only list controllers have been added to
			// lsCard before SetMyDeck runs later in this method.
			CardController temp_card = lsCard.Find( delegate( CardController p ) { return p.index == card_cap.ID; } );
			temp_card.SetMyCard( card_cap );
		}

		foreach( ShipCardItem card_ship in MonoSingleton<MyUserData>.instance.srvData.shipCardList )
		{
			CardController temp_card = lsCard.Find( delegate( CardController p ) { return p.index == card_ship.ID; } );
			temp_card.SetMyCard( card_ship );
		}
		
		foreach( DiceItem card_dice in MonoSingleton<MyUserData>.instance.srvData.diceList )
		{
			CardController temp_card = lsCard.Find( delegate( CardController p ) { return p.index == card_dice.ID; } );
			temp_card.SetMyCard( card_dice );
		}
		
		foreach( CrewCardItem card_crew in MonoSingleton<MyUserData>.instance.srvData.crewCardList )
		{
			CardController temp_card = lsCard.Find( delegate( CardController p ) { return p.index == card_crew.ID; } );

			// Owned crew without a table row are skipped. The other three loops dereference the
			// result without a check.
			if( temp_card == null ) continue;

			temp_card.SetMyCard( card_crew, gridCrew.transform );
		}

		foreach( CardController card in lsCard )
		{
			card.SetInMyDeckOff();
		}

		// deckid runs 1 to 3 and maps to deckList indexes 0 to 2 and to Toggle_0 through Toggle_2.
		int idx = MonoSingleton<MyUserData>.instance.deckid - 1;

		Refresh_HP_Gold_Total( idx );

		if( idx == 0 )
		{
			Util.FindChildRecursive( this.gameObject, "Toggle_0" ).GetComponent<UIToggle>().startsActive = true;
		}

		if( idx == 1 )
		{
			Util.FindChildRecursive( this.gameObject, "Toggle_1" ).GetComponent<UIToggle>().startsActive = true;
		}

		if( idx == 2 )
		{
			Util.FindChildRecursive( this.gameObject, "Toggle_2" ).GetComponent<UIToggle>().startsActive = true;
		}

		SetToggle();

		// Both sprites of each toggle show the icon of the card in captain slot 0 of that deck, so
		// all three toggles carry their deck's captain even when not selected.
		Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_0" ), "Sprite_Character" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[0].deckdata.captainSlots[0].card_sid );
		Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_1" ), "Sprite_Character" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[1].deckdata.captainSlots[0].card_sid );
		Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_2" ), "Sprite_Character" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[2].deckdata.captainSlots[0].card_sid );

		Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_0" ), "Sprite_Character_Nor" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[0].deckdata.captainSlots[0].card_sid );
		Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_1" ), "Sprite_Character_Nor" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[1].deckdata.captainSlots[0].card_sid );
		Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_2" ), "Sprite_Character_Nor" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[2].deckdata.captainSlots[0].card_sid );

		SetMyDeck();

		SetSort();

		SetCardCountInfo();

		// The offsets are recomputed here as well as in Awake, since the card lists built above
		// change where the section labels sit.
		Transform trTop = this.gameObject.transform;
		
		Transform tr_scrollv = panelScrollView.transform;

		Vector3 anchorpos = Util.GetPosGoalLocal( Util.FindChildRecursive( trTop, "Label_Captain" ), tr_scrollv );
		
		captainPos = anchorpos - anchorpos;
		
		shipPos = anchorpos - Util.GetPosGoalLocal( Util.FindChildRecursive( trTop, "Label_Ship" ), tr_scrollv );
		
		dicePos = anchorpos - Util.GetPosGoalLocal( Util.FindChildRecursive( trTop, "Label_Dice" ), tr_scrollv );
		
		crewPos = anchorpos - Util.GetPosGoalLocal( Util.FindChildRecursive( trTop, "Label_Crew" ), tr_scrollv );
	}

	/// <summary>
	/// Places the undiscovered-crew block 250 units below the last owned crew card, with x reset to
	/// 0. For example, a last card at y=-1200 puts the block at (0, -1450, 0). With no owned crew
	/// shown, the block stays where it is.
	/// </summary>
	void CompleteReposition()
	{
		if( gridCrew.GetChildList().Count < 1 ) return;
		
		Transform last = gridCrew.GetChildList()[ gridCrew.GetChildList().Count - 1 ];

		Vector3 pos = Util.GetPosGoalLocal( last, panelScrollView.transform );

		Vector3 pos_goal = new Vector3( 0, pos.y - 250, 0 );

		gridCrewDis.transform.parent.localPosition = pos_goal;
		
		gridCrewDis.Reposition();
	}
	
	/// <summary>
	/// Orders owned cards before unowned ones, then orders by index ascending within each group.
	/// </summary>
	public int SortByIndexAsc( Transform a, Transform b )
	{
		if( !a.GetComponent<CardController>().isMyCard && b.GetComponent<CardController>().isMyCard )
		{
				return 1;
		}
		if( a.GetComponent<CardController>().isMyCard && !b.GetComponent<CardController>().isMyCard )
		{
				return -1;
		}
		if( !a.GetComponent<CardController>().isMyCard && !b.GetComponent<CardController>().isMyCard )
		{
			if( a.GetComponent<CardController>().index == b.GetComponent<CardController>().index ){ return 0; }
			if( a.GetComponent<CardController>().index > b.GetComponent<CardController>().index ){ return 1; }
			if( a.GetComponent<CardController>().index < b.GetComponent<CardController>().index ){ return -1; }
		}

		if( a.GetComponent<CardController>().index == b.GetComponent<CardController>().index ){ return 0; }
		if( a.GetComponent<CardController>().index > b.GetComponent<CardController>().index ){ return 1; }
		if( a.GetComponent<CardController>().index < b.GetComponent<CardController>().index ){ return -1; }
		return 0;
	}
	
	/// <summary>
	/// Returns 1 whenever a is unowned and -1 whenever b is unowned. Only when both are owned does
	/// it fall through to a descending index comparison.
	/// </summary>
	public int SortByIndexDesc( Transform a, Transform b )
	{
		if( !a.GetComponent<CardController>().isMyCard )
		{
			return 1;
		}
		if( !b.GetComponent<CardController>().isMyCard )
		{
			return -1;
		}
			
		if( a.GetComponent<CardController>().index == b.GetComponent<CardController>().index ){ return 0; }
		if( a.GetComponent<CardController>().index < b.GetComponent<CardController>().index ){ return 1; }
		if( a.GetComponent<CardController>().index > b.GetComponent<CardController>().index ){ return -1; }
		return 0;
	}

	public int Sort_Index( Transform a, Transform b )
	{
		if( a.GetComponent<CardController>().index == b.GetComponent<CardController>().index ) return 0;
		if( a.GetComponent<CardController>().index > b.GetComponent<CardController>().index ) return 1;
		if( a.GetComponent<CardController>().index < b.GetComponent<CardController>().index ) return -1;
		return 0;
	}

	/// <summary>
	/// Orders by bbid ascending, then grade descending, then index ascending. For example, bbid 1
	/// grade 3 precedes bbid 1 grade 2, and both precede bbid 2.
	/// </summary>
	public int Sort_BattleBoard( Transform a, Transform b )
	{
		if( a.GetComponent<CardController>().bbid > b.GetComponent<CardController>().bbid ) return 1;
		if( a.GetComponent<CardController>().bbid < b.GetComponent<CardController>().bbid ) return -1;

		if( a.GetComponent<CardController>().grade < b.GetComponent<CardController>().grade ) return 1;
		if( a.GetComponent<CardController>().grade > b.GetComponent<CardController>().grade ) return -1;

		if( a.GetComponent<CardController>().index == b.GetComponent<CardController>().index ) return 0;
		if( a.GetComponent<CardController>().index > b.GetComponent<CardController>().index ) return 1;
		if( a.GetComponent<CardController>().index < b.GetComponent<CardController>().index ) return -1;

		return 0;
	}

	/// <summary>
	/// Orders by grade descending, with index ascending as the tie-break.
	/// </summary>
	public int Sort_Grade( Transform a, Transform b )
	{
		if( a.GetComponent<CardController>().grade < b.GetComponent<CardController>().grade ) return 1;
		if( a.GetComponent<CardController>().grade > b.GetComponent<CardController>().grade ) return -1;
		
		if( a.GetComponent<CardController>().index == b.GetComponent<CardController>().index ) return 0;
		if( a.GetComponent<CardController>().index > b.GetComponent<CardController>().index ) return 1;
		if( a.GetComponent<CardController>().index < b.GetComponent<CardController>().index ) return -1;
		return 0;
	}

	/// <summary>
	/// Orders by hp descending, then grade descending, then index ascending.
	/// </summary>
	public int Sort_Health( Transform a, Transform b )
	{
		if( a.GetComponent<CardController>().hp < b.GetComponent<CardController>().hp ) return 1;
		if( a.GetComponent<CardController>().hp > b.GetComponent<CardController>().hp ) return -1;

		if( a.GetComponent<CardController>().grade < b.GetComponent<CardController>().grade ) return 1;
		if( a.GetComponent<CardController>().grade > b.GetComponent<CardController>().grade ) return -1;
		
		if( a.GetComponent<CardController>().index == b.GetComponent<CardController>().index ) return 0;
		if( a.GetComponent<CardController>().index > b.GetComponent<CardController>().index ) return 1;
		if( a.GetComponent<CardController>().index < b.GetComponent<CardController>().index ) return -1;
		return 0;
	}

	/// <summary>
	/// Orders by level descending, then grade descending, then index ascending.
	/// </summary>
	public int Sort_Level( Transform a, Transform b )
	{
		if( a.GetComponent<CardController>().level < b.GetComponent<CardController>().level ) return 1;
		if( a.GetComponent<CardController>().level > b.GetComponent<CardController>().level ) return -1;
		
		if( a.GetComponent<CardController>().grade < b.GetComponent<CardController>().grade ) return 1;
		if( a.GetComponent<CardController>().grade > b.GetComponent<CardController>().grade ) return -1;
		
		if( a.GetComponent<CardController>().index == b.GetComponent<CardController>().index ) return 0;
		if( a.GetComponent<CardController>().index > b.GetComponent<CardController>().index ) return 1;
		if( a.GetComponent<CardController>().index < b.GetComponent<CardController>().index ) return -1;
		return 0;
	}

	/// <summary>
	/// Cycles the sort mode through 0, 1, 2 and 3. For example, 3 becomes 4, and 4 % 4 wraps it to
	/// 0.
	/// </summary>
	void OnClickSorting()
	{
		MonoSingleton<MyUserData>.instance.sortidx++;

		MonoSingleton<MyUserData>.instance.sortidx = MonoSingleton<MyUserData>.instance.sortidx % 4;

		SetSort();
	}

	/// <summary>
	/// Both crew grids get the same comparer. Only gridCrew is laid out here, and gridCrewDis is
	/// re-laid out through CompleteReposition. A sortidx outside 0 to 3 leaves the previous
	/// comparer and caption in place.
	/// </summary>
	void SetSort()
	{
		gridCrew.sorting = UIGrid.Sorting.Custom;
		gridCrewDis.sorting = UIGrid.Sorting.Custom;

		UILabel lb_caption = Util.FindChildRecursive( this.gameObject, "Label_Grade" ).GetComponent<UILabel>();

		if( MonoSingleton<MyUserData>.instance.sortidx == 0 )
		{
			gridCrew.onCustomSort = Sort_BattleBoard;
			gridCrewDis.onCustomSort = Sort_BattleBoard;
			lb_caption.text = Util.GetCaption( "deck_sort_battleboard" );
		}

		if( MonoSingleton<MyUserData>.instance.sortidx == 1 )
		{
			gridCrew.onCustomSort = Sort_Grade;
			gridCrewDis.onCustomSort = Sort_Grade;
			lb_caption.text = Util.GetCaption( "deck_sort_grade" );
		}
		
		if( MonoSingleton<MyUserData>.instance.sortidx == 2 )
		{
			gridCrew.onCustomSort = Sort_Health;
			gridCrewDis.onCustomSort = Sort_Health;
			lb_caption.text = Util.GetCaption( "deck_sort_heart" );
		}

		if( MonoSingleton<MyUserData>.instance.sortidx == 3 )
		{
			gridCrew.onCustomSort = Sort_Level;
			gridCrewDis.onCustomSort = Sort_Level;
			lb_caption.text = Util.GetCaption( "deck_sort_level" );
		}

		gridCrew.Reposition();
	}
	
	/// <summary>
	/// Adds a CardController to a slot object only once and registers it in lsCard. Later calls
	/// find it with GetComponent, so switching decks reuses slot controllers instead of duplicating
	/// them.
	/// </summary>
	void SetMyDeck()
	{
		int idx = MonoSingleton<MyUserData>.instance.deckid - 1;

		Deck temp_deck = MonoSingleton<MyUserData>.instance.srvData.deckList[ idx ];
		
		foreach( DeckData.CardSlot deck in temp_deck.deckdata.captainSlots )
		{
			CardController deck_card = slots_captain[ deck.idx - 1 ].GetComponent<CardController>();
			
			if( deck_card == null )
			{
				deck_card = slots_captain[ deck.idx - 1 ].AddComponent<CardController>();
				lsCard.Add( deck_card );
			}

			// The type string passed here is the key that EquipOn, ChangeDeck and the Refresh
			// methods compare against.
			deck_card.SetMyDeck( deck, this, "captain" );
		}
		
		foreach( DeckData.CardSlot deck in temp_deck.deckdata.shipSlots )
		{
			CardController deck_card = slots_ship[ deck.idx - 1 ].GetComponent<CardController>();
			
			if( deck_card == null )
			{
				deck_card = slots_ship[ deck.idx - 1 ].AddComponent<CardController>();
				lsCard.Add( deck_card );
			}
			
			deck_card.SetMyDeck( deck, this, "ship" );
		}
		
		foreach( DeckData.DiceSlot deck in temp_deck.deckdata.mdiceSlots )
		{
			CardController deck_card = slots_dice[ deck.idx - 1 ].GetComponent<CardController>();
			
			if( deck_card == null )
			{
				deck_card = slots_dice[ deck.idx - 1 ].AddComponent<CardController>();
				lsCard.Add( deck_card );
			}
			
			deck_card.SetMyDeck( deck, this, "dice" );
		}
		
		foreach( DeckData.CardSlot deck in temp_deck.deckdata.crewSlots )
		{
			CardController deck_card = slots_crew[ deck.idx - 1 ].GetComponent<CardController>();
			
			if( deck_card == null )
			{
				deck_card = slots_crew[ deck.idx - 1 ].AddComponent<CardController>();
				lsCard.Add( deck_card );
			}
			
			deck_card.SetMyDeck( deck, this, "crew" );
		}
	}

	/// <summary>
	/// Owned cards are focused. Unowned cards are also focused when their bbid is within the user's
	/// ranked bbid; otherwise the discover popup opens with the card index.
	/// </summary>
	void OnClickDeckListCard( CardController _card )
	{
		if( _card.isMyCard )
		{
			clickedCard = _card;
		}
		else
		{
			if ( _card.bbid > MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid )
			{
				PageManager.Instance.OpenPageParam<int>("Popup_Character_Discover", _card.index);
			}
			else
			{
				clickedCard = _card;
			}
		}
	}

	/// <summary>
	/// Runs after clicks in the frame, so a click that set clickedCard or equipCard is applied on
	/// release. Focus on all cards is cleared first and the clicked card is re-focused after, so
	/// only the last clicked card stays focused.
	/// </summary>
	void LateUpdate()
	{
		if( Input.GetButtonUp("Fire1") )
		{
			foreach( CardController card in lsCard )
			{
				if( !tutorial )
				{
					card.SetFocusOff();
				}
			}

			if( null != clickedCard )
			{
				clickedCard.SetFocusOn();
				clickedCard = null;
			}

			// A queued card enters equip mode. A release with nothing queued leaves equip mode,
			// except during the tutorial.
			if( null != equipCard )
			{
				equipCardSave = equipCard;
				EquipOn( equipCard );
				equipCard = null;
			}
			else
			{
				if( !tutorial )
				{
					EquipOff();
				}
			}
		}
	}

	/// <summary>
	/// Finds the list controller with this index. If none matches, equipCard becomes null, and
	/// LateUpdate then treats the release as leaving equip mode.
	/// </summary>
	public void CardUseClick( int _index )
	{
		CardController temp_card = lsCard.Find( delegate( CardController p ) { return p.category == CardController.CATEGORY.list && p.index == _index; } );
		equipCard = temp_card;
	}
	
	/// <summary>
	/// Highlights only the slots whose type matches the card, shows the input block, and places the
	/// shadow at the scroll view's clip offset plus (0, -20). For example, a clipOffset of (0,
	/// -800) gives (0, -820).
	/// </summary>
	void EquipOn( CardController _card )
	{
		if( _card.type.Equals("captain") )
		{
			foreach( GameObject card in slots_captain )
			{
				card.transform.GetChild(0).gameObject.SetActive( true );
			}
		}

		if( _card.type.Equals("ship") )
		{
			foreach( GameObject card in slots_ship )
			{
				card.transform.GetChild(0).gameObject.SetActive( true );
			}
		}

		if( _card.type.Equals("dice") )
		{
			foreach( GameObject card in slots_dice )
			{
				card.transform.GetChild(0).gameObject.SetActive( true );
			}
		}

		if( _card.type.Equals("crew") )
		{
			foreach( GameObject card in slots_crew )
			{
				card.transform.GetChild(0).gameObject.SetActive( true );
			}
		}

		_card.SetUseOn();

		goBlock.SetActive( true );

		goEquipShadow.transform.localPosition = panelScrollView.clipOffset + offset;
		goEquipShadow.SetActive( true );
	}

	/// <summary>
	/// Returns early when the shadow is already hidden, so repeated releases outside equip mode do
	/// no work. Otherwise it hides every slot highlight of all four types and turns use mode off on
	/// every controller.
	/// </summary>
	void EquipOff()
	{
		if( goEquipShadow.activeInHierarchy == false )
		{
			return;
		}

		goBlock.SetActive( false );

		goEquipShadow.SetActive( false );

		foreach( GameObject card in slots_captain )
		{
			card.transform.GetChild(0).gameObject.SetActive( false );
		}
		
		foreach( GameObject card in slots_ship )
		{
			card.transform.GetChild(0).gameObject.SetActive( false );
		}
		
		foreach( GameObject card in slots_dice )
		{
			card.transform.GetChild(0).gameObject.SetActive( false );
		}
		
		foreach( GameObject card in slots_crew )
		{
			card.transform.GetChild(0).gameObject.SetActive( false );
		}

		foreach( CardController card in lsCard )
		{
			card.SetUseOff();
		}
	}

	/// <summary>
	/// While the shadow is visible, a slot click places the saved equip card into that slot.
	/// Otherwise it only queues focus.
	/// </summary>
	void OnClickDeckMyCard( CardController _card )
	{
		if( goEquipShadow.activeInHierarchy == false )
		{
			clickedCard = _card;
		}
		else
		{
			ChangeDeck( _card, equipCardSave );
		}
	}

	/// <summary>
	/// The change is refused when the network check fails, when the target is not a deck slot, or
	/// when the types differ. The slot number comes from seq, which is 1-based, so seq 2 writes
	/// deckdata slot index 1 and sends 2 to the save request.
	/// </summary>
	void ChangeDeck( CardController deck_card, CardController list_card )
	{
		if( !MonoSingleton<WebSocketManager>.instance.IsNetWorkStateCheck() ) return;

		if( deck_card.category != CardController.CATEGORY.my ) return;

		if( deck_card.type != list_card.type ) return;

		SoundManager.Instance.PlayEffect_ID( "EF_58" );

		RewardType reward = RewardType.CARD_CREW;

		int idx = MonoSingleton<MyUserData>.instance.deckid - 1;
		
		Deck temp_deck = MonoSingleton<MyUserData>.instance.srvData.deckList[ idx ];

		int deckidx = deck_card.seq - 1;

		deck_card.index = list_card.index;

		deck_card.level = list_card.level;

		if( deck_card.type == "captain" )
		{
			temp_deck.deckdata.captainSlots[ deckidx ].card_sid = list_card.sid;
			temp_deck.deckdata.captainSlots[ deckidx ].card_idx = list_card.index;
			temp_deck.deckdata.captainSlots[ deckidx ].card_lv = list_card.level;


			// Captain slot 0 of each deck drives its toggle icon, so all three toggles are redrawn
			// after a captain swap.
			Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_0" ), "Sprite_Character" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[0].deckdata.captainSlots[0].card_sid );
			Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_1" ), "Sprite_Character" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[1].deckdata.captainSlots[0].card_sid );
			Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_2" ), "Sprite_Character" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[2].deckdata.captainSlots[0].card_sid );

			Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_0" ), "Sprite_Character_Nor" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[0].deckdata.captainSlots[0].card_sid );
			Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_1" ), "Sprite_Character_Nor" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[1].deckdata.captainSlots[0].card_sid );
			Util.FindChildRecursive( Util.FindChildRecursive( this.gameObject, "Toggle_2" ), "Sprite_Character_Nor" ).GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID( RewardType.CARD_CAPTAIN, MonoSingleton<MyUserData>.instance.srvData.deckList[2].deckdata.captainSlots[0].card_sid );

			reward = RewardType.CARD_CAPTAIN;

			anim.Play( "lobby_deck_change_hp", 0, 0.0f );
		}

		if( deck_card.type == "ship" )
		{
			temp_deck.deckdata.shipSlots[ deckidx ].card_sid = list_card.sid;
			temp_deck.deckdata.shipSlots[ deckidx ].card_idx = list_card.index;
			temp_deck.deckdata.shipSlots[ deckidx ].card_lv = list_card.level;

			reward = RewardType.CARD_SHIP;
		}

		if( deck_card.type == "dice" )
		{
			temp_deck.deckdata.mdiceSlots[ deckidx ].dice_sid = list_card.sid;
			temp_deck.deckdata.mdiceSlots[ deckidx ].dice_idx = list_card.index;

			reward = RewardType.DICE;
		}

		if( deck_card.type == "crew" )
		{
			temp_deck.deckdata.crewSlots[ deckidx ].card_sid = list_card.sid;
			temp_deck.deckdata.crewSlots[ deckidx ].card_idx = list_card.index;
			temp_deck.deckdata.crewSlots[ deckidx ].card_lv = list_card.level;

			reward = RewardType.CARD_CREW;

			anim.Play( "lobby_deck_change_hp", 0, 0.0f );
		}

		// All in-deck flags are cleared here, because Refresh_HP_Gold_Total only turns them on for
		// the current deck's cards.
		foreach( CardController card in lsCard )
		{
			card.SetInMyDeckOff();
		}

		// deck_card.sid still holds the old card's sid at this point, so this finds the first
		// deck-slot controller carrying that sid and then moves it to the new sid before
		// redrawing.
		CardController deck_card_set = lsCard.Find( delegate( CardController p ) { return p.sid == deck_card.sid && p.category == CardController.CATEGORY.my; } );

		deck_card_set.sid = list_card.sid;

		if( deck_card_set.type == "captain" )
		{
			deck_card_set.SetMyDeckCaptain( deck_card_set.sid );
		}
		
		if( deck_card_set.type == "ship" )
		{
			deck_card_set.SetMyDeckShip( deck_card_set.sid );
		}
		
		if( deck_card_set.type == "dice" )
		{
			deck_card_set.SetMyDeckDice( deck_card_set.sid );
		}
		
		if( deck_card_set.type == "crew" )
		{
			deck_card_set.SetMyDeckCrew( deck_card_set.sid );
		}

		Refresh_HP_Gold_Total( idx );

		GameObject go_change = ObjectLoader.Instance.MakeGO( "FX_deck_card_change" );
		
		Util.AttachTransform( go_change, deck_card.transform );

		// Sends the reward type chosen above, the 1-based slot and the new card's sid.
		WebSocketStateLobby.Instance.Request_Deck_Save( reward, deckidx + 1, list_card.sid );
	}

	/// <summary>
	/// Rebuilds the in-deck flags and every slot view of the selected deck, then recomputes the
	/// totals. The slot controllers found by seq and type must already exist, which SetMyDeck
	/// ensures.
	/// </summary>
	public void Refresh_Deck()
	{
		foreach( CardController card in lsCard )
		{
			card.SetInMyDeckOff();
		}
		
		int idx = MonoSingleton<MyUserData>.instance.deckid - 1;
		
		Deck temp_deck = MonoSingleton<MyUserData>.instance.srvData.deckList[ idx ];

		int ingame_hp = 0;
		int ingame_gold = CommonConstraints.BaseValue_InGameGold; // default bonus start money

		// HP sums only the captain and crew cards in the deck. Ships and dice only get their
		// in-deck flag.
		foreach( DeckData.CardSlot deck in MonoSingleton<MyUserData>.instance.srvData.deckList[ idx ].deckdata.captainSlots )
		{
			CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.sid == deck.card_sid && p.category == CardController.CATEGORY.list; } );

			if( deck_card != null )
			{
				deck_card.SetInMyDeckOn();

				ingame_hp += deck_card.hp;
			}

			CardController p_card = lsCard.Find( delegate( CardController p ) { return p.seq == deck.idx && p.category == CardController.CATEGORY.my && p.type == "captain"; } );

			p_card.SetMyDeckCaptain( deck.card_sid );

			// Called once per captain slot, after that slot has been redrawn.
			LobbyGUIManager.Instance.UpdateCaptainLobby();

		}
		
		foreach( DeckData.CardSlot deck in MonoSingleton<MyUserData>.instance.srvData.deckList[ idx ].deckdata.shipSlots )
		{
			CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.sid == deck.card_sid && p.category == CardController.CATEGORY.list; } );
			
			if( deck_card != null )
			{
				deck_card.SetInMyDeckOn();
			}

			CardController my_card = lsCard.Find( delegate( CardController p ) { return p.seq == deck.idx && p.category == CardController.CATEGORY.my && p.type == "ship"; } );

			my_card.SetMyDeckShip( deck.card_sid );
		}
		
		foreach( DeckData.DiceSlot deck in MonoSingleton<MyUserData>.instance.srvData.deckList[ idx ].deckdata.mdiceSlots )
		{
			CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.sid == deck.dice_sid && p.category == CardController.CATEGORY.list; } );
			
			if( deck_card != null )
			{
				deck_card.SetInMyDeckOn();
			}

			CardController my_card = lsCard.Find( delegate( CardController p ) { return p.seq == deck.idx && p.category == CardController.CATEGORY.my && p.type == "dice"; } );

			my_card.SetMyDeckDice( deck.dice_sid );
		}
		
		foreach( DeckData.CardSlot deck in MonoSingleton<MyUserData>.instance.srvData.deckList[ idx ].deckdata.crewSlots )
		{
			CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.sid == deck.card_sid && p.category == CardController.CATEGORY.list; } );
			
			if( deck_card != null )
			{
				deck_card.SetInMyDeckOn();

				ingame_hp += deck_card.hp;
			}
			
			CardController my_card = lsCard.Find( delegate( CardController p ) { return p.seq == deck.idx && p.category == CardController.CATEGORY.my && p.type == "crew"; } );

			my_card.SetMyDeckCrew( deck.card_sid );
		}
		
		// Gold starts from the base value and adds the ingame_gold of every owned captain, ship
		// and crew card at its current level, whether or not the card is in this deck. Cards with
		// no matching level row add nothing.
		foreach( CaptainCardItem card_cap in MonoSingleton<MyUserData>.instance.srvData.captainCardList )
		{
			CaptainCardLevelStatDesc dummy = ConfigData.theCaptainCardDataTable.card_lvlist.Find( delegate( CaptainCardLevelStatDesc p ) { return p.cidx == card_cap.ID && p.clv == card_cap.Lv; } );

			if( dummy != null )
			{
				ingame_gold += dummy.ingame_gold;
			}
		}
		
		foreach( ShipCardItem card_ship in MonoSingleton<MyUserData>.instance.srvData.shipCardList )
		{
			ShipCardLevelStatDesc dummy = ConfigData.theShipCardDataTable.card_lvlist.Find( delegate( ShipCardLevelStatDesc p ) { return p.cidx == card_ship.ID && p.lv == card_ship.Lv; } );
			
			if( dummy != null )
			{
				ingame_gold += dummy.ingame_gold;
			}
		}
		
		foreach( CrewCardItem card_crew in MonoSingleton<MyUserData>.instance.srvData.crewCardList )
		{
			CrewCardLevelStatDesc dummy = ConfigData.theCrewCardDataTable.card_lvlist.Find( delegate( CrewCardLevelStatDesc p ) { return p.cidx == card_crew.ID && p.clv == card_crew.Lv; } );
			
			if( dummy != null )
			{
				ingame_gold += dummy.ingame_gold;
			}
		}

		int addition_hp = 0;
		int addition_gold = 0;

		int section_rate = 0;

		// Only the first dice slot's dice is read. Its option lists adjust HP, gold and the
		// section rate, and both the owned DiceItem and its table row must exist.
		int cur_dice_idx = MonoSingleton<MyUserData>.instance.srvData.deckList[ idx ].deckdata.mdiceSlots[0].dice_idx;

		DiceItem dice = MonoSingleton<MyUserData>.instance.srvData.diceList.Find( delegate( DiceItem p ) { return p.ID == cur_dice_idx; } );
		
		MoveDiceDesc dummy_d = ConfigData.theDiceDataTable.movedice_list.Find( delegate( MoveDiceDesc p ) { return p.idx == cur_dice_idx; } );

		section_rate = dummy_d.sectionRate;

		// Base and added options are summed alike. For example, a base AdditionalGold of 3 plus an
		// added one of 2 raises gold by 5 and turns the gold label green.
		foreach( DiceOpt op in dice.opts.base_list )
		{
			if( op.dice_opt == eDiceOpt.AdditionalHeart )
			{
				addition_hp += op.value;
			}
			
			if( op.dice_opt == eDiceOpt.AdditionalGold )
			{
				addition_gold += op.value;
			}

			if( op.dice_opt == eDiceOpt.SectionUpgrage )
			{
				section_rate += op.value;
			}
		}
		
		foreach( DiceOpt op in dice.opts.add_list )
		{
			if( op.dice_opt == eDiceOpt.AdditionalHeart )
			{
				addition_hp += op.value;
				
			}
			
			if( op.dice_opt == eDiceOpt.AdditionalGold )
			{
				addition_gold += op.value;
			}

			if( op.dice_opt == eDiceOpt.SectionUpgrage )
			{
				section_rate += op.value;
			}
		}
		
		ingame_hp += addition_hp;
		ingame_gold += addition_gold;

		if( addition_hp > 0 )
		{
			lbTotalHP.color = color_buff;
		}
		else
		{
			lbTotalHP.color = color_nobuff;
		}

		if( addition_gold > 0 )
		{
			lbTotalGOLD.color = color_buff;
		}
		else
		{
			lbTotalGOLD.color = color_nobuff;
		}

		// The sectionRate of the table entry with this fixed idx is the threshold. The control
		// label turns green only when the dice's rate is strictly above it.
		int section_rate_min = ConfigData.theDiceDataTable.movedice_list.Find( delegate( MoveDiceDesc p ) { return p.idx == 40001001; } ).sectionRate;

		if( section_rate > section_rate_min )
		{
			lbTotalControll.color = color_buff;
		}
		else
		{
			lbTotalControll.color = color_nobuff;
		}

		lbTotalControll.text = section_rate.ToString();

		// Gold over the maximum is shown at the maximum and the full label is shown. For example,
		// with a max of 300, a sum of 340 displays 300.
		if( ingame_gold > CommonConstraints.BaseValue_InGameGold_Max )
		{
			ingame_gold = CommonConstraints.BaseValue_InGameGold_Max;

			Util.FindChildRecursive( trTotal, "Label_Gold_Full" ).gameObject.SetActive( true );
		}

		lbTotalHP.text = ingame_hp.ToString();

		lbTotalGOLD.text = ingame_gold.ToString();
		
		LobbyGUIManager.Instance.UpdateDiceLobby();

		MonoSingleton<GameManager>.instance.ClearMemory();
	}

	/// <summary>
	/// Computes the same totals as Refresh_Deck for the given 0-based deck index, but also matches
	/// on type and does not touch the slot views. It only turns in-deck flags on, so callers clear
	/// them first.
	/// </summary>
	public void Refresh_HP_Gold_Total( int _deck_num )
	{
		int ingame_hp = 0;
		int ingame_gold = CommonConstraints.BaseValue_InGameGold; // default bonus start money

		int deckidx = _deck_num;

		foreach( DeckData.CardSlot deck in MonoSingleton<MyUserData>.instance.srvData.deckList[ deckidx ].deckdata.captainSlots )
		{
			CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.type == "captain" && p.sid == deck.card_sid && p.category == CardController.CATEGORY.list; } );
			
			if( deck_card != null )
			{
				deck_card.SetInMyDeckOn();
				
				ingame_hp += deck_card.hp;
			}
		}
		
		foreach( DeckData.CardSlot deck in MonoSingleton<MyUserData>.instance.srvData.deckList[ deckidx ].deckdata.shipSlots )
		{
			CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.type == "ship" && p.sid == deck.card_sid && p.category == CardController.CATEGORY.list; } );
			
			if( deck_card != null )
			{
				deck_card.SetInMyDeckOn();
			}
		}
		
		foreach( DeckData.DiceSlot deck in MonoSingleton<MyUserData>.instance.srvData.deckList[ deckidx ].deckdata.mdiceSlots )
		{
			CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.type == "dice" && p.sid == deck.dice_sid && p.category == CardController.CATEGORY.list; } );
			
			if( deck_card != null )
			{
				deck_card.SetInMyDeckOn();
			}
		}
		
		foreach( DeckData.CardSlot deck in MonoSingleton<MyUserData>.instance.srvData.deckList[ deckidx ].deckdata.crewSlots )
		{
			CardController deck_card = lsCard.Find( delegate( CardController p ) { return p.type == "crew" && p.sid == deck.card_sid && p.category == CardController.CATEGORY.list; } );
			
			if( deck_card != null )
			{
				deck_card.SetInMyDeckOn();

				ingame_hp += deck_card.hp;
			}
		}
		
		foreach( CaptainCardItem card_cap in MonoSingleton<MyUserData>.instance.srvData.captainCardList )
		{
			CaptainCardLevelStatDesc dummy = ConfigData.theCaptainCardDataTable.card_lvlist.Find( delegate( CaptainCardLevelStatDesc p ) { return p.cidx == card_cap.ID && p.clv == card_cap.Lv; } );
			
			if( dummy != null )
			{
				ingame_gold += dummy.ingame_gold;
			}
		}
		
		foreach( ShipCardItem card_ship in MonoSingleton<MyUserData>.instance.srvData.shipCardList )
		{
			ShipCardLevelStatDesc dummy = ConfigData.theShipCardDataTable.card_lvlist.Find( delegate( ShipCardLevelStatDesc p ) { return p.cidx == card_ship.ID && p.lv == card_ship.Lv; } );
			
			if( dummy != null )
			{
				ingame_gold += dummy.ingame_gold;
			}
		}
		
		foreach( CrewCardItem card_crew in MonoSingleton<MyUserData>.instance.srvData.crewCardList )
		{
			CrewCardLevelStatDesc dummy = ConfigData.theCrewCardDataTable.card_lvlist.Find( delegate( CrewCardLevelStatDesc p ) { return p.cidx == card_crew.ID && p.clv == card_crew.Lv; } );
			
			if( dummy != null )
			{
				ingame_gold += dummy.ingame_gold;
			}
		}


		int addition_hp = 0;
		int addition_gold = 0;
		
		int section_rate = 0;
		
		int cur_dice_idx = MonoSingleton<MyUserData>.instance.srvData.deckList[ deckidx ].deckdata.mdiceSlots[0].dice_idx;

		DiceItem dice = MonoSingleton<MyUserData>.instance.srvData.diceList.Find( delegate( DiceItem p ) { return p.ID == cur_dice_idx; } );

		MoveDiceDesc dummy_d = ConfigData.theDiceDataTable.movedice_list.Find( delegate( MoveDiceDesc p ) { return p.idx == cur_dice_idx; } );

		section_rate = dummy_d.sectionRate;
		
		foreach( DiceOpt op in dice.opts.base_list )
		{
			if( op.dice_opt == eDiceOpt.AdditionalHeart )
			{
				addition_hp += op.value;
			}
			
			if( op.dice_opt == eDiceOpt.AdditionalGold )
			{
				addition_gold += op.value;
			}

			if( op.dice_opt == eDiceOpt.SectionUpgrage )
			{
				section_rate += op.value;
			}
		}
		
		foreach( DiceOpt op in dice.opts.add_list )
		{
			if( op.dice_opt == eDiceOpt.AdditionalHeart )
			{
				addition_hp += op.value;
			}
			
			if( op.dice_opt == eDiceOpt.AdditionalGold )
			{
				addition_gold += op.value;
			}
			
			if( op.dice_opt == eDiceOpt.SectionUpgrage )
			{
				section_rate += op.value;
			}
		}
		
		ingame_hp += addition_hp;
		ingame_gold += addition_gold;

		if( addition_hp > 0 )
		{
			lbTotalHP.color = color_buff;
		}
		else
		{
			lbTotalHP.color = color_nobuff;
		}
		
		if( addition_gold > 0 )
		{
			lbTotalGOLD.color = color_buff;
		}
		else
		{
			lbTotalGOLD.color = color_nobuff;
		}
		
		int section_rate_min = ConfigData.theDiceDataTable.movedice_list.Find( delegate( MoveDiceDesc p ) { return p.idx == 40001001; } ).sectionRate;
		
		if( section_rate > section_rate_min )
		{
			lbTotalControll.color = color_buff;
		}
		else
		{
			lbTotalControll.color = color_nobuff;
		}

		lbTotalControll.text = section_rate.ToString();

		if( ingame_gold > CommonConstraints.BaseValue_InGameGold_Max )
		{
			ingame_gold = CommonConstraints.BaseValue_InGameGold_Max;
			
			Util.FindChildRecursive( trTotal, "Label_Gold_Full" ).gameObject.SetActive( true );
		}
		
		lbTotalHP.text = ingame_hp.ToString();
		
		lbTotalGOLD.text = ingame_gold.ToString();
	}


	/// <summary>
	/// The tutorial flag makes LateUpdate keep focus and equip mode.
	/// </summary>
	public void SetTutorial( bool _value )
	{
		tutorial = _value;
	}

	/// <summary>
	/// Counts owned captain, ship and crew cards whose next-level row exists and whose Cnt reaches
	/// that row's u_cnt. For example, Lv 3 with Cnt 12 against a level-4 u_cnt of 10 is counted. A
	/// card with no next-level row, as at max level, is not counted.
	/// </summary>
	public int GetUpgradeCardCount()
	{
		int ret = 0;

		foreach( CaptainCardItem card_cap in MonoSingleton<MyUserData>.instance.srvData.captainCardList )
		{
			CaptainCardLevelStatDesc dummy = ConfigData.theCaptainCardDataTable.card_lvlist.Find( delegate( CaptainCardLevelStatDesc p ) { return p.cidx == card_cap.ID && p.clv == card_cap.Lv + 1; } );
			
			if( dummy != null )
			{
				if( card_cap.Cnt >= dummy.u_cnt )
				{
					ret++;
				}
			}
		}
		
		foreach( ShipCardItem card_ship in MonoSingleton<MyUserData>.instance.srvData.shipCardList )
		{
			ShipCardLevelStatDesc dummy = ConfigData.theShipCardDataTable.card_lvlist.Find( delegate( ShipCardLevelStatDesc p ) { return p.cidx == card_ship.ID && p.lv == card_ship.Lv + 1; } );
			
			if( dummy != null )
			{
				if( card_ship.Cnt >= dummy.u_cnt )
				{
					ret++;
				}
			}
		}
		
		foreach( CrewCardItem card_crew in MonoSingleton<MyUserData>.instance.srvData.crewCardList )
		{
			CrewCardLevelStatDesc dummy = ConfigData.theCrewCardDataTable.card_lvlist.Find( delegate( CrewCardLevelStatDesc p ) { return p.cidx == card_crew.ID && p.clv == card_crew.Lv + 1; } );
			
			if( dummy != null )
			{
				if( card_crew.Cnt >= dummy.u_cnt )
				{
					ret++;
				}
			}
		}

		return ret;

	}

	/// <summary>
	/// Restarts the gold-gain clip on animator layer 1 and shows the amount with a plus sign, such
	/// as "+150" for 150.
	/// </summary>
	public void ShowGainGameGold( long _gamegold )
	{
		anim.Play( "character_detail_ingame_gold", 1, 0.0f );

		lbTotalGainGOLD.text = "+" + _gamegold.ToString();
	}

	/// <summary>
	/// Enabling the SpringPanel makes it move the scroll view toward this fixed target.
	/// </summary>
	public void MoveCrew()
	{
		spring.target = new Vector3( 0f, 1720f, 0f );

		spring.enabled = true;
	}
}
