/*
 * A yes/no popup page. Awake finds the yes, no and close buttons and the content label by child
 * name and binds click handlers. Each handler records result and asks PageManager to close the
 * page by its object name. doing is set by Open, FastOpen and PageRefresh and cleared by Close,
 * and Open also plays whichever tweens are present.
 */
using UnityEngine;
public class PageControllerPopupYesNo : PageController {
    public bool doing;
    /// <summary>
    /// True only after the yes button; no and close both leave it false.
    /// </summary>
    public bool result = false;

    public string baseName;
    TweenScale baseTS;
    TweenPosition baseTP;
    TweenAlpha baseTA;

    public string buttonNameYes;
    public string buttonNameNo;
    public string buttonNameClose;

    public UIButton buttonYes;
    public UIButton buttonNo;
    public UIButton buttonClose;

    public string contentsName;
    UILabel contents;

    protected override void Awake() {
        base.Awake();

        // An empty name skips that button. Yes clears existing click handlers so only OnClickYes
        // runs, while no and close add their handler to any already set.
        if ( buttonNameYes.Equals( string.Empty ) == false ) {
            var buttonYesObj = Util.FindChildRecursive( gameObject, buttonNameYes );

	        if( buttonYesObj != null ) {
                buttonYes = buttonYesObj.GetComponent<UIButton>();
                EventDelegate ed = new EventDelegate( this, "OnClickYes" );
                buttonYes.onClick.Clear( );
                buttonYes.onClick.Add( ed );
            }
        }

        if ( buttonNameNo.Equals( string.Empty ) == false ) {
            var buttonNoObj = Util.FindChildRecursive( gameObject, buttonNameNo );
            if( buttonNoObj != null ) {
                buttonNo = buttonNoObj.GetComponent<UIButton>( );
                EventDelegate ed = new EventDelegate( this, "OnClickNo" );
                buttonNo.onClick.Add( ed );
            }
        }

        if ( buttonNameClose.Equals( string.Empty ) == false ) {
            var buttonCloseObj = Util.FindChildRecursive( gameObject, buttonNameClose );
            if( buttonCloseObj != null ) {
                buttonClose = buttonCloseObj.GetComponent<UIButton>( );
                EventDelegate ed = new EventDelegate( this, "OnClickClose" );
                buttonClose.onClick.Add( ed );
            }
        }

        // The label lookup has no empty-name check, so contentsName must name an existing child
        // with a UILabel.
        contents = Util.FindChildRecursive( gameObject, contentsName ).GetComponent<UILabel>( );
    }

    protected override void Open(int _pageCount) {
        doing = true;
        PageCount = _pageCount;

        // FastOpen does the same without playing the opening tweens.
        SetDisplay();
    }

    public override void Close() {
        doing = false;

        base.Close();
    }

    public void FastOpen(int _pageCount) {
        doing = true;
        PageCount = _pageCount;
    }

    public override void PageRefresh(string _name) {
        // A refresh only marks the popup as active again; nothing is redrawn.
        doing = true;
    }

    void SetDisplay() {
        if( baseTS != null ) {
            baseTS.enabled = true;
            baseTS.PlayForward();
        }

        if( baseTP != null ) {
            baseTP.enabled = true;
            baseTP.PlayForward();
        }

        if (baseTA != null)
        {
            baseTA.enabled = true;
            baseTA.PlayForward();
        }
    }

    

    protected virtual void SetContents(string _contents) {
        // Popups without a found label ignore new text.
        if( contents == null )
            return;

        contents.text = _contents;
    }

    public virtual void OnClickYes() {
        Debug.Log("OnClickYes");
        result = true;
        PageManager.Instance.ClosePage(gameObject.name);
        
    }
    public virtual void OnClickNo() {
        result = false;
        PageManager.Instance.ClosePage(gameObject.name);
    }
    public virtual void OnClickClose() {
        result = false;
        PageManager.Instance.ClosePage(gameObject.name);
    }

    // 백버튼 처리
    public void PageAnimFinish() {
        // A negative amountPerDelta means the tween ran in reverse, so the closing animation ended
        // and the page is closed. The position tween is checked first, and the return keeps
        // ClosePage from being called twice.
        if( baseTP != null && baseTP.amountPerDelta < 0 ) {
            PageManager.Instance.ClosePage(gameObject.name);
            return;
        }

        if( baseTS != null && baseTS.amountPerDelta < 0 ) {
            PageManager.Instance.ClosePage(gameObject.name);
            return;
        }
    }
}
