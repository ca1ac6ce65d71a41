/*
 * Runs a profile popup that shows rank-game data for either the local player or another player,
 * and lets the local player request a nickname change. Awake binds the buttons, caches two
 * containers and resets the nickname controls. Open shows a loading indicator and stores the page
 * count. GetProfile hides that indicator and fills labels, the deck panel, a daily-score graph and
 * the league panels from a Response_LeaderBoards_GetPlayerRankGameProfile. The nickname flow goes
 * from OnClickNickNameChange to OnClickNickNameChange_OK, then through a confirm popup to
 * SubmintNickName; the change_nick field carries the text between those steps.
 */
using UnityEngine;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Enums;
using DLL_DataTables.League;
using DLL_DataTables.UserAssets;
using DLL_Common.UserAssets;

/// <summary>
/// Every widget is found through Util.FindChildRecursive by its child name, often again on each
/// call rather than cached. The prefab must keep these exact names and child orders, because
/// lookups like GetChild(n) depend on position.
/// </summary>
public class PageController_Lobby_Popup_Profile : PageController
{
    /// <summary>
    /// Cached in Awake; GetProfile writes the league-season icon and numbers under it.
    /// </summary>
    private GameObject goLeague;
    /// <summary>
    /// Turned on in Open and off at the start of GetProfile, so it stays visible until a profile
    /// response has been rendered.
    /// </summary>
    private GameObject goLoading;
    /// <summary>
    /// Set to true as the last step of Awake, after the buttons are bound and both containers are
    /// cached.
    /// </summary>
    private bool isLoaded = false;
    /// <summary>
    /// Written by OnClickNickNameChange_OK and read later by SubmintNickName after the confirm
    /// popup answers. It stays empty until OK has been pressed once.
    /// </summary>
    private string change_nick = string.Empty;
    /// <summary>
    /// Binds three buttons, caches the league and loading objects, and puts the nickname controls
    /// in their resting state before the page is first opened.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // EventDelegate finds the handler by its method name, so renaming OnClickClose or the
        // other two handlers also means changing these strings.
        var closeClick = new EventDelegate(this, "OnClickClose");
        UIButton bnt_close = Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>();
        bnt_close.onClick.Add(closeClick);

        var nicknameClick = new EventDelegate(this, "OnClickNickNameChange");
        UIButton bnt_nickch = Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").GetComponent<UIButton>();
        bnt_nickch.onClick.Add(nicknameClick);

        var nickconfOkClick = new EventDelegate(this, "OnClickNickNameChange_OK");
        UIButton btn_ok = Util.FindChildRecursive(gameObject, "Button_OK").GetComponent<UIButton>();
        btn_ok.onClick.Add(nickconfOkClick);

        goLeague = Util.FindChildRecursive(gameObject, "Container_league");
        goLoading = Util.FindChildRecursive(gameObject, "Loading");

        // Makes the Check button visible and the edit input hidden and empty, so the page starts
        // in the same state it returns to after Close.
        OnClickNickNameChange_NO();

