/*
 * Plays the captain-skill cut-in for a Notice_UsingSkill. SetPageData loads the captain's Spine
 * prefab by card index, parents it, starts the ready effect, sets the skill name from the captain
 * card table, and plays the voice and the sound effect. The animation chosen depends on whether
 * the caster is the local account, and OnCompleteAnimPage closes the page when either of those two
 * animations ends. Close unloads the loaded captain object.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using DataTables;
using Spine.Unity;
using UnityEngine.UI;
using DLL_Common;

public class PageController_Ingame_Skill_Captain : PageController
{
	//------------------------
	private Animator anim = null;
	private Transform trCaptain = null;
	private Transform trFX = null;

	private UILabel lbSkill = null;

	private GameObject goCaptain = null;

	private string effect_sound_after = string.Empty;

	//------------------------
	protected override void Awake()
	{
		base.Awake();
		
		anim = GetComponentInChildren<Animator>();

		Transform _tr = gameObject.transform;
		trCaptain = Util.FindChildRecursive(_tr, "Captain");
		trFX = Util.FindChildRecursive(_tr, "FX_lightning");

		lbSkill = Util.FindChildRecursive(gameObject, "Label_Skill").GetComponent<UILabel>();

	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
		base.Close();

		ObjectLoader.Instance.Unload(goCaptain);
	}

	public override void PageRefresh(string _name)
	{
		SetDisplay();
	}

	private void SetDisplay()
	{
		
	}

	private void SetPageData(DLL_Common.Protocol.GameRoom.Notice_UsingSkill _notice)
	{
		int _cid = _notice.cidx;

        string _name = "UI/Ingame/Unit/Captain/Spine/Captain_" + _cid;

		goCaptain = ObjectLoader.Instance.MakeGO(_name);

        // If Captain has a child named after the card index, that child becomes the parent;
        // otherwise the captain goes directly under Captain.
        Transform _trp = Util.FindChildRecursive(trCaptain, _cid.ToString());
		if(_trp == null)
		{
			Util.AttachTransform(goCaptain, trCaptain);
		}
		else
		{
            
			Util.AttachTransform(goCaptain, _trp);
			
		}

		AnimController _ac = goCaptain.GetComponent<AnimController>();
		// For PageCount 2 the value passed is 2 * 100 + 4 = 204.
		_ac.InitAnim("idle", true, PageCount * 100 + 4);

        string _effect = "FX_skill_" + _cid + "_ready";
		Util.ShowSkillEffect_BattleBuff(_effect, trFX, baseCount + (PageCount * basePer + 80));

        string _anim = "skill_captain_me_01";
		if(_notice.caster_uid != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			_anim = "skill_captain_other_01";
		



        
        // Find returns null for a card index that is missing from the captain table, so each
        // notified cidx needs a row there.
        var _tableCaptain = ConfigData.theCaptainCardDataTable.card_list.Find( (DLL_DataTables.UserAssets.CaptainCardDesc p) => {
			return p.cidx == _notice.cidx;
		});

        string _voice_before = _tableCaptain.skill_voice;
        effect_sound_after = _tableCaptain.skill_sfx;

        lbSkill.text = Util.GetCaption(_tableCaptain.c_skill_name);









		_ac.Play(_anim, 0, 0);

        SoundManager.Instance.PlayEffect_ID(_voice_before);
        SoundManager.Instance.PlayEffect_ID(effect_sound_after);
	}

	void OnCompleteAnimPage(string _name)
	{
		if(_name.Equals("skill_captain_me_01"))
		{
			PageManager.Instance.ClosePage(gameObject.name);
		}
		else if(_name.Equals("skill_captain_other_01"))
		{
			PageManager.Instance.ClosePage(gameObject.name);
		}
	}
}
