/*
 * Boss reward page that caches the "Label_Toll" label in Awake and calls SetDisplay both when the
 * page opens and on every PageRefresh.
 */
using UnityEngine;

public class PageController_Ingame_BossReward : PageController {

    private UILabel lbContents;

    protected override void Awake()
    {
        base.Awake();

        lbContents = Util.FindChildRecursive(gameObject, "Label_Toll").GetComponent<UILabel>();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        SetDisplay();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void PageRefresh(string _name)
    {
        SetDisplay();
    }

    private void SetDisplay()
    {
        if (lbContents == null) {
            return;
        }
    }
}
