/*
 * Attaches a skill marker to a captain portrait: the local player's captain when the target equals
 * the local account uid, and the other captain otherwise. Every SetAttachEffect overload records
 * the ids, parents this object under the captain's skill_dummy, sets the icon on its first child
 * and may put animator layer 2 into its skill idle state. Finish plays the rule's closing effect
 * at fx_dummy and reports back through the stored CompleteSubNotification when that effect ends.
 */
using UnityEngine;
using DataTables;

public class AttachEffect_Captain : AttachEffect
{
	public int turn;

	private Animator anim = null;
	private Transform trCaptain = null;
	private Transform trAttach = null;

	private DeleGenericNoParam dele_attach = null;
	private CompleteSubNotification dele_finish = null;

	void OnDisable()
	{
		// Layer 2 goes back to skill idle only when fewer than two children sit under skill_dummy.
		if (anim != null &&  trAttach.childCount < 2)
		{
			anim.Play("Horse_skill_idle", 2, 0);
		}
	}

	/// <summary>
	/// Effect overload: the caller's delegate runs only after the attach effect ends, through
	/// SkillAttachEffectEnd, which clears it so it runs once.
	/// </summary>
	public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, DeleGenericNoParam _dele)
	{
		efseqid = _efseqid;
		caster = _uid;
		target = _tidx;
		efidx = _efidx;
		turn = _turn;

		dele_attach = _dele;
		
		//타겟에 적절하게 붙입니다.
		if(target == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			trCaptain = GameGUIManager.Instance.GetTransformCaptainMe();
		}
		else
		{
			trCaptain = GameGUIManager.Instance.GetTransformCaptainYou();
		}
		
		trAttach = Util.FindChildRecursive(trCaptain, "skill_dummy");
		Util.AttachTransform(gameObject, trAttach);
		
		anim = trCaptain.GetComponentInChildren<Animator>();
		
		if(trAttach.childCount < 2)
		{
			anim.Play("Horse_skill_idle", 2, 0);
		}

		//이펙트 처리합니다.
		Transform _trFX = Util.FindChildRecursive(trCaptain, "fx_dummy");
		
		// Find gives null when no rule has this efidx, so each efidx used here needs a row in the
		// skill effect table.
		var _effRule = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) =>
		{
			return p.efidx == efidx;
		});
		
		Util.ShowSkillEffect( _effRule.eft_script, _trFX, 55, SkillAttachEffectEnd );
		// The icon comes from the rule's eft_script_sub and needs a UISprite on the first child.
		gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName = _effRule.eft_script_sub;
	}

    /// <summary>
    /// Icon overload: the sprite name is passed in, no rule is looked up, no attach effect plays,
    /// and the equip animation starts at once.
    /// </summary>
    public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, string _icon)
    {
        efseqid = _efseqid;
        caster = _uid;
        target = _tidx;
        efidx = _efidx;
        turn = _turn;
        
        //타겟에 적절하게 붙입니다.
        if(target == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            trCaptain = GameGUIManager.Instance.GetTransformCaptainMe();
        }
        else
        {
            trCaptain = GameGUIManager.Instance.GetTransformCaptainYou();
        }
        
        trAttach = Util.FindChildRecursive(trCaptain, "skill_dummy");
        Util.AttachTransform(gameObject, trAttach);
        
        anim = trCaptain.GetComponentInChildren<Animator>();



        gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName = _icon;
        
        if(trAttach.childCount < 2)
        {
            anim.Play("Horse_skill_idle", 2, 0);
        }

        SkillAttachEffectEnd_NoDele();
    }


    /// <summary>
    /// Works like the icon overload, but the sprite name is read from the rule's eft_script_sub.
    /// </summary>
    public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid)
    {
        Debug.Log("SetAttachEffect");

        efseqid = _efseqid;
        caster = _uid;
        target = _tidx;
        efidx = _efidx;
        turn = _turn;
        
        //타겟에 적절하게 붙입니다.
        if(target == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            trCaptain = GameGUIManager.Instance.GetTransformCaptainMe();
        }
        else
        {
            trCaptain = GameGUIManager.Instance.GetTransformCaptainYou();
        }
        
        trAttach = Util.FindChildRecursive(trCaptain, "skill_dummy");
        Util.AttachTransform(gameObject, trAttach);
        
        anim = trCaptain.GetComponentInChildren<Animator>();
        
        var _effRule = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) =>
        {
            return p.efidx == efidx;
        });
        
        gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName = _effRule.eft_script_sub;


        if(trAttach.childCount < 2)
        {
            anim.Play("Horse_skill_idle", 2, 0);
        }

        SkillAttachEffectEnd_NoDele();
    }

	void SkillAttachEffectEnd()
	{
        Debug.Log("SkillAttachEffectEnd");

        
		anim.Play("Horse_skill_equip_appear", 2, 0);

		if(dele_attach != null)
		{
			dele_attach();
			dele_attach = null;
		}
	}

    void SkillAttachEffectEnd_NoDele()
    {
        anim.Play("Horse_skill_equip_appear", 2, 0);
    }

	/// <summary>
	/// Needs trCaptain from an earlier SetAttachEffect call; the delegate stored here runs from
	/// SkillRunEffectEnd when the closing effect ends.
	/// </summary>
	public override void Finish(CompleteSubNotification _dele)
	{
		dele_finish = _dele;

		//마무리 이펙트 처리합니다.
		Transform _trFX = Util.FindChildRecursive(trCaptain, "fx_dummy");
		
		var _effRule = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) =>
		{
			return p.efidx == efidx;
		});
		
		Util.ShowSkillEffect(_effRule.eft_script_finish, _trFX, 55, SkillRunEffectEnd);
	}

	void SkillRunEffectEnd()
	{
		dele_finish();
	}
}
