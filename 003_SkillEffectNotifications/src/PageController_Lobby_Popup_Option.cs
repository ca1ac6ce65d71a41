/*
 * Drives the lobby option popup: sound, frame-rate and push toggles, language and policy links,
 * Facebook login, and linking the account to a Google Play or Game Center credential. Awake finds
 * every widget by child name and binds click handlers, and Open redraws every toggle from
 * PlayerPrefs and MyUserData each time the page is shown. Account linking runs as a chain: a
 * Google connect result stores a pending new_guid/new_cdtype pair and asks the server to check it,
 * the check response either opens a confirm popup or requests a rebind, and those answers finally
 * store the pair as the credential. The DeletePlayer flag changes what a Google disconnect event
 * does.
 */
using System;
using UnityEngine;
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;

public class PageController_Lobby_Popup_Option : PageController
{
	/// <summary>
	/// Pending id of a newly connected Google player. It is held here between the check request and
	/// the later rebind or confirm step, which read it back instead of re-reading the Google
	/// player.
	/// </summary>
	private string new_guid = string.Empty;

	private Animator		anim_page;
	private UISprite		spBGM_Off;
	private UISprite		spSFX_Off;
	private Transform		trBGM_Slide;
	private Transform		trSFX_Slide;
	private UILabel			lbBGM_On;
	private UILabel			lbSFX_On;
	private UILabel			lbBGM_Off;
	private UILabel			lbSFX_Off;
	private UIButton		btGoogle;
	private UIButton		btGameCenter;

	private UIButton		btFBLogin;
	private UIButton		btFBInvate;
	
	/// <summary>
	/// Set only by DeletePlayerPrefabs. Once true, the next Google disconnect event wipes local
	/// data and returns to the title instead of just redrawing the button.
	/// </summary>
	private bool			DeletePlayer = false;

	/// <summary>
	/// Credential type that goes with new_guid. It is set to GooglePlay together with new_guid and sent
	/// to the server as a pair.
	/// </summary>
	CDType					new_cdtype = CDType.NONE;

	/// <summary>
	/// Wires every button once per page instance. Handlers are named by string through
	/// EventDelegate, so renaming one of the private OnClick methods breaks its button without a
	/// compile error.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		anim_page = GetComponentInChildren<Animator>();

		EventDelegate pressDele = new EventDelegate(this, "OnClickClose");
		UIButton bt = Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		Transform trBGM = Util.FindChildRecursive(gameObject, "BGM").transform;
		Transform trSFX = Util.FindChildRecursive(gameObject, "SFX").transform;

		Transform trHighSpec = Util.FindChildRecursive(gameObject, "HighSpec").transform;

		Transform trAlarm = Util.FindChildRecursive(gameObject, "Alarm").transform;

		spBGM_Off = Util.FindChildRecursive(trBGM, "Sprite_Off").GetComponent<UISprite>();
		spSFX_Off = Util.FindChildRecursive(trSFX, "Sprite_Off").GetComponent<UISprite>();
		
		lbBGM_On = Util.FindChildRecursive(trBGM, "Label_On").GetComponent<UILabel>();
		lbSFX_On = Util.FindChildRecursive(trSFX, "Label_On").GetComponent<UILabel>();

		lbBGM_Off = Util.FindChildRecursive(trBGM, "Label_Off").GetComponent<UILabel>();
		lbSFX_Off = Util.FindChildRecursive(trSFX, "Label_Off").GetComponent<UILabel>();

		btGoogle = Util.FindChildRecursive(gameObject, "Button_Google").GetComponent<UIButton>();
		pressDele = new EventDelegate(this, "OnClickGoogle");
		btGoogle.onClick.Add(pressDele);
		
