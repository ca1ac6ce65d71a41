/*
 * Shows a legend-skill animation. PlayLegendSkill stores a delegate and plays the named state, and
 * OnAnim_Legend_Skill_Use later runs that delegate, so PlayLegendSkill must come first. Any
 * completed page animation closes the page, and Close resets the animator to idle.
 */
using Newtonsoft.Json;
using UnityEngine;
using DataTables;
using Spine.Unity;
using Tween = DG.Tweening.Tween;
using DG.Tweening;

public class PageController_Ingame_Skill_Legend : PageController
{
	//------------------------
	private Animator anim = null;
	private UIPanel panel_sub = null;

	private DeleGenericNoParam dele_fire = null;

	//------------------------
	protected override void Awake()
	{
		base.Awake();

		anim = GetComponentInChildren<Animator>();

		panel_sub = Util.FindChildRecursive(gameObject, "panel_sub").GetComponent<UIPanel>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;

		// Each Open sets the sub panel back to depth and sorting order 6.
		panel_sub.depth = 6;
		panel_sub.sortingOrder = 6;
	}

	public override void Close()
	{
		base.Close();

		anim.Play("skill_legend_idle", 0, 0);
	}

	private void SetPageData(string _result)
	{

	}

	public void PlayLegendSkill(string _animName, DeleGenericNoParam _dele)
	{
		dele_fire = _dele;
		
		anim.Play(_animName, 0, 0);
	}
	
	private void OnAnim_Legend_Skill_Use()
	{
		dele_fire();
	}

	void OnCompleteAnimPage(string _name)
	{
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
