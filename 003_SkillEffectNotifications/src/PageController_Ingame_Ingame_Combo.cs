/*
 * Shows a combo popup. When the combo's owner uid matches the logged-in account, it plays the blue
 * animation; otherwise it plays the red one. Combos above 2 also set matching emotions for both
 * players. The page closes itself when either appear animation reports that it has finished.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class PageController_Ingame_Ingame_Combo : PageController
{
	Animator anim;

	UILabel lbComboBlue;
	UILabel lbComboRed;

	/// <summary>
	/// Found with includeInactive set to true, so it is located even while disabled, and it is
	/// refreshed before each appear animation.
	/// </summary>
	SetResolution_Particle resolution;
	
	protected override void Awake ()
	{
		base.Awake ();

		anim = this.GetComponentInChildren<Animator> ();

		lbComboBlue = Util.FindChildRecursive (Util.FindChildRecursive (this.gameObject, "Blue"), "Label_Num").GetComponent<UILabel> ();

		lbComboRed = Util.FindChildRecursive (Util.FindChildRecursive (this.gameObject, "Red"), "Label_Num").GetComponent<UILabel> ();

        resolution = this.GetComponentInChildren<SetResolution_Particle>(true);
	}
	
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}
	
	public override void Close()
	{
		base.Close ();
        // Returns the animator to the blue idle state on close, so the next opening starts from
        // rest.
        anim.Play("combo_appear_blue_idle", 0, 0.0f);
	}

	public override void PageRefresh(string _name)
	{
		SetDisplay();
	}
	
	void SetDisplay()
	{
		
	}
	
	void SetPageData(FortressComboInfo combo)
	{
		// The count goes on both colour labels and on the first child label of each.
		string strCombo = combo.combo.ToString();
		lbComboBlue.text = strCombo;
		lbComboRed.text = strCombo;
		lbComboBlue.transform.GetChild (0).GetComponent<UILabel> ().text = strCombo;
		lbComboRed.transform.GetChild (0).GetComponent<UILabel> ().text = strCombo;

		if(combo.owner == (MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid))
		{
            resolution.SetResolutionParticle();
			anim.Play ("combo_appear_blue", 0 ,0.0f);	

			// Emotions change only from 3 upward, so a combo of 2 shows the popup without them.
			if(combo.combo > 2)
			{
				InGameManager.Instance.SetEmotion_Me (Emotion.joy);
				InGameManager.Instance.SetEmotion_Other (Emotion.fluster);
			}
		}
		else
		{
            resolution.SetResolutionParticle();
            anim.Play ("combo_appear_red", 0 ,0.0f);	

			if(combo.combo > 2)
			{
				InGameManager.Instance.SetEmotion_Me(Emotion.fluster);
				InGameManager.Instance.SetEmotion_Other(Emotion.joy);
			}
		}
        SoundManager.Instance.PlayEffect_ID("EF_21");
    }
	
	
	
	public void OnClickClose()
	{
	}

	/// <summary>
	/// Either appear animation finishing closes the page; any other name is ignored.
	/// </summary>
	void OnCompleteAnimPage(string _name)
	{
		if (_name.Equals ("combo_appear_blue")) 
		{
			PageManager.Instance.ClosePage(this.gameObject.name);
			return;
		}
		
		if (_name.Equals ("combo_appear_red")) 
		{
			PageManager.Instance.ClosePage(this.gameObject.name);
			return;
		}
	}
}
