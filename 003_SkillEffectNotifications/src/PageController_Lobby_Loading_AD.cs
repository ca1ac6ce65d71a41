/*
 * Shows a page that closes itself after 60 seconds. Open restarts the AutoClose coroutine by name,
 * so reopening resets the timer, and closing goes through PageManager by the GameObject's name.
 */
using DLL_Common;
using System.Collections;

public class PageController_Lobby_Loading_AD : PageController
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        StopCoroutine("AutoClose");
        StartCoroutine("AutoClose");
    }
    
    public override void Close()
    {
        base.Close();
    }
    
    private void SetPageData(string _result)
    {

    }

    IEnumerator AutoClose()
    {
        yield return Util.GetWaitForSeconds(60f);
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
