/*
 * Drives one shop list entry in the lobby, covering packages, daily cards, dice, treasure boxes,
 * gold and gems, each of which fills the same prefab differently. A Set* method records the
 * corner, SICODE and product, then fills labels, sprites and the sold-out state from server user
 * data and the config tables. Awake wires the first child's button to OnClickBuy, which dispatches
 * on the corner to a popup, a character detail page or the store purchase chain. Popups call back
 * through dele (ResultBuy) and dele_move_shop (ResultMoveShop), where currency is checked before a
 * buy request is sent over the lobby web socket. Store purchases run in order through date check,
 * store purchase, prepare, consume and success or cancel, with sequence carried from prepare to
 * the final request.
 */
using UnityEngine;
using System.Collections;
using DLL_Common.Enums;
using DLL_Common.Shops;
using DLL_Common.UserAssets;
using DLL_Common.UserData;
using DLL_Common.Rewards;
using DLL_DataTables.Shops;
using DLL_DataTables.UserAssets;
using System.Collections.Generic;
using DLL_DataTables.DropContainers;

public class ShopItemController : MonoBehaviour
{
	/// <summary>
	/// Points at ResultBuy once Awake has run; it is handed to Popup_Common0, Popup_Shop and
	/// Popup_Box so their result count comes back here.
	/// </summary>
	DeleGenericOneParam<int> dele;
	/// <summary>
	/// Points at ResultMoveShop; it is used only by the not-enough-currency popups so that
	/// confirming them moves the player to the gem shop.
	/// </summary>
	DeleGenericOneParam<int> dele_move_shop;

	/// <summary>
	/// Label_TimeOffer, cached by SetPackage; packageTimer writes to it every second, so SetPackage
	/// must run before that coroutine starts.
	/// </summary>
	UILabel lbTimer;

	/// <summary>
	/// Name of the progress-bar animation state, chosen by SetMaxProgress and replayed by OnEnable.
	/// </summary>
	string anim_name;
	/// <summary>
	/// Set only by SetDailyCard; it stays null for other corners, which is why OnEnable checks it
	/// before playing.
	/// </summary>
	Animator anim_progress;

	/// <summary>
	/// Which shop corner this entry belongs to; OnClickBuy, ResultBuy and the Update* methods
	/// branch on it.
	/// </summary>
	public ShopCorner conner;
	/// <summary>
	/// Package type sent with Request_Purchase_Prepare; only SetPackage assigns it.
	/// </summary>
	public int pktype;
	public long sicode;
	/// <summary>
	/// Store product id passed to SDKManager.purchase and consume; only SetPackage and SetGem
	/// assign it.
	/// </summary>
	public string mktProductId;

	/// <summary>
	/// Index into theDailyCardCorner.innerList for the card this entry shows.
	/// </summary>
	int dailyOrderID;

	public PackageProduct package;
	public CommonProductDesc gold;
	public CommonProduct gem;
	public TreasureBoxDesc chest;
	public CommonProductDesc dice;

	/// <summary>
	/// Absolute end time in GameManager.GametimeSinceStartup units; packageTimer subtracts the
	/// current time from it.
	/// </summary>
	private int end_time;
	private int remain;

	/// <summary>
	/// Purchase sequence returned by Request_Purchase_Prepare and sent back with the success or
	/// cancel request.
	/// </summary>
	long sequence;

	void Awake()
	{
		// Storing the delegates once keeps the same instances that are passed to every popup.
		dele = ResultBuy;
		dele_move_shop = ResultMoveShop;
		// NGUI binds this by the method name string, so renaming OnClickBuy silently breaks the
		// button.
		EventDelegate ev = new EventDelegate(this, "OnClickBuy");
		transform.GetChild(0).GetComponent<UIButton>().onClick.Add(ev);
	}

	void OnEnable()
	{
		if(anim_progress != null)
		{
			// Replays the progress animation from its first frame each time the entry is shown.
			anim_progress.Play(anim_name, 0, 0.0f);
		}

		if(conner == ShopCorner.Packages)
		{
			if(package != null)
			{
				if(package.bExpire == true)
				{
					// Unity stops coroutines when the object is disabled, so the countdown is
					// started again here; stopping by name first keeps two timers from running at
					// once.
					StopCoroutine("packageTimer");
					StartCoroutine("packageTimer");					
				}
			}
		}
	}

