/*
 * Builds a language picker once in Awake, with one row per language-table entry placed under a
 * grid. When OnClickNation records a choice it opens the shared Popup_Common0 to confirm. A
 * positive answer saves the language on MyUserData, disconnects and reloads the title.
 */
using UnityEngine;
using DLL_DataTables;
using DLL_Common;
using Enums = DLL_Common.Enums;

public class PageController_Lobby_Popup_Option_Language : PageController
{
    private UIGrid grid;

    /// <summary>
    /// Pending choice kept between OnClickNation and the confirmation callback.
    /// </summary>
    private Enums.SystemLanguage changeLanguage = Enums.SystemLanguage.Korean;
    private DeleGenericOneParam<int> dele_change_language;

    protected override void Awake()
    {
        base.Awake();

        // Created once so the same delegate instance is handed to every confirmation popup.
        dele_change_language = new DeleGenericOneParam<int>(ResultChangeLanguage);

        grid = Util.FindChildRecursive(gameObject, "Grid").GetComponent<UIGrid>();

        EventDelegate ed = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(ed);
        // Both buttons share one delegate, so either one just closes the page.
        Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(ed);

        // Rows are built once here, not on each Open.
        foreach (DLL_DataTables.Language.LanguageConsts lc in ConfigData.theLanguageDataTable.language)
        {
            Controller_Popup_Option_Language_Nation cpl = ObjectLoader.Instance.MakeGO("LobbyItem/Popup_Option_Language_Nation").GetComponent<Controller_Popup_Option_Language_Nation>();
            Util.AttachTransform(cpl.gameObject, grid.transform);
            cpl.SetNation(lc, this);
        }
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

    private void SetDisplay()
    {

    }

    private void SetPageData(string _result)
    {

    }
    public override void PageRefresh(string _name)
    {

    }

    private void OnClickNation(Controller_Popup_Option_Language_Nation _nation)
    {
        // The choice is stored first because the popup reports only an int, not the language.
        changeLanguage = _nation.lang;

        PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("language_select_desc"), dele_change_language);
        PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn03"), Util.GetCaption("common_popup_btn02"));
    }

    private void ResultChangeLanguage(int _result)
    {
        Debug.Log(_result);
        Debug.Log(changeLanguage);

        // Only a positive answer applies the change; zero or a negative value leaves the language
        // unchanged.
        if (_result > 0)
        {
            MonoSingleton<MyUserData>.instance.language = changeLanguage;

            MonoSingleton<WebSocketManager>.instance.Disconnect();
            MonoSingleton<GameManager>.instance.LoadTitle();
        }
    }

    private void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
