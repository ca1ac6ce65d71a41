/*
 * Shows a one-second countdown in the child label while waiting on the network. When it reaches
 * zero, it enables the child button that returns the game to the title screen. Each enable
 * restarts the count from times.
 */
using UnityEngine;
using System.Collections;

public class IngameNetworkTimer : MonoBehaviour {
    private int cur_time;
    public int times = 30;

    private BoxCollider bcDisButton;
    private UILabel lbDesc;

    void Awake() {
        lbDesc = GetComponentInChildren<UILabel>();

        // The click handler is bound by method name, so renaming OnClickDisconnect breaks the
        // button silently.
        EventDelegate ed = new EventDelegate( this, "OnClickDisconnect" );
        GetComponentInChildren<UIButton>().onClick.Add( ed );

        bcDisButton = GetComponentInChildren<BoxCollider>();
        bcDisButton.enabled = false;
    }

	void OnEnable () {
        // Stopping by name before starting means re-enabling resets the count instead of running
        // two countdowns; the string form of StopCoroutine only matches coroutines started by
        // name.
        StopCoroutine( "NetworkTimeOut" );
        StartCoroutine( "NetworkTimeOut" );
	}
	
    IEnumerator NetworkTimeOut() {
        cur_time = times;
        bcDisButton.enabled = false;

        // With times 30, the label shows 30 down to 1, one second apart, then 0 after about 30
        // seconds.
        while ( cur_time > 0 ) {
            lbDesc.text = string.Format( Util.GetCaption( "caption_all_298" ), cur_time );
            yield return Util.GetWaitForSeconds( 1f );
            cur_time--;
        }

        cur_time = 0;
        lbDesc.text = string.Format( Util.GetCaption( "caption_all_298" ), cur_time );
        bcDisButton.enabled = true;
        // Toggling the button object off and on runs its OnDisable and OnEnable handlers after the
        // collider is re-enabled.
        bcDisButton.gameObject.SetActive(false);
        bcDisButton.gameObject.SetActive(true);
    }

    void OnClickDisconnect() {
        MonoSingleton<GameManager>.instance.DisconnectToTitle();
    }
}
