/*
 * Runs a yes/no popup for buying or upgrading a building on a tile, with a countdown that closes
 * the popup on timeout. SetPageData stores the notice, fills the labels from the tile's controller
 * and starts a rotating timer tween; each finished rotation counts one step down. The answer goes
 * to the stored bool callback at most once, and Close stops the timer sound and any running
 * tutorial.
 */
using UnityEngine;
using DLL_Common;
using DLL_Common.Data;
using DLL_Common.Protocol.GameRoom;

public class PageControllerPopupYesNo_Perchase : PageControllerPopupYesNo {
    DLL_Common.Protocol.GameRoom.Notice_FortressBuildAsk data;
	DeleGenericOneParam<bool> dele;
	
	TweenRotation twRotation;
	int sec;
	UILabel lbSec;

	protected override void Awake()
	{
		base.Awake();
		twRotation = Util.FindChildRecursive(this.gameObject, "dummy_timer").GetComponent<TweenRotation>();
		// The callback is bound by method name, so renaming OnFinishedRotation stops the
		// countdown.
		EventDelegate new_ed = new EventDelegate(this, "OnFinishedRotation");
		twRotation.onFinished.Add(new_ed);
		
		lbSec = Util.FindChildRecursive(this.gameObject, "Label_TurnNum").GetComponent<UILabel>();
	}
	
	public override void Close()
	{
		if(null != GameGUIManager.Instance.tutorial)
		{
			GameGUIManager.Instance.tutorial.SetTutorialOff();
		}
		
		SoundManager.Instance.PlayEffectTimer_Off();
		
		this.gameObject.SetActive(false);
		
		base.Close();
	}

    /// <summary>
    /// The popup lasts timeout + 1 rotations: with timeout 5 the label shows 5 from SetPageData,
    /// then 4, 3, 2, 1, 0, and the next finish makes sec -1 and closes the page without replaying
    /// the tween.
    /// </summary>
    void OnFinishedRotation()
	{
		sec--;
		if(sec < 0)
		{
			PageManager.Instance.ClosePage(this.gameObject.name);
			return;
		}
		else
		{
			lbSec.text = sec.ToString();
			twRotation.ResetToBeginning();
			twRotation.PlayForward();
		}
		
		// The warning sound starts below 3 while the popup stays open; Close turns it off.
		if(3 > sec)
		{
			SoundManager.Instance.PlayEffectTimer_On("EF_1068");
		}
	}
	
	/// <summary>
	/// Hides all four building markers first, so only the one matching the level and tile type is
	/// shown; Label_HealNum takes att1 whatever the tile type.
	/// </summary>
	void SetDisplay()
	{
		if(null == data)
		{
			Debug.LogWarning("Data NULL");
			return;
		}
		
		Util.FindChildRecursive(this.gameObject, "Building_Position_heal01").SetActive(false);
        Util.FindChildRecursive(this.gameObject, "Building_Position_heal02").SetActive(false);
        Util.FindChildRecursive(this.gameObject, "Building_Position_attack01").SetActive(false);
        Util.FindChildRecursive(this.gameObject, "Building_Position_attack02").SetActive(false);
        
        TileController tc = TileManager.Instance.GetTileController(data.whereTileIdx);
        // A level below 1 means a purchase, so the buy price and att1 are shown.
        if(data.lv < 1) {
            Util.FindChildRecursive(this.gameObject, "Label_Purchase").SetActive(true);
            Util.FindChildRecursive(this.gameObject, "Label_Upgrade").SetActive(false);
            Util.FindChildRecursive(this.gameObject, "Label_PurchaseNum").GetComponent<UILabel>().text = tc.price_buy.ToString();
            Util.FindChildRecursive(this.gameObject, "Label_HealNum").GetComponent<UILabel>().text = tc.att1.ToString();
            if(tc.attackTile) {
                Util.FindChildRecursive(this.gameObject, "Building_Position_attack01").GetComponentInChildren<UILabel>().text = tc.att1.ToString();
                Util.FindChildRecursive(this.gameObject, "Building_Position_attack01").SetActive(true);
            }
            if(tc.healTile) {
                Util.FindChildRecursive(this.gameObject, "Building_Position_heal01").GetComponentInChildren<UILabel>().text = tc.att1.ToString();
                Util.FindChildRecursive(this.gameObject, "Building_Position_heal01").SetActive(true);
            }
        } else {
            // Otherwise it is an upgrade: the upgrade price is shown, and the gain is appended to
            // att1 in a colour tag, e.g. att1 10 and att2 15 give 10 followed by a green +5.
            Util.FindChildRecursive(this.gameObject, "Label_Purchase").SetActive(false);
            Util.FindChildRecursive(this.gameObject, "Label_Upgrade").SetActive(true);
            Util.FindChildRecursive(this.gameObject, "Label_PurchaseNum").GetComponent<UILabel>().text = tc.price_upgrade.ToString();
            Util.FindChildRecursive(this.gameObject, "Label_HealNum").GetComponent<UILabel>().text = tc.att1.ToString()+"[00ff00][c] +"+(tc.att2 - tc.att1).ToString()+"[-][-]";
            if(tc.attackTile) {
                Util.FindChildRecursive(this.gameObject, "Building_Position_attack02").GetComponentInChildren<UILabel>().text = tc.att2.ToString();
                Util.FindChildRecursive(this.gameObject, "Building_Position_attack02").SetActive(true);
            }
            if(tc.healTile) {
                Util.FindChildRecursive(this.gameObject, "Building_Position_heal02").GetComponentInChildren<UILabel>().text = tc.att2.ToString();
                Util.FindChildRecursive(this.gameObject, "Building_Position_heal02").SetActive(true);
			}
        }
		
		Util.FindChildRecursive(this.gameObject, "Button_OK").SetActive(true);
	}
	
	/// <summary>
	/// data must be stored before SetDisplay, which reads it; the countdown then starts from the
	/// notice's timeout. A notice with a tutorial step closes the tutorial popup and points the
	/// tutorial at Button_OK.
	/// </summary>
	void SetPageData(DLL_Common.Protocol.GameRoom.Notice_FortressBuildAsk _notice)
	{
		data = _notice;

		SetDisplay();
		
		sec = _notice.timeout;
		lbSec.text = sec.ToString();
		twRotation.ResetToBeginning();
		twRotation.PlayForward();
		
		// 튜토리얼 일 경우...
		if(null != data.tuto)
		{
			PageManager.Instance.ClosePage("Popup_Tutorial");
            if(null != GameGUIManager.Instance.tutorial)
            {
                GameGUIManager.Instance.tutorial.SetTutorialOn(_notice.tuto, Util.FindChildRecursive(this.gameObject, "Button_OK"), null);
            }
		}
	}
	
	void SetPageDele(DeleGenericOneParam<bool> _dele)
	{
		dele = _dele;
	}

	/// <summary>
	/// Closes the page, then calls the callback at most once and clears it, so a later click or
	/// close cannot answer a second time.
	/// </summary>
	public override void OnClickYes()
	{
		PageManager.Instance.ClosePage(this.gameObject.name);
		
		if(null == dele)
			return;
			
		dele(true);
		dele = null;
	}

	public override void OnClickNo()
	{
        PageManager.Instance.ClosePage(this.gameObject.name);

        if (null == dele)
            return;

        dele(false);
        dele = null;
	}

    /// <summary>
    /// The close button answers false, the same as No.
    /// </summary>
    public override void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);

        if (null == dele)
            return;

        dele(false);
        dele = null;
    }
}
