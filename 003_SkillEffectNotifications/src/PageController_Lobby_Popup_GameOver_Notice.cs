/*
 * Plays the end-of-match result sequence as a chain of animations driven by OnCompleteAnimPage.
 * SetPageData picks a draw, win, lose or KO text animation, plays sound effects and counts a win.
 * When that text animation ends, PlayCondition plays on layer 1 why the match ended: captain KO,
 * surrender or building count. After the condition animation, a captain finishing fight continues
 * into the winner-hide and finishing-blow steps on GameGUIManager; otherwise the page closes. The
 * skip button jumps to the end of whichever path applies.
 */
using UnityEngine;

using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.Lobby;

public class PageController_Lobby_Popup_GameOver_Notice : PageController {

	/// <summary>
	/// Kept from SetPageData for the later steps, which read its end reason, fort counts and
	/// winner.
	/// </summary>
	private Notice_EndGame			notice;

	private Animator				anim;
	/// <summary>
	/// Sub-panel found by name in Awake. It is hidden and detached on Open and shown only in
	/// PlayWinnerHide.
	/// </summary>
	private UIPanel					panel_sub;

	protected override void Awake()
	{
		base.Awake();

		anim			= GetComponentInChildren<Animator>();

		panel_sub		= Util.FindChildRecursive(gameObject, "panel_sub").GetComponent<UIPanel>();

		EventDelegate ed = new EventDelegate(this, "OnClickSkip");
		Util.FindChildRecursive(gameObject, "Sprite_Skip").GetComponent<UIButton>().onClick.Add(ed);
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;

		panel_sub.gameObject.SetActive(false);

		// Once detached to the scene root, the panel no longer follows this page's active state or
		// transform. Depth and sortingOrder 6 set its draw order.
		panel_sub.depth			= 6;
		panel_sub.sortingOrder	= 6;

		panel_sub.transform.parent	= null;	// Parent 연결 끊기
	}
	
	public override void Close()
	{
		base.Close();
	}

	void SetPageData(string _result)
	{

	}

	void SetPageData(Notice_EndGame _notice)
	{
		notice						= _notice;

		// A draw is checked before the winner id, so a drawn match never counts as a win.
		if(_notice.bDraw == true)
		{
			// Draw
			anim.Play("game_end_text_draw", 0, 0);

			SoundManager.Instance.PlayEffect_ID( "EF_42", false, false);
			SoundManager.Instance.PlayEffect_ID( "EF_192", false, false);
		}
		else if(_notice.winner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			// Winner

			if (notice.endInfo.ko > 0)
			{
				// A KO end uses the same KO text for the winner and the loser; only the sounds and
				// the win counter differ.
				anim.Play("game_end_text_ko", 0, 0);
			}
			else
			{
				anim.Play("game_end_text_win", 0, 0);
			}

			SoundManager.Instance.PlayEffect_ID( "EF_42", false, false);
			SoundManager.Instance.PlayEffect_ID( "EF_190", false, false);

			// The local win counter is incremented only for a win that is not a draw.
			MonoSingleton<MyUserData>.instance.wins++;
		}
		else
		{
			// Loser
			if (notice.endInfo.ko > 0)
			{
				anim.Play("game_end_text_ko", 0, 0);
			}
			else
			{
				anim.Play("game_end_text_lose", 0, 0);
			}

			SoundManager.Instance.PlayEffect_ID( "EF_43", false, false);
			SoundManager.Instance.PlayEffect_ID( "EF_191", false, false);
		}
	}

