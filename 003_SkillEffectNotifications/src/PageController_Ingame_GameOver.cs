/*
 * Fills the game-over result page from one Notice_GameResult and drives its animations. Awake
 * finds every child widget by name once, SetPageData stores the notice and calls ShowResult, and
 * later animation callbacks read the same stored notice to apply dice bonuses and count gold and
 * bounty up. So SetPageData must run before any of those callbacks fire. The lobby button's
 * collider is turned off when it is clicked and turned back on by Open, so each showing of the
 * page accepts one lobby click.
 */
using UnityEngine;
using System;
using DLL_DataTables;
using DLL_DataTables.RankGame;
using DLL_DataTables.UserAssets;
using DLL_DataTables.Guide;
using DG.Tweening;
using DLL_Common.Protocol.GameRoom;
using DLL_Common;

public class PageController_Ingame_GameOver : PageController
{
    Animator animResult;
    UIButton btLobby1;

    UILabel lbBounty;
    UILabel lbGold;
    UILabel lbRoundReward;
    UILabel lbRound;
    UISprite spDice;
    UILabel lbMedal_KO;
    UILabel lbMedal_BOSS;
    UILabel lbMedal_COMBO;

    UILabel lbBounty_bonus;
    UILabel lbGold_bonus;
    UILabel lbMedal_KO_bonus;
    UILabel lbMedal_BOSS_bonus;
    UILabel lbMedal_COMBO_bonus;

    /// <summary>
    /// Current win-streak count shown on a victory; it is set only in the win branch of ShowResult.
    /// </summary>
    int str_wins;

    /// <summary>
    /// The result being displayed, set by SetPageData and read by ShowResult, OnCompleteAnimPage
    /// and the count-up tweens.
    /// </summary>
    DLL_Common.Protocol.GameRoom.Notice_GameResult notice_gameresult;

    long orgBTPT;
    long extendBTPT;

    UISprite spCaptain;

