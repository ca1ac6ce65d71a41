/*
 * Shows one tutorial entry as a popup with a title, a text and an image. Each image is a child of
 * the Tutorials object. Open and Close hide every image child, and SetPageData turns on only the
 * child named by the entry. The OK button closes the page.
 */
using DLL_DataTables.Tutorial;
using UnityEngine;

public class PageController_Lobby_Popup_Tutorial : PageController
{
    private UILabel lbTitle;
    private UISprite spImg;
    private UILabel lbContents;

    private Transform trTutoRoot;
    protected override void Awake()
    {
        base.Awake();
        lbTitle = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();
        spImg = Util.FindChildRecursive(gameObject, "Sprite_Tutorial_Img").GetComponent<UISprite>();
        lbContents = Util.FindChildRecursive(gameObject, "Label_Tutorial").GetComponent<UILabel>();
        var eventBtn = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_OK_1").GetComponent<UIButton>().onClick.Add(eventBtn);

        trTutoRoot = Util.FindChildRecursive(gameObject, "Tutorials").transform;
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        for (int i = 0; i < trTutoRoot.childCount; ++i)
        {
            trTutoRoot.GetChild(i).gameObject.SetActive(false);
        }
    }

    public override void Close()
    {
        base.Close();
        
        for (int i = 0; i < trTutoRoot.childCount; ++i)
        {
            trTutoRoot.GetChild(i).gameObject.SetActive(false);
        }
    }

    void SetPageData(TutorialPopUp _popup)
    {
        // A null entry leaves the labels and images unchanged.
        if (_popup == null)
        {
            return;
        }
        lbTitle.text = Util.GetCaption(_popup.title);
        lbContents.text = Util.GetCaption(_popup.desc);
        Debug.Log(_popup.image);
        // The entry's image field must equal a child's name under Tutorials.
        Util.FindChildRecursive(trTutoRoot, _popup.image).gameObject.SetActive(true);
    }
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
