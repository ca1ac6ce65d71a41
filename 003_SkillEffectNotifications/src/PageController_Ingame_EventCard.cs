/*
 * Event card page that caches its description label and refreshes it on open and on PageRefresh.
 * When it closes, it sends a fixed message string to the delegate registered through SetPageDele,
 * if one is set.
 */
using UnityEngine;
using System.Collections;

public class PageController_Ingame_EventCard : PageController {
    public DeleGenericOneParam<string> deleTest;

    private UILabel lbContents;

    protected override void Awake() {
        base.Awake();

        lbContents = Util.FindChildRecursive(gameObject, "Label_Descriptiion").GetComponent<UILabel>();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        SetDisplay();
    }

    public override void Close()
    {
        base.Close();
        // The delegate is invoked after base.Close has run. If no delegate is registered, closing
        // does nothing more.
        if (ReferenceEquals(deleTest, null) == false) {
            deleTest("success other type send");
        }
    }

    public override void PageRefresh(string _name)
    {
        SetDisplay();
    }

    private void SetDisplay()
    {
    }

    private void SetPageDele(DeleGenericOneParam<string> _dele) {
        deleTest = _dele;
    }

    public void OnClickClose() {
    }

    public void PageAnimFinish()
    {
    }

    /// <summary>
    /// Coroutine that waits two seconds and then closes this page through PageManager by its
    /// GameObject name.
    /// </summary>
    private IEnumerator TestMethode() {
        yield return new WaitForSeconds(2.0f);

        PageManager.Instance.ClosePage(this.gameObject.name);

        yield break;
    }
}