        isLoaded = true;
    }
    /// <summary>
    /// Does not call base.Open. It only shows the loading indicator, stores the page count and
    /// clears any unfinished nickname edit.
    /// </summary>
    protected override void Open(int _pageCount)
    {
        goLoading.SetActive(true);

        // PageCount is used again in GetProfile to set the graph line sort order, PageCount *
        // basePer + 1.
        PageCount = _pageCount;

        OnClickNickNameChange_NO();
    }
    /// <summary>
    /// Also clears the edit input, so text left in it does not reappear on the next Open.
    /// </summary>
    public override void Close()
    {
        base.Close();

        OnClickNickNameChange_NO();
    }
    /// <summary>
    /// Only sends the request and fills nothing itself. The page is populated when the matching
    /// response is passed to GetProfile.
    /// </summary>
    private void SetPageData(long _sid)
    {
        WebSocketStateLobby.Instance.Request_LeaderBoards_GetPlayerRankGameProfile(_sid);
    }
    /// <summary>
    /// Renders one profile response top to bottom: the nickname buttons, the summary numbers, the
    /// captain portrait, the total stats, the deck with HP and gold, the daily-score graph and then
    /// the two league panels. Most widgets are fully overwritten, but the gold label is written
    /// only when a dice entry was resolved.
    /// </summary>
    private void GetProfile(Response_LeaderBoards_GetPlayerRankGameProfile _res)
    {
        // The indicator is hidden first, so it also goes away if a later step throws.
        goLoading.SetActive(false);

        // Only the local player's own profile with nick_chg > 0 shows Button_Check_Nickname1, the
        // button bound to OnClickNickNameChange. Every other case shows Button_Edit_Nickname3
        // instead.
        if (_res.destuid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            if (MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick_chg > 0)
            {
                Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(true);
                Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3").SetActive(false);
            }
            else
            {
                Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(false);
                Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3").SetActive(true);
            }
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(false);
            Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3").SetActive(true);
        }

        // Both buttons get the same nickname, so whichever one is active shows the right name.
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = _res.summary.nick;
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = _res.summary.nick;

        Util.FindChildRecursive(gameObject, "Label_VictoryNum").GetComponent<UILabel>().text = string.Format("{0}", _res.summary.srt_cur);

        // The sign picks the label. A change of -15 shows "-15" on Label_LowNum, while 0 or 7
        // shows on Label_HighNum and hides Label_LowNum.
        if (_res.summary.btpt_chg < 0)
        {
            Util.FindChildRecursive(gameObject, "Label_HighNum").SetActive(false);
            Util.FindChildRecursive(gameObject, "Label_LowNum").SetActive(true);

            Util.FindChildRecursive(gameObject, "Label_LowNum").GetComponent<UILabel>().text = string.Format("{0}", _res.summary.btpt_chg);
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Label_HighNum").SetActive(true);
            Util.FindChildRecursive(gameObject, "Label_LowNum").SetActive(false);

            Util.FindChildRecursive(gameObject, "Label_HighNum").GetComponent<UILabel>().text = string.Format("{0}", _res.summary.btpt_chg);
        }

        // Today's high and low values go into the first child of each label object, not into the
        // objects found by name.
        Util.FindChildRecursive(gameObject, "Label_High").transform.GetChild(0).GetComponent<UILabel>().text = string.Format("{0}", _res.todayScore.high);
        Util.FindChildRecursive(gameObject, "Label_Low").transform.GetChild(0).GetComponent<UILabel>().text = string.Format("{0}", _res.todayScore.low);

        Util.FindChildRecursive(gameObject, "Label_Bounty_Num").GetComponent<UILabel>().text = string.Format("{0}", _res.summary.btpt);

        // When bbid equals ConfigData.LEAGUE a fixed caption key is used. Otherwise the key is
        // padded to two digits, so bbid 3 gives "bb_n2_03" and bbid 12 gives "bb_n2_12".
        if (ConfigData.LEAGUE == _res.summary.bbid)
        {
            Util.FindChildRecursive(gameObject, "Label_Leaderboard").GetComponent<UILabel>().text = Util.GetCaption("bb_n2_099");
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Label_Leaderboard").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n2_{0:00}", _res.summary.bbid));
        }

        // Hides every captain child and then shows the one at index bbid - 1, so bbid counts from
        // 1: bbid 1 shows child 0. A bbid of 0 or one above childCount makes GetChild fail.
        Transform tran_captain = Util.FindChildRecursive(gameObject, "Mask_other_captain").transform;
        for (int i = 0; i < tran_captain.childCount; i++)
            tran_captain.GetChild(i).gameObject.SetActive(false);
        tran_captain.GetChild(_res.summary.bbid - 1).gameObject.SetActive(true);

        // The mapping follows the layout, not the label names: TotalWin shows maxbtpt, Monopoly
        // shows win, WinningStreak shows maxwinningstreak, KO shows kowin, Combo shows combo and
        // Boss shows bosskill.
        Util.FindChildRecursive(gameObject, "Label_TotalWin_Num").GetComponent<UILabel>().text = string.Format("{0}", _res.totalstats.maxbtpt);
        Util.FindChildRecursive(gameObject, "Label_Monopoly_Num").GetComponent<UILabel>().text = string.Format("{0}", _res.totalstats.win);
        Util.FindChildRecursive(gameObject, "Label_WinningStreak_Num").GetComponent<UILabel>().text = string.Format("{0}", _res.totalstats.maxwinningstreak);
        Util.FindChildRecursive(gameObject, "Label_KO_Num").GetComponent<UILabel>().text = string.Format("{0}", _res.totalstats.kowin);
        Util.FindChildRecursive(gameObject, "Label_Combo_Num").GetComponent<UILabel>().text = string.Format("{0}", _res.totalstats.combo);
        Util.FindChildRecursive(gameObject, "Label_Boss_Num").GetComponent<UILabel>().text = string.Format("{0}", _res.totalstats.bosskill);

        GameObject container_deck = Util.FindChildRecursive(gameObject, "Container_Deck");
        GameObject deck_captain = Util.FindChildRecursive(container_deck, "Captain");
        GameObject deck_ship = Util.FindChildRecursive(container_deck, "Ship");
        GameObject deck_dice = Util.FindChildRecursive(container_deck, "Dice");
        UIGrid grid_crew = Util.FindChildRecursive(container_deck, "Grid").GetComponent<UIGrid>();
        Transform tran_crew = grid_crew.transform;
        // hp_sum adds up captain and crew card values plus AdditionalHeart dice options. sp_sum
        // adds up ship card values.
        int hp_sum = 0;
        int sp_sum = 0;

        // pldice ends up as the table entry of the last dice slot processed, and its sectionRate
        // is the base of the gold total. dice_spsum adds up AdditionalGold options.
        MoveDiceDesc pldice = null;
        int dice_spsum = 0;

        {
            // The local player's deck comes from MyUserData and is looked up by card sid. Another
            // player's deck comes from the response and is looked up by card idx and level.
            if (_res.destuid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
            {
                // deckid counts from 1, so deckid 1 reads deckList[0].
                foreach (DeckData.CardSlot captain in MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.captainSlots)
                {
                    hp_sum += Util.GetCardHPGOLD_SID(RewardType.CARD_CAPTAIN, captain.card_sid);

                    // Every captain writes the same sprite and level label, so with several
                    // captain slots the last one is shown while all of them add to hp_sum.
                    Util.FindChildRecursive(deck_captain, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(RewardType.CARD_CAPTAIN, captain.card_sid);
                    // The caption is used as a format string, with the card level passed as its
                    // argument.
                    Util.FindChildRecursive(deck_captain, "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), Util.GetCardLevel_SID(RewardType.CARD_CAPTAIN, captain.card_sid));
                }

                foreach (DeckData.CardSlot ship in MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.shipSlots)
                {
                    sp_sum += Util.GetCardHPGOLD_SID(RewardType.CARD_SHIP, ship.card_sid);

                    Util.FindChildRecursive(deck_ship, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(RewardType.CARD_SHIP, ship.card_sid);
                    Util.FindChildRecursive(deck_ship, "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), Util.GetCardLevel_SID(RewardType.CARD_SHIP, ship.card_sid));
                }

                foreach (DeckData.DiceSlot dice in MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.mdiceSlots)
                {
                    Util.FindChildRecursive(deck_dice, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(RewardType.DICE, dice.dice_sid);

                    // The dice table entry is matched on idx == dice_idx. If no entry matches,
                    // pldice becomes null, and a null in the last slot keeps the gold label from
                    // being written.
                    pldice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice.dice_idx);

                    // The server-side dice item is matched on its ID against the slot's dice_idx.
                    DiceItem srvItem = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.ID == dice.dice_idx);
                    // Only the first entry of base_list and of add_list counts; AdditionalGold adds to
                    // the gold total and AdditionalHeart to the HP total. Any other option is ignored.
                    if (srvItem.opts.base_list.Count > 0)
                    {
                        if (srvItem.opts.base_list[0].dice_opt == eDiceOpt.AdditionalGold)
                            dice_spsum += srvItem.opts.base_list[0].value;
                        if (srvItem.opts.base_list[0].dice_opt == eDiceOpt.AdditionalHeart)
                            hp_sum += srvItem.opts.base_list[0].value;
                    }
                    if (srvItem.opts.add_list.Count > 0)
                    {
                        if (srvItem.opts.add_list[0].dice_opt == eDiceOpt.AdditionalGold)
                            dice_spsum += srvItem.opts.add_list[0].value;
                        if (srvItem.opts.add_list[0].dice_opt == eDiceOpt.AdditionalHeart)
                            hp_sum += srvItem.opts.add_list[0].value;
                    }
                }

                // Crew cards fill grid children from index 3 upward: the first crew card goes to
                // child 3 and the second to child 4. The grid needs at least 3 + crewSlots.Count
                // children.
                int slot_calc = 3;
                foreach (DeckData.CardSlot crew in MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.crewSlots)
                {
                    hp_sum += Util.GetCardHPGOLD_SID(RewardType.CARD_CREW, crew.card_sid);

                    Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(RewardType.CARD_CREW, crew.card_sid);
                    Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), Util.GetCardLevel_SID(RewardType.CARD_CREW, crew.card_sid));

                    // Grades 2, 3 and 4 get their own frames. Grades 1, 5, 6 and any other value
                    // keep the default "Frame_Character00".
                    int grade = Util.GetCardGrade_SID(RewardType.CARD_CREW, crew.card_sid);

                    string res = "Frame_Character00";

                    switch (grade)
                    {
                        case 1: res = "Frame_Character00"; break; //N
                        case 2: res = "Frame_Character02"; break; //R
                        case 3: res = "Frame_Character03"; break; //SR
                        case 4: res = "Frame_Character00_4star"; break; //SSR
                        case 5: res = "Frame_Character00"; break; //UR
                        case 6: res = "Frame_Character00"; break; //LR
                        default: break;
                    }
                    Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Sprite_Frame").GetComponent<UISprite>().spriteName = res;
                    slot_calc++;
                }
            }
            else
            {
                // Another player's deck has no local card records, so HP, icon and level all come
                // from card_idx and card_lv in the response.
                foreach (DeckData.CardSlot captain in _res.deckData.captainSlots)
                {
                    hp_sum += Util.GetCardHPGOLD_ID_Level(captain.card_idx, captain.card_lv);

                    Util.FindChildRecursive(deck_captain, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(captain.card_idx);
                    Util.FindChildRecursive(deck_captain, "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), captain.card_lv);
                }

                foreach (DeckData.CardSlot ship in _res.deckData.shipSlots)
                {
                    sp_sum += Util.GetCardHPGOLD_ID_Level(ship.card_idx, ship.card_lv);

                    Util.FindChildRecursive(deck_ship, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(ship.card_idx);
                    Util.FindChildRecursive(deck_ship, "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), ship.card_lv);
                }

                foreach (DeckData.DiceSlot dice in _res.deckData.mdiceSlots)
                {
                    Util.FindChildRecursive(deck_dice, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(dice.dice_idx);

                    // A slot without ab data clears pldice and adds nothing. If it is the last
                    // dice slot, the gold label below is skipped and keeps whatever text it had.
                    if (dice.ab == null)
                    {
                        pldice = null;
                        continue;
                    }
                    pldice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice.dice_idx);

                    if (dice.ab.base_list.Count > 0)
                    {
                        if (dice.ab.base_list[0].dice_opt == eDiceOpt.AdditionalGold)
                            dice_spsum += dice.ab.base_list[0].value;
                        if (dice.ab.base_list[0].dice_opt == eDiceOpt.AdditionalHeart)
                            hp_sum += dice.ab.base_list[0].value;
                    }
                    if (dice.ab.add_list.Count > 0)
                    {
                        if (dice.ab.add_list[0].dice_opt == eDiceOpt.AdditionalGold)
                            dice_spsum += dice.ab.add_list[0].value;
                        if (dice.ab.add_list[0].dice_opt == eDiceOpt.AdditionalHeart)
                            hp_sum += dice.ab.add_list[0].value;
                    }
                }

                // The same offset of 3 as the local-deck branch, so both branches fill the same
                // grid positions.
                int slot_calc = 3;
                foreach (DeckData.CardSlot crew in _res.deckData.crewSlots)
                {
                    hp_sum += Util.GetCardHPGOLD_ID_Level(crew.card_idx, crew.card_lv);

                    Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(crew.card_idx);
                    Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), crew.card_lv);

                    int grade = Util.GetCardGrade_ID(crew.card_idx);

                    string res = "Frame_Character00";

                    switch (grade)
                    {
                        case 1: res = "Frame_Character00"; break; //N
                        case 2: res = "Frame_Character02"; break; //R
                        case 3: res = "Frame_Character03"; break; //SR
                        case 4: res = "Frame_Character00_4star"; break; //SSR
                        case 5: res = "Frame_Character00"; break; //UR
                        case 6: res = "Frame_Character00"; break; //LR
                        default: break;
                    }

                    Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Sprite_Frame").GetComponent<UISprite>().spriteName = res;
                    slot_calc++;
                }
            }
        }
        Util.FindChildRecursive(container_deck, "Label_HP_Num").GetComponent<UILabel>().text = string.Format("{0}", hp_sum);
        // Example: a sectionRate of 10 plus one AdditionalGold option of 5 shows 15.
        if (pldice != null)
        {
            // Gold total is the last dice's sectionRate plus AdditionalGold from dice options; sp_sum from
            // ship cards is summed but not shown on this path.
            int gold = pldice.sectionRate + dice_spsum;
            Util.FindChildRecursive(container_deck, "Label_Gold_Num").GetComponent<UILabel>().text = string.Format("{0}", gold);
        }

        // The graph maps scores onto the vertical span between the two dummy objects. The lowest
        // day high sits at the bottom dummy's y and the highest at the top dummy's y.
        float y_value = Util.FindChildRecursive(gameObject, "Dummy_Left_Bottom").transform.localPosition.y;
        float y_value2 = Util.FindChildRecursive(gameObject, "Dummy_Left_Top").transform.localPosition.y;
        // The minimum starts at int.MaxValue and the maximum at 0. With an empty history they stay
        // at those values, and the loops below do nothing.
        int s_value = int.MaxValue;
        int b_value = 0;

        foreach (Response_LeaderBoards_GetPlayerRankGameProfile.DailyScoreNode node in _res.dailyScoreHistory)
        {
            if (s_value > node.high)
                s_value = node.high;

            if (b_value < node.high)
                b_value = node.high;
        }

        // range is local y units per score point. Example: bottom -100, top 100, lows and highs of
        // 20 and 60 give range = 200 / 40 = 5. When every high is equal, range is 0 and all points
        // sit on the bottom line, which also avoids dividing by zero.
        float range = 0;
        if (b_value == s_value)
        {
            range = 0;
        }
        else
        {
            range = (y_value2 - y_value) / (b_value - s_value);
        }

        // Hides every node and its four markers first, so grid slots beyond the history length
        // stay hidden.
        Transform grid = Util.FindChildRecursive(gameObject, "Grid_circle").transform;
        foreach (Transform child in grid)
        {
            child.GetChild(0).gameObject.SetActive(false);
            child.GetChild(1).gameObject.SetActive(false);
            child.GetChild(2).gameObject.SetActive(false);
            child.GetChild(3).gameObject.SetActive(false);
            child.gameObject.SetActive(false);
        }

        // Clears all day labels, so days left over from a longer earlier history do not remain.
        Transform grid_day = Util.FindChildRecursive(gameObject, "Grid_Day").transform;
        foreach (Transform child in grid_day)
        {
            child.GetComponent<UILabel>().text = string.Empty;
        }

        float valy = 0;
        Vector3 set_pos = Vector3.zero;
        int min_id = 0;
        int max_id = 0;

        // Sorts ascending by daycode, so grid child i is the i-th day in time order. The grid and
        // the day grid need at least as many children as there are entries.
        _res.dailyScoreHistory.Sort(SortHistoryDay);
        for (int i = 0; i < _res.dailyScoreHistory.Count; i++)
        {
            grid.GetChild(i).gameObject.SetActive(true);

            // Keeps the last four digits as month and day: a daycode ending in 0507 gives day 507,
            // month 5, d 7, shown as "5.7".
            long day = _res.dailyScoreHistory[i].daycode % 10000;
            long month = day / 100;
            long d = day % 100;

            grid_day.GetChild(i).GetComponent<UILabel>().text = month.ToString() + "." + d.ToString();

            // Children 0 and 1 both show the raw high and are the two trend markers. Children 2
            // and 3 show captioned versions and are later used for the maximum and minimum.
            grid.GetChild(i).GetChild(0).GetComponent<UILabel>().text = _res.dailyScoreHistory[i].high.ToString();
            grid.GetChild(i).GetChild(1).GetComponent<UILabel>().text = _res.dailyScoreHistory[i].high.ToString();
            grid.GetChild(i).GetChild(2).GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_112"), _res.dailyScoreHistory[i].high);
            grid.GetChild(i).GetChild(3).GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_111"), _res.dailyScoreHistory[i].high);

            // Example with range 5, minimum 20 and bottom y -100: a high of 40 gives (40 - 20) * 5
            // - 100 = 0.
            valy = ((_res.dailyScoreHistory[i].high - s_value) * range) + y_value;
            set_pos = grid.GetChild(i).localPosition;
            set_pos.y = valy;
            grid.GetChild(i).localPosition = set_pos;

            // A point before the last shows child 1 if the next day is higher, otherwise child 0.
            // The last point shows child 1 if it is below the previous day. A single point always
            // shows child 1.
            if (i == _res.dailyScoreHistory.Count - 1)
            {
                if (i == 0)
                {
                    grid.GetChild(i).GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    if (_res.dailyScoreHistory[i].high < _res.dailyScoreHistory[i - 1].high)
                        grid.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    else
                        grid.GetChild(i).GetChild(0).gameObject.SetActive(true);
                }

            }
            else
            {
                if (_res.dailyScoreHistory[i].high < _res.dailyScoreHistory[i + 1].high)
                    grid.GetChild(i).GetChild(1).gameObject.SetActive(true);
                else
                    grid.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }

            // Later matches overwrite earlier ones, so min_id and max_id point to the last day
            // that has the minimum or maximum value.
            if (s_value == _res.dailyScoreHistory[i].high)
                min_id = i;

            if (b_value == _res.dailyScoreHistory[i].high)
                max_id = i;
        }

        Transform grid_line = Util.FindChildRecursive(gameObject, "Container_graph").transform;
        // With fewer than three points only graph child 0 is shown; otherwise children 1 to 4 are
        // shown and child 0 is hidden. The container needs five children.
        if (_res.dailyScoreHistory.Count < 3)
        {
            grid_line.GetChild(0).gameObject.SetActive(true);
            grid_line.GetChild(1).gameObject.SetActive(false);
            grid_line.GetChild(2).gameObject.SetActive(false);
            grid_line.GetChild(3).gameObject.SetActive(false);
            grid_line.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            grid_line.GetChild(0).gameObject.SetActive(false);
            grid_line.GetChild(1).gameObject.SetActive(true);
            grid_line.GetChild(2).gameObject.SetActive(true);
            grid_line.GetChild(3).gameObject.SetActive(true);
            grid_line.GetChild(4).gameObject.SetActive(true);
        }

        // With two or more points, the minimum node shows only child 3 and the maximum node only
        // child 2, replacing their trend markers. If every high is equal, min_id equals max_id and
        // the later maximum step wins, showing child 2.
        if (_res.dailyScoreHistory.Count > 1)
        {
            grid.GetChild(min_id).GetChild(0).gameObject.SetActive(false);
            grid.GetChild(min_id).GetChild(1).gameObject.SetActive(false);
            grid.GetChild(min_id).GetChild(2).gameObject.SetActive(false);
            grid.GetChild(min_id).GetChild(3).gameObject.SetActive(true);

            grid.GetChild(max_id).GetChild(0).gameObject.SetActive(false);
            grid.GetChild(max_id).GetChild(1).gameObject.SetActive(false);
            grid.GetChild(max_id).GetChild(2).gameObject.SetActive(true);
            grid.GetChild(max_id).GetChild(3).gameObject.SetActive(false);
        }

        // Runs after the nodes have been positioned above. Each line's sort order is set one above
        // the page base, PageCount * basePer, before it is drawn.
        LineController[] lcs = GetComponentsInChildren<LineController>();
        foreach (LineController lc in lcs)
        {
            lc.SetSortOrder(PageCount * basePer + 1);
            lc.DrawLine();
        }

        // The league grade is matched on lg_grade. If it is found, the icon gets a "_b" suffix and
        // the labels show rank, btpt and win/draw/lose as, for example, "10/2/3". If not, a
        // placeholder icon and dashes are shown.
        LeagueGrade lgLeagueGrade = ConfigData.theLeagueTable.league_grade.Find(p => p.grade == _res.leagueSeason.lg_grade);
        if (lgLeagueGrade != null)
        {
            Debug.Log(Util.FindChildRecursive(goLeague, "Sprite_Icon_League"));
            Debug.Log(lgLeagueGrade.icon);
            Util.FindChildRecursive(goLeague, "Sprite_Icon_League").GetComponent<UISprite>().spriteName = lgLeagueGrade.icon + "_b";
            Util.FindChildRecursive(goLeague, "Label_TotalWin_Num_LG").GetComponent<UILabel>().text = _res.leagueSeason.rank.ToString();
            Util.FindChildRecursive(goLeague, "Label_WinningStreak_Num_LG").GetComponent<UILabel>().text = _res.leagueSeason.btpt.ToString();
            Util.FindChildRecursive(goLeague, "Label_Combo_Num_LG").GetComponent<UILabel>().text = _res.leagueSeason.tot_win.ToString() + "/" + _res.leagueSeason.tot_draw.ToString() + "/" + _res.leagueSeason.tot_lose.ToString();
        }
        else
        {
            Util.FindChildRecursive(goLeague, "Sprite_Icon_League").GetComponent<UISprite>().spriteName = "Icon_Loading_ship";
            Util.FindChildRecursive(goLeague, "Label_TotalWin_Num_LG").GetComponent<UILabel>().text = "-";
            Util.FindChildRecursive(goLeague, "Label_WinningStreak_Num_LG").GetComponent<UILabel>().text = "-";
            Util.FindChildRecursive(goLeague, "Label_Combo_Num_LG").GetComponent<UILabel>().text = "-";
        }

        Transform tTop = Util.FindChildRecursive(gameObject, "Container_Top").transform;
        // Does the same lookup again for the top container. Each of its first three children shows
        // either the league icon or its picture background, never both.
        LeagueGrade lgLGrade = ConfigData.theLeagueTable.league_grade.Find(p => p.grade == _res.leagueSeason.lg_grade);
        if (lgLGrade != null)
        {
            Util.FindChildRecursive(tTop.GetChild(0), "Sprite_MyPicBg").gameObject.SetActive(false);
            Util.FindChildRecursive(tTop.GetChild(1), "Sprite_MyPicBg").gameObject.SetActive(false);
            Util.FindChildRecursive(tTop.GetChild(2), "Sprite_MyPicBg").gameObject.SetActive(false);

            Util.FindChildRecursive(tTop.GetChild(0), "Sprite_Icon_League").gameObject.SetActive(true);
            Util.FindChildRecursive(tTop.GetChild(1), "Sprite_Icon_League").gameObject.SetActive(true);
            Util.FindChildRecursive(tTop.GetChild(2), "Sprite_Icon_League").gameObject.SetActive(true);

            Util.FindChildRecursive(tTop.GetChild(0), "Sprite_Icon_League").GetComponent<UISprite>().spriteName = lgLGrade.icon;
            Util.FindChildRecursive(tTop.GetChild(1), "Sprite_Icon_League").GetComponent<UISprite>().spriteName = lgLGrade.icon;
            Util.FindChildRecursive(tTop.GetChild(2), "Sprite_Icon_League").GetComponent<UISprite>().spriteName = lgLGrade.icon;
        }
        else
        {
            Util.FindChildRecursive(tTop.GetChild(0), "Sprite_MyPicBg").gameObject.SetActive(true);
            Util.FindChildRecursive(tTop.GetChild(1), "Sprite_MyPicBg").gameObject.SetActive(true);
            Util.FindChildRecursive(tTop.GetChild(2), "Sprite_MyPicBg").gameObject.SetActive(true);

            Util.FindChildRecursive(tTop.GetChild(0), "Sprite_Icon_League").gameObject.SetActive(false);
            Util.FindChildRecursive(tTop.GetChild(1), "Sprite_Icon_League").gameObject.SetActive(false);
            Util.FindChildRecursive(tTop.GetChild(2), "Sprite_Icon_League").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Ascending comparer on daycode for List.Sort: it returns 0 for equal codes, -1 when a is
    /// earlier and 1 when a is later.
    /// </summary>
    private int SortHistoryDay(Response_LeaderBoards_GetPlayerRankGameProfile.DailyScoreNode a, Response_LeaderBoards_GetPlayerRankGameProfile.DailyScoreNode b)
    {
        if (a.daycode == b.daycode) return 0;
        if (a.daycode < b.daycode) return -1;
        if (a.daycode > b.daycode) return 1;

        return 0;
    }
    #region 내 프로필일때의 처리
    /// <summary>
    /// Fills the page only from MyUserData, not from a response. The win stats are set to "0",
    /// levels are shown as "Lv n", the caption is built by formatting "deck_lock_crew" with bbid,
    /// and the gold label shows the ship total sp_sum.
    /// </summary>
    private void SetDiaplay()
    {
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;

        Util.FindChildRecursive(gameObject, "Label_VictoryNum").GetComponent<UILabel>().text = "0";

        Util.FindChildRecursive(gameObject, "Label_High").transform.GetChild(0).GetComponent<UILabel>().text = "0";
        Util.FindChildRecursive(gameObject, "Label_Low").transform.GetChild(0).GetComponent<UILabel>().text = "0";

        if (ConfigData.LEAGUE == MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid)
        {
            Util.FindChildRecursive(gameObject, "Label_Leaderboard").GetComponent<UILabel>().text = Util.GetCaption("bb_n2_099");
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Label_Leaderboard").GetComponent<UILabel>().text = string.Format(Util.GetCaption("deck_lock_crew"), MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid);
        }

        Transform tran_captain = Util.FindChildRecursive(gameObject, "Mask_other_captain").transform;
        for (int i = 0; i < tran_captain.childCount; i++)
            tran_captain.GetChild(i).gameObject.SetActive(false);
        tran_captain.GetChild(MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid - 1).gameObject.SetActive(true);

        Util.FindChildRecursive(gameObject, "Label_Bounty_Num").GetComponent<UILabel>().text = string.Format("{0}", MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt);

        if (MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg < 0)
        {
            Util.FindChildRecursive(gameObject, "Label_HighNum").SetActive(false);
            Util.FindChildRecursive(gameObject, "Label_LowNum").SetActive(true);

            Util.FindChildRecursive(gameObject, "Label_LowNum").GetComponent<UILabel>().text = string.Format("{0}", MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg);
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Label_HighNum").SetActive(true);
            Util.FindChildRecursive(gameObject, "Label_LowNum").SetActive(false);

            Util.FindChildRecursive(gameObject, "Label_HighNum").GetComponent<UILabel>().text = string.Format("{0}", MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg);
        }

        Util.FindChildRecursive(gameObject, "Label_TotalWin_Num").GetComponent<UILabel>().text = "0";
        Util.FindChildRecursive(gameObject, "Label_Monopoly_Num").GetComponent<UILabel>().text = "0";
        Util.FindChildRecursive(gameObject, "Label_WinningStreak_Num").GetComponent<UILabel>().text = "0";
        Util.FindChildRecursive(gameObject, "Label_KO_Num").GetComponent<UILabel>().text = "0";

        GameObject container_deck = Util.FindChildRecursive(gameObject, "Container_Deck");
        GameObject deck_captain = Util.FindChildRecursive(container_deck, "Captain");
        GameObject deck_ship = Util.FindChildRecursive(container_deck, "Ship");
        UIGrid grid_crew = Util.FindChildRecursive(container_deck, "Grid").GetComponent<UIGrid>();
        Transform tran_crew = grid_crew.transform;
        int hp_sum = 0;
        int sp_sum = 0;

        // Converts the 1-based deckid to a list index once for the three loops below.
        int calcDeckId = MonoSingleton<MyUserData>.instance.deckid - 1;
        foreach (DeckData.CardSlot captain in MonoSingleton<MyUserData>.instance.srvData.deckList[calcDeckId].deckdata.captainSlots)
        {
            hp_sum += Util.GetCardHPGOLD_SID(RewardType.CARD_CAPTAIN, captain.card_sid);
            Util.FindChildRecursive(deck_captain, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(RewardType.CARD_CAPTAIN, captain.card_sid);
            Util.FindChildRecursive(deck_captain, "Label_Lv").GetComponent<UILabel>().text = "Lv " + Util.GetCardLevel_SID(RewardType.CARD_CAPTAIN, captain.card_sid).ToString();
        }

        foreach (DeckData.CardSlot ship in MonoSingleton<MyUserData>.instance.srvData.deckList[calcDeckId].deckdata.shipSlots)
        {
            sp_sum += Util.GetCardHPGOLD_SID(RewardType.CARD_SHIP, ship.card_sid);
            Util.FindChildRecursive(deck_ship, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(RewardType.CARD_SHIP, ship.card_sid);
            Util.FindChildRecursive(deck_ship, "Label_Lv").GetComponent<UILabel>().text = "Lv " + Util.GetCardLevel_SID(RewardType.CARD_SHIP, ship.card_sid).ToString();
        }

        // In this method crew cards start at grid child 2, not 3 as in GetProfile.
        int slot_calc = 2;
        foreach (DeckData.CardSlot crew in MonoSingleton<MyUserData>.instance.srvData.deckList[calcDeckId].deckdata.crewSlots)
        {
            hp_sum += Util.GetCardHPGOLD_SID(RewardType.CARD_CREW, crew.card_sid);
            Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(RewardType.CARD_CREW, crew.card_sid);
            Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Label_Lv").GetComponent<UILabel>().text = "Lv " + Util.GetCardLevel_SID(RewardType.CARD_CREW, crew.card_sid).ToString();

            int grade = Util.GetCardGrade_SID(RewardType.CARD_CREW, crew.card_sid);

            // Only grade 4 gets the 4star frame and background. Every other grade gets the default
            // pair, and both sprites are set each time so no earlier value is left behind.
            if (grade == 4)
            {
                Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Sprite_Frame").GetComponent<UISprite>().spriteName = "Frame_Character00_4star";
                Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Sprite_FrameBg").GetComponent<UISprite>().spriteName = "Frame_Character01_4star";
            }
            else
            {
                Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Sprite_Frame").GetComponent<UISprite>().spriteName = "Frame_Character00";
                Util.FindChildRecursive(tran_crew.GetChild(slot_calc), "Sprite_FrameBg").GetComponent<UISprite>().spriteName = "Frame_Character01";
            }

            slot_calc++;
        }
        Util.FindChildRecursive(container_deck, "Label_HP_Num").GetComponent<UILabel>().text = string.Format("{0}", hp_sum);
        Util.FindChildRecursive(container_deck, "Label_Gold_Num").GetComponent<UILabel>().text = string.Format("{0}", sp_sum);
    }
    #endregion
    /// <summary>
    /// Empty override: a refresh by name has no effect on this page.
    /// </summary>
    public override void PageRefresh(string _name)
    {
    }
    /// <summary>
    /// Closes the page through PageManager, using this GameObject's name as the page key.
    /// </summary>
    private void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
    /// <summary>
    /// Swaps the Check button for the Button_Edit_Nickname2 input. OnClickNickNameChange_NO swaps
    /// them back.
    /// </summary>
    private void OnClickNickNameChange()
    {
        Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(false);
        Util.FindChildRecursive(gameObject, "Button_Edit_Nickname2").SetActive(true);
    }
    /// <summary>
    /// Reads the text from the label inside the input rather than from UIInput.value. An entry
    /// equal to the placeholder caption or made only of whitespace opens an error popup. Any other
    /// entry opens a confirm popup whose answer goes to SubmintNickName.
    /// </summary>
    private void OnClickNickNameChange_OK()
    {
        change_nick = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Edit_Nickname2"), "Label_ID").GetComponent<UILabel>().text;
        
        // OnClickNickNameChange_NO sets this caption as the input's defaultText. An untouched
        // field therefore reads back as the placeholder and is rejected here.
        if (change_nick.Equals(Util.GetCaption("lobby_profile_popup_sub03")))
        {
            PageManager.Instance.OpenPageParam<string>("Popup_Common0", Util.GetCaption("lobby_profile_popup_sub06"), null);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_118"));
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
        else
        {
            // Trim makes an entry of spaces only, such as "   ", count as empty.
            if (string.IsNullOrEmpty(change_nick.Trim()))
            {
                PageManager.Instance.OpenPageParam<string>("Popup_Common0", Util.GetCaption("lobby_profile_popup_sub06"), null);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_118"));
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
            }
            else
            {
                // The popup calls this delegate with an int. SubmintNickName treats values below 1
                // as a cancel.
                DeleGenericOneParam<int> dele = new DeleGenericOneParam<int>(SubmintNickName);
                PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("lobby_profile_popup_sub01"), dele);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_118"));
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("lobby_profile_popup_btn01"), Util.GetCaption("common_popup_btn02"));

                // With DontRequireReceiver, nothing is reported if no component on the popup
                // handles SetTitle.
                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_all_118"), SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    /// <summary>
    /// Resting state: the Check button is visible, the edit input is hidden, its placeholder is
    /// reset and its value is cleared. Awake, Open, Close and SubmintNickName all call this.
    /// </summary>
    private void OnClickNickNameChange_NO()
    {
        Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(true);
        Util.FindChildRecursive(gameObject, "Button_Edit_Nickname2").SetActive(false);

        Util.FindChildRecursive(gameObject, "Button_Edit_Nickname2").GetComponent<UIInput>().defaultText = Util.GetCaption("lobby_profile_popup_sub03");
        Util.FindChildRecursive(gameObject, "Button_Edit_Nickname2").GetComponent<UIInput>().value = string.Empty;
    }
    /// <summary>
    /// A value of 0 or less only resets the edit. A value of 1 or more writes change_nick into both
    /// labels right away, sends the change request, resets the input and then hides the Check
    /// button until a response or error restores it.
    /// </summary>
    private void SubmintNickName(int _ok)
    {
        if (_ok < 1)
            OnClickNickNameChange_NO();
        else
        {
            Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = change_nick;
            Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = change_nick;

            WebSocketStateLobby.Instance.Request_Nickname_Change(change_nick);

            OnClickNickNameChange_NO();
            // This must come after OnClickNickNameChange_NO, which has just made the Check button
            // visible again.
            Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(false);
        }
    }
    /// <summary>
    /// The res argument is not read. Both labels and the button choice are rebuilt from
    /// MyUserData's nick and nick_chg, as in GetProfile's own-profile branch.
    /// </summary>
    private void Response_Nickname_Change(Response_Nickname_Change res)
    {
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;

        if (MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick_chg > 0)
        {
            Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(true);
            Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3").SetActive(false);
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(false);
            Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3").SetActive(true);
        }
    }
    /// <summary>
    /// The error code is not read. Restoring the labels from MyUserData undoes the name
    /// SubmintNickName wrote before the request, and nick_chg again decides which nickname button
    /// is shown.
    /// </summary>
    public override void Recv_Error(int _rt)
    {
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;

        if (MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick_chg > 0)
        {
            Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(true);
            Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3").SetActive(false);
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Button_Check_Nickname1").SetActive(false);
            Util.FindChildRecursive(gameObject, "Button_Edit_Nickname3").SetActive(true);
        }
    }
}
