/*
 * Drives one day cell of the daily attendance reward board. SetDailyItem stores the day and board
 * index, shows the day number, hides every reward child, and turns on the one that matches the
 * reward type. It then calls Init, which resets the cell to unchecked, full alpha and not today.
 * State set afterwards comes from SetComplete and the today methods. These play Animator states on
 * two layers: layer 0 for the today highlight and layer 1 for the check mark. Because Init undoes
 * both the check state and the dimming, SetComplete and SetToday must be called after
 * SetDailyItem.
 */
using UnityEngine;
using DLL_DataTables.DropContainers;
using DLL_DataTables.UserAssets;
using DLL_DataTables.Attendance;
using DLL_Common.Enums;

public class Controller_Popup_DailyReward_Daily : MonoBehaviour
{
	public  int day;
	public int board_idx;
	
	private GameObject goToday;
	private UIWidget wgRoot;
	
	private UILabel lbDay;
	private UILabel lbCount;
	private UILabel lbCountb;
	private UISprite spComplete;
	
	private Transform trRewardRoot;
	private Transform trDailyBg;
	
	private	Animator anim;

	void Awake () 
	{
		goToday = Util.FindChildRecursive (this.gameObject, "Today");
		wgRoot = Util.FindChildRecursive (this.gameObject, "DailyRewardRoot").GetComponent<UIWidget>();
		
		lbDay = Util.FindChildRecursive (this.gameObject, "Label_Day").GetComponent<UILabel>();
		lbCount = Util.FindChildRecursive (this.gameObject, "Label_Num").GetComponent<UILabel>();
		lbCountb = Util.FindChildRecursive (this.gameObject, "Label_Num01").GetComponent<UILabel>();
		spComplete = Util.FindChildRecursive (this.gameObject, "Sprite_Complete").GetComponent<UISprite>();
		
		trRewardRoot = Util.FindChildRecursive (this.gameObject, "Reward").transform;
		trDailyBg = Util.FindChildRecursive (this.gameObject, "Bg").transform;
		
		anim = GetComponent<Animator> ();
	}
	
	public void SetDailyItem(AttendanceDesc _attendance)
	{
		day = _attendance.idx;
		board_idx = _attendance.board_idx;
		
		lbDay.text = day.ToString();
		
		// The background's first child is switched on for every item.
		trDailyBg.transform.GetChild(0).gameObject.SetActive(true);
		
		// All reward children are hidden first, so only one stays visible. A reward type outside
		// the switch leaves them all hidden, and the count labels keep their old text.
		for(int i=0;i < trRewardRoot.childCount;i++)
		{
			trRewardRoot.GetChild(i).gameObject.SetActive(false);
		}
		
		switch(_attendance.reward_t)
		{
		case RewardType.GOLD:
			SetGold(_attendance.reward_v1);
			break;
		case RewardType.GEM:
			SetGem(_attendance.reward_v1);
			break;
		case RewardType.TCBOX:
			SetTCBox(_attendance.reward_v1,_attendance.reward_v2);
			break;
		case RewardType.CARD_CAPTAIN:
			SetCaptain(_attendance.reward_v1,_attendance.reward_v2);
			break;
		case RewardType.CARD_SHIP:
			SetShip(_attendance.reward_v1,_attendance.reward_v2);
			break;
		case RewardType.CARD_CREW:
			SetCrew(_attendance.reward_v1,_attendance.reward_v2);
			break;
		}
		
		Init ();
	}
	
	/// <summary>
	/// Reward children are used by index: 0 is gold, 1 is gem, 2 is the box, and 3 is the card slot
	/// shared by captain, ship and crew rewards. Both count labels always get the same text.
	/// </summary>
	private void SetGold(int _count)
	{
		trRewardRoot.GetChild(0).gameObject.SetActive(true);
		lbCount.text = _count.ToString();
		lbCountb.text = _count.ToString();
	}
	
	private void SetGem(int _count)
	{
		trRewardRoot.GetChild(1).gameObject.SetActive(true);
		lbCount.text = _count.ToString();
		lbCountb.text = _count.ToString();
	}
	
	private void SetTCBox(int _boxID,int _count)
	{
		trRewardRoot.GetChild(2).gameObject.SetActive(true);
		lbCount.text = _count.ToString();
		lbCountb.text = _count.ToString();

		// If the box id is not in the table, both the box sprite and its first child fall back to
		// the chest icon "Icon_Chest02_s".
		TCBoxPrimeInfo tcdesc = ConfigData.theTCBoxDataTable.tcbox_list.Find(p=>p.tcbox_idx == _boxID);

		if(tcdesc == null)
		{
			trRewardRoot.GetChild(2).GetComponent<UISprite>().spriteName = "Icon_Chest02_s";
			trRewardRoot.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "Icon_Chest02_s";
		}	
		else
		{
			trRewardRoot.GetChild(2).GetComponent<UISprite>().spriteName = tcdesc.icon;
			trRewardRoot.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = tcdesc.icon;
		}	
	}
	
