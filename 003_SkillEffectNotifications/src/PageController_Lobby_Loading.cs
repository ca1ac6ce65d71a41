/*
 * Fills the matchmaking loading page from the player's server data, then starts the match search.
 * Each Open or PageRefresh runs SetDisplay. It sets the captain horse from the current deck, the
 * board captions and one captain picture chosen by the ranked board id, a random boss line and
 * tip, and a weighted-random featured card. It then either starts the delayed guide search or asks
 * for a normal search at once. Awake must run first, because it caches the UtilComponent and the
 * objects the display code uses. SetReady switches the status label to complete, and the close
 * button cancels the search and closes the page.
 */
using DLL_DataTables.Clients;
using DLL_DataTables.UserAssets;
using System.Linq;
using System.Collections;
using DLL_Common;
using Enums = DLL_Common.Enums;
using System.Collections.Generic;
using UnityEngine;

public class PageController_Lobby_Loading : PageController
{
    /// <summary>
    /// Looks up child objects, labels, sprites and grids by name. InitComponent in Awake must run
    /// before any of its Get calls.
    /// </summary>
    private UtilComponent comp;
    private GameObject goReady;
    private GameObject goComplete;

    /// <summary>
    /// Default parent for the portrait when the featured card's cidx names no child under this
    /// transform.
    /// </summary>
    private Transform trCharRoot = null;
    private UITexture txPortrait;

    private GameObject goClose;
    private GameObject goPre;

    protected override void Awake()
    {
        base.Awake();

        comp = GetComponentInChildren<UtilComponent>();
        comp.InitComponent();

        trCharRoot = comp.GetGameObject("Character").transform;
        txPortrait = comp.GetGameObject("portrait").GetComponent<UITexture>();

        // Button_close
        goClose = Util.FindChildRecursive(gameObject, "Button_close");
        UIButton onClick = goClose.GetComponent<UIButton>();
        // Clearing first leaves OnClickClose as the button's only handler. EventDelegate binds by
        // method name, so renaming OnClickClose breaks the button without a compile error.
        onClick.onClick.Clear();
        EventDelegate OnClick = new EventDelegate(this, "OnClickClose");
        onClick.onClick.Add(OnClick);
        
        goReady = Util.FindChildRecursive(gameObject, "Label_ready");
        goComplete = Util.FindChildRecursive(gameObject, "Label_complete");

        goPre = Util.FindChildRecursive(gameObject, "Container_Pre");
        goPre.SetActive(false);
    
        // The status starts as ready. SetDisplay resets it the same way on every display, and
        // SetReady switches it.
        goReady.SetActive(true);
        goComplete.SetActive(false);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        SetDisplay();
    }
    
    public override void Close()
    {
        // Stopping by name matches the coroutine that SetDisplay starts by name, so a pending
        // guide search does not fire after the page closes.
        StopCoroutine("StartGuideMode");

        base.Close();
    }

    public override void PageRefresh(string _name)
    {
        SetDisplay();
    }

