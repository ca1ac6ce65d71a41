/*
 * Shows and hides a dimming overlay made of a click-blocking collider and an alpha tween; opening
 * also raises its panel above the given page count.
 */
using UnityEngine;

public class BlackController : MonoBehaviour {

    private BoxCollider bc;
    private TweenAlpha ta;
    private UIPanel panel;

    int baseCount = 51;
    int basePer = 100;

    void Awake()
    {
        bc = GetComponentInChildren<BoxCollider>();
        ta = GetComponentInChildren<TweenAlpha>();
        panel = GetComponent<UIPanel>();
    }

    void OpenBlack(int pageCount)
    {
        if(null != panel)
        {
            // Each page-count step adds 100; for example, pageCount 2 gives 51 + 200 = 251 for
            // both depth and sorting order.
            panel.depth = baseCount + (pageCount * basePer);
            panel.sortingOrder = baseCount + (pageCount * basePer);
        }
        
        bc.enabled = true;
        ta.enabled = true;
        ta.PlayForward();
    }

    void CloseBlack(int pageCount)
    {
        // Closing leaves depth and sorting order as they were; only the collider and the fade
        // change.
        bc.enabled = false;
        ta.PlayReverse();
    }
}