	IEnumerator packageTimer()
    {
		// Computed before the loop so an offer that has already ended skips straight to the
		// sold-out state.
		remain = end_time - GameManager.GametimeSinceStartup;

        while(remain > 0)
        {
            // Recomputed every tick from end_time rather than decremented, so the text stays
            // correct even if a wait runs long.
            remain = end_time - GameManager.GametimeSinceStartup;

	        // Util.sb is a shared StringBuilder, cleared before each use.
	        Util.sb.Remove(0, Util.sb.Length);
	        Util.sb.Append(Util.GetCaption("caption_shop_005"));
	        Util.sb.Append(" : ");
	        Util.sb.Append(Util.GetStringTimerUnit_Day(remain));
			lbTimer.text = Util.sb.ToString();

            yield return Util.GetWaitForSeconds(1.0f);
        }

		// Once time runs out the label keeps only the caption and the entry is marked sold out
		// with its button disabled.
		lbTimer.text = Util.GetCaption("caption_shop_005");
		Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
        Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = false;
        yield return null;
    }

	/// <summary>
	/// Fills a package entry: model prefab, countdown or one-time caption, sold-out state, and a
	/// price in either a localized store price (PREMIUM) or gem or gold (DISCOUNT).
	/// </summary>
	public void SetPackage(PackageProduct _package)
	{
		
		package = _package;
		conner = ShopCorner.Packages;
		sicode = package.SICODE;
		mktProductId = _package.mkt_ProductId;
		pktype =  (int)_package.PackType;
		// Cached here for packageTimer, which runs later and writes to this label.
		lbTimer = Util.FindChildRecursive(gameObject, "Label_TimeOffer").GetComponent<UILabel>();

		Transform tSlot_Contents = Util.FindChildRecursive(gameObject.transform, "model");
		// The package model is built from its bundle and prefab name; if MakeGO returns null the
		// model slot is left empty.
		GameObject obj_equip = ObjectLoader.Instance.MakeGO(package.bundle, package.imgprefab);
        if (obj_equip != null)
        {
            Util.AttachTransform(obj_equip, tSlot_Contents);
        }

		lbTimer.text = string.Empty;
		if(_package.bExpire == true)
		{
	        // For example, with GametimeSinceStartup at 100 and remainSec at 3600, end_time is
	        // 3700 and the first tick shows 3600 left.
	        end_time = GameManager.GametimeSinceStartup + _package.remainSec;

			// StartCoroutine fails on an inactive object; OnEnable starts the timer when the entry
			// is shown.
			if(gameObject.activeInHierarchy == true)
			{
				StopCoroutine("packageTimer");
				StartCoroutine("packageTimer");		
			}
		}
		else
		{			
			lbTimer.text = Util.GetCaption("caption_pack_time_one");
		}

		// A remaincnt of 0 or less marks the package sold out and disables its button.
		if( package.BCI.remaincnt < 1)
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
        	Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = false;
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
        	Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = true;
		}

		//===================================================================================
		// Label_Price_Money
		//===================================================================================
		GameObject gem_price = Util.FindChildRecursive(gameObject, "Gem_Price");
		GameObject gold_price = Util.FindChildRecursive(gameObject, "Coin_Price");
		GameObject cash_price = Util.FindChildRecursive(gameObject, "Label_Price_Money");
		// All three price widgets are hidden first so only the one matching payCate is shown
		// afterwards.
		gem_price.SetActive(false);
		gold_price.SetActive(false);
		cash_price.SetActive(false);
		if(package.payCate == ShopItemPaymentCategory.PREMIUM)
		{
			cash_price.SetActive(true);

			Util.Log("--------------------------------------------------");
			Util.Log(package.mkt_ProductId);
			Util.Log(package.iapcode);

			// The localized price is looked up through the stable products IAP code list; with no
			// matching entry, localePrice stays empty.
			StableIAPCode localePrideDesc = ConfigData.theShop_StableProductsDataTable.iapcode_list.Find(p => p.iapcode == package.iapcode);

			string localePrice = string.Empty;
			if (localePrideDesc != null)
			{
				localePrice = SDKManager.Instance.GetLocalizedPrice(localePrideDesc);
			}
			
			// Without a localized price the label shows caption_all_302, and the click listeners
			// are replaced with OnClickBuyError, which also removes the OnClickBuy binding from
			// Awake.
			if(string.IsNullOrEmpty(localePrice) == true)
			{
				cash_price.GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");
				cash_price.transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");

				EventDelegate ev = new EventDelegate(this, "OnClickBuyError");
				transform.GetChild(0).GetComponent<UIButton>().onClick.Clear();
				transform.GetChild(0).GetComponent<UIButton>().onClick.Add(ev);
			}
			else
			{
				cash_price.GetComponent<UILabel>().text = localePrice;
				cash_price.transform.GetChild(0).GetComponent<UILabel>().text = localePrice;
			}

			// This check runs after the one above, and its outcome decides the final label: the
			// localized price when SuccessShopInfo is true, otherwise the error caption and error
			// click handler.
			if(SDKManager.SuccessShopInfo == true)
			{
				cash_price.GetComponent<UILabel>().text = localePrice;
				cash_price.transform.GetChild(0).GetComponent<UILabel>().text = localePrice;
			}
			else
			{
				cash_price.GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");
				cash_price.transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");

				EventDelegate ev = new EventDelegate(this, "OnClickBuyError");
				transform.GetChild(0).GetComponent<UIButton>().onClick.Clear();
				transform.GetChild(0).GetComponent<UIButton>().onClick.Add(ev);
			}
		}