    void SetDisplay()
    {
        // deckid is treated as 1-based, so deck 1 reads deckList[0], and the first captain slot
        // supplies the card. A deckid of 0, or one past the end of the list, throws here.
        long sid = MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.captainSlots[0].card_sid;
        int cid = Util.GetCardID_SID(Enums.RewardType.CARD_CAPTAIN, sid);

        // Asset names embed the card id: cid 12 loads the prefab Horse12_blue from the horse
        // bundle and shows the sprite captain_12_blue_b from its atlas.
        string name = string.Format("Horse{0}_blue", cid);

        string spritename = string.Format("captain_{0}_blue_b", cid);

        GameObject obj = ObjectLoader.Instance.Load("horse", name) as GameObject;
        UIAtlas atlas = obj.GetComponent<UIAtlas>();
        UISprite sprite = Util.FindChildRecursive(gameObject, "Sprite_Horse_captain_main").GetComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spritename;

        goReady.SetActive(true);
        goComplete.SetActive(false);

		// Caption keys pad bbid to two digits, so board 3 reads bb_n_03_color1, bb_n_03_color2,
		// bb_n_03 and bb_n2_03.
		Util.FindChildRecursive(gameObject, "Label_Battleboard02").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}_color1", MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid));
		Util.FindChildRecursive(gameObject, "Label_Battleboard02-1").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}_color2", MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid));
		Util.FindChildRecursive(gameObject, "Label_Battleboard02-2").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}", MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid));

		Util.FindChildRecursive(gameObject, "Label_BoardName").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n2_{0:00}", MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid));

        // Boss lines are those whose bbgrade equals the board id. Integer Random.Range excludes
        // its upper bound, so rIdx runs from 0 to Count-1. The table must hold at least one match,
        // or the index throws.
        List<BossCaptionDesc> bosscaption = ConfigData.theCaptionScriptDataTable.loading_boss_script.FindAll((BossCaptionDesc p) => p.bbgrade == MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid);
        int rIdx = Random.Range(0, bosscaption.Count);
        Util.FindChildRecursive(gameObject, "Label_description").GetComponent<UILabel>().text = Util.GetCaption(bosscaption[rIdx].caption);

        Transform trCaptain = Util.FindChildRecursive(gameObject, "Mask_other_captain").transform;
        int captainCount = trCaptain.childCount;

        // Every captain picture is hidden first, so only the one chosen below stays visible after
        // a refresh.
        for (int i = 0; i < captainCount; i ++)
        {
            trCaptain.GetChild(i).gameObject.SetActive(false);
        }

        // The board id is clamped to 1..childCount and used as a 1-based child index. With 8
        // children, bbid 0 shows child 0 and bbid 10 shows child 7.
        int idx = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid;

        if (idx > captainCount)
        {
            idx = captainCount;
        }

        if (idx < 1)
        {
            idx = 1;
        }
        
        trCaptain.GetChild(idx - 1).gameObject.SetActive(true);

        if (idx == 6)
        {
            goPre.SetActive(false);
        }

        GameObject building_attack = Util.FindChildRecursive(gameObject, "Building_attack");
        GameObject building_heal = Util.FindChildRecursive(gameObject, "Building_heal");

        // Integer Range excludes 41, so r runs from 1 to 40, and the key pads it to three digits,
        // e.g. caption_tip_007.
        int r = UnityEngine.Random.Range(1, 41);
        string str = string.Format("caption_tip_{0:000}", r);

        Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>().text = Util.GetCaption(str);

        SetMarketingCard();

        // In the guide state the match search is delayed by StartGuideMode; otherwise a ranked
        // search is requested at once. Stop-then-start keeps a refresh from queuing two requests.
        if (LobbyGUIManager.Instance.lobby_state == LobbyGUIManager.LobbyState.guide)
        {
            StopCoroutine("StartGuideMode");
            StartCoroutine("StartGuideMode");
        }
        else
        {
            WebSocketStateLobby.Instance.AskFindGame(DLL_Common.Enums.GameMode.Normal);
        }
    }

    /// <summary>
    /// Picks one loading-table entry with a chance proportional to its rarity and fills the
    /// featured card from it. rand lies in [0, total), and the loop takes the first entry whose
    /// running total exceeds it. For example, rarities 5, 3 and 2 give a total of 10: rand 0-4
    /// picks the first, 5-7 the second and 8-9 the third. The loop never picks an entry with rarity
    /// 0.
    /// </summary>
    void SetMarketingCard()
    {
        int rand = Random.Range(0, ConfigData.theLoadingTable.contents.Sum(p => p.rarity));
        int check = 0;

        LoadingDesc data = null;

        foreach (LoadingDesc d in ConfigData.theLoadingTable.contents)
        {
            check += d.rarity;

            if (rand < check)
            {
                data = d;
                break;
            }
        }

        // If every rarity is 0, Range(0, 0) returns 0, no running total exceeds it, and the first
        // entry is used.
        if (data == null) { data = ConfigData.theLoadingTable.contents[0]; }

        // Only types 1 and 2 fill the card; any other type leaves the previous contents in place.
        if (data.type == 1)
        {
            comp.GetGameObject("red").SetActive(false);
            comp.GetGameObject("green").SetActive(false);
            comp.GetGameObject("blue").SetActive(false);
            // type_band must name an object registered in comp, such as red, green or blue, so
            // that one band shows.
            comp.GetGameObject(data.type_band).SetActive(true);

            comp.GetLabel("Label_CharacterName").text = Util.GetCaption(data.c_name);

            string gradestr = string.Empty;

            // Grades 1 to 4 put the common, rare, epic or legendary name into the
            // caption_all_grade_01 format. Any other grade leaves the label blank.
            switch (data.grade)
            {
                case 1:
                    {
                        gradestr = string.Format(Util.GetCaption("caption_all_grade_01"), Util.GetCaption("deck_grade_common_nc"));
                    }
                    break;
                case 2:
                    {
                        gradestr = string.Format(Util.GetCaption("caption_all_grade_01"), Util.GetCaption("deck_grade_rare_nc"));
                    }
                    break;
                case 3:
                    {
                        gradestr = string.Format(Util.GetCaption("caption_all_grade_01"), Util.GetCaption("deck_grade_epic_nc"));
                    }
                    break;
                case 4:
                    {
                        gradestr = string.Format(Util.GetCaption("caption_all_grade_01"), Util.GetCaption("deck_grade_legendary_nc"));
                    }
                    break;
                default:
                    {
                        gradestr = string.Empty;
                    }
                    break;
            }

            comp.GetLabel("Label_Grade").text = gradestr;
            comp.GetLabel("Label_Battleboard").text = string.Format(Util.GetCaption("deck_lock_crew"), data.bb_id);
            // The crew-lock text is filled in, but the label stays hidden.
            comp.GetLabel("Label_Battleboard").gameObject.SetActive(false);

            // Both icons are re-enabled before the '-' checks because an earlier display may have
            // hidden them. A value of '-' marks a missing skill icon.
            comp.GetSprite("Sprite_Icon_Skill0").gameObject.SetActive(true);
            comp.GetSprite("Sprite_Icon_Skill1").gameObject.SetActive(true);

            if (data.icon1.Equals("-")) { comp.GetSprite("Sprite_Icon_Skill0").gameObject.SetActive(false); }
            if (data.icon2.Equals("-")) { comp.GetSprite("Sprite_Icon_Skill1").gameObject.SetActive(false); }

            comp.GetSprite("Sprite_Icon_Skill0").spriteName = data.icon1;
            comp.GetSprite("Sprite_Icon_Skill1").spriteName = data.icon2;

            // Re-lays out the grid after the icon visibility changes.
            comp.GetGrid("Grid").Reposition();

            // Util.sb is a shared builder, so it is emptied before use. The second description,
            // when not '-', is appended with no separator.
            Util.sb.Remove(0, Util.sb.Length);
            Util.sb.Append(Util.GetCaption(data.c_skill_desc1));

            if (!data.c_skill_desc2.Equals("-"))
            {
                Util.sb.Append(Util.GetCaption(data.c_skill_desc2));
            }

            comp.GetLabel("Label_Skill0_Description00").text = Util.sb.ToString();

            // The portrait is parented under the child of trCharRoot named after cidx, e.g. "3",
            // and falls back to the root itself.
            txPortrait.mainTexture = ObjectLoader.Instance.Load(data.bundle, data.icon) as Texture;
            Transform tr = Util.FindChildRecursive(trCharRoot, data.cidx.ToString());

            if (tr == null)
            {
                tr = trCharRoot;
            }
            Util.AttachTransform(comp.GetGameObject("portrait"), tr);
        }
        else if (data.type == 2)
        {
            // Type 2 hides all three bands and shows none; otherwise it fills the card exactly as
            // type 1 does.
            comp.GetGameObject("red").SetActive(false);
            comp.GetGameObject("green").SetActive(false);
            comp.GetGameObject("blue").SetActive(false);
            
            comp.GetLabel("Label_CharacterName").text = Util.GetCaption(data.c_name);

            string gradestr = string.Empty;

            switch (data.grade)
            {
                case 1:
                    {
                        gradestr = string.Format(Util.GetCaption("caption_all_grade_01"), Util.GetCaption("deck_grade_common_nc"));
                    }
                    break;
                case 2:
                    {
                        gradestr = string.Format(Util.GetCaption("caption_all_grade_01"), Util.GetCaption("deck_grade_rare_nc"));
                    }
                    break;
                case 3:
                    {
                        gradestr = string.Format(Util.GetCaption("caption_all_grade_01"), Util.GetCaption("deck_grade_epic_nc"));
                    }
                    break;
                case 4:
                    {
                        gradestr = string.Format(Util.GetCaption("caption_all_grade_01"), Util.GetCaption("deck_grade_legendary_nc"));
                    }
                    break;
                default:
                    {
                        gradestr = string.Empty;
                    }
                    break;
            }

            comp.GetLabel("Label_Grade").text = gradestr;
            comp.GetLabel("Label_Battleboard").text = string.Format(Util.GetCaption("deck_lock_crew"), data.bb_id);
            comp.GetLabel("Label_Battleboard").gameObject.SetActive(false);

            comp.GetSprite("Sprite_Icon_Skill0").gameObject.SetActive(true);
            comp.GetSprite("Sprite_Icon_Skill1").gameObject.SetActive(true);

            if (data.icon1.Equals("-")) { comp.GetSprite("Sprite_Icon_Skill0").gameObject.SetActive(false); }
            if (data.icon2.Equals("-")) { comp.GetSprite("Sprite_Icon_Skill1").gameObject.SetActive(false); }

            comp.GetSprite("Sprite_Icon_Skill0").spriteName = data.icon1;
            comp.GetSprite("Sprite_Icon_Skill1").spriteName = data.icon2;

            comp.GetGrid("Grid").Reposition();

            Util.sb.Remove(0, Util.sb.Length);
            Util.sb.Append(Util.GetCaption(data.c_skill_desc1));

            if (!data.c_skill_desc2.Equals("-"))
            {
                Util.sb.Append(Util.GetCaption(data.c_skill_desc2));
            }

            comp.GetLabel("Label_Skill0_Description00").text = Util.sb.ToString();

            txPortrait.mainTexture = ObjectLoader.Instance.Load(data.bundle, data.icon) as Texture;
            Transform tr = Util.FindChildRecursive(trCharRoot, data.cidx.ToString());

            if (tr == null)
            {
                tr = trCharRoot;
            }
            Util.AttachTransform(comp.GetGameObject("portrait"), tr);
        }
    }

    /// <summary>
    /// Switches the status from ready to complete. SetDisplay puts it back to ready on the next
    /// open or refresh.
    /// </summary>
    public void SetReady()
    {
        goReady.SetActive(false);
        goComplete.SetActive(true);
    }

    /// <summary>
    /// Cancels the pending match search before closing; Close also stops any guide search still
    /// waiting.
    /// </summary>
    public void OnClickClose()
    {
        WebSocketStateLobby.Instance.Request_GameMatch_CancelFind();
        PageManager.Instance.ClosePage(gameObject.name);
    }

    /// <summary>
    /// Waits two seconds before asking for a guide-mode match. Close, and each SetDisplay in the
    /// guide state, stop it by name.
    /// </summary>
    IEnumerator StartGuideMode()
    {
        yield return Util.GetWaitForSeconds(2f);
        WebSocketStateLobby.Instance.AskFindGame(DLL_Common.Enums.GameMode.GUIDE);
    }
}