	private void SetCaptain(int _cidx,int _count)
	{
		trRewardRoot.GetChild(3).gameObject.SetActive(true);
		lbCount.text = _count.ToString();
		lbCountb.text = _count.ToString();
		

		// If the card is missing, the slot still shows with its count but keeps its previous icon
		// and frame.
		CaptainCardDesc desc = ConfigData.theCaptainCardDataTable.card_list.Find(p=>p.cidx == _cidx);
		if(desc == null) return;
		
		trRewardRoot.GetChild(3).GetChild(0).GetComponent<UISprite>().atlas = LobbyGUIManager.Instance.atlas_cap;
		trRewardRoot.GetChild(3).GetChild(0).GetComponent<UISprite>().spriteName = desc.icon;
		// Captain rewards always use the Frame_Efic frame, whatever their grade.
		trRewardRoot.GetChild(3).GetChild(1).GetComponent<UISprite>().spriteName = ConfigData.Frame_Efic;
	}
	
	private void SetShip(int _cidx,int _count)
	{
		trRewardRoot.GetChild(3).gameObject.SetActive(true);
		lbCount.text = _count.ToString();
		lbCountb.text = _count.ToString();
		

		ShipCardDesc desc = ConfigData.theShipCardDataTable.card_list.Find(p=>p.cidx == _cidx);
		if(desc == null) return;
		
		// Ship icons come from the captain atlas, and ship rewards always use the normal frame.
		trRewardRoot.GetChild(3).GetChild(0).GetComponent<UISprite>().atlas = LobbyGUIManager.Instance.atlas_cap;
		trRewardRoot.GetChild(3).GetChild(0).GetComponent<UISprite>().spriteName = desc.icon;
		trRewardRoot.GetChild(3).GetChild(1).GetComponent<UISprite>().spriteName = ConfigData.Frame_Normal;
	}
	
	private void SetCrew(int _cidx,int _count)
	{
		trRewardRoot.GetChild(3).gameObject.SetActive(true);
		lbCount.text = _count.ToString();
		lbCountb.text = _count.ToString();
		

		CrewCardDesc desc = ConfigData.theCrewCardDataTable.card_list.Find(p=>p.cidx == _cidx);
		if(desc == null) return;
		
		trRewardRoot.GetChild(3).GetChild(0).GetComponent<UISprite>().atlas = LobbyGUIManager.Instance.atlas_crew;
		trRewardRoot.GetChild(3).GetChild(0).GetComponent<UISprite>().spriteName = desc.icon;
		
		string frame = ConfigData.Frame_Normal;
		
		// Crew frames follow grade: 2 is rare, 3 is Frame_Efic and 4 is legend. Grade 1 and any
		// other value keep the normal frame.
		switch(desc.grade) {
		case 1: break;
		case 2: frame = ConfigData.Frame_Rare; break;
		case 3: frame = ConfigData.Frame_Efic; break;
		case 4: frame = ConfigData.Frame_Legend; break;
		}
		
		trRewardRoot.GetChild(3).GetChild(1).GetComponent<UISprite>().spriteName = frame;
		
	}
		
	public void Init()
	{
		// Play(state, layer, 0f) starts the state from its beginning, which puts layer 1 back in
		// the unchecked pose.
		anim.Play("lobby_daily_reward_check_no_idle",1,0f);
		wgRoot.alpha = 1f;
		SetNoToday();
	}
	
	/// <summary>
	/// Only a value of 1 counts for either flag. Any other value changes nothing, so clearing these
	/// states relies on Init.
	/// </summary>
	public void SetComplete(byte _check,byte _take)
	{
		if(_check == 1)
		{
			anim.Play("lobby_daily_reward_check_idle",1,0f);
		}
		if(_take == 1)
		{
			// A taken reward is dimmed to 65% alpha. Init sets it back to 1.
			wgRoot.alpha = 0.65f;
		}
	}
	
	/// <summary>
	/// SetToday plays the check animation from its start, while SetTodayIdle jumps straight to the
	/// checked idle pose. Both highlight layer 0 as today.
	/// </summary>
	public void SetToday()
	{
		anim.Play("lobby_daily_reward_today",0,0f);	
		anim.Play("lobby_daily_reward_check",1,0f);	
	}

	public void SetTodayIdle()
	{
		anim.Play("lobby_daily_reward_today",0,0f);	
		anim.Play("lobby_daily_reward_check_idle",1,0f);	
	}
	
	/// <summary>
	/// Only layer 0 is reset, so the check layer keeps its current state.
	/// </summary>
	public void SetNoToday()
	{
		anim.Play("lobby_daily_reward_today_idle",0,0f);	
	}
}
