/*
 * Walks the player through moving account data between devices, as a set of sibling sub-panels
 * where each Set_ method hides every panel and then shows one. Open shows the Start panel when the
 * SDK is connected, otherwise NoLogin. On the giving device a code of at least 12 characters is
 * either reused from MyUserData or requested from the server, shown in groups of four, and counted
 * down until a timeout panel replaces it. On the receiving device the typed code is checked by the
 * server, confirmed against a nickname, then sent again, after which the session is torn down and
 * the title reloaded. Button handlers are bound lazily, only when a button has no onClick entries
 * yet.
 */
using DLL_Common;
using System.Collections;
using UnityEngine;

public class PageController_Lobby_Popup_Option_Intergration : PageController
{

    /// <summary>
    /// Root component, used by name to switch sub-panels on and off; the comp_ fields below reach
    /// each panel's own buttons and labels.
    /// </summary>
    private UtilComponent comp;
    private UtilComponent comp_Start;
    private UtilComponent comp_GetOut;
    private UtilComponent comp_GetOutSameDeviceFail;
    private UtilComponent comp_GetOutGUIDFail;
    private UtilComponent comp_GetOutCodeGenerator;
    private UtilComponent comp_GetOutCodeTimeOut;
    private UtilComponent comp_GetIn;
    private UtilComponent comp_GetInFail;
    private UtilComponent comp_GetInCodeTimeOut;
    private UtilComponent comp_GetInLastConfirm;
    private UtilComponent comp_NoLogin;
    /// <summary>
    /// Scratch holder for the delegate being bound; it is overwritten on every binding.
    /// </summary>
    private EventDelegate dele;
    private UIInput input;
    /// <summary>
    /// Code typed on the receiving side with spaces removed, kept so the final request sends the
    /// same code that CheckCode accepted.
    /// </summary>
    private string code = string.Empty;

    protected override void Awake()
    {
        base.Awake();

        // Found by child index rather than name, so the hierarchy order of the first grandchild
        // matters.
        comp = this.transform.GetChild(0).GetChild(0).GetComponent<UtilComponent>();
        comp.InitComponent();
        // This local hides Component.transform; the searches below are limited to this container.
        Transform transform = Util.FindChildRecursive(this.gameObject.transform, "Container_Option_Intergration");

        comp_Start = Util.FindChildRecursive(transform, "Start").GetComponent<UtilComponent>();
        comp_GetOut = Util.FindChildRecursive(transform, "GetOut").GetComponent<UtilComponent>();
        comp_GetOutSameDeviceFail = Util.FindChildRecursive(transform, "GetOutSameDeviceFail").GetComponent<UtilComponent>();
        comp_GetOutGUIDFail = Util.FindChildRecursive(transform, "GetOutGUIDFail").GetComponent<UtilComponent>();
        comp_GetOutCodeGenerator = Util.FindChildRecursive(transform, "GetOutCodeGenerator").GetComponent<UtilComponent>();
        comp_GetOutCodeTimeOut = Util.FindChildRecursive(transform, "GetOutCodeTimeOut").GetComponent<UtilComponent>();
        comp_GetIn = Util.FindChildRecursive(transform, "GetIn").GetComponent<UtilComponent>();
        comp_GetInFail = Util.FindChildRecursive(transform, "GetInFail").GetComponent<UtilComponent>();
        comp_GetInCodeTimeOut = Util.FindChildRecursive(transform, "GetInCodeTimeOut").GetComponent<UtilComponent>();
        comp_GetInLastConfirm = Util.FindChildRecursive(transform, "GetInLastConfirm").GetComponent<UtilComponent>();
        comp_NoLogin = Util.FindChildRecursive(transform, "NoLogin").GetComponent<UtilComponent>();

        comp_Start.InitComponent();
        comp_GetOut.InitComponent();
        comp_GetOutSameDeviceFail.InitComponent();
        comp_GetOutGUIDFail.InitComponent();
        comp_GetOutCodeGenerator.InitComponent();
        comp_GetOutCodeTimeOut.InitComponent();
        comp_GetIn.InitComponent();
        comp_GetInFail.InitComponent();
        comp_GetInCodeTimeOut.InitComponent();
        comp_GetInLastConfirm.InitComponent();
        comp_NoLogin.InitComponent();

        // EventDelegate finds the handler by method name, so renaming OnClickClose would break the
        // binding.
        EventDelegate ed = new EventDelegate(this, "OnClickClose");
        comp.GetButton("Button_Close").onClick.Add(ed);
    }
    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        
        // Clears any panel still active from an earlier visit before one is chosen.
        CloseSubPage_All();

