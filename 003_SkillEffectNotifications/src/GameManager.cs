/*
 * Runs a singleton that switches between the title, lobby and in-game scenes and shows queued
 * notice popups one at a time. Each load coroutine clears the object loader, starts an async scene
 * load and holds the shared notice state at play until the load finishes. It then frees memory and
 * sets the state back to complete. FixedUpdate opens the next queued notice only while that state
 * is complete, so notices wait for both scene loads and open popups. The class also keeps a short
 * on-screen log and schedules local push notifications when the app pauses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DLL_Common;
using Enums = DLL_Common.Enums;
using DLL_Common.UserAssets;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoSingleton<GameManager>
{
	/// <summary>
	/// Play holds back queued notices during a scene load or while a notice popup is open; complete
	/// lets FixedUpdate show the next one.
	/// </summary>
	private enum NoticeState
	{
		play,
		complete
	}

	public bool logger;

	public bool dice_cheat;

	public string connect_server_ip_game="0.0.0.0";

	public int connect_port_game=5000;

	public string version="v1.0.0";

	[HideInInspector]
	public string RootRedirectURL=string.Empty;

	[HideInInspector]
	public string CDN_URL=string.Empty;

	[HideInInspector]
	public string CountryCode=string.Empty;

	[HideInInspector]
	public bool OnlyGuest;

	[HideInInspector]
	public bool FromTitle = true;

	public GameObject goLoading;

	public Animator animLoading;

	public static Enums.GameMode GameMode;

	/// <summary>
	/// Whole seconds since Awake, measured on the wall clock and truncated, so 90.7 seconds gives
	/// 90; changing the device clock shifts it.
	/// </summary>
	public static int GametimeSinceStartup
	{
		get
		{
			return (int)(DateTime.Now - GameManager.start_time).TotalSeconds;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// Must be set before GametimeSinceStartup is read, or the difference is taken from the
		// default DateTime and comes out enormous.
		GameManager.start_time = DateTime.Now;
		// -1 matches Unity's SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		Application.targetFrameRate = MonoSingleton<MyUserData>.instance.targetFrame;
	}

	public void Init()
	{
		ConfigData.InitCaptionSystem();
		Util.SetTimeUnit();
	}

	public void SetGuest(bool _onlyGuest)
	{
		this.OnlyGuest = _onlyGuest;
	}

	private void Start()
	{
		base.StartCoroutine("CheckPerSecond");
	}

	public void LoadInGame()
	{
		base.StartCoroutine(this.ProcessLoadIngame());
	}

	private IEnumerator ProcessLoadIngame()
	{
		ObjectLoader.Instance.ClearObjectLoader();
		this.goLoading.SetActive(true);
		this.animLoading.Play("loading_appear", 0, 0f);
		AsyncOperation ao = SceneManager.LoadSceneAsync("main");
		// Set after the load starts, so no notice opens over the loading screen.
		this.state_notice = GameManager.NoticeState.play;
		while (!ao.isDone)
		{
			yield return null;
		}
		// Memory is freed and the game is joined only after the main scene has finished loading.
		GC.Collect();
		Resources.UnloadUnusedAssets();
		this.state_notice = GameManager.NoticeState.complete;
		WebSocketGameStateReady.Instance.JoinGame();
		yield break;
	}

	public void LoadLobby()
	{
		// LoadLobbyFromIngame sets this to false, so the flag tells which of the two lobby paths
		// was taken last.
		this.FromTitle = true;
		base.StartCoroutine("ProcessLoadLobby");
	}

	public void ClearMemory()
	{
		ObjectLoader.Instance.ClearObjectLoader();
		GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	private IEnumerator ProcessLoadLobby()
	{
		ObjectLoader.Instance.ClearObjectLoader();
		AsyncOperation ao = SceneManager.LoadSceneAsync("lobby");
		this.state_notice = GameManager.NoticeState.play;
		while (!ao.isDone)
		{
			yield return null;
		}
		// The profile cache is cleared only once the lobby scene has loaded.
		MonoSingleton<MyUserData>.instance.srvDicProfile.Clear();
		GC.Collect();
		Resources.UnloadUnusedAssets();
		this.state_notice = GameManager.NoticeState.complete;
		yield break;
	}

	public void LoadLobbyFromIngame()
	{
		this.FromTitle = false;
		base.StartCoroutine("ProcessLoadLobbyFromIngame");
	}

	private IEnumerator ProcessLoadLobbyFromIngame()
	{
		SoundManager.Instance.SFXClear();
		SoundManager.Instance.PlayEffectTimer_Off();
		SoundManager.Instance.PlayEffectAmbient_Off();
		ObjectLoader.Instance.ClearObjectLoader();
		// The socket moves to its lobby state before the scene load starts.
		MonoSingleton<WebSocketManager>.instance.ChangeState(WebSocketStateLobby.Instance);
		AsyncOperation ao = SceneManager.LoadSceneAsync("lobby");
		this.state_notice = GameManager.NoticeState.play;
		while (!ao.isDone)
		{
			yield return null;
		}
		GC.Collect();
		Resources.UnloadUnusedAssets();
		MonoSingleton<MyUserData>.instance.srvDicProfile.Clear();
		MonoSingleton<MyUserData>.instance.srvAdventure = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_League = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_KOWins = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_StraightWins = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_BossKill = null;
		bool nowTuto = false;
		// Tutorial step 3 is the one checked: if its entry exists and is not done, the lobby
		// refresh and shop update are skipped. If there is no such entry, they run.
		TutorialInfo tuto = MonoSingleton<MyUserData>.instance.srvData.tuto_list.Find((TutorialInfo p) => p.tuto_step == 3);
		if (tuto != null && !tuto.bDone)
		{
			nowTuto = true;
		}
		if (!nowTuto)
		{
			WebSocketStateLobby.Instance.Request_RefreshLobby();
			LobbyGUIManager.Instance.UpdateShopList_FromInGame();
		}
		this.state_notice = GameManager.NoticeState.complete;
		yield break;
	}

	public void LoadTitle()
	{
		base.StartCoroutine("ProcessLoadTitle");
	}

	private IEnumerator ProcessLoadTitle()
	{
		ObjectLoader.Instance.ClearObjectLoader();
		MonoSingleton<MyUserData>.instance.srvShop = null;
		AsyncOperation ao = SceneManager.LoadSceneAsync("title");
		this.state_notice = GameManager.NoticeState.play;
		while (!ao.isDone)
		{
			yield return null;
		}
		GC.Collect();
		Resources.UnloadUnusedAssets();
		this.state_notice = GameManager.NoticeState.complete;
		yield break;
	}

	/// <summary>
	/// Waits one second per pass forever and does nothing else.
	/// </summary>
	private IEnumerator CheckPerSecond()
	{
		for (;;)
		{
			yield return Util.GetWaitForSeconds(1f);
		}
	}

	public void DisplayLog(string _message)
	{
		this.sb.AppendLine(_message);
		this.line_count++;
		// Once more than 30 messages have been added, each later call cuts the oldest text from
		// the front. line_count keeps growing, so trimming happens on every call after that.
		if (this.line_count > 30)
		{
			this.sb.Remove(0, this.sb.ToString().IndexOf(Environment.NewLine) + 1);
		}
		// The text builds up even when no GUIText is assigned.
		if (this.gt != null)
		{
			this.gt.text = this.sb.ToString();
		}
	}

	public void Tutorial_Maching()
	{
		// Does anything only when the active scene is named title.
		if (SceneManager.GetActiveScene().name == "title")
		{
			UIRoot uiroot = UnityEngine.Object.FindObjectOfType<UIRoot>();
			TitleController component = Util.FindChildRecursive(uiroot.gameObject, "Title").GetComponent<TitleController>();
			if (null != component)
			{
				component.StartTutorial();
			}
		}
	}

	private void OnClickNext()
	{
	}

	public void DisplayNetLog(string _message)
	{
	}

	public void AddNotice(string _msg)
	{
		this.qNotice.Enqueue(_msg);
	}

	private void SetNitice()
	{
		// Marked play before the page opens, so FixedUpdate dequeues nothing more until
		// OnCompleteNotice runs.
		this.state_notice = GameManager.NoticeState.play;
		string text = this.qNotice.Dequeue();
		// The in-game notice page is used only in the main scene; every other scene gets the lobby
		// page.
		if (SceneManager.GetActiveScene().name == "main")
		{
			PageManager.Instance.OpenPage("Ingame_notice", text, new DelegateClose(this.OnCompleteNotice));
		}
		else
		{
			PageManager.Instance.OpenPage("Lobby_notice", text, new DelegateClose(this.OnCompleteNotice));
		}
	}

	private void OnCompleteNotice()
	{
		// Passed to each notice page as its close callback; this is what lets the next queued
		// notice be shown.
		this.state_notice = GameManager.NoticeState.complete;
	}

	private void FixedUpdate()
	{
		// The Count check keeps Dequeue from running on an empty queue.
		if (this.qNotice.Count > 0 && this.state_notice == GameManager.NoticeState.complete)
		{
			this.SetNitice();
		}
	}

	public void DisconnectToTitle()
	{
		base.StartCoroutine("DiconnectToTitleProcess");
	}

	private IEnumerator DiconnectToTitleProcess()
	{
		// Both sockets are closed and all cached server data is dropped before the title loads, so
		// nothing from the old session carries over.
		MonoSingleton<WebSocketManager>.instance.Disconnect();
		MonoSingleton<WebSocketGameManager>.instance.Disconnect();
		MonoSingleton<MyUserData>.instance.srvData = null;
		MonoSingleton<MyUserData>.instance.srvShop = null;
		MonoSingleton<MyUserData>.instance.srvAdventure = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_League = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_KOWins = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_StraightWins = null;
		MonoSingleton<MyUserData>.instance.srvLeaderBoard_BossKill = null;
		MonoSingleton<MyUserData>.instance.srvDicProfile.Clear();
		SoundManager.Instance.SFXClear();
		SoundManager.Instance.PlayEffectTimer_Off();
		SoundManager.Instance.PlayEffectAmbient_Off();
		ObjectLoader.Instance.ClearObjectLoader();
		this.goLoading.SetActive(true);
		this.animLoading.Play("loading_appear", 0, 0f);
		AsyncOperation ao = SceneManager.LoadSceneAsync("title");
		// The state is set to play here and set back to complete once the load finishes, so queued
		// notices are held only during this load.
		this.state_notice = GameManager.NoticeState.play;
		while (!ao.isDone)
		{
			yield return null;
		}
		GC.Collect();
		Resources.UnloadUnusedAssets();
		this.state_notice = GameManager.NoticeState.complete;
		yield break;
	}

	/// <summary>
	/// The pause handler subtracts GametimeSinceStartup from this value, so it is read as a point
	/// on the seconds-since-Awake clock.
	/// </summary>
	public void PlayFreeBoxTimer(int _completeTime)
	{
		this.completetime_freebox = _completeTime;
	}

	private void OnApplicationPause(bool isPause)
	{
		// Pending pushes are reset on both pause and resume. On pause, if server data exists and
		// pushes are enabled, two are scheduled: one 86400 seconds (one day) away and one for the
		// free box. With completetime 5000 and 4000 seconds elapsed, the free box push fires in
		// 1000 seconds.
		if (isPause)
		{
			SDKManager.Instance.InitLocalPush();
			if (MonoSingleton<MyUserData>.instance.srvData != null && MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.isRecvPush > 0)
			{
				SDKManager.Instance.SetLocalPush(Util.GetCaption("caption_title_01"), Util.GetCaption("caption_day_push_01"), 86400);
				SDKManager.Instance.SetLocalPush(Util.GetCaption("caption_all_300"), Util.GetCaption("caption_all_301"), this.completetime_freebox - GameManager.GametimeSinceStartup);
			}
		}
		else
		{
			SDKManager.Instance.InitLocalPush();
		}
	}

	private static DateTime start_time;

	public GUIText gt;

	private int line_count;

	/// <summary>
	/// Holds the log text that DisplayLog trims and copies to gt.
	/// </summary>
	private StringBuilder sb = new StringBuilder();

	private int completetime_freebox;

	/// <summary>
	/// Messages from AddNotice that wait here until FixedUpdate opens them in order.
	/// </summary>
	private Queue<string> qNotice = new Queue<string>();

	/// <summary>
	/// Starts as complete, so a notice added before any scene load shows on the next FixedUpdate.
	/// </summary>
	private GameManager.NoticeState state_notice = GameManager.NoticeState.complete;
}
