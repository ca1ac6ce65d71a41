/*
 * Shows a short notice: SetPageData sets the text, raises the page's sorting order to 10010 and
 * plays the appear animation. When OnCompleteAnimPage is called with that animation's name, the
 * page closes itself.
 */
using UnityEngine;

public class PageController_Lobby_notice : PageController
{
    private UILabel lbContents;
    private Animator anim;

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponentInChildren<Animator>();
        lbContents = GetComponentInChildren<UILabel>();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }

    public override void Close()
    {
        base.Close();
    }

    private void SetPageData(string _result)
    {
        SetPageSortingOrder(10010);
        lbContents.text = _result;
        // Layer 0 at normalized time 0 restarts the animation from its first frame.
        anim.Play("notice_appear", 0, 0f);
    }

    private void OnCompleteAnimPage(string _animName)
    {
        if (_animName.Equals("notice_appear"))
        {
            PageManager.Instance.ClosePage(gameObject.name);
        }
    }
}
