/*
 * Prompts the player to rate the app, and each opening adds one to the stored wins counter. The
 * close and blue buttons share one delegate that only closes the page. The yellow button adds one
 * to checkAppPar, opens the store page for the current platform (the Android market or the iOS App
 * Store), then closes; on any other platform it only closes.
 */
using UnityEngine;

public class PageController_Lobby_Popup_Rate_Star : PageController
{
    protected override void Awake()
    {
        base.Awake();
        var eventBtn = new EventDelegate(this, "OnClickClose");
        var goClose = Util.FindChildRecursive(gameObject, "Button_Close");
        var btnClose = goClose.GetComponent<UIButton>();
        btnClose.onClick.Add(eventBtn);
        var goBlue = Util.FindChildRecursive(gameObject, "Button_Blue");
        var btnBlue = goBlue.GetComponent<UIButton>();
        btnBlue.onClick.Add(eventBtn);
        // eventBtn is reassigned only after the close delegate was added to both the close and
        // blue buttons.
        eventBtn = new EventDelegate(this, "OnClickRate");
        var goYellow = Util.FindChildRecursive(gameObject, "Button_Yellow");
        var btnYellow = goYellow.GetComponent<UIButton>();
        btnYellow.onClick.Add(eventBtn);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        MonoSingleton<MyUserData>.instance.wins += 1;
    }

    public override void Close()
    {
        base.Close();
    }

    private void SetPageData(string _result)
    {
    }

    void OnClickRate()
    {
        MonoSingleton<MyUserData>.instance.checkAppPar += 1;
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=com.example.app");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("https://itunes.apple.com/app/id0000000000?mt=8");
        }

        PageManager.Instance.ClosePage(gameObject.name);
    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