		//===================================================================================
		// Gem_Price
		// Coin_Price
		//===================================================================================
		if(package.payCate == ShopItemPaymentCategory.DISCOUNT)
		{
			if(package.price.t == RewardType.GEM)
			{
				gem_price.SetActive(true);
				// "N0" formats with group separators and no decimals, for example 12500 as 12,500
				// in an English culture.
				Util.FindChildRecursive(gem_price, "Label_Price").GetComponent<UILabel>().text = package.price.a.ToString("N0");
				Util.FindChildRecursive(gem_price, "Label_Price01").GetComponent<UILabel>().text = package.price.a.ToString("N0");
			}

			if(package.price.t == RewardType.GOLD)
			{
				gold_price.SetActive(true);
				Util.FindChildRecursive(gold_price, "Label_Price").GetComponent<UILabel>().text = package.price.a.ToString("N0");
				Util.FindChildRecursive(gold_price, "Label_Price01").GetComponent<UILabel>().text = package.price.a.ToString("N0");				
			}
		}
	}

	/// <summary>
	/// Fills a daily card entry from theDailyCardCorner.innerList at _orderID: atlas and icon,
	/// grade caption and color, price icon and amount, skill icons, then progress and sold-out
	/// state.
	/// </summary>
	public void SetDailyCard(int _orderID)
	{
        // Cached before the early return so UpdateDailyCard and SetMaxProgress have an animator to
        // play.
        anim_progress = Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<Animator>();
		conner = ShopCorner.DailyCard;

		dailyOrderID = _orderID;
		// An entry with no items stops here, with conner and dailyOrderID already set.
		if(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList.Count < 1)
		{
			return;
		}

		// Crew cards use the crew atlas; every other reward type uses the captain atlas.
		if(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.type == (int)RewardType.CARD_CREW)
		{
			Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().atlas = LobbyGUIManager.Instance.atlas_crew;
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().atlas = LobbyGUIManager.Instance.atlas_cap;
		}

		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

		int grade = Util.GetCardGrade_ID(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

		string grade_people = string.Empty;
		Color grade_color = ConfigData.Color_Grade1;
		// Grades 1 to 4 take a rarity caption and color; 5 and 6 take a captain or ship caption in
		// the grade 1 color; any other grade keeps the empty key and Color_Grade1.
		switch(grade)
		{
			case 1:
				grade_people = "deck_grade_common_nc";
				grade_color = ConfigData.Color_Grade1;
				break;
			case 2:
				grade_people = "deck_grade_rare_nc";
				grade_color = ConfigData.Color_Grade2;
				break;
			case 3:
				grade_people = "deck_grade_epic_nc";
				grade_color = ConfigData.Color_Grade3;
				break;
			case 4:
				grade_people = "deck_grade_legendary_nc";
				grade_color = ConfigData.Color_Grade4;
				break;
			case 5:
				grade_people = "common_caption_captain";
				grade_color = ConfigData.Color_Grade1;
				break;
			case 6:
				grade_people = "common_caption_ship";
				grade_color = ConfigData.Color_Grade1;
				break;
		}

		Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().text = Util.GetCaption(grade_people);
		Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().color = grade_color;
		Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>().color = grade_color;

		// GEM shows the cash icon and GOLD the lobby gold icon; any other price type leaves the
		// sprite unchanged.
		if(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.t == RewardType.GEM)
		{
			Util.FindChildRecursive(gameObject, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
		}
		if(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.t == RewardType.GOLD)
		{
			Util.FindChildRecursive(gameObject, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
		}
		Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Info"), "Label_Num").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.a.ToString("N0");

		SetIconSkill(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

		// These three calls overlap: UpdateDailyCard and UpdateDailyCard_Price each call
		// Complete_Sell again, and UpdateDailyCard_Price rewrites the price label set just above.
		UpdateDailyCard();
		UpdateDailyCard_Price();
		Complete_Sell();
	}

	/// <summary>
	/// Shows Soldout and hides the buy button when the card can no longer be bought.
	/// </summary>
	private void Complete_Sell()
	{
		int remkcnt1 = Util.GetRemainCardCount(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);
		int remkcnt2 = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].BCI.remaincnt;
		// Takes the smaller of the two counts; for example, 2 more cards allowed for the player
		// and 5 left in stock gives 2, so the entry stays on sale, while either count at 0 marks
		// it sold out.
		int remkcnt3 = remkcnt1 < remkcnt2 ? remkcnt1 : remkcnt2;

		if(remkcnt3 < 1)
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);	
			Util.FindChildRecursive(gameObject, "Button_Info").SetActive(false);
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);	
			Util.FindChildRecursive(gameObject, "Button_Info").SetActive(true);
		}
	}

	/// <summary>
	/// Fills the Skill_Icon slots with the icons of the card's skill effects, looked up by skill id
	/// across the captain, ship and crew tables.
	/// </summary>
	private void SetIconSkill(int _cidx)
	{
		int skill_id = Util.GetCardCurSkill_ID(_cidx);
		List<CardSkillEffectDesc> cap;
		List<CardSkillEffectDesc> ship;
		List<CardSkillEffectDesc> crew;

		List<CardSkillEffectDesc> find = null;

		// A current skill id of -1 falls back to the card's level 1 skill before the tables are
		// searched.
		if(skill_id == -1)
		{
			skill_id = Util.GetCardLv1Skill_ID(_cidx);
			cap = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
			ship = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
			crew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
		}
		else
		{
			cap = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
			ship = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
			crew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
		}

		// The checks run in order, so crew results win over ship and ship over captain when more
		// than one table matches.
		if(cap.Count > 0)
		{
			find = cap;
		}
		if(ship.Count > 0)
		{
			find = ship;
		}
		if(crew.Count > 0)
		{
			find = crew;
		}

		if(find == null)
		{
			return;
		}

		Transform tr_IconHolder = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");
		if(tr_IconHolder == null)
		{
			return;
		}

		// Every slot is reset to "-" first so icons left from an earlier card do not linger.
		for(int i = 0; i < tr_IconHolder.childCount; i++)
		{
			tr_IconHolder.GetChild(i).GetComponent<UISprite>().spriteName = "-";
		}

		int count = 0;
		foreach(CardSkillEffectDesc skilla in find)
		{
			// Once count passes the last slot it is held there, so extra effects overwrite the
			// last icon; with 3 slots and 5 effects, slots 0 and 1 get the first two and slot 2
			// ends with the fifth.
			if(count > tr_IconHolder.childCount - 1)
			{
				count = tr_IconHolder.childCount - 1;
			}
			tr_IconHolder.GetChild(count).GetComponent<UISprite>().spriteName = skilla.icon1;
			count++;
		}
	}

	/// <summary>
	/// Fills a treasure box entry the same way SetChest does: price, box icon and name from the TC
	/// box table, and a grade caption formatted with the player's bbid.
	/// </summary>
	public void SetCaptain(TreasureBoxDesc _item)
	{
		conner = _item.corner;
		sicode = _item.SICODE;

        chest = _item;

		Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = _item.price_a.ToString("N0");
		// The box is looked up again in the stable products table by SICODE to get its tcbox_idx.
		TreasureBoxDesc box = ConfigData.theShop_StableProductsDataTable.corner_treasurebox.Find(p => p.SICODE == _item.SICODE);
		TCBoxPrimeInfo find = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == box.tcbox_idx);

		// With no matching TC box, the icon and name fall back to "-".
		if(find != null)
		{
			Util.FindChildRecursive(gameObject, "Sprite_Chest").GetComponent<UISprite>().spriteName = find.icon;
			Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = Util.GetCaption(find.name);
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Sprite_Chest").GetComponent<UISprite>().spriteName = "-";
			Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = "-";
		}

		Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().text = string.Format(Util.GetCaption("lobby_shop_caption036"), MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid);
	}

	/// <summary>
	/// Fills a dice entry with the same steps as SetDice: ownership decides sold out, then the
	/// option icon, dice icon, name and price.
	/// </summary>
	public void SetBuilding(CommonProductDesc _item)
	{
		conner = _item.corner;
		sicode = _item.SICODE;
        dice = _item;

        // A dice already in the player's diceList counts as sold out and its Dice button is
        // disabled.
        DiceItem find = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.ID == dice.itm_v1);
		if(find != null)
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
        	Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = false;
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
        	Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = true;
		}

		Transform tr_IconHolder = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");
        MoveDiceDesc l_dice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice.itm_v1);
        OptCaptionDesc l_find = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == l_dice.base_opt);

        // The Skill_Icon holder must have at least two children: slot 0 takes the base option's
        // mini icon and slot 1 a fixed sprite.
        tr_IconHolder.GetChild(0).GetComponent<UISprite>().spriteName = l_find.opt_icon_mini;
		tr_IconHolder.GetChild(1).GetComponent<UISprite>().spriteName = "Icon_Skill_Dice_before";

        MoveDiceDesc dice_desc = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice.itm_v1);
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = dice_desc.icon;

		Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = Util.GetCaption(dice_desc.name);

        GameObject Button_Info = Util.FindChildRecursive(gameObject, "Button_Info");
		if(dice.price_type == RewardType.GEM) 
		{
			Util.FindChildRecursive(Button_Info, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
		}
		if(dice.price_type == RewardType.GOLD) 
		{
			Util.FindChildRecursive(Button_Info, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
		}
        Util.FindChildRecursive(Button_Info, "Label_Num").GetComponent<UILabel>().text = dice.price_v1.ToString("N0");
	}

	/// <summary>
	/// Refreshes the daily card's collection progress, name and level from the user's card data,
	/// then the animation and sold-out state; other corners return at once.
	/// </summary>
	public void UpdateDailyCard()
	{
		if(conner != ShopCorner.DailyCard)
		{
			return;
		}

		int value = Util.GetCardCurCount_ID(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);
		int max = Util.GetCardMaxCount_ID(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

		// A max of 0 gives an empty bar, a negative max a full bar with "max", and otherwise
		// value/max; for example, 3 of 10 gives 0.3 and the label "3/10".
		if(max == 0)
		{
			Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UIProgressBar>().value = 0;
		}
		if(max < 0)
		{
			Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UIProgressBar>().value = 1;
		}
		if(max > 0)
		{
			Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UIProgressBar>().value = ((float)value / (float)max);
		}

		bool isMax = false;
		if(max < 0)
		{
			Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Progress Bar"), "Label_Num").GetComponent<UILabel>().text = "max";
			isMax = true;
		}
		else
		{
			Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Progress Bar"), "Label_Num").GetComponent<UILabel>().text = (value.ToString() + "/" +  max.ToString());
			isMax = false;
		}
		Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = Util.GetCardName_ID(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

		int level = Util.GetCardLevel_ID(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);
		// A negative level hides the level label.
		if(level < 0)
		{
			Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(false);
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(true);
			Util.FindChildRecursive(gameObject, "Label_LvNum").GetComponent<UILabel>().text = level.ToString();
		}
		SetMaxProgress(isMax);

		Complete_Sell();
	}

	/// <summary>
	/// Refreshes only the daily card's price label and sold-out state.
	/// </summary>
	public void UpdateDailyCard_Price()
	{
		if(conner != ShopCorner.DailyCard)
		{
			return;
		}

		GameObject Button_Info = Util.FindChildRecursive(gameObject, "Button_Info");
		// The price comes from the entry whose index is the order_id stored at
		// innerList[dailyOrderID], not from dailyOrderID directly.
		Util.FindChildRecursive(Button_Info, "Label_Num").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].order_id].itmList[0].price.a.ToString("N0");
		Complete_Sell();
	}

	/// <summary>
	/// Repeats the ownership check from SetDice for the stored dice.
	/// </summary>
	void UpdateDiceCard()
	{
		DiceItem find = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.ID == dice.itm_v1);
		if(find != null)
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
        	Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = false;
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
        	Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = true;
		}
	}

	/// <summary>
	/// Reloads the package from the server package list by SICODE so the sold-out state reflects
	/// the latest remaincnt.
	/// </summary>
	public void UpdatePackageItem()
	{
		if(conner != ShopCorner.Packages)
		{
			return;
		}

		package = MonoSingleton<MyUserData>.instance.srvShop.thePackageList.Find(p => p.SICODE == package.SICODE);
		if( package.BCI.remaincnt < 1)
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
        	Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = false;
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
        	Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = true;
		}
	}

	/// <summary>
	/// Picks the progress animation: below 1 it idles, a full bar plays deck_progress_full, and a
	/// full bar from a negative max (isMax) idles instead.
	/// </summary>
	private void SetMaxProgress(bool _isMax)
	{
		anim_name = string.Empty;

		// Reads the bar value that UpdateDailyCard has just set; for example, 10 of 10 gives 1.0
		// and, without isMax, plays deck_progress_full.
		if(Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value < 1.0f)
		{
			anim_name = "deck_progress_full_idle";
		}
		else
		{
			anim_name = "deck_progress_full";
			
			if(_isMax == true)
			{
				anim_name = "deck_progress_full_idle";
			}
		}

		// anim_progress must already be set by SetDailyCard, since nothing here checks for null.
		anim_progress.Play(anim_name, 0, 0.0f);
	}

	/// <summary>
	/// Fills a gold entry: price, amount, and a caption and icon looked up in the common corner
	/// table by SICODE.
	/// </summary>
	public void SetGold(CommonProductDesc _item)
	{		
		conner = _item.corner;
		sicode = _item.SICODE;
        
		gold = _item;

        GameObject Button_Info = Util.FindChildRecursive(gameObject, "Button_Info");
        GameObject Icon = Util.FindChildRecursive(gameObject, "Icon");

        Util.FindChildRecursive(Button_Info, "Label_Num").GetComponent<UILabel>().text = _item.price_v1.ToString("N0");
        Util.FindChildRecursive(Icon, "Label_GoldNum").GetComponent<UILabel>().text = _item.itm_v1.ToString("N0");

		CommonProductDesc find = ConfigData.theShop_StableProductsDataTable.corner_common.Find(p => p.SICODE == _item.SICODE);
		Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().text = Util.GetCaption(find.item_name);

		Util.FindChildRecursive(Icon, "Sprite_Gold").GetComponent<UISprite>().spriteName = find.icon_name;
	}

	/// <summary>
	/// Fills a gem entry, which is bought through the store, so its price label shows a localized
	/// store price when one is available.
	/// </summary>
	public void SetGem(CommonProduct _item)
	{		
		conner = _item.corner;
		sicode = _item.SICODE;

        gem = _item;
        mktProductId = _item.mkt_ProductId;

        GameObject Button_Info = Util.FindChildRecursive(gameObject, "Button_Info");
        GameObject Icon = Util.FindChildRecursive(gameObject, "Icon");

		if(_item.price.t == RewardType.GEM) 
		{
			Util.FindChildRecursive(Button_Info, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
		}
		if(_item.price.t == RewardType.GOLD) 
		{
			Util.FindChildRecursive(Button_Info, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
		}

		Util.Log(string.Format("_item : {0}", _item.mkt_ProductId));
        // Here the localized price is looked up by store product id, unlike SetPackage, which goes
        // through the IAP code table.
        string localePrice = SDKManager.Instance.GetLocalizedPrice(_item.mkt_ProductId);
        if (!string.IsNullOrEmpty(localePrice))
		{
            Util.FindChildRecursive(Button_Info, "Label_Num").GetComponent<UILabel>().text = localePrice;
		}
		else
		{
			Util.FindChildRecursive(Button_Info, "Label_Num").GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");

			EventDelegate ev = new EventDelegate(this, "OnClickBuyError");
			transform.GetChild(0).GetComponent<UIButton>().onClick.Clear();
			transform.GetChild(0).GetComponent<UIButton>().onClick.Add(ev);
		}

		// As in SetPackage, this later check decides the final label and may swap in
		// OnClickBuyError.
		if(SDKManager.SuccessShopInfo == true)
		{
			Util.FindChildRecursive(Button_Info, "Label_Num").GetComponent<UILabel>().text = localePrice;
		}
		else
		{
			Util.FindChildRecursive(Button_Info, "Label_Num").GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");

			EventDelegate ev = new EventDelegate(this, "OnClickBuyError");
			transform.GetChild(0).GetComponent<UIButton>().onClick.Clear();
			transform.GetChild(0).GetComponent<UIButton>().onClick.Add(ev);
		}

		Util.FindChildRecursive(Icon, "Label_Num").GetComponent<UILabel>().text = _item.itm.v1.ToString("N0");

		CommonProductDesc find = ConfigData.theShop_StableProductsDataTable.corner_common.Find(p => p.SICODE == _item.SICODE);
		Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().text = Util.GetCaption(find.item_name);

		Util.FindChildRecursive(Icon, "Sprite_Gem").GetComponent<UISprite>().spriteName = find.icon_name;
	}


	/// <summary>
	/// Fills a treasure box entry; the steps match SetCaptain.
	/// </summary>
	public void SetChest(TreasureBoxDesc _item)
	{		
		conner = _item.corner;
		sicode = _item.SICODE;

        chest = _item;

        Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = _item.price_a.ToString("N0");

		TreasureBoxDesc box = ConfigData.theShop_StableProductsDataTable.corner_treasurebox.Find(p => p.SICODE == _item.SICODE);
		TCBoxPrimeInfo find = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == box.tcbox_idx);
		if(find != null)
		{
			Util.FindChildRecursive(gameObject, "Sprite_Chest").GetComponent<UISprite>().spriteName = find.icon;
			Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = Util.GetCaption(find.name);
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Sprite_Chest").GetComponent<UISprite>().spriteName = "-";
			Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = "-";
		}

		Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().text = string.Format(Util.GetCaption("lobby_shop_caption036"), MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid);
	}

	/// <summary>
	/// Fills a dice entry; the steps match SetBuilding.
	/// </summary>
	public void SetDice(CommonProductDesc _item)
	{
		conner = _item.corner;
		sicode = _item.SICODE;
        dice = _item;

        DiceItem find = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.ID == dice.itm_v1);
		if(find != null)
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
        	Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = false;
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
        	Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = true;
		}

		Transform tr_IconHolder = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");
        MoveDiceDesc l_dice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice.itm_v1);
        OptCaptionDesc l_find = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == l_dice.base_opt);

        tr_IconHolder.GetChild(0).GetComponent<UISprite>().spriteName = l_find.opt_icon_mini;
		tr_IconHolder.GetChild(1).GetComponent<UISprite>().spriteName = "Icon_Skill_Dice_before";

        MoveDiceDesc dice_desc = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice.itm_v1);
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = dice_desc.icon;

		Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = Util.GetCaption(dice_desc.name);

        GameObject Button_Info = Util.FindChildRecursive(gameObject, "Button_Info");
		if(dice.price_type == RewardType.GEM) 
		{
			Util.FindChildRecursive(Button_Info, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
		}
		if(dice.price_type == RewardType.GOLD) 
		{
			Util.FindChildRecursive(Button_Info, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
		}
        Util.FindChildRecursive(Button_Info, "Label_Num").GetComponent<UILabel>().text = dice.price_v1.ToString("N0");
	}

	/// <summary>
	/// Bound in Awake; each corner goes to its own buy flow, and a corner not listed does nothing.
	/// </summary>
	void OnClickBuy()
	{
		switch(conner)
		{
			case ShopCorner.Packages:
				OnClickBuy_Package();
				break;
			case ShopCorner.TreasureBox:
				OnClickBuy_TreasureBox();
				break;
			case ShopCorner.DailyCard:
				OnClickBuy_DailyCard();
				break;
			case ShopCorner.GEM:
				OnClickBuy_Gem();
				break;
			case ShopCorner.Gold:
				OnClickBuy_Gold();
				break;
			case ShopCorner.Dice:
				OnClickBuy_Dice();
				break;
		}
	}

	/// <summary>
	/// Shown instead of a purchase when no store price could be loaded for the entry.
	/// </summary>
	void OnClickBuyError()
	{
		PageManager.Instance.OpenPageParam("Popup_Common0", Util.GetCaption("caption_all_283"));
		PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_133"));
		PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
	}

	/// <summary>
	/// PREMIUM packages go through the store purchase chain; other payment types open a
	/// confirmation popup whose result returns to ResultBuy.
	/// </summary>
	void OnClickBuy_Package()
	{
		if(package.payCate == ShopItemPaymentCategory.PREMIUM)
		{
			DeleGenericNoParam sdk = CompleteValideDateChech;
			// Loading_AD stays open through the store chain and is closed in CompleteConsume.
			PageManager.Instance.OpenPage("Loading_AD", string.Empty);
			WebSocketStateLobby.Instance.Request_Shop_CheckDate(conner, sicode, sdk);
		}
		else
		{
			PageManager.Instance.OpenPageParamDele("Popup_Common0", conner, dele);			
		}
	}

	void OnClickBuy_Package_Stable()
	{

	}

	void OnClickBuy_Package_Unstable()
	{

	}

	void OnClickBuy_DailyCard()
	{
		// Daily cards open the character detail page with the order index rather than buying
		// directly.
		PageManager.Instance.OpenPageParam("Popup_Character_Detail", dailyOrderID);
	}

	void OnClickBuy_Gold()
	{
		PageManager.Instance.OpenPageParamDele("Popup_Shop", gold, dele);
	}

	void OnClickBuy_Dice()
	{
		PageManager.Instance.OpenPageParam("Popup_Character_Detail", dice);
	}

	/// <summary>
	/// Starts the store chain: the date check calls CompleteValideDateChech, which starts the store
	/// purchase.
	/// </summary>
	void OnClickBuy_Gem()
	{
		Util.Log("OnClickBuy_Gem");

		DeleGenericNoParam sdk = CompleteValideDateChech;
		PageManager.Instance.OpenPage("Loading_AD", string.Empty);
		WebSocketStateLobby.Instance.Request_Shop_CheckDate(conner, sicode, sdk);
	}

	void CompleteValideDateChech()
	{
		Util.Log("CompleteValideDateChech");
		Util.Log(string.Format("mktProductId : {0}", mktProductId));

		// Uses the mktProductId from SetGem or SetPackage; CompletePurchase runs when the store
		// reports back.
		SDKManager.purchase(mktProductId, CompletePurchase);
	}   

	void CompletePurchase()
	{
		int price = 300;

		price = 1;
		// Asks the server to prepare the purchase; its sequence arrives in
		// Response_Purchase_Prepare.
		WebSocketStateLobby.Instance.Request_Purchase_Prepare(conner, sicode, price, pktype, Response_Purchase_Prepare);
	}

	void Response_Purchase_Prepare(long _sequence)
	{
		// Kept so the success or cancel request after consume can refer to this purchase.
		sequence = _sequence;

		SDKManager.consume(mktProductId, CompleteConsume);
	}

	void CompleteConsume(InAPPBillingResult _result)
	{
		// On success the receipt, sequence and signature go to the server; on failure the prepared
		// sequence is cancelled.
		if(_result.IsSuccess == true)
		{
			Debug.Log("CompleteConsume!!! *************************");
			Debug.Log("CompleteConsume!!! *************************");

			Util.Log("_result.Message > " + _result.Message);
			WebSocketStateLobby.Instance.Request_Purchase_Success(_result.Receipt, sequence, _result.Signature);
		}
		else
		{
			WebSocketStateLobby.Instance.Request_Purchase_Cancel(sequence);
		}

		PageManager.Instance.ClosePage("Loading_AD");
	}

	void OnClickBuy_TreasureBox()
	{
		PageManager.Instance.OpenPageParamDele("Popup_Box", chest, dele);		
	}

	/// <summary>
	/// Callback from the purchase popups; a count below 1 means nothing is bought.
	/// </summary>
	void ResultBuy(int _count)
	{
		// For the Gold corner the custom log is sent before the count check, so it is sent on
		// cancel as well.
		if(conner == ShopCorner.Gold)
		{
			MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Charge_CancelToGold");
		}

		if(_count < 1)
		{
			return;
		}		

		switch(conner)
		{
			case ShopCorner.Packages:
				BuyPackage();
				break;
			case ShopCorner.TreasureBox:
				BuyChest(chest);
				break;
			// Daily cards are bought elsewhere, so nothing happens here.
			case ShopCorner.DailyCard:
				break;
			case ShopCorner.GEM:
				BuyGem(gem);
				break;
			case ShopCorner.Gold:
				BuyGold(gold);
				break;
		}
	}

	/// <summary>
	/// PREMIUM packages send the buy request directly; DISCOUNT packages send it only when the
	/// player has enough gems or gold, and otherwise show a popup leading to the gem shop.
	/// </summary>
	void BuyPackage()
	{
		bool money_free = false;
		if(package.payCate == ShopItemPaymentCategory.PREMIUM)
		{
			WebSocketStateLobby.Instance.Request_Shop_CommonPackage_Buy(conner, package.SICODE);
		}
		if(package.payCate == ShopItemPaymentCategory.DISCOUNT)
		{
			// A price type other than GEM or GOLD leaves money_free false, so the
			// not-enough-currency popup is shown.
			if(package.price.t == RewardType.GEM) 
			{
				money_free= MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency >= package.price.a;
			}
			if(package.price.t == RewardType.GOLD) 
			{
				money_free = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency >= package.price.a;
			}

			if(money_free == true)
			{
				WebSocketStateLobby.Instance.Request_Shop_CommonPackage_Buy(conner, package.SICODE);
			}
			else
			{
				PageManager.Instance.OpenPageParamDele("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_shop);				
				PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
			}
		}
	}

	void BuyStabelPackage()
	{

	}

	void BuyUnStabelPackage()
	{

	}

	/// <summary>
	/// Sends a common product buy request if the player's balance covers price_v1 in the price
	/// currency; otherwise shows the popup leading to the gem shop.
	/// </summary>
	void BuyGold(CommonProductDesc _item)
	{
		bool buy_enable = false;
		if(_item.price_type == RewardType.GEM) 
		{
			buy_enable = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency >= _item.price_v1;
		}
		if(_item.price_type == RewardType.GOLD) 
		{
			buy_enable = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency >= _item.price_v1;
		}

		if(buy_enable == true)
		{
			WebSocketStateLobby.Instance.Request_Shop_CommonProduct_Buy(_item.SICODE, true);
		}
		else
		{
			PageManager.Instance.OpenPageParamDele("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_shop);				
			PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
		}
	}

	/// <summary>
	/// Same check as BuyGold using price.t and price.a, but the buy request passes false instead of
	/// true.
	/// </summary>
	void BuyGem(CommonProduct _item)
	{
		bool buy_enable = false;
		if(_item.price.t == RewardType.GEM) 
		{
			buy_enable = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency >= _item.price.a;
		}
		if(_item.price.t == RewardType.GOLD) 
		{
			buy_enable = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency >= _item.price.a;
		}

		if(buy_enable == true)
		{
			WebSocketStateLobby.Instance.Request_Shop_CommonProduct_Buy(_item.SICODE, false);
		}
		else
		{
			PageManager.Instance.OpenPageParamDele("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_shop);				
			PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
		}
	}

	/// <summary>
	/// Opens the gacha popup with the box's open data first, then sends the box buy request.
	/// </summary>
	void BuyChest(TreasureBoxDesc _item)
	{
		TreasureBoxDesc box = ConfigData.theShop_StableProductsDataTable.corner_treasurebox.Find(p => p.SICODE == _item.SICODE);
		TCBoxPrimeInfo find = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == box.tcbox_idx);

		PageManager.Instance.OpenPageParam("Popup_Gacha_Open", find.box_open);
		WebSocketStateLobby.Instance.Request_Shop_TreasureBox_Buy(_item.SICODE);
	}

	/// <summary>
	/// Result of the not-enough-currency popup: a value below 1 does nothing; otherwise every page
	/// is closed and the gem shop is opened.
	/// </summary>
	void ResultMoveShop(int _value)
	{
		Debug.Log("ResultMoveShop");
		Debug.Log(_value);

		if(_value < 1)
		{
			return;
		}

		PageManager.Instance.AllClose();

		LobbyGUIManager.Instance.OnClickShop_Gem();
	}
}