	void PlayCondition()
	{
		// KO is checked before surrender. The animator's "finish" parameter is set from the
		// captain fight flag before the KO condition plays.
		if (notice.endInfo.ko > 0)	// Defines.GameEndReasonCode.CODE_GAME_END_CAPTAIN
		{
			anim.SetBool("finish", GameGUIManager.Instance.FinishCaptainFight);
			anim.Play("game_end_condition_ko", 1, 0);
			return;
		}
		else if (notice.endInfo.giveup > 0)	// Defines.GameEndReasonCode.CODE_GAME_END_ADMITTANCE
		{
			anim.Play("game_end_condition_pass", 1, 0);
			return;
		}

		int					mine			= 0;
		int					other			= 0;

		// Entries with the local uid count as mine; any other uid counts as the opponent, and a
		// later entry replaces an earlier one. A null list leaves both at 0.
		if(notice.fort_list != null)
		{
			foreach (Notice_EndGame.FortNode node in notice.fort_list)
			{
				if (node.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
				{
					mine					= node.cnt;
				}
				else
				{
					other					= node.cnt;
				}
			}
		}

		// R labels show the opponent's count and B labels the player's, matching the red and blue
		// building animations below.
		Util.FindChildRecursive(gameObject, "Label_Building_R").GetComponent<UILabel>().text				= other.ToString();
		Util.FindChildRecursive(gameObject, "Label_Building_R02").GetComponent<UILabel>().text				= other.ToString();
		Util.FindChildRecursive(gameObject, "Label_Building_RW").GetComponent<UILabel>().text				= other.ToString();

		Util.FindChildRecursive(gameObject, "Label_Building_B").GetComponent<UILabel>().text				= mine.ToString();
		Util.FindChildRecursive(gameObject, "Label_Building_B02").GetComponent<UILabel>().text				= mine.ToString();
		Util.FindChildRecursive(gameObject, "Label_Building_BW").GetComponent<UILabel>().text				= mine.ToString();

		// For example, mine 3 and other 2 plays blue, 2 and 3 plays red, and equal counts,
		// including 0 and 0, play both.
		if (mine == other)
		{
			// Draw
			anim.Play("game_end_condition_building_both", 1, 0);
		}
		else if (mine > other)
		{
			// Winner
			anim.Play("game_end_condition_building_blue", 1, 0);
		}
		else if (mine < other)
		{
			// Loser
			anim.Play("game_end_condition_building_red", 1, 0);
		}
	}

	void PlayWinnerHide()
	{
		this.panel_sub.gameObject.SetActive(true);
		GameGUIManager.Instance.WinnerHide(notice.winner);
	}

	void PlayFinishBlow()
	{
		GameGUIManager.Instance.FinishBlowPlay(notice.winner);
	}

	
	void OnCompleteFinishBlow()
	{
		this.OnClickClose();
	}

	/// <summary>
	/// Each of the four text animations leads to PlayCondition. Any other finished animation ends
	/// the sequence unless the captain fight continues it.
	/// </summary>
	void OnCompleteAnimPage(string _name)
	{
		if (_name.Equals("game_end_text_draw") == true)
		{
			PlayCondition();
		}
		else if (_name.Equals("game_end_text_lose") == true)
		{
			PlayCondition();
		}
		else if (_name.Equals("game_end_text_win") == true)
		{
			PlayCondition();
		}
		else if(_name.Equals("game_end_text_ko") == true)
		{
			PlayCondition();
		}
		else
		{
			// In a captain finishing fight, the KO condition leads to the winner-hide step and
			// "game_end_text_finish" leads to the finishing blow. Every other name closes the
			// page.
			if (GameGUIManager.Instance.FinishCaptainFight == true)
			{
				if (_name.Equals("game_end_condition_ko") == true)
				{
					PlayWinnerHide();
					return;
				}
				else if (_name.Equals("game_end_text_finish") == true)
				{
					PlayFinishBlow();
					return;
				}
			}

			OnClickClose();
		}
	}

	void OnClickClose()
	{
		PageManager.Instance.ClosePage(gameObject.name);
	}

	void OnClickSkip()
	{
		// In a captain finishing fight, sound effects are cleared and both the finishing blow and
		// the winner hide are skipped for the winner before closing. Otherwise the page just
		// closes.
		if (GameGUIManager.Instance.FinishCaptainFight == true)
		{
			SoundManager.Instance.SFXClear();
			GameGUIManager.Instance.FinshedBlow_Skip(notice.winner);
			GameGUIManager.Instance.WinnerHIde_Skip(notice.winner);
			OnClickClose();
		}
		else
		{
			OnClickClose();
		}
	}
}