        if (SDKManager.Instance.IsConnectedSDK())
        {
            Set_Start();
        }
        else
        {
            Set_NoLogin();
        }
    }
    public override void Close()
    {
        base.Close();

        CloseSubPage_All();
    }

    private void SetPageData(string _result)
    {

    }
    public override void PageRefresh(string _name)
    {

    }

    private void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }

    /// <summary>
    /// Panels are toggled through comp by name, so these names must match both the root's entries
    /// and the child names searched in Awake.
    /// </summary>
    private void CloseSubPage_All()
    {
        comp.GetGameObject("Start").SetActive(false);   //선택 페이지
        comp.GetGameObject("GetOut").SetActive(false);  //데이터 연동(기존계정)
        comp.GetGameObject("GetOutSameDeviceFail").SetActive(false);    //데이터 연동(기존계정) 실패
        comp.GetGameObject("GetOutGUIDFail").SetActive(false);  //기기연동(기존계정)
        comp.GetGameObject("GetOutCodeGenerator").SetActive(false); //기기연동(기존계정)
        comp.GetGameObject("GetOutCodeTimeOut").SetActive(false);   //기기연동(기존계정) 타임아웃
        comp.GetGameObject("GetIn").SetActive(false);   //데이터 이전(신규계정)
        comp.GetGameObject("GetInFail").SetActive(false);   //데이터 이전(신규계정) 코드 만료
        comp.GetGameObject("GetInCodeTimeOut").SetActive(false);   //데이터 이전(신규계정) 실패(입력코드에러)
        comp.GetGameObject("GetInLastConfirm").SetActive(false);    //데이터 이전(신규계정) 확인버튼
        comp.GetGameObject("NoLogin").SetActive(false); 
    }

    private void CloseSubPage(string _page)
    {
        comp.GetGameObject(_page).SetActive(false);
    }
    private void OpenSubPage(string _page)
    {
        comp.GetGameObject(_page).SetActive(true);
    }

    #region Start
    private void Set_Start()
    {
        CloseSubPage_All();
        OpenSubPage("Start");

        // The Count guard matters because Set_Start runs on every Open; without it each visit
        // would add another delegate and one click would fire the handler several times.
        if (comp_Start.GetButton("Button_Used").onClick.Count < 1)
        {
            dele = new EventDelegate(this, "OnClickGetOut");
            comp_Start.GetButton("Button_Used").onClick.Add(dele);
        }
        if (comp_Start.GetButton("Button_New").onClick.Count < 1)
        {
            dele = new EventDelegate(this, "OnClickGetIn");
            comp_Start.GetButton("Button_New").onClick.Add(dele);
        }
    }
    private void OnClickGetOut()
    {
        Util.Log("OnClickGetOut", LogOption.Basic, "00FFFF");

        Set_GetOut();
    }
    private void OnClickGetIn()
    {
        Util.Log("OnClickGetIn", LogOption.Basic, "00FFFF");

        Set_GetIn();
    }
    #endregion

    #region GetOut(기존기기)
    private void Set_GetOut()
    {
        CloseSubPage_All();
        OpenSubPage("GetOut");

        if (comp_GetOut.GetButton("Button_Used").onClick.Count < 1)
        {
            dele = new EventDelegate(this, "OnClickSameDevice");
            comp_GetOut.GetButton("Button_Used").onClick.Add(dele);
        }
        if (comp_GetOut.GetButton("Button_New").onClick.Count < 1)
        {
            dele = new EventDelegate(this, "OnClickOtherDevice");
            comp_GetOut.GetButton("Button_New").onClick.Add(dele);
        }
    }
    private void OnClickSameDevice()
    {
        Util.Log("OnClickSameDevice", LogOption.Basic, "00FFFF");

        Set_GetOutSameDeviceFail();
    }
    private void OnClickOtherDevice()
    {
        Util.Log("OnClickOtherDevice", LogOption.Basic, "00FFFF");

        // If the stored GUID differs from the SDK's current one, the GUID failure panel is shown
        // and no code is requested.
        if (!MonoSingleton<MyUserData>.instance.GetGUID().Equals(SDKManager.CurrentGUID))
            Set_GetOutGUIDFail();
        else
            Set_GetOutCodeGenerator();
    }
    #endregion
    #region GetOut_기기연동안됨
    private void Set_GetOutSameDeviceFail()
    {
        CloseSubPage_All();
        OpenSubPage("GetOutSameDeviceFail");

        if (comp_GetOutSameDeviceFail.GetButton("Button_Yellow").onClick.Count < 1)
        {
            dele = new EventDelegate(this, "OnClickClose");
            comp_GetOutSameDeviceFail.GetButton("Button_Yellow").onClick.Add(dele);
        }
    }
    #endregion
    #region GetOut_기기연동실패
    private void Set_GetOutGUIDFail()
    {
        CloseSubPage_All();
        OpenSubPage("GetOutGUIDFail");
    }
    #endregion
    #region GetOut_코드생성
    private void Set_GetOutCodeGenerator()
    {
        CloseSubPage_All();
        OpenSubPage("GetOutCodeGenerator");

        // Stored expiry minus current game time: expiry 500 at time 380 gives 120, so the cached
        // code is reused with 120 seconds left; at time 520 it gives -20 and a fresh code is
        // requested.
        int remain_time = MonoSingleton<MyUserData>.instance.GetIntergrationTime() - GameManager.GametimeSinceStartup;
        if (0 < remain_time)
        {
            GetCode(MonoSingleton<MyUserData>.instance.GetIntergrationCode(), remain_time);
            return;
        }

        // The server reply arrives through GetCode with the code and its remaining seconds.
        WebSocketStateLobby.Instance.Request_LinkDevice_GetCode(GetCode);
    }
    private void GetCode(string _code,int _remain)
    {
        // Saves the code with an absolute expiry, so reopening within the window takes the reuse
        // path in Set_GetOutCodeGenerator.
        MonoSingleton<MyUserData>.instance.SetIntergration(_code, GameManager.GametimeSinceStartup + _remain);

        // Util.sb is shared, so it is emptied first; a code shorter than 12 characters makes
        // Substring throw, and "ABCDEFGHIJKL" shows as "ABCD EFGH IJKL".
        Util.sb.Remove(0, Util.sb.Length);
        Util.sb.Append(_code.Substring(0, 4));
        Util.sb.Append(" ");
        Util.sb.Append(_code.Substring(4, 4));
        Util.sb.Append(" ");
        Util.sb.Append(_code.Substring(8, 4));
        comp_GetOutCodeGenerator.GetLabel("Label_Code_Num").text = Util.sb.ToString();

        // Stopping by name before starting keeps a single countdown; the string form of
        // StartCoroutine is what lets StopCoroutine(string) find it.
        StopCoroutine("CoolDownTimer");
        StartCoroutine("CoolDownTimer", _remain);
    }
    private IEnumerator CoolDownTimer(int _time)
    {
        // The end time is fixed once and remain is recomputed from the game clock each pass, so
        // wait drift does not add up.
        int end_time = GameManager.GametimeSinceStartup + _time;
        int remain = Mathf.FloorToInt(end_time);


        // The last pass shows zero or less, waits one more second, then the loop ends and the
        // timeout panel opens.
        while (0 < remain)
        {
            remain = end_time - GameManager.GametimeSinceStartup;
            comp_GetOutCodeGenerator.GetLabel("Label_Code_Time_Num").text = string.Format(Util.GetCaption("caption_time_second"), remain);
            yield return Util.GetWaitForSeconds(1f);
        }

        Set_GetOutCodeTimeOut();
    }
    #endregion
    #region GetOut_타임아웃
    private void Set_GetOutCodeTimeOut()
    {
        CloseSubPage_All();
        OpenSubPage("GetOutCodeTimeOut");
    }
    #endregion

    #region GetIn
    private void Set_GetIn()
    {
        CloseSubPage_All();
        OpenSubPage("GetIn");
        
        // Starts in the disabled state: the check sprite shows and the OK button is hidden until
        // 12 characters are typed.
        comp_GetIn.GetGameObject("Sprite_Check_nor").SetActive(true);
        comp_GetIn.GetButton("Button_Check_OK").gameObject.SetActive(false);

        // The input is found and its onChange bound only once, then reused on later visits.
        if (input == null)
        {
            input = Util.FindChildRecursive(comp_GetIn.transform, "Input").GetComponent<UIInput>();

            if (input.onChange.Count < 1)
            {
                EventDelegate ed = new EventDelegate(this, "OnChangeInput");
                input.onChange.Add(ed);
            }
        }


        // Clears text left from a previous visit.
        input.value = string.Empty;

        if (comp_GetIn.GetButton("Button_Check_OK").onClick.Count < 1)
        {
            dele = new EventDelegate(this, "OnClickInputCode");
            comp_GetIn.GetButton("Button_Check_OK").onClick.Add(dele);
        }
    }
    private void OnChangeInput()
    {
        // Spaces are stripped and then one is put before every fourth character, so "ABCDEFGHI"
        // becomes "ABCD EFGH I".
        string value = input.value.Replace(" ", string.Empty);

        Util.sb.Remove(0, Util.sb.Length);
        char[] ca = value.ToCharArray();
        for (int i = 0; i < ca.Length; ++i)
        {
            if (i % 4 == 0 && 0 < i)
            {
                Util.sb.Append(" ");
                Util.sb.Append(ca[i]);
            }
            else
                Util.sb.Append(ca[i]);
        }
        input.value = Util.sb.ToString();

        // The length is counted without spaces; 12 or more swaps the check sprite for the OK
        // button.
        if (value.Length < 12)
        {
            comp_GetIn.GetGameObject("Sprite_Check_nor").SetActive(true);
            comp_GetIn.GetButton("Button_Check_OK").gameObject.SetActive(false);
        }
        else
        {
            comp_GetIn.GetGameObject("Sprite_Check_nor").SetActive(false);
            comp_GetIn.GetButton("Button_Check_OK").gameObject.SetActive(true);
        }
    }

    private void OnClickInputCode()
    {
        // Stored in the field so OnClickChangOK can send it after confirmation.
        code = input.value.Replace(" ", string.Empty);
        WebSocketStateLobby.Instance.Request_LinkDevice_CheckCode(code, CheckCode);
    }
    /// <summary>
    /// Result 0 leads to confirmation with the nickname, 63 to GetInFail, 64 to GetInCodeTimeOut;
    /// any other value leaves the GetIn panel showing.
    /// </summary>
    private void CheckCode(string _nick, int _result)
    {
        if (_result == 0)
            Set_GetInLastConfirm(_nick);
        if (_result == 63)
            Set_GetInFail();
        if (_result == 64)
            Set_GetInCodeTimeOut();
    }
    #endregion
    #region GetIn_만료
    private void Set_GetInFail()
    {
        CloseSubPage_All();
        OpenSubPage("GetInFail");
    }
    #endregion
    #region GetIn_코드에러
    private void Set_GetInCodeTimeOut()
    {
        CloseSubPage_All();
        OpenSubPage("GetInCodeTimeOut");
    }
    #endregion
    #region GetIn_처리완료
    private void Set_GetInLastConfirm(string _nick)
    {
        CloseSubPage_All();
        OpenSubPage("GetInLastConfirm");

        // Shows the nickname the server returned for the code.
        comp_GetInLastConfirm.GetLabel("Label_ID").text = _nick;

        if (comp_GetInLastConfirm.GetButton("Button_Yellow").onClick.Count < 1)
        {
            dele = new EventDelegate(this, "OnClickChangOK");
            comp_GetInLastConfirm.GetButton("Button_Yellow").onClick.Add(dele);
        }
    }
    private void OnClickChangOK()
    {
        // Sends the same code that passed CheckCode; completion arrives in CompleteChangeDevice.
        WebSocketStateLobby.Instance.Request_LinkDevice_EnterCode(code, CompleteChangeDevice);
    }
    /// <summary>
    /// Deletes the stored user key, drops the socket and reloads the title, so the game restarts
    /// from the title screen.
    /// </summary>
    private void CompleteChangeDevice()
    {
        MonoSingleton<MyUserData>.instance.DeleteKey_UserChange();
        MonoSingleton<WebSocketManager>.instance.Disconnect();
        MonoSingleton<GameManager>.instance.LoadTitle();
    }

    #endregion
    #region NoLogin
    private void Set_NoLogin()
    {
        CloseSubPage_All();
        OpenSubPage("NoLogin");
    }
    #endregion

    public override void Recv_Error(int _rt)
    {
        
    }
}
