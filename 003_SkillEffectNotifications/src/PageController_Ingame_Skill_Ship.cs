/*
 * Shows the ship-skill cut-in. Both SetPageData overloads take the notice's card index, look up
 * the ship card for the skill caption, load that ship's portrait texture, and play the ship_skill
 * state with a fixed sound id. The page closes when ship_skill completes.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using DataTables;
using UnityEngine.UI;

public class PageController_Ingame_Skill_Ship : PageController
{
	//------------------------
	private Animator anim = null;

    private UILabel lbSkill = null;
	private UITexture txShip = null;

	//------------------------
	protected override void Awake()
	{
		base.Awake();

		anim = GetComponentInChildren<Animator>();

		lbSkill = Util.FindChildRecursive(gameObject, "Label_ShipSkill").GetComponent<UILabel>();
		txShip = Util.FindChildRecursive(gameObject, "Texture_Ship").GetComponent<UITexture>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
		base.Close();
        
	}




	public override void PageRefresh(string _name)
	{
	}

	private void SetPageData(DLL_Common.Protocol.GameRoom.Notice_UsingSkill _notice)
	{
		int _cid = _notice.cidx;
		
		string _skill = string.Empty;
		var _card = ConfigData.theShipCardDataTable.card_list.Find((DLL_DataTables.UserAssets.ShipCardDesc p) =>
		{
			return p.cidx == _cid;
		});
		// An unknown card index leaves the skill label empty instead of failing.
		if (_card != null)
		{
			_skill = Util.GetCaption(_card.c_skill_name);
		}

		// The portrait name is built from the index, so card 7 loads ship_7_portrait from the
		// portrait group.
		txShip.mainTexture = ObjectLoader.Instance.Load("portrait", "ship_" + _cid + "_portrait") as Texture;
		lbSkill.text = _skill;
		anim.Play("ship_skill", 0, 0);
		SoundManager.Instance.PlayEffect_ID("EF_108");
	}

	/// <summary>
	/// The warp notice path runs the same steps as the skill notice above.
	/// </summary>
	private void SetPageData(DLL_Common.Protocol.GameRoom.Notice_WarpMovingAtOnce _notice)
	{
		int _cid = _notice.cidx;

		string _skill = string.Empty;
		var _card = ConfigData.theShipCardDataTable.card_list.Find((DLL_DataTables.UserAssets.ShipCardDesc p) =>
		{
			return p.cidx == _cid;
		});
		if (_card != null)
		{
			_skill = Util.GetCaption(_card.c_skill_name);
		}

		txShip.mainTexture = ObjectLoader.Instance.Load("portrait", "ship_" + _cid + "_portrait") as Texture;
		lbSkill.text = _skill;
		anim.Play("ship_skill", 0, 0);
		SoundManager.Instance.PlayEffect_ID("EF_108");
	}

	public void OnClickClose()
	{
		
	}

	void OnCompleteAnimPage(string _name)
	{
		// Only the ship_skill completion closes the page; other names are ignored.
		if (_name.Equals("ship_skill"))
		{
			PageManager.Instance.ClosePage(gameObject.name);
		}
	}
}
