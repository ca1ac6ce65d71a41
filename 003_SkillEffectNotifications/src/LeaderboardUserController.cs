/*
 * Shows one leaderboard row. Awake loads the row prefab, attaches it under this object's first
 * child, caches its widgets, and hooks the first child button to open the profile popup. SetNode
 * fills in the rank, the point change, the nickname, the points, the icon for the active tab and
 * the me or other highlight. OnClickProfile uses the uid stored by SetNode, so SetNode must run
 * before a click is handled.
 */
using UnityEngine;
using DLL_Common.Protocol.Lobby;

public class LeaderboardUserController : MonoBehaviour {
	
	public long ranking;
	public long uid;
	
	private GameObject goNode;
	
	private UILabel lb1st,lb4st;
	
	private UISprite spUp,spDown;
	private UILabel lbUp,lbDown;
	
	private UILabel lbNick;
	
	private Transform trIconsRoot;
	
	private UILabel lbBounty;
	
	void Awake() {
		
		
		string resource = "UI/Lobby/Popup_Leaderboard_User";
		goNode = ObjectLoader.Instance.MakeGO(resource);
		// This object needs at least one child, because the prefab is attached under child 0.
		Util.AttachTransform(goNode , this.transform.GetChild(0));
		
		lb1st = Util.FindChildRecursive (goNode, "Label_1st").GetComponent<UILabel>();
		lb4st = Util.FindChildRecursive (goNode, "Label_4th").GetComponent<UILabel>();
		
		spUp = Util.FindChildRecursive (goNode, "Sprite_up").GetComponent<UISprite>();
		spDown  = Util.FindChildRecursive (goNode, "Sprite_down").GetComponent<UISprite>();
		lbUp = Util.FindChildRecursive (goNode, "Label_UpNum").GetComponent<UILabel>();
		lbDown = Util.FindChildRecursive (goNode, "Label_DownNum").GetComponent<UILabel>();
		
		lbNick  = Util.FindChildRecursive (goNode, "Label_ID").GetComponent<UILabel>();
		
		trIconsRoot = Util.FindChildRecursive (goNode, "Icon").transform;
		
		lbBounty  = Util.FindChildRecursive (goNode, "Label_Bounty").GetComponent<UILabel>();
		
		EventDelegate clickProfile = new EventDelegate(this,"OnClickProfile");
		// The button search runs after the prefab is attached, so the first UIButton found may be
		// inside the loaded prefab.
		gameObject.GetComponentInChildren<UIButton>().onClick.Add(clickProfile);
	}
	
	public void SetNode(LeaderBoardRankNode node,LeaderBoardTabType _tab) {
		ranking = node.ranking; 
		uid = node.uid;
		
		// Ranks below 4 use lb1st and all others use lb4st. For example, rank 3 shows in lb1st and
		// rank 4 shows in lb4st.
		if(node.ranking < 4) {
			lb1st.gameObject.SetActive(true);
			lb4st.gameObject.SetActive(false);
			lb1st.text = node.ranking.ToString();
		} else {
			lb1st.gameObject.SetActive(false);
			lb4st.gameObject.SetActive(true);
			lb4st.text = node.ranking.ToString();
		}
		
		// All change indicators are turned off first, so a reused row never keeps the arrow from a
		// previous node. A change of zero shows neither arrow.
		spUp.enabled = false;
		spDown.enabled = false;
		lbUp.enabled = false;
		lbDown.enabled = false;
		
		if(node.btpt_chg > 0) {
			spUp.enabled = true;
			lbUp.enabled = true;
			lbUp.text = node.btpt_chg.ToString();
		}
		
		if(node.btpt_chg < 0) {
			spDown.enabled = true;
			lbDown.enabled = true;
			// A negative value already carries its minus sign. Positive changes are shown without
			// a plus.
			lbDown.text = node.btpt_chg.ToString();
		}
		
		lbNick.text = node.nick;
		
		lbBounty.text = node.detailpoint.ToString();
		
		// Icon children 0 to 4 match League, BTPT, KOWins, StraightWins and BossKill. Any other
		// tab leaves every icon hidden.
		trIconsRoot.GetChild(0).gameObject.SetActive(false);
		trIconsRoot.GetChild(1).gameObject.SetActive(false);
		trIconsRoot.GetChild(2).gameObject.SetActive(false);
		trIconsRoot.GetChild(3).gameObject.SetActive(false);
		trIconsRoot.GetChild(4).gameObject.SetActive(false);
		
		switch(_tab) {
		case LeaderBoardTabType.League: trIconsRoot.GetChild(0).gameObject.SetActive(true); break;
		case LeaderBoardTabType.BTPT: trIconsRoot.GetChild(1).gameObject.SetActive(true); break;
		case LeaderBoardTabType.KOWins: trIconsRoot.GetChild(2).gameObject.SetActive(true); break;
		case LeaderBoardTabType.StraightWins: trIconsRoot.GetChild(3).gameObject.SetActive(true); break;
		case LeaderBoardTabType.BossKill: trIconsRoot.GetChild(4).gameObject.SetActive(true); break;
		}
		
		
		// The row is marked as "me" when its uid equals the logged-in account's uid. The "me" and
		// "other" children are looked up by name on each call.
		if(uid == MyUserData.instance.srvData.accPrimeIf.uid) {
			Util.FindChildRecursive(goNode,"me").SetActive(true);
			Util.FindChildRecursive(goNode,"other").SetActive(false);
		} else {
			Util.FindChildRecursive(goNode,"me").SetActive(false);
			Util.FindChildRecursive(goNode,"other").SetActive(true);
		}
		
	}
	
	private void OnClickProfile() {
		// The stored uid is passed as the page parameter to the "Popup_Profile" page.
		PageManager.Instance.OpenPageParam<long>("Popup_Profile",uid,null);
	}
}