    protected override void Awake()
    {
        base.Awake();
        // Marks this page as the game-over page for the PageController base.
        isGameOverPage = true;

        animResult = Util.FindChildRecursive(this.gameObject, "GameResult").GetComponent<Animator>();

        EventDelegate evdLobby1 = new EventDelegate(this, "OnClickLobby");
        btLobby1 = Util.FindChildRecursive(this.gameObject, "Button_lobby1").GetComponent<UIButton>();
        // OnClickLobby is bound by method name through NGUI's EventDelegate, so renaming that
        // method would quietly break the button.
        btLobby1.onClick.Add(evdLobby1);

        lbBounty = Util.FindChildRecursive(this.gameObject, "Label_Bounty").GetComponent<UILabel>();
        lbGold = Util.FindChildRecursive(this.gameObject, "Label_Gold_change").GetComponent<UILabel>();

        spCaptain = Util.FindChildRecursive(this.gameObject, "Sprite_Horse_captain_main").GetComponent<UISprite>();

        lbRoundReward = Util.FindChildRecursive(this.gameObject, "Label_RoundNum").GetComponent<UILabel>();
        lbRound = Util.FindChildRecursive(this.gameObject, "Label_RoundNum_Reward").GetComponent<UILabel>();
        spDice = Util.FindChildRecursive(this.gameObject, "Sprite_Dice_Img").GetComponent<UISprite>();

        lbMedal_KO = Util.FindChildRecursive(this.gameObject, "Label_Medal_Num_KO").GetComponent<UILabel>();
        lbMedal_BOSS = Util.FindChildRecursive(this.gameObject, "Label_Medal_Num_BOSS").GetComponent<UILabel>();
        lbMedal_COMBO = Util.FindChildRecursive(this.gameObject, "Label_Medal_Num_COMBO").GetComponent<UILabel>();

        GameObject Common = Util.FindChildRecursive(this.gameObject, "Common");
        // Every bonus label has the same name, Label_Medal_Num_Dice_Reward, so each search first
        // finds its distinct parent under Common and then looks only inside it.
        lbBounty_bonus = Util.FindChildRecursive(Util.FindChildRecursive(Common, "Bounty"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
        lbGold_bonus = Util.FindChildRecursive(Util.FindChildRecursive(Common, "Gold"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
        lbMedal_KO_bonus = Util.FindChildRecursive(Util.FindChildRecursive(Common, "Sprite_Icon_KO"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
        lbMedal_BOSS_bonus = Util.FindChildRecursive(Util.FindChildRecursive(Common, "Sprite_Icon_Slayer"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
        lbMedal_COMBO_bonus = Util.FindChildRecursive(Util.FindChildRecursive(Common, "Sprite_Icon_Combo"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        // Turns the lobby button's collider back on, because OnClickLobby turns it off after the
        // first tap.
        GameObject gameResult = Util.FindChildRecursive(this.gameObject, "Button_lobby1");
        BoxCollider collider = gameResult.GetComponent<BoxCollider>();
        collider.enabled = true;
    }

    public override void Close()
    {
        base.Close();
    }

    void OnDisable()
    {

    }

    void SetDisplay()
    {
    
    }

    public void SetPageData(DLL_Common.Protocol.GameRoom.Notice_GameResult _notice)
    {
        notice_gameresult = _notice;

        // Everything is drawn at once from the stored notice; only the dice-bonus follow-up and
        // the count-up tweens happen later, through animation callbacks.
        ShowResult();
    }

	void ShowResult()
    {
        // bounty
        string strBounty = "+" + notice_gameresult.oribtpt.ToString();
        // A non-negative bounty gets an explicit "+", while a negative one already prints its own
        // "-". For example, 120 shows "+120", 0 shows "+0" and -30 shows "-30".
        if (notice_gameresult.oribtpt < 0)
            strBounty = notice_gameresult.oribtpt.ToString();
        lbBounty.text = strBounty;

        // gold
        lbGold.text = notice_gameresult.origold.ToString();

        // 현재 판수
        lbRoundReward.text = GameGUIManager.Instance.round.ToString();
        // Both round labels get the same value from GameGUIManager.
        lbRound.text = GameGUIManager.Instance.round.ToString();

        // 주사위
        if(notice_gameresult.mdice_bonus != null)
        {
            // Looks up the bonus die by its index in the dice table to find its result icon.
            DLL_DataTables.UserAssets.MoveDiceDesc findRst = ConfigData.theDiceDataTable.movedice_list.Find((DLL_DataTables.UserAssets.MoveDiceDesc p) => { return p.idx == notice_gameresult.mdice_bonus.mdiceidx; });
            // The sprite is set to "-" first so that a die missing from the table does not keep
            // the icon from an earlier game. When mdice_bonus is null, the sprite is not touched
            // at all.
            spDice.spriteName = "-";
            if (findRst != null)
            {
                spDice.spriteName = findRst.icon_result;
            }
        }
        
        // 메달
        Transform grid = Util.FindChildRecursive(this.gameObject, "Grid_Icon").transform;
        GameObject NoMedal = Util.FindChildRecursive(this.gameObject, "Label_No_Medal");

        // If any medal count is positive, the first three slots (KO, boss, combo) all stay
        // visible, and a zero count shows "x0". For example, ko 2, boss 0 and combo 1 show "x2",
        // "x0" and "x1". Slots 3 and 4 are reward slots and stay hidden here.
        if (notice_gameresult.medalinfo.ko + notice_gameresult.medalinfo.takenBossMedals + notice_gameresult.medalinfo.combo > 0)
        {
            NoMedal.SetActive(false);
            grid.GetChild(0).gameObject.SetActive(true);
            grid.GetChild(1).gameObject.SetActive(true);
            grid.GetChild(2).gameObject.SetActive(true);
            grid.GetChild(3).gameObject.SetActive(false);
            grid.GetChild(4).gameObject.SetActive(false);

            lbMedal_KO.text = "x0";
            lbMedal_BOSS.text = "x0";
            lbMedal_COMBO.text = "x0";
            if (notice_gameresult.medalinfo.ko > 0)
            {
                grid.GetChild(0).gameObject.SetActive(true);
                lbMedal_KO.text = "x" + notice_gameresult.medalinfo.ko.ToString();
            }
            if (notice_gameresult.medalinfo.takenBossMedals > 0)
            {
                grid.GetChild(1).gameObject.SetActive(true);
                lbMedal_BOSS.text = "x" + notice_gameresult.medalinfo.takenBossMedals.ToString();
            }
            if (notice_gameresult.medalinfo.combo > 0)
            {
                grid.GetChild(2).gameObject.SetActive(true);
                lbMedal_COMBO.text = "x" + notice_gameresult.medalinfo.combo.ToString();
            }
        }
        else
        {
            // With no medals, all five slots are hidden, the no-medal label is shown, and the
            // counts are cleared.
            NoMedal.SetActive(true);
            grid.GetChild(0).gameObject.SetActive(false);
            grid.GetChild(1).gameObject.SetActive(false);
            grid.GetChild(2).gameObject.SetActive(false);
            grid.GetChild(3).gameObject.SetActive(false);
            grid.GetChild(4).gameObject.SetActive(false);

            lbMedal_KO.text = string.Empty;
            lbMedal_BOSS.text = string.Empty;
            lbMedal_COMBO.text = string.Empty;
        }

		// The tutorial hides the no-medal text and the bounty and gold figures. It also hides the
		// sibling sprites at child index 2 and 3 under their parents, and shows reward slot 4 only
		// when the step-1 tutorial reward is a crew card.
		if (GameManager.GameMode == DLL_Common.Enums.GameMode.TUTORIAL)
		{
            GameObject objNPC = Util.FindChildRecursive(this.gameObject, "NPC");
            Animator animNPC = objNPC.GetComponent<Animator>();
            if (null != animNPC)
            {
                animNPC.Play("ingame_gameover_npc_appear", 0, 0.0f);
            }

            NoMedal.SetActive(false);
            lbBounty.enabled = false;
            lbBounty.transform.parent.GetChild(2).GetComponent<UISprite>().enabled = false;
            lbGold.enabled = false;
            lbGold.transform.parent.GetChild(3).GetComponent<UISprite>().enabled = false;

            DLL_DataTables.Tutorial.TutorialReward find = ConfigData.theTutoTable.tuto_reward.Find(p => p.tuto_step == 1);
            if(find != null && find.type == DLL_Common.Enums.RewardType.CARD_CREW)
            {
                grid.GetChild(4).gameObject.SetActive(true);
            }
            
        }
        if(GameManager.GameMode == DLL_Common.Enums.GameMode.GUIDE)
        {
            NoMedal.SetActive(false);
            if (notice_gameresult.guidemode != null)
            {
                // Takes the reward row for the current guide step with v2 equal to 1. If that step
                // has no such row, it falls back to the row with idx 5.
                DLL_DataTables.Guide.GuideRewardDesc find = ConfigData.theGuideDataTable.reward_list.Find(p => p.idx == notice_gameresult.guidemode.cur_step && p.v2 == 1);
                if(find == null)
                {
                    find = ConfigData.theGuideDataTable.reward_list.Find(p => p.idx == 5 && p.v2 == 1);
                }
                if(find != null)
                {
                    // A crew card fills slot 3 with the card icon and name from v1; a box only
                    // shows slot 4.
                    if(find.type == DLL_Common.Enums.RewardType.CARD_CREW)
                    {
                        grid.GetChild(3).gameObject.SetActive(true);
                        Util.FindChildRecursive(grid.GetChild(3), "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(find.v1);
                        Util.FindChildRecursive(grid.GetChild(3), "Label_LvNum").GetComponent<UILabel>().text = Util.GetCardName_ID(find.v1);
                    }
                    if(find.type == DLL_Common.Enums.RewardType.TCBOX)
                    {
                        grid.GetChild(4).gameObject.SetActive(true);
                    }
                }
            }
        }

        // Runs after every slot has been switched on or off, so the grid lays its children out
        // again for the final set.
        grid.GetComponent<UIGrid>().Reposition();

        // captain
        string atlasTextureName = string.Format("Horse{0}_blue", GameGUIManager.Instance.capID_Me);
        GameObject atlasPrefab = ObjectLoader.Instance.Load("horse", atlasTextureName) as GameObject;
        UIAtlas atlas = atlasPrefab.GetComponent<UIAtlas>();

        spCaptain.atlas = atlas;
        if (notice_gameresult.bWin)
        {
            string imageName = string.Format("captain_{0}_blue_b", GameGUIManager.Instance.capID_Me);
            spCaptain.spriteName = imageName;

			// 스트릭
            str_wins = 1;
            // The streak is 1 when the notice has no rank summary; otherwise it comes from
            // srt_cur.
            if(notice_gameresult.rankGameSummary != null)
            {
                str_wins = notice_gameresult.rankGameSummary.srt_cur;
            }
			Util.FindChildRecursive (this.gameObject, "Label_wins_Num").GetComponent<UILabel> ().text = str_wins.ToString ();

            // Animator.Play takes a layer index, so the result banner on layer 0 and the captain
            // animation on layer 3 play at the same time.
            animResult.Play("ingame_resurlt_victory_streak", 0, 0f);

            SoundManager.Instance.PlayEffect_ID("EF_44");

            lbBounty.color = new Color(1f, 0.99215686f, 0.21960784f);
            lbGold.color = new Color(1f, 0.99215686f, 0.21960784f);
            lbMedal_KO.color = new Color(1f, 0.99215686f, 0.21960784f, 1f);
            lbMedal_BOSS.color = new Color(1f, 0.99215686f, 0.21960784f, 1f);
            lbMedal_COMBO.color = new Color(1f, 0.99215686f, 0.21960784f, 1f);
            animResult.Play("ingame_resurlt_captain_victory", 3, 0f);
        }
        else
        {
            string imageName = string.Format("captain_{0}_blue_b_struck", GameGUIManager.Instance.capID_Me);
            spCaptain.spriteName = imageName;
                     
            lbBounty.color = new Color(1f, 0.99215686f, 0.21960784f, 1f);
            lbGold.color = new Color(1f, 0.99215686f, 0.21960784f, 1f);

            // A draw is checked before a defeat, so a draw never plays a defeat animation.
            if (notice_gameresult.bDraw)
            {
                animResult.Play("ingame_resurlt_draw", 0, 0f);
                SoundManager.Instance.PlayEffect_ID("EF_45");
            }
            else
            {
                // A defeat uses the "defeat" state when the gold figure is above zero, and
                // ingame_resurlt_defeat_no when it is zero or negative.
                if (notice_gameresult.origold > 0)
                {
                    animResult.Play("defeat", 0, 0f);
                }
                else
                {
                    animResult.Play("ingame_resurlt_defeat_no", 0, 0f);

                }                               
                SoundManager.Instance.PlayEffect_ID("EF_45");
            }
                        
            animResult.Play("ingame_resurlt_captain_defeat", 3, 0f);
        }

        // Shows the Limit marker under Common only when the notice reports bLimitGold, and hides
        // it otherwise, so a reused page does not keep an old state.
        if (notice_gameresult.bLimitGold)
        {
            Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Common"), "Limit").SetActive(true);
        }
        else
        {
            Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Common"), "Limit").SetActive(false);
        }
                
        Util.FindChildRecursive(this.gameObject, "Button_lobby1").transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("lobby_button_04");

        // Sends a custom analytics event naming the tutorial step, but only while a tutorial
        // object exists.
        if(GameGUIManager.Instance.tutorial != null)
            MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(string.Format("Tutorial_Game{0}_Done", GameGUIManager.Instance.tutorial.tutoStep));

        btLobby1.gameObject.SetActive(true);

        // This label animation plays on its own layer only when at least one bonus node exists.
        // OnCompleteAnimPage reacts to this state name by applying each node.
        if (notice_gameresult.mdice_bonus != null && notice_gameresult.mdice_bonus.list.Count > 0)
        {
            animResult.Play("ingame_resurlt_dice_bonus_label", 9, 0f);
        }
    }    

    /// <summary>
    /// Called by the gold count-up tween on each update. The "0" format rounds to a whole number,
    /// so 57.6 shows "+58".
    /// </summary>
    void DisplayGold(float value)
    {
        lbGold.text = "+" + value.ToString("0");
    }
    /// <summary>
    /// Called by the bounty count-up tween, with the same rounding and "+" prefix as DisplayGold.
    /// </summary>
    void DisplayBounty(float value)
    {
        lbBounty.text = "+" + value.ToString("0");
    }
    /// <summary>
    /// Uses default float formatting, so 3 shows "x3" and 2.5 shows "x2.5".
    /// </summary>
    void DisplayKO(float value)
    {
        lbMedal_KO.text = "x" + value.ToString();
    }
    
    void DisplayBOSS(float value)
    {
        lbMedal_BOSS.text = "x" + value.ToString();
    }

    void DisplayCOMBO(float value)
    {
        lbMedal_COMBO.text = "x" + value.ToString();
    }

    void OnClickLobby()
    {
        // Asks InGameManager to close the result, then disables the collider so repeated taps do
        // nothing until Open runs again.
        InGameManager.Instance.CloseGameResult();
       
        GameObject gameResult = Util.FindChildRecursive(this.gameObject, "Button_lobby1");
        BoxCollider collider = gameResult.GetComponent<BoxCollider>();
        collider.enabled = false;
    }

    /// <summary>
    /// Runs when an animation reports its name. For ingame_resurlt_dice_bonus_label, each bonus
    /// node tints its matching figure, plays its own animation and writes its "+value" label.
    /// </summary>
    void OnCompleteAnimPage(string _name)
    {
        Debug.Log(_name);
        if (_name.Equals("ingame_resurlt_dice_bonus_label"))
        {
            // Each reward type has its own layer, 4 to 8, so several bonus animations can run at
            // once. If two nodes share a type, the later one overwrites the earlier labels.
            foreach(DLL_Common.UserAssets.MoveDiceBonus.BonusNode node in notice_gameresult.mdice_bonus.list)
            {
                if(node.type == DLL_Common.Enums.RewardType.BOUNTY)
                {
                    lbBounty.color = new Color(0f, 1f, 0.38039216f, 1f);
                    animResult.Play("ingame_resurlt_dice_bonus_bounty", 4, 0f);

                    // For bounty and gold, only the tint and the bonus label change; the main
                    // figure is left to the count-up tweens.
                    lbBounty_bonus.text = string.Format("+{0}", node.value);
                }
                if (node.type == DLL_Common.Enums.RewardType.GOLD)
                {
                    lbGold.color = new Color(0f, 1f, 0.38039216f, 1f);
                    animResult.Play("ingame_resurlt_dice_bonus_coin", 5, 0f);

                    lbGold_bonus.text = string.Format("+{0}", node.value);
                }
                if (node.type == DLL_Common.Enums.RewardType.MEDAL_KO)
                {
                    // Medal figures show the base count plus the bonus. For example, ko 2 with a
                    // node value of 1 shows "x3" and "+1".
                    lbMedal_KO.text = "x" + (notice_gameresult.medalinfo.ko + node.value).ToString("0");
                    lbMedal_KO.color = new Color(0f, 1f, 0.38039216f, 1f);
                    animResult.Play("ingame_resurlt_dice_bonus_ko", 6, 0f);

                    lbMedal_KO_bonus.text = string.Format("+{0}", node.value);
                }
                if (node.type == DLL_Common.Enums.RewardType.MEDAL_BOSS)
                {
                    lbMedal_BOSS.text = "x" + (notice_gameresult.medalinfo.takenBossMedals + node.value).ToString("0");
                    lbMedal_BOSS.color = new Color(0f, 1f, 0.38039216f, 1f);
                    animResult.Play("ingame_resurlt_dice_bonus_slayer", 7, 0f);

                    lbMedal_BOSS_bonus.text = string.Format("+{0}", node.value);
                }
                if (node.type == DLL_Common.Enums.RewardType.MEDAL_COMBO)
                {
                    lbMedal_COMBO.text = "x" + (notice_gameresult.medalinfo.combo + node.value).ToString("0");
                    lbMedal_COMBO.color = new Color(0f, 1f, 0.38039216f, 1f);
                    animResult.Play("ingame_resurlt_dice_bonus_combo", 8, 0f);

                    lbMedal_COMBO_bonus.text = string.Format("+{0}", node.value);
                }
            }
            
        }
        if (_name.Equals("disappear"))
        {
            return;
           
        }
    }

    /// <summary>
    /// Starts the gold and bounty count-ups together.
    /// </summary>
    void OnAnim_GameResult_Throw_BOUNTY_GOLD()
    {
        OnAnim_GameResult_Lable_GOLD();
        OnAnim_GameResult_Lable_BOUNTY();
    }

    void OnAnim_GameResult_Throw_GOLD()
    {
    }
   

    void OnAnim_GameResult_Lable_BOUNTY()
    {
        // Tweens linearly from oribtpt to sumbtpt over 0.2 seconds, calling DisplayBounty on each
        // step. For example, 100 to 150 counts from "+100" to "+150".
        DOVirtual.Float(notice_gameresult.oribtpt, notice_gameresult.sumbtpt, .2f, DisplayBounty).SetEase(Ease.Linear);
    }

    void OnAnim_GameResult_Lable_GOLD()
    {
        // Counts gold from origold to sumgold the same way, through DisplayGold.
        DOVirtual.Float(notice_gameresult.origold, notice_gameresult.sumgold, .2f, DisplayGold).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Error codes sent to this page are ignored.
    /// </summary>
    public override void Recv_Error(int _rt)
    {
        
    }
}
