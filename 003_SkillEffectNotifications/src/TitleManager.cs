/*
 * Drives the title screen from splash to lobby. Awake makes sure a GameManager exists, and Start
 * picks the font and hooks the end of the splash tween to FinishedSplash, which starts
 * ProcessLoading. That coroutine runs its steps in a fixed order: status check with retries,
 * country code, GUID, asset bundle download, billing info, login with retries, then a WebSocket
 * connection to the lobby host the login returned. Each step writes shared state on GameManager or
 * MessageManager that a later step reads, and the progress bar advances through fixed ranges along
 * the way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DLL_Common.VersionControls;
using DLL_DataTables;
using DLL_DataTables.Language;
using Newtonsoft.Json;
using UnityEngine;

public class TitleManager : MonoBehaviour
{
    /// <summary>
    /// Status server address passed to CheckStatus. Login uses the redirect URL instead when the
    /// status reply supplied one.
    /// </summary>
    public string RootURL = "http://192.168.0.93:8080/";
    public bool OnlyGuest;
    private UIProgressBar progress;

    private TweenScale ts;
    public UILabel lbVersion;
    private UILabel lbDesc;

    private GameObject goLanguageKOR;
    private GameObject goLanguageJPN;

    /// <summary>
    /// Set by the retry popup callbacks below. ProcessLoading clears each flag before opening its
    /// popup and then polls it every frame.
    /// </summary>
    private bool reCheckStatus;
    private bool reLogin;

    private void Awake()
    {
        // Looks up GameManager by tag and instantiates it from the Resources prefab if absent, so
        // the MonoSingleton getter below finds it instead of creating a bare component.
        var gmObj = GameObject.FindGameObjectWithTag("GameManager");

        if (gmObj == null)
        {
            Debug.LogWarning("GameManager MAKE");
            var obj = Resources.Load("GameManager") as GameObject;
            var gm = Instantiate(obj);
            gm.name = "GameManager";
        }

        MonoSingleton<GameManager>.instance.transform.localPosition = new Vector3(0f, 1f, 0f);

        MonoSingleton<GameManager>.instance.Init();

        this.goLanguageKOR = Util.FindChildRecursive(base.gameObject, "Texture_Title_Language_KOR");
        this.goLanguageJPN = Util.FindChildRecursive(base.gameObject, "Texture_Title_Language_JPN");

        goLanguageKOR.SetActive(false);
        goLanguageJPN.SetActive(false);

        lbVersion = Util.FindChildRecursive(base.gameObject, "Label_Ver").GetComponent<UILabel>();
    }

    private void Start()
    {
        // Looks up the user's language in the language table. With no match, the default title
        // font is used and neither language texture is shown.
        var data = ConfigData.theLanguageDataTable.language.Find(p => p.language == MonoSingleton<MyUserData>.instance.language);

        if (data == null)
        {
            MonoSingleton<MyUserData>.instance.main_font =
                ObjectLoader.Instance.Load("Font/korean_english/Title") as Font;
        }
        else
        {
            MonoSingleton<MyUserData>.instance.main_font =
                ObjectLoader.Instance.Load("Font/" + data.fontname) as Font;

            if (data.language == DLL_Common.Enums.SystemLanguage.Korean)
                goLanguageKOR.SetActive(true);


            if (data.language == DLL_Common.Enums.SystemLanguage.Japanese)
                goLanguageJPN.SetActive(true);
        }

        MonoSingleton<MyUserData>.instance.RemoveIntergration();
        MonoSingleton<GameManager>.instance.SetGuest(this.OnlyGuest);

        MonoSingleton<ADManager>.instance.Init(null);

        this.lbDesc = Util.FindChildRecursive(base.gameObject, "Label_Description").GetComponent<UILabel>();
        this.progress = Util.FindChildRecursive(base.gameObject, "Progress Bar").GetComponent<UIProgressBar>();
        this.ts = Util.FindChildRecursive(base.gameObject, "Bradatec").GetComponent<TweenScale>();
        // The loading sequence begins only when the splash scale tween finishes.
        var eventDelegate = new EventDelegate(this, "FinishedSplash");
        this.ts.onFinished.Add(eventDelegate);

        lbVersion.text = string.Format("Ver. {0}", Application.version);
    }

    private void FinishedSplash()
    {
        progress.value = 0f;
        Util.FindChildRecursive(base.gameObject, "Title").SetActive(true);
        Util.FindChildRecursive(base.gameObject, "Bradatec").SetActive(false);
        SoundManager.Instance.BGMOn_Name("BGM_1");
        // Started by name so that AssetBundleDownloadProcess can stop it with
        // StopCoroutine("ProcessLoading").
        StartCoroutine("ProcessLoading");
    }

    /// <summary>
    /// Popup callbacks: each only raises the flag that the matching wait loop in ProcessLoading
    /// polls.
    /// </summary>
    private void ErrorCheckStatus(int _value)
    {
        reCheckStatus = true;
    }

    private void ErrorLogin(int _value)
    {
        reLogin = true;
    }

    private void CheckUpdate(int _value)
    {
        Application.OpenURL("market://details?id=YOUR_PACKAGE_ID");
    }

    /// <summary>
    /// Progress bar ranges: 0 to 0.5 for asset bundles, 0.51 after config init, 0.52 after billing,
    /// 0.53 after login, up to 0.8 while waiting for the lobby host, and up to 1 while the
    /// WebSocket reaches the lobby state.
    /// </summary>
    private IEnumerator ProcessLoading()
    {
        yield return null;

        SDKManager.Instance.Init_PushNotification();

        progress.value = 0f;
        Util.Log(RootURL, LogOption.color, "FFFF00");
        // CheckStatus blocks while it runs; once StartCoroutine finishes it, Result.Current holds
        // the single code it yielded.
        var Result = MonoSingleton<MessageManager>.instance.CheckStatus(RootURL);

        yield return StartCoroutine(Result);
        DeleGenericOneParam<int> deleCheck = null;
        DeleGenericOneParam<int> deleLogin = ErrorLogin;

        // Loops until the status code is 0. The flag is cleared before any popup opens, so only a
        // button press after this point ends the wait below.
        while (Result.Current != 0)
        {
            reCheckStatus = false;
            // Code 15000002 shows a popup whose button runs CheckUpdate, and loading ends here.
            if (Result.Current == 15000002)
            {
                DeleGenericOneParam<int> okDele =  CheckUpdate;
                PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0",
                    Util.GetCaption("caption_system_0008"),  okDele);
                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle",
                    Util.GetCaption("caption_system_0009"), SendMessageOptions.DontRequireReceiver);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>()
                    .SetButton(Util.GetCaption("caption_system_0009"), string.Empty);
                yield break;
            }

            // Code 47 shows a popup with mt_remainsec formatted in days, and loading ends without
            // a retry.
            if (Result.Current == 47)
            {
                PageManager.Instance.OpenPage("Popup_Common0",
                    string.Format(Util.GetCaption("caption_system_0023"),
                        Util.GetStringTimerUnit_Day(MonoSingleton<MessageManager>.instance.mt_remainsec)), null);
                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle",
                    Util.GetCaption("caption_system_0010"), SendMessageOptions.DontRequireReceiver);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>()
                    .SetButton(Util.GetCaption("caption_system_0011"), string.Empty);
                yield break;
            }

            // Only code 2 is retried. The popup's button calls ErrorCheckStatus, and deleCheck is
            // reset after the wait, so each failed retry opens a fresh popup. Any other nonzero
            // code shows a generic error and stops loading.
            if (Result.Current == 2 && deleCheck == null)
            {
                deleCheck = ErrorCheckStatus;
                PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0",
                    Util.GetCaption("caption_system_0025"),  deleCheck);
                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle",
                    Util.GetCaption("caption_title_01"), SendMessageOptions.DontRequireReceiver);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>()
                    .SetButton(Util.GetCaption("caption_system_0011"), string.Empty);
            }
            else
            {
                PageManager.Instance.OpenPage("Popup_Common0",
                    Util.GetCaption("caption_system_0005"), null);
                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle",
                    Util.GetCaption("caption_system_0010"), SendMessageOptions.DontRequireReceiver);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>()
                    .SetButton(Util.GetCaption("caption_system_0011"), string.Empty);
                yield break;
            }

            while (!reCheckStatus)
            {
                yield return null;
            }

            deleCheck = null;
            Result = MonoSingleton<MessageManager>.instance.CheckStatus(RootURL);

            yield return StartCoroutine(Result);
        }

        // Login goes to the redirect URL from the successful status reply when there is one, else
        // to RootURL.
        var lastRootUrl = string.Empty;
        if (!string.IsNullOrEmpty(MonoSingleton<GameManager>.instance.RootRedirectURL))
        {
            Util.Log("Redirect", LogOption.color, "FFFF00");
            lastRootUrl = MonoSingleton<GameManager>.instance.RootRedirectURL;
        }
        else
        {
            Util.Log("Normal", LogOption.color, "FFFF00");
            lastRootUrl = RootURL;
        }

        progress.value = 0.01f;
        Util.Log(MonoSingleton<GameManager>.instance.CDN_URL, LogOption.color, "FFFF00");

        var sdkManager = SDKManager.Instance;
        sdkManager.Facebook_Init(null);

        // Login sends CountryCode, so when it is empty the local info request is made and the
        // coroutine waits frame by frame until the code is filled.
        if (string.IsNullOrEmpty(MonoSingleton<GameManager>.instance.CountryCode))
        {
            SDKManager.Instance.GetLocalInfo();
            while (string.IsNullOrEmpty(MonoSingleton<GameManager>.instance.CountryCode))
            {
                yield return null;
            }
        }

        // Both steps are awaited in order; the asset download reads the CDN_URL set by
        // CheckStatus.
        yield return StartCoroutine(SDKManager.Instance.CreateGUID());
        yield return StartCoroutine(AssetBundleDownloadProcess());

        progress.value = 0.52f;

        sdkManager = SDKManager.Instance;
        sdkManager.Set_IAP_Info();
        // Waits until the billing info request reports completion.
        while (!SDKManager.Instance.CompleteBillingInfo)
        {
            yield return null;
        }

        Util.Log(RootURL, LogOption.color, "FFFF00");
        // ServerLogin completes before returning, so the loop sees the final state at once. The
        // state stays idle only when no credential type matched.
        MonoSingleton<MessageManager>.instance.ServerLogin(lastRootUrl, string.Empty);
        while (MonoSingleton<MessageManager>.instance.login_state != MessageManager.Login_State.success)
        {
            if (MonoSingleton<MessageManager>.instance.login_state == MessageManager.Login_State.idle)
            {
                yield return null;
            }

            // On fail, the popup's button sets reLogin through ErrorLogin. Login is then tried
            // again, and the loop examines the new state.
            if (MonoSingleton<MessageManager>.instance.login_state == MessageManager.Login_State.fail)
            {
                reLogin = false;
                PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0",
                    Util.GetCaption("caption_system_0025"), deleLogin);
                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle",
                    Util.GetCaption("caption_title_01"), SendMessageOptions.DontRequireReceiver);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>()
                    .SetButton(Util.GetCaption("caption_system_0011"), string.Empty);
                while (!reLogin)
                {
                    yield return null;
                }

                MonoSingleton<MessageManager>.instance.ServerLogin(lastRootUrl, string.Empty);
            }

            // Blocked breaks out of the loop, and the check after it ends loading with the popup
            // left open.
            if (MonoSingleton<MessageManager>.instance.login_state == MessageManager.Login_State.blocked)
            {
                PageManager.Instance.OpenPage("Popup_Common0",
                    Util.GetCaption("caption_system_0027"), null);
                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle",
                    Util.GetCaption("caption_title_01"), SendMessageOptions.DontRequireReceiver);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>()
                    .SetButton(Util.GetCaption("caption_system_0011"), string.Empty);
                break;
            }

            yield return null;
        }

        if (MonoSingleton<MessageManager>.instance.login_state == MessageManager.Login_State.blocked)
        {
            yield break;
        }

        this.lbDesc.text = Util.GetCaption("caption_system_0020");
        progress.value = 0.53f;
        Util.Log(MonoSingleton<MessageManager>.instance.lobbyuri, LogOption.color, "FFFF00");
        // Login normally sets lobbyuri already. While it is empty, the bar creeps up 0.01 per
        // frame; for example, it goes from 0.53 to the 0.8 cap in 27 frames.
        while (string.IsNullOrEmpty(MonoSingleton<MessageManager>.instance.lobbyuri))
        {
            progress.value = progress.value < 0.8f ? progress.value + 0.01f : 0.8f;
            yield return null;
        }

        progress.value = 0.8f;
        MonoSingleton<WebSocketManager>.instance.Connect(string.Format("ws://{0}/",
            MonoSingleton<MessageManager>.instance.lobbyuri));
        // Waits until WebSocketManager reports the lobby state, again creeping the bar toward 1.
        while (!MonoSingleton<WebSocketManager>.instance.IsLobbyState())
        {
            progress.value = progress.value < 1f ? progress.value + 0.01f : 1f;
            yield return null;
        }

        progress.value = 1f;
        yield return null;
    }

    /// <summary>
    /// Fetches the asset file list JSON from CDN_URL, downloads each bundle in order, then
    /// initialises ConfigData. On a fetch error it shows an error popup and stops ProcessLoading.
    /// </summary>
    private IEnumerator AssetBundleDownloadProcess()
    {
        var www = new WWW(MonoSingleton<GameManager>.instance.CDN_URL);
        Util.Log(MonoSingleton<GameManager>.instance.CDN_URL, LogOption.log, "FFFFFF");

        yield return www;

        if (www.error == null)
        {
            var assetFileContext = JsonConvert.DeserializeObject<AssetFileListContext>(www.text);
            var assetCount = assetFileContext.assetbundles.Count;
            AssetFileInfo fileInfo = null;

            // The index advances only when a bundle download's last yielded value is true, so a
            // failed bundle is requested again until it succeeds.
            for (var i = 0; i < assetCount;)
            {
                fileInfo = assetFileContext.assetbundles[i];
                Util.Log(fileInfo.uri, LogOption.log, "FFFFFF");
                Util.Log(fileInfo.version.ToString(), LogOption.log, "FFFFFF");
                // Downloads fill the first half of the bar; with 4 bundles it shows 0.125, 0.25,
                // 0.375 and 0.5 as each download starts.
                progress.value = (i + 1) / (float) assetCount * 0.5f;
                var Result = AssetBundleManager_PD.Instance.AssetBundleDownload_WWW(fileInfo.uri, fileInfo.version,
                    fileInfo.assetname, lbDesc, i + 1, assetCount);
                yield return StartCoroutine(Result);
                if (Result.Current)
                {
                    i++;
                }
            }

            progress.value = 0.5f;
            ConfigData.InitConfigData();
            progress.value = 0.51f;
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Common0",
                Util.GetCaption("caption_system_0005"), null);
            PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle",
                Util.GetCaption("caption_system_0010"), SendMessageOptions.DontRequireReceiver);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>()
                .SetButton(Util.GetCaption("caption_system_0011"), string.Empty);
            // Stopping the outer coroutine by name keeps its later steps from running. This
            // coroutine itself still finishes after the yield below.
            StopCoroutine("ProcessLoading");
        }

        yield return null;
    }
}
