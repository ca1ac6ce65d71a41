/*
 * Shows a chest-opening animation while a reward request is pending. When both the animation and
 * the server response are done, it closes itself and passes the stored response to the
 * "Popup_Gacha" page. SetPageData either records an animation name for later handlers (string
 * overload) or plays a box animation at once and sends the open request (free or game-point
 * chest). Each response handler stores its result in its own field, sets completeResponse and
 * calls OpenGachaPage. OnCompleteAnimPage sets completeAnim and calls it too, so whichever of the
 * two arrives last triggers the close. Close forwards each non-null response together with its
 * matching stored delegate, then clears them all.
 */
using UnityEngine;

using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using DLL_DataTables.Rewards;

public class PageController_Lobby_Popup_Gacha_Open : PageController {

	/// <summary>
	/// Animator found among the children in Awake; before closing, OpenGachaPage hides the first
	/// six children of its transform.
	/// </summary>
	private	Animator			anim;
	
	// Success Buy Gacha Box
	private Response_Shop_TreasureBox_Buy		shop_res;
	// Free Box
	private Response_BonusChests_OpenFree		free_res;
	// GP Box Open
	private Response_BonusChests_OpenGamePoint	gp_res;
	// GP & GEM Box Open
	private Response_BonusChests_OpenByGem		gp_gem_res;
	// Tuto Guide Mode
	private Response_Complete_LB_Tutorial		tuto_res;
	// Guide Mode
	private	AssetsUpdatePackByRewarding guide_res;
	// MailBox
	private Response_MailBox_TakeItems	mail_res;
	// Road Map 
	private Response_RoadMap_TakeReward		roadmap_res;

	// Open Animation Check
	private	bool	completeAnim		= false;
	/// <summary>
	/// OpenGachaPage closes the page only when both flags are true. Open resets them, so a reused
	/// page waits for a fresh animation and a fresh response.
	/// </summary>
	private bool	completeResponse	= false;

	// 미션 데이터 갱신함수
	private DeleGenericOneParam<GamePointBonusChestType>	dele_gp_box;
	/// <summary>
	/// Callbacks received through SetPageDele and passed on unchanged to Popup_Gacha in Close.
	/// dele_gp_box serves both the game-point and the gem responses, and dele_tuto_guide serves
	/// both the tutorial and the guide responses.
	/// </summary>
	private DeleGenericOneParam<int>						dele_free_box;
	private DeleGenericNoParam								dele_tuto_guide;

	/// <summary>
	/// Set by SetPageData(string) and played by the shop, tutorial, guide, mailbox and road-map
	/// handlers. Open does not reset it, so an open without a new name reuses the previous one.
	/// </summary>
	private string anim_name_shop;

	protected override void Awake()
	{
		base.Awake();

		anim				= gameObject.GetComponentInChildren<Animator>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;

		completeAnim		= false;
		completeResponse	= false;
	}

	public override void Close()
	{
		// base.Close runs before any follow-up popup is opened. One Popup_Gacha open call is made
		// for each response field that is non-null.
		base.Close();

		// Treasure box Buy
		if (shop_res != null)
		{
			PageManager.Instance.OpenPageParam<Response_Shop_TreasureBox_Buy>("Popup_Gacha", shop_res, null);
		}

		// GP Box Open
		if (gp_res != null)
		{
			PageManager.Instance.OpenPageParamDele<Response_BonusChests_OpenGamePoint, GamePointBonusChestType>("Popup_Gacha", gp_res, this.dele_gp_box);
		}

		// GP & GEM Box Open
		if (gp_gem_res != null)
		{
			PageManager.Instance.OpenPageParamDele<Response_BonusChests_OpenByGem, GamePointBonusChestType>("Popup_Gacha", gp_gem_res, this.dele_gp_box);
		}

		// Free Box
		if (free_res != null)
		{
			PageManager.Instance.OpenPageParamDele<Response_BonusChests_OpenFree, int>("Popup_Gacha", free_res, this.dele_free_box);
		}

		// Tuto Guide Result
		if (tuto_res != null)
		{
			PageManager.Instance.OpenPageParamDele<Response_Complete_LB_Tutorial>("Popup_Gacha", tuto_res, dele_tuto_guide);
		}

		// Guide Mode Reward or Skip
		if (guide_res != null)
		{
			PageManager.Instance.OpenPageParamDele<AssetsUpdatePackByRewarding>("Popup_Gacha", guide_res, dele_tuto_guide);
		}
			
		// MailBox
		if (mail_res != null)
		{
			PageManager.Instance.OpenPageParam<Response_MailBox_TakeItems>("Popup_Gacha", mail_res, null);
		}

		//Road Map
		if (roadmap_res != null)
		{
			PageManager.Instance.OpenPageParam<Response_RoadMap_TakeReward>("Popup_Gacha", roadmap_res, null);
		}

		// Clearing every response keeps a later Close of this reused page from reopening
		// Popup_Gacha with stale results.
		shop_res			= null;
		gp_res				= null;
		gp_gem_res			= null;
		free_res			= null;
		tuto_res			= null;
		guide_res			= null;
		mail_res			= null;
		roadmap_res			= null;
	}

	void SetPageData(string _result)
	{
		// A null or empty name is ignored, leaving the previous anim_name_shop in place.
		if(string.IsNullOrEmpty(_result) == true)
		{
			return;
		}

		anim_name_shop		= _result;
	}

	void SetPageData(FreeBonusChestType _result)
	{
		// Free chests always use the default open animation. It starts before the request so it
		// runs while waiting, which is why the free-box response handler plays nothing.
		anim.Play("gachabox_open_00", 0, 0f);

		WebSocketStateLobby.Instance.Request_BonusChests_OpenFree ( (int)_result );
	}