		btGameCenter = Util.FindChildRecursive(gameObject, "Button_Gamecenter").GetComponent<UIButton>();
		pressDele = new EventDelegate(this, "OnClickGamecenter");
		btGameCenter.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickOnBGM");
		bt = Util.FindChildRecursive(trBGM, "Button_On").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickOffBGM");
		bt = Util.FindChildRecursive(trBGM, "Button_Off").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickOnSFX");
		bt = Util.FindChildRecursive(trSFX, "Button_On").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickOffSFX");
		bt = Util.FindChildRecursive(trSFX, "Button_Off").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickSetSaveBatteryMoveOff");
		bt = Util.FindChildRecursive(trHighSpec, "Button_On").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickSetSaveBatteryMoveOn");
		bt = Util.FindChildRecursive(trHighSpec, "Button_Off").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickOnAlarm");
		bt = Util.FindChildRecursive(trAlarm, "Button_On").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickOffAlarm");
		bt = Util.FindChildRecursive(trAlarm, "Button_Off").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickEULA");
		bt = Util.FindChildRecursive(gameObject, "Button_EULA").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickPrivacyPolicy");
		bt = Util.FindChildRecursive(gameObject, "Button_PrivacyPolicy").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);


		pressDele = new EventDelegate(this, "OnClickChangeLanguage");
		bt = Util.FindChildRecursive(gameObject, "Button_Language").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);


		UILabel lbNickName = Util.FindChildRecursive(gameObject, "Label_NickName").GetComponent<UILabel>();
		// The nickname is read once here, so a change made while the page instance lives is not
		// shown until it is rebuilt.
		lbNickName.text = MyUserData.instance.srvData.accPrimeIf.nick;

		pressDele = new EventDelegate(this, "OnClickIntergration");
		bt = Util.FindChildRecursive(gameObject, "Button_Intergration").GetComponent<UIButton>();
		bt.onClick.Add(pressDele);

		btFBLogin = Util.FindChildRecursive(gameObject, "Button_FB").GetComponent<UIButton>();
		btFBInvate = Util.FindChildRecursive(gameObject, "Button_FB_Invite").GetComponent<UIButton>();

		pressDele = new EventDelegate(this, "OnClickFBLogin");
		btFBLogin.onClick.Add(pressDele);

		pressDele = new EventDelegate(this, "OnClickFBInvite");
		btFBInvate.onClick.Add(pressDele);



		// Off mobile both account buttons stay hidden. On mobile, only the button for the running
		// platform is shown.
		if (Application.isMobilePlatform)
		{
			btGoogle.gameObject.SetActive(false);
			btGameCenter.gameObject.SetActive(false);

			if (Application.platform == RuntimePlatform.Android)
			{
				btGoogle.gameObject.SetActive(true);
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				btGameCenter.gameObject.SetActive(true);
				// Child 0 is shown only for a Guest credential. Child 1 stays hidden here.
				btGameCenter.transform.GetChild(0).gameObject.SetActive(false);
				btGameCenter.transform.GetChild(1).gameObject.SetActive(false);
				if (MyUserData.instance.GetCDType() == CDType.Guest)
				{
					btGameCenter.transform.GetChild(0).gameObject.SetActive(true);
				}
			}
		}
		else
		{
			btGoogle.gameObject.SetActive(false);
			btGameCenter.gameObject.SetActive(false);
		}


		// Child 0 is the logged-in look and child 1 the logged-out look; the same pair is toggled
		// on both Facebook buttons everywhere in this class.
		if (SDKManager.Instance.Facebook_IsLogin())
		{
			btFBLogin.transform.GetChild(0).gameObject.SetActive(true);
			btFBLogin.transform.GetChild(1).gameObject.SetActive(false);

			btFBInvate.transform.GetChild(0).gameObject.SetActive(true);
			btFBInvate.transform.GetChild(1).gameObject.SetActive(false);
		}
		else
		{
			btFBLogin.transform.GetChild(0).gameObject.SetActive(false);
			btFBLogin.transform.GetChild(1).gameObject.SetActive(true);

			btFBInvate.transform.GetChild(0).gameObject.SetActive(false);
			btFBInvate.transform.GetChild(1).gameObject.SetActive(true);
		}

		// These subscriptions are removed in OnDestroy under the same condition. Both conditions
		// must stay identical, or handlers outlive the page or are removed without ever being
		// added.
		if (Application.isMobilePlatform && Application.platform == RuntimePlatform.Android)
		{
			GooglePlayConnection.ActionPlayerDisconnected += GoogleDisconnected;
			GooglePlayConnection.ActionPlayerConnected += GoogleConnected;
			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		}

	}

	/// <summary>
	/// Logging out redraws the buttons at once. Logging in waits for ResultFacebookLogin, so the
	/// look changes only after the SDK answers.
	/// </summary>
	private void OnClickFBLogin()
	{
		if (SDKManager.Instance.Facebook_IsLogin())
		{
			SDKManager.Instance.Facebook_Logout();

			btFBLogin.transform.GetChild(0).gameObject.SetActive(false);
			btFBLogin.transform.GetChild(1).gameObject.SetActive(true);

			btFBInvate.transform.GetChild(0).gameObject.SetActive(false);
			btFBInvate.transform.GetChild(1).gameObject.SetActive(true);
		}
		else
		{
			SDKManager.Instance.Facebook_Login(ResultFacebookLogin);
		}
	}

	/// <summary>
	/// Any failure, whatever _error holds, draws the logged-out look.
	/// </summary>
	void ResultFacebookLogin(bool _isSuccess, string _error)
	{
		Debug.Log(_isSuccess);
		if (_isSuccess)
		{
			btFBLogin.transform.GetChild(0).gameObject.SetActive(true);
			btFBLogin.transform.GetChild(1).gameObject.SetActive(false);

			btFBInvate.transform.GetChild(0).gameObject.SetActive(true);
			btFBInvate.transform.GetChild(1).gameObject.SetActive(false);
		}
		else
		{
			btFBLogin.transform.GetChild(0).gameObject.SetActive(false);
			btFBLogin.transform.GetChild(1).gameObject.SetActive(true);

			btFBInvate.transform.GetChild(0).gameObject.SetActive(false);
			btFBInvate.transform.GetChild(1).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// When not logged in, the click starts a login instead of an invite; the user must click again
	/// to invite.
	/// </summary>
	private void OnClickFBInvite()
	{
		if (SDKManager.Instance.Facebook_IsLogin())
		{
			SDKManager.Instance.Facebook_Invite();
		}
		else
		{
			SDKManager.Instance.Facebook_Login(ResultFacebookLogin);
		}
	}
	
	/// <summary>
	/// Mirrors the event subscriptions made in Awake.
	/// </summary>
	private void OnDestroy()
	{
		if (Application.isMobilePlatform && Application.platform == RuntimePlatform.Android)
		{
			GooglePlayConnection.ActionPlayerDisconnected -= GoogleDisconnected;
			GooglePlayConnection.ActionPlayerConnected -= GoogleConnected;
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		}
	}

	/// <summary>
	/// Runs on every opening, so all toggles reflect stored values rather than what this instance
	/// last drew.
	/// </summary>
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;

		// 현재 언어 표시.
		DLL_DataTables.Language.LanguageConsts langTable = ConfigData.theLanguageDataTable.language.Find(p => p.language == MyUserData.instance.language);
		// With no table row for the current language, the label falls back to the caption
		// "language_002".
		if (langTable == null)
		{
			Util.FindChildRecursive(gameObject, "Label_Language").GetComponent<UILabel>().text = Util.GetCaption("language_002");
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Label_Language").GetComponent<UILabel>().text = Util.GetCaption(langTable.languagename);
		}


		// Platform visibility is applied again here, and the connected or disconnected look of the
		// shown account button is refreshed.
		if (Application.isMobilePlatform)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				btGoogle.gameObject.SetActive(true);
				btGameCenter.gameObject.SetActive(false);
				SetButtonStateGoogle();
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				btGoogle.gameObject.SetActive(false);
				btGameCenter.gameObject.SetActive(true);
				SetButtonState_iOS();
			}
		}
		else
		{
			btGoogle.gameObject.SetActive(false);
			btGameCenter.gameObject.SetActive(false);
		}

		// A missing key reads as 1, so BGM and SFX start on. Calling SetBGM and SetSFX also writes
		// the value back and applies it to SoundManager.
		SetBGM(PlayerPrefs.GetInt("BGM", 1) > 0 ? true : false);
		SetSFX(PlayerPrefs.GetInt("SFX", 1) > 0 ? true : false);
		// Battery saving counts as on for any target below 60: a stored 30 gives true, 60 gives
		// false.
		SetSaveBatteryMove(MyUserData.instance.targetFrame < 60 ? true : false);
		// Any positive isRecvPush counts as on; InitAlarm then normalizes it to exactly 1 or 0.
		InitAlarm(MyUserData.instance.srvData.accPrimeIf.isRecvPush > 0 ? true : false);

		// Restarts the appear animation from time 0 on layer 0.
		anim_page.Play("loby_option_appear", 0, 0.0f);
	}

	private void OnClickChangeLanguage()
	{
		PageManager.Instance.OpenPage("Popup_Option_Language", string.Empty);
	}

	private void OnClickIntergration()
	{
		PageManager.Instance.OpenPage("Popup_Option_Intergration", string.Empty);
	}

	public override void Close()
	{
		base.Close();
	}

	void SetPageData(string _result)
	{
	}
	
	public override void PageRefresh(string _name)
	{
	}

	/// <summary>
	/// Button_On is the one visible while BGM is on, so clicking it turns BGM off; the other On/Off
	/// handlers follow the same inversion.
	/// </summary>
	private void OnClickOnBGM()
	{
		SetBGM(false);
	}

	private void OnClickOffBGM()
	{
		SetBGM(true);
	}

	private void OnClickOnSFX()
	{
		SetSFX(false);
	}

	private void OnClickOffSFX()
	{
		SetSFX(true);
	}

	/// <summary>
	/// The HighSpec Button_Off is visible while saving is off, so clicking it turns saving on.
	/// </summary>
	private void OnClickSetSaveBatteryMoveOn()
	{
		SetSaveBatteryMove(true);	
	}

	private void OnClickSetSaveBatteryMoveOff()
	{
		SetSaveBatteryMove(false);	
	}

	private void OnClickOnAlarm()
	{
		SetAlarm(false);
	}

	private void OnClickOffAlarm()
	{
		SetAlarm(true);
	}

	/// <summary>
	/// Korean users get the Korean terms page; every other language gets the general one.
	/// </summary>
	private void OnClickEULA()
	{
		if (MyUserData.instance.language == DLL_Common.Enums.SystemLanguage.Korean)
		{
			Application.OpenURL("http://www.games.example/termskr/");
		}
		else
		{
			Application.OpenURL("http://www.games.example/terms-of-service/");
		}
	}

	private void OnClickPrivacyPolicy()
	{
		//Debug 빌드 로그인 초기화
		if (Application.isEditor)
		{
			// In the editor this button resets the local login instead of opening the policy page,
			// and the return skips the link entirely.
			DeletePlayerPrefabs();
			return;
		}

		if (MyUserData.instance.language == DLL_Common.Enums.SystemLanguage.Korean)
		{
			Application.OpenURL("http://www.games.example/privacykr/");
		}
		else
		{
			Application.OpenURL("http://www.games.example/privacy-policy/");
		}
	}

	/// <summary>
	/// Persists the choice to PlayerPrefs, applies it to SoundManager and swaps which of the two
	/// buttons is visible, so exactly one of them shows.
	/// </summary>
	private void SetBGM(bool isOn)
	{
		GameObject go = Util.FindChildRecursive(gameObject, "BGM");
		if (isOn)
		{
			PlayerPrefs.SetInt("BGM", 1);
			SoundManager.Instance.MainBGMOn();
			Util.FindChildRecursive(go, "Button_On").SetActive(true);
			Util.FindChildRecursive(go, "Button_Off").SetActive(false);
		}
		else
		{
			PlayerPrefs.SetInt("BGM", 0);
			SoundManager.Instance.MainBGMOff();
			Util.FindChildRecursive(go, "Button_On").SetActive(false);
			Util.FindChildRecursive(go, "Button_Off").SetActive(true);
		}
	}

	private void SetSFX(bool isOn)
	{
		GameObject go = Util.FindChildRecursive(gameObject, "SFX");
		if (isOn)
		{
			PlayerPrefs.SetInt("SFX", 1);
			SoundManager.Instance.PlayEffectAmbient("EF_210");
			Util.FindChildRecursive(go, "Button_On").SetActive(true);
			Util.FindChildRecursive(go, "Button_Off").SetActive(false);
		}
		else
		{
			PlayerPrefs.SetInt("SFX", 0);
			SoundManager.Instance.PlayEffectAmbient_Off();
			Util.FindChildRecursive(go, "Button_On").SetActive(false);
			Util.FindChildRecursive(go, "Button_Off").SetActive(true);
		}
	}

	/// <summary>
	/// Saving on means a target of 30 frames per second, off means 60. The value is stored in
	/// MyUserData and pushed to Application.targetFrameRate in the same call.
	/// </summary>
	private void SetSaveBatteryMove(bool _isOn)
	{
		GameObject go = Util.FindChildRecursive(gameObject, "HighSpec");
		if (_isOn)
		{
			MyUserData.instance.targetFrame = 30;
			Util.FindChildRecursive(go, "Button_On").SetActive(true);
			Util.FindChildRecursive(go, "Button_Off").SetActive(false);
		}
		else
		{
			MyUserData.instance.targetFrame = 60;
			Util.FindChildRecursive(go, "Button_On").SetActive(false);
			Util.FindChildRecursive(go, "Button_Off").SetActive(true);
		}

		Application.targetFrameRate = MyUserData.instance.targetFrame;
	}

	/// <summary>
	/// Changes only local state and buttons, with no server request; Open uses it to mirror the
	/// value already held in the account data.
	/// </summary>
	private void InitAlarm(bool _isOn)
	{
		GameObject go = Util.FindChildRecursive(gameObject, "Alarm");

		if (_isOn)
		{
			MyUserData.instance.srvData.accPrimeIf.isRecvPush = 1;
			Util.FindChildRecursive(go, "Button_On").SetActive(true);
			Util.FindChildRecursive(go, "Button_Off").SetActive(false);
		}
		else
		{
			MyUserData.instance.srvData.accPrimeIf.isRecvPush = 0;
			Util.FindChildRecursive(go, "Button_On").SetActive(false);
			Util.FindChildRecursive(go, "Button_Off").SetActive(true);
		}
	}

	/// <summary>
	/// Sends the request only. The buttons are redrawn later in Handle_Response_SetRemotePush.
	/// </summary>
	private void SetAlarm(bool _isOn)
	{
		WebSocketStateLobby.Instance.Request_SetRemotePush(_isOn);
	}

	/// <summary>
	/// Redraws from the current isRecvPush value; this method does not change that value itself.
	/// </summary>
	private void Handle_Response_SetRemotePush()
	{
		GameObject go = Util.FindChildRecursive(gameObject, "Alarm");

		if (MyUserData.instance.srvData.accPrimeIf.isRecvPush > 0)
		{
			Util.FindChildRecursive(go, "Button_On").SetActive(true);
			Util.FindChildRecursive(go, "Button_Off").SetActive(false);
		}
		else
		{
			Util.FindChildRecursive(go, "Button_On").SetActive(false);
			Util.FindChildRecursive(go, "Button_Off").SetActive(true);
		}
	}

	private void OnClickClose()
	{
		PageManager.Instance.ClosePage(name);
	}

	/// <summary>
	/// Sets DeletePlayer before anything else, so that the disconnect handled in GoogleDisconnected
	/// finishes the reset when Google is connected. A guest is reset right here instead.
	/// </summary>
	private void DeletePlayerPrefabs()
	{
		Util.Log("옵션창 : DeletePlayerPrefabs!", LogOption.Default, "FFFFFF");

		Util.Log(GooglePlayConnection.Instance.IsConnected, LogOption.Default, "FFFFFF");

		DeletePlayer = true;
		// Guest path order: clear the stored keys, drop the socket, then load the title.
		if (GooglePlayConnection.Instance.IsConnected)
		{
			// 구글 로그인중일 경우
			GooglePlusAPI.Instance.ClearDefaultAccount();
		}
		else
		{
			// 게스트
			MyUserData.instance.DeleteKey_All();
			WebSocketManager.instance.Disconnect();
			GameManager.instance.LoadTitle();
		}
	}

	/// <summary>
	/// Acts as a toggle: if connected it clears the default account, otherwise it starts a
	/// connection whose result arrives in ActionConnectionResultReceived.
	/// </summary>
	private void OnClickGoogle()
	{
		// 기기에 연결되어 있다면 계정 해제
		if (GooglePlayConnection.Instance.IsConnected)
		{
			GooglePlusAPI.Instance.ClearDefaultAccount();
		}
		else
		{
			Util.Log("옵션창 : OnClickGoogle!", LogOption.Default, "FFFFFF");
			GooglePlayConnection.Instance.Connect();
		}
	}


	private void OnClickGamecenter()
	{
	}

	/// <summary>
	/// The Dis and Connect children of the Google button are toggled so that exactly one shows,
	/// matching IsConnected.
	/// </summary>
	private void SetButtonStateGoogle()
	{
		if (GooglePlayConnection.Instance.IsConnected)
		{
			Util.FindChildRecursive(btGoogle.transform, "Dis").gameObject.SetActive(false);
			Util.FindChildRecursive(btGoogle.transform, "Connect").gameObject.SetActive(true);
		}
		else
		{
			Util.FindChildRecursive(btGoogle.transform, "Dis").gameObject.SetActive(true);
			Util.FindChildRecursive(btGoogle.transform, "Connect").gameObject.SetActive(false);
		}
	}

	private void SetButtonState_iOS()
	{
		// Guest shows the disconnected look. Any other credential type shows connected.
		if (MyUserData.instance.GetCDType() == CDType.Guest)
		{
			Util.FindChildRecursive(btGameCenter.transform, "Dis").gameObject.SetActive(true);
			Util.FindChildRecursive(btGameCenter.transform, "Connect").gameObject.SetActive(false);
		}
		else
		{
			Util.FindChildRecursive(btGameCenter.transform, "Dis").gameObject.SetActive(false);
			Util.FindChildRecursive(btGameCenter.transform, "Connect").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Without a pending reset this only redraws the button and marks MyUserData as not connected.
	/// </summary>
	private void GoogleDisconnected()
	{
		if (DeletePlayer)
		{
			MyUserData.instance.DeleteKey_All();
			WebSocketManager.instance.Disconnect();
			GameManager.instance.LoadTitle();
		}
		else
		{
			Util.Log("GoogleDisconnected!", LogOption.Default, "FFFFFF");
			SetButtonStateGoogle();
			MyUserData.instance.SetCONNECTED(false);
		}
	}

	/// <summary>
	/// Redraws the Google button and marks MyUserData as connected.
	/// </summary>
	private void GoogleConnected()
	{
		Util.Log("GoogleConnected!", LogOption.Default, "FFFFFF");
		SetButtonStateGoogle();
		MyUserData.instance.SetCONNECTED(true);
	}

	/// <summary>
	/// Starts the link flow only on success, and only when the Google player id differs from the
	/// GUID already stored; if they match, nothing is sent.
	/// </summary>
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		Util.Log("옵션창 : ActionConnectionResultReceived!", LogOption.Default, "FFFFFF");
		if (result.IsSuccess)
		{
			Util.Log("Connected!", LogOption.Default, "FFFFFF");
			Util.Log(GooglePlayManager.Instance.player.playerId, LogOption.Default, "FFFFFF");
			Util.Log( MyUserData.instance.GetGUID());

			// The pending pair is stored before the request, because the check and rebind
			// responses read new_guid and new_cdtype back.
			if (!MyUserData.instance.GetGUID().Equals(GooglePlayManager.Instance.player.playerId))
			{
				new_guid = GooglePlayManager.Instance.player.playerId;

				new_cdtype = CDType.GooglePlay;

				WebSocketStateLobby.Instance.Request_Account_Check_CredentialLink(GooglePlayManager.Instance.player.playerId,CDType.GooglePlay);
			}
		}
		else
		{
			Util.Log(string.Format("Connection failed with code : {0}", result.code.ToString()), LogOption.Default, "FFFFFF");
		}
	}

	/// <summary>
	/// Decides what to do with the pending credential from the server's check result, by platform.
	/// On Android a failure clears the Google account; on iPhone it only redraws the Game Center
	/// button. The editor path only logs.
	/// </summary>
	private void Handle_Response_Account_Check_CredentialLink(Response_Account_Check_CredentialLink _res)
	{
		Util.Log("Handle_Response_Account_Check_CredentialLink1", LogOption.Default, "FFFFFF");
		Util.Log(_res.rt, LogOption.Default, "FFFFFF");

		if (Application.isMobilePlatform)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// Any nonzero rt ends the flow and disconnects the Google account, so a later
				// click starts over.
				if (_res.rt != (int)ErrorCode.None)
				{
					GooglePlusAPI.Instance.ClearDefaultAccount();
					return;
				}

				Util.Log("Handle_Response_Account_Check_CredentialLink2", LogOption.Default, "FFFFFF");

				// isExists true means the Google id already belongs to an account.
				if (_res.isExists)
				{
					// A Guest user whose Google id already belongs to another account is
					// asked whether to switch to it. SubmintChangeLink receives the answer.
					if (MyUserData.instance.GetCDType() == CDType.Guest)
					{
						PageManager.Instance.OpenPageParamDele("Popup_Common0",string.Format(Util.GetCaption("caption_all_281"),_res.nickname,_res.bbid), new DeleGenericOneParam<int>(SubmintChangeLink));
						PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_282"));
						PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("lobby_profile_popup_btn01"),Util.GetCaption("common_popup_btn02"));
					}
					else
					{
						// A non-guest account keeps its own credential; the Google account is
						// dropped when its id differs from the stored GUID.
						if (MyUserData.instance.GetGUID() != GooglePlayManager.Instance.player.playerId)
						{
							GooglePlusAPI.Instance.ClearDefaultAccount();
						}
					}
				}
				else
				{
					if (MyUserData.instance.GetCDType() == CDType.Guest)
					{
						// No account owns this Google id yet, so the current Guest account is
						// rebound to it and progress is kept.
						WebSocketStateLobby.Instance.Request_Account_Rebind_CredentialLink(new_guid, new_cdtype);
					}
					else
					{
						if (MyUserData.instance.GetGUID() != GooglePlayManager.Instance.player.playerId)
						{
							GooglePlusAPI.Instance.ClearDefaultAccount();
						}
					}
				}

				Util.Log("Handle_Response_Account_Check_CredentialLink_Android_3", LogOption.Default, "FFFFFF");
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// On iPhone errors and mismatches only redraw the Game Center button from the
				// credential type; nothing is cleared.
				if (_res.rt != (int)ErrorCode.None)
				{
					SetButtonState_iOS();
					return;
				}

				Util.Log("Handle_Response_Account_Check_CredentialLink_IOS1", LogOption.Default, "FFFFFF");

				if (_res.isExists)
				{
					if (MyUserData.instance.GetCDType() == CDType.Guest)
					{
						PageManager.Instance.OpenPageParamDele("Popup_Common0",string.Format(Util.GetCaption("caption_all_281"),_res.nickname,_res.bbid), new DeleGenericOneParam<int>(SubmintChangeLink));
						PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_282"));
						PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("lobby_profile_popup_btn01"),Util.GetCaption("common_popup_btn02"));

						Util.Log("Handle_Response_Account_Check_CredentialLink_IOS2", LogOption.Default, "FFFFFF");
					}
					else
					{
						Util.Log("Handle_Response_Account_Check_CredentialLink_IOS3", LogOption.Default, "FFFFFF");

						// Compares against the Game Center player id rather than the Google one
						// used on Android.
						if (MyUserData.instance.GetGUID() != GameCenterManager.Player.Id)
						{
							SetButtonState_iOS();
						}
					}
				}
				else
				{
					if (MyUserData.instance.GetCDType() == CDType.Guest)
					{
						WebSocketStateLobby.Instance.Request_Account_Rebind_CredentialLink(new_guid, new_cdtype);

						Util.Log("Handle_Response_Account_Check_CredentialLink_IOS4", LogOption.Default, "FFFFFF");
					}
					else
					{
						Util.Log("Handle_Response_Account_Check_CredentialLink_IOS5", LogOption.Default, "FFFFFF");

						if (MyUserData.instance.GetGUID() != GameCenterManager.Player.Id)
						{
							SetButtonState_iOS();
							return;
						}
					}

					Util.Log("Handle_Response_Account_Check_CredentialLink_IOS6", LogOption.Default, "FFFFFF");
				}
			}
		}
		//Editor Debug
		else
		{
			Util.Log("Handle_Response_Account_Check_CredentialLink_Editor", LogOption.Default, "FFFFFF");
		}
	}

	/// <summary>
	/// Receives the popup answer: any value below 1 is a decline, which on Android also clears the
	/// Google account. Acceptance discards the local user, stores the pending credential and
	/// restarts from the title, so the game reloads as the other account.
	/// </summary>
	private void SubmintChangeLink(int _ok)
	{
		// For example 0 or a negative value both count as a decline.
		if (_ok < 1)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				GooglePlusAPI.Instance.ClearDefaultAccount();
			}
		}
		else
		{
			//현재 로컬 계정 정보 클리어
			MyUserData.instance.DeleteKey_UserChange();
			//신규 연결 구글 계정 셋팅
			MyUserData.instance.SetCredential(new_guid, new_cdtype, true);
			//어차피 Change User 타이틀로 나감.
			WebSocketManager.instance.Disconnect();
			// Loading the title follows the disconnect so the new credential is used from a fresh
			// session.
			GameManager.instance.LoadTitle();
		}
	}

	/// <summary>
	/// A nonzero rt clears the Google account and leaves the stored credential unchanged. Success
	/// stores the pending new_guid and new_cdtype, so the current guest account now carries the
	/// Google credential.
	/// </summary>
	private void Handle_Response_Account_Rebind_CredentialLink(Response_Account_Rebind_CredentialLink _res)
	{
		Util.Log("Handle_Response_Account_Rebind_CredentialLink", LogOption.Default, "FFFFFF");
		Util.Log(_res.rt, LogOption.Default, "FFFFFF");

		if (_res.rt != (int)ErrorCode.None)
		{
			GooglePlusAPI.Instance.ClearDefaultAccount();
			return;
		}

		// Only reached when rt equals ErrorCode.None.
		MyUserData.instance.SetCredential(new_guid, new_cdtype, true);
	}
}
