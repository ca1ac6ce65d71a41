/*
 * Plays the match-start intro and then hands both captains over to the board. SetPageData places
 * the two captain images by turn order and fills nicknames, bounty, streak and the round limit. It
 * then plays display1 or display2, depending on who moves first. When that animation reports
 * completion, both captains tween to their start tiles. The end of the own captain's tween starts
 * the fall for both. OnCompleteCaptainFall then runs once: it snaps the captains to their tiles
 * and closes the page. The notice, the two tweens and the once flag are shared across these steps.
 */
using DG.Tweening;
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class PageController_Ingame_Game_Start : PageController
{
	private Animator animator;
	Notice_BeReadyGame data;

    /// <summary>
    /// Tweens that move each captain to its start tile; OnCompleteCaptainFall forces both of them
    /// to finish.
    /// </summary>
    Tweener twMe = null;
    Tweener twYou = null;

    /// <summary>
    /// Guards OnCompleteCaptainFall so that it runs once, however many fall completions report
    /// back.
    /// </summary>
    bool once = false;

	protected override void Awake ()
	{
		base.Awake ();

        animator = gameObject.GetComponentInChildren<Animator>();
	}
	
	protected override void Open(int _pageCount)
	{
        // A sound plays each time the page opens, before any data is set.
        SoundManager.Instance.PlayEffect_ID("EF_9");

        PageCount = _pageCount;
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	public override void PageRefresh(string _name)
	{
		SetDisplay();
	}
	
	void SetDisplay()
	{
		
	}
    	
	void SetPageData(Notice_BeReadyGame _notice)
	{
        data = _notice;

        GameGUIManager.Instance.Start_Idle_Captain_Me();
        GameGUIManager.Instance.Start_Idle_Captain_You();

        Transform captainImageMe = Util.FindChildRecursive(this.transform, "me_character");
        Transform captainImageYou = Util.FindChildRecursive(this.transform, "other_character");

        // Raises both captains to sorting orders 251 and 250 so they draw above the intro page.
        // OnCompleteAnimPage lowers them to 51 and 50, always keeping the own captain one order
        // above the opponent.
        GameGUIManager.Instance.GetTransformCaptainMe().GetComponent<UIPanel>().sortingOrder = 251;
        GameGUIManager.Instance.GetTransformCaptainYou().GetComponent<UIPanel>().sortingOrder = 250;

        // turnOrders[0] is the first mover, and that captain always takes the me_character spot.
        // If the opponent moves first, the two spots are swapped.
        if ( _notice.turnOrders[0].uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.GetTransformCaptainMe().localPosition = Util.GetPosLocal(captainImageMe);
            GameGUIManager.Instance.GetTransformCaptainYou().localPosition = Util.GetPosLocal(captainImageYou);
        }
        else
        {
            GameGUIManager.Instance.GetTransformCaptainMe().localPosition = Util.GetPosLocal(captainImageYou);
            GameGUIManager.Instance.GetTransformCaptainYou().localPosition = Util.GetPosLocal(captainImageMe);
        }

        GameObject objMe = Util.FindChildRecursive(this.gameObject, "me");
        GameObject objYou = Util.FindChildRecursive(this.gameObject, "other");

        string textureNameMe = string.Empty;
        string textureNameYou = string.Empty;

        string nick_me = string.Empty;
        string nick_you = string.Empty;

        // Each player entry is split into own or opponent by comparing its uid with the logged-in
        // account's uid.
        foreach (Notice_BeReadyGame.PlayerInfo info in data.playerinfolist)
        {
            if (info.primeinfo.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
            {
                // The captain is the card in captainSlots[0]. For example, card_idx 7 gives
                // "captain_7_thumnail".
                textureNameMe = "captain_" + info.deck.captainSlots[0].card_idx.ToString() + "_thumnail";
                nick_me = info.primeinfo.nickname;

                Util.FindChildRecursive(objMe, "Label_Bounty").GetComponent<UILabel>().text = info.primeinfo.btpt.ToString();
                Util.FindChildRecursive(objMe, "Label_wins_Num").GetComponent<UILabel>().text = info.primeinfo.streakwin.ToString();
            }
            else
            {
                textureNameYou = "captain_" + info.deck.captainSlots[0].card_idx.ToString() + "_thumnail";
                nick_you = info.primeinfo.nickname;

                Util.FindChildRecursive(objYou, "Label_Bounty").GetComponent<UILabel>().text = info.primeinfo.btpt.ToString();
                Util.FindChildRecursive(objYou, "Label_wins_Num").GetComponent<UILabel>().text = info.primeinfo.streakwin.ToString();
            }

        }

        // Finds the board by tilelist_key to get max_round, which fills the caption
        // "ingame_maxround" on both round labels.
        DLL_DataTables.BattleBoards.BattleMapDesc match = ConfigData.theBattleBoardDataTable.map_list.Find(p => p.tilelist_key == _notice.tilelist_key);
        Util.FindChildRecursive(this.gameObject, "Label_RoundNum").GetComponent<UILabel>().text = string.Format(Util.GetCaption("ingame_maxround"), match.max_round);
        Util.FindChildRecursive(this.gameObject, "Label_RoundNum02").GetComponent<UILabel>().text = string.Format(Util.GetCaption("ingame_maxround"), match.max_round);
        Util.FindChildRecursive(objMe, "Label_CaptainName").GetComponent<UILabel>().text = nick_me;
        Util.FindChildRecursive(objYou, "Label_CaptainName").GetComponent<UILabel>().text = nick_you;

      
        // The first mover's uid decides which intro plays.
        DisplayStart(_notice.turnOrders[0].uid);
    }

    public void OnClickClose()
    {
    }

    void DisplayStart(long _turn)
    {
        if(_turn == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            // A negative x scale mirrors the first mover's captain horizontally. display1 means
            // the player moves first, and display2 means the opponent does.
            GameGUIManager.Instance.GetTransformCaptainMe().localScale = new Vector3(-1f, 1f, 1f);
            animator.Play("display1", 0, 0);
        }
        else
        {
            GameGUIManager.Instance.GetTransformCaptainYou().localScale = new Vector3(-1f, 1f, 1f);
            animator.Play("display2", 0, 0);
        }
    }

    void OnCompleteAnimPage(string _name)
    {
        GameGUIManager.Instance.GetTransformCaptainMe().GetComponent<UIPanel>().sortingOrder = 51;
        GameGUIManager.Instance.GetTransformCaptainYou().GetComponent<UIPanel>().sortingOrder = 50;

        GameGUIManager.Instance.Start_Scale_Captain_Me();
        GameGUIManager.Instance.Start_Scale_Captain_You();
        
        foreach (Notice_BeReadyGame.PlayerInfo info in data.playerinfolist)
        {
            if (info.primeinfo.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
            {
                // Only the own captain's tween has ArriveCaptain as its completion, and that one
                // callback starts the fall for both captains. Both tweens last 0.3 seconds.
                twMe = GameGUIManager.Instance.GetTransformCaptainMe().DOLocalMove(GameGUIManager.Instance.GetPosTileCaptainMe(info.primeinfo.tileidx), 0.3f).SetEase(Ease.OutQuad).OnComplete(ArriveCaptain);
            }
            else
            {
                twYou = GameGUIManager.Instance.GetTransformCaptainYou().DOLocalMove(GameGUIManager.Instance.GetPosTileCaptainYou(info.primeinfo.tileidx), 0.3f).SetEase(Ease.OutQuad);
            }
        }
    }

    void ArriveCaptain()
    {
        GameGUIManager.Instance.Start_Fall_Captain_Me();
        GameGUIManager.Instance.Start_Fall_Captain_You();
    }

    void OnCompleteCaptainFall()
    {
        if (once)
            return;

        once = true;
        
        foreach (Notice_BeReadyGame.PlayerInfo info in data.playerinfolist)
        {
            // Places each captain directly on its tile.
            GameGUIManager.Instance.DirectMoveCaptain(info.primeinfo.uid, info.primeinfo.tileidx);
        }

        // Completing the tweens jumps them to their end values, which could overwrite the
        // placement above. DirectMoveCaptain therefore runs again after the idle states and
        // sorting orders are set.
        twMe.Complete();
        twYou.Complete();

        GameGUIManager.Instance.Start_Fall_Idle_Captain_Me();
        GameGUIManager.Instance.Start_Fall_Idle_Captain_You();

        GameGUIManager.Instance.GetTransformCaptainMe().GetComponent<UIPanel>().sortingOrder = 51;
        GameGUIManager.Instance.GetTransformCaptainYou().GetComponent<UIPanel>().sortingOrder = 50;

        foreach (Notice_BeReadyGame.PlayerInfo info in data.playerinfolist)
        {
            GameGUIManager.Instance.DirectMoveCaptain(info.primeinfo.uid, info.primeinfo.tileidx);
        }
        
        // Closes this page by its game object name once the captains have landed.
        PageManager.Instance.ClosePage(this.gameObject.name);
    }
}