	void SetPageData(GamePointBonusChestType _type)
	{
		// Looks up the user's game-point chest whose chidx equals the enum value. The reward
		// description then comes from that chest's chidx, bbid and tcbox_idx.
		GamePointBonusChests.ChestNode gpBCNode = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find(p => p.chidx == (int)_type);

		BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(gpBCNode.chidx, gpBCNode.bbid, gpBCNode.tcbox_idx);

		anim.Play(GetAnimNameGPChest(rewardDesc.tcbox_id), 0, 0f);

		// Fewer collected points than required means opening with gems instead. For example, cnt
		// 30 with needpoint 50 sends OpenByGem, while cnt 50 with needpoint 50 sends
		// OpenGamePoint.
		if ( gpBCNode.cnt < rewardDesc.needpoint)
		{
			WebSocketStateLobby.Instance.Request_BonusChests_OpenByGem ( (int)_type );
		}
		else
		{
			WebSocketStateLobby.Instance.Request_BonusChests_OpenGamePoint ( (int)_type );
		}
	}

	void SetPageDele(DeleGenericOneParam<GamePointBonusChestType> _dele)
	{
		dele_gp_box			= _dele;
	}
	void SetPageDele(DeleGenericOneParam<int> _dele)
	{
		dele_free_box		= _dele;
	}
	void SetPageDele(DeleGenericNoParam _dele)
	{
		dele_tuto_guide		= _dele;
	}


	/// <summary>
	/// Maps a drop-container id to its box_open animation name. Falls back to the default open
	/// animation when no entry has that tcbox_idx.
	/// </summary>
	string GetAnimNameGPChest(int _tcbox_id)
	{
		string	result	= "gachabox_open_00";

		DLL_DataTables.DropContainers.TCBoxPrimeInfo primeInfo	= ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == _tcbox_id);

		if (primeInfo == null)
		{
			return result;
		}

		result	= primeInfo.box_open;

		return result;
	}

	#region Response Event

	// Response Buy Gacha
	void Handle_Response_Shop_TreasureBox_Buy(Response_Shop_TreasureBox_Buy _res)
	{
		anim.Play(anim_name_shop, 0, 0f);

		shop_res			= _res;
		completeResponse	= true;
		OpenGachaPage();
	}
	// Response Guide Mode
	void Handle_Response_Complete_LB_Tutorial(Response_Complete_LB_Tutorial _res)
	{
		anim.Play(anim_name_shop, 0, 0f);

		tuto_res			= _res;
		completeResponse	= true;
		OpenGachaPage();
	}

	// Response GuideMode Reward or Skip
	void Handle_Response_GuideMode_TakeReward(AssetsUpdatePackByRewarding _res)
	{
		anim.Play(anim_name_shop, 0, 0f);

		guide_res			= _res;
		completeResponse	= true;
		OpenGachaPage();
	}
	void Handle_Response_GuideMode_Skip(AssetsUpdatePackByRewarding _res)
	{
		anim.Play(anim_name_shop, 0, 0f);

		guide_res			= _res;
		completeResponse	= true;
		OpenGachaPage();
	}

	// Response Open GamePoint Box
	void Handle_Response_BonusChests_OpenGamePoint(Response_BonusChests_OpenGamePoint _res)
	{
		// No animation is played here because SetPageData(GamePointBonusChestType) already started
		// it before sending the request.
		gp_res				= _res;
		completeResponse	= true;
		OpenGachaPage();		
	}
	// Response Open GamePoint & GEM
	void Handle_Response_BonusChests_OpenByGem(Response_BonusChests_OpenByGem _res)
	{
		gp_gem_res			= _res;
		completeResponse	= true;
		OpenGachaPage();		
	}

	// Response Open Free Box
	void Handle_Response_BonusChests_OpenFree (Response_BonusChests_OpenFree _res)
	{
		free_res			= _res;
		completeResponse	= true;
		OpenGachaPage();
	}

	// Response MailBox Reward
	void Handle_Response_MailBox_TakeItems(Response_MailBox_TakeItems _res)
	{
		anim.Play(anim_name_shop, 0, 0f);

		mail_res			= _res;
		completeResponse	= true;
		OpenGachaPage();		
	}

	// Response Road Map 
	void Handle_Response_RoadMap_TakeReward(Response_RoadMap_TakeReward _res)
	{
		anim.Play(anim_name_shop, 0, 0f);

		roadmap_res			= _res;
		completeResponse	= true;
		OpenGachaPage();
	}

	#endregion

	public override void PageRefresh (string _name)
	{
	}

	// Completed Open Animation
	void OnCompleteAnimPage (string _name)
	{
		// The finished animation's name is ignored; any completion marks the animation as done.
		completeAnim		= true;

		OpenGachaPage();
	}

	void OpenGachaPage()
	{
		// Returns until both the animation and the response are done, so the page closes only on
		// the second of the two events.
		if(completeAnim == false)
		{
			// Open Aninmation is not Complete
			return;
		}

		if(completeResponse == false)
		{
			// Someting Wrong
			return;
		}

		// Requires the animated object to have at least six children.
		anim.transform.GetChild(0).gameObject.SetActive(false);
		anim.transform.GetChild(1).gameObject.SetActive(false);
		anim.transform.GetChild(2).gameObject.SetActive(false);
		anim.transform.GetChild(3).gameObject.SetActive(false);
		anim.transform.GetChild(4).gameObject.SetActive(false);
		anim.transform.GetChild(5).gameObject.SetActive(false);

		PageManager.Instance.ClosePage(gameObject.name);
	}
}
