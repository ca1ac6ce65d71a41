/*
 * Plays a crew card's skill cut-in for either the local player or the opponent. SetPageData(int)
 * looks up the card by cidx and fills portrait and skill name on both sides. It tints the
 * background sprites by card grade and reparents each portrait under a card-specific dummy when
 * one exists. PlaySkillCharacter_Me or PlaySkillCharacter_Other then shows the level, plays that
 * side's clip and a grade-based sound. They rely on SetPageData having set grade first. When
 * either clip finishes, OnCompleteAnimPage closes the page, and the opponent clip can also remove
 * the crew deck.
 */
using System;
using UnityEngine;
using DLL_DataTables.UserAssets;

public class PageController_Ingame_Character_Skill : PageController {
    private Animator anim;
    private UITexture txChar;
    private UILabel lbLevel;
    private UILabel lbSkillName;

    private UITexture txChar_Other;
    private UILabel lbLevel_Other;
    private UILabel lbSkillName_Other;

    private Transform trDummyMe;
    private Transform trDummyOther;

    private UISprite spBG1Me;
    private UISprite spBG2Me;

    private UISprite spBG1Other;
    private UISprite spBG2Other;

    /// <summary>
    /// Both are set by SetPageData. grade selects the sound in the play methods, and cidx is
    /// checked in OnCompleteAnimPage. If SetPageData has not run, grade is 0 and the default sound
    /// plays.
    /// </summary>
    private int cidx;
    private int grade;

    protected override void Awake() {
        base.Awake();
        anim = GetComponentInChildren<Animator>();
        txChar = Util.FindChildRecursive(gameObject, "UITexture_me").GetComponent<UITexture>();
        lbLevel = Util.FindChildRecursive(gameObject, "Label_Skill_Lv_me").GetComponent<UILabel>();
        lbSkillName = Util.FindChildRecursive(gameObject, "Label_SkillName_me").GetComponent<UILabel>();

        txChar_Other = Util.FindChildRecursive(gameObject, "UITexture_other").GetComponent<UITexture>();
        lbLevel_Other = Util.FindChildRecursive(gameObject, "Label_Skill_Lv_other").GetComponent<UILabel>();
        lbSkillName_Other = Util.FindChildRecursive(gameObject, "Label_SkillName_other").GetComponent<UILabel>();

        trDummyMe = Util.FindChildRecursive(gameObject, "Character_Skill_Dummy_me").transform;
        trDummyOther = Util.FindChildRecursive(gameObject, "Character_Skill_Dummy_other").transform;

        // On the local side the backgrounds are named "Sprite_Character", but on the other side
        // they are named "Texture_Character". Both are read as UISprite.
        spBG1Me = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Ingame_Character_Skill_me"), "Sprite_Character").GetComponent<UISprite>();
        spBG2Me = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Ingame_Character_Skill_me"), "Sprite_Character (1)").GetComponent<UISprite>();

        spBG1Other = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Ingame_Character_Skill_other"), "Texture_Character").GetComponent<UISprite>();
        spBG2Other = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Ingame_Character_Skill_other"), "Texture_Character (1)").GetComponent<UISprite>();
    }
    protected override void Open(int _pageCount) {
        PageCount = _pageCount;
        // Each open restarts from the idle clip at time 0 before a play method picks the
        // side-specific clip.
        anim.Play("ingame_skill_idle", 0, 0f);
    }

    public override void Close() {
        base.Close();
    }

    private void SetPageData(string _result) {

    }
    private void SetPageData(int _cidx) {
        cidx = _cidx;
        // Find returns the first card_list entry whose cidx matches. Its fields are read directly
        // below, so _cidx is expected to exist in the table.
        CrewCardDesc _item = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _cidx);
        string skillName = Util.GetCaption(_item.c_skill_name);

        // One loaded texture and caption are shared by both sides, so whichever side plays
        // afterwards already has the card's data.
        Texture texture = ObjectLoader.Instance.Load(_item.bundle, _item.portrait) as Texture;
        txChar.mainTexture = texture;
        lbSkillName.text = skillName;

        txChar_Other.mainTexture = texture;
        lbSkillName_Other.text = skillName;

        grade = _item.grade;
        Color color;
        // Grades 1 to 4 each have their own tint, and any other grade falls back to white. For
        // example, grade 2 gives no red and near-full green and blue. All four background sprites
        // receive the same color.
        switch (grade) {
        case 1:
            color = new Color(1.0f, 0.9254902f, 0.7764706f, 1);
            break;

        case 2:
            color = new Color(0.0f, 0.9882353f, 1.0f, 1);
            break;
        case 3:
            color = new Color(1.0f, 0.0f, 0.9647059f, 1);
            break;
        case 4:
            color = new Color(1.0f, 0.91764705f, 0.0f, 1);
            break;
        default:
            color = Color.white;
            break;
        }
        spBG1Me.color = color;
        spBG2Me.color = color;
        spBG1Other.color = color;
        spBG2Other.color = color;

        // For cidx 1005 this looks for a child named "me_1005". If none exists, the portrait
        // attaches to the dummy root itself. The other side uses the "other_" prefix the same way.
        Transform tr = Util.FindChildRecursive(trDummyMe, string.Format("me_{0}", _cidx));
        if (tr == null) {
            tr = trDummyMe;
        }

        Util.AttachTransform(txChar.gameObject, tr);

        tr = Util.FindChildRecursive(trDummyOther, string.Format("other_{0}", _cidx));
        if (tr == null) {
            tr = trDummyOther;
        }

        Util.AttachTransform(txChar_Other.gameObject, tr);
    }

    /// <summary>
    /// _level only sets the label. The sound comes from the grade stored by SetPageData, and grades
    /// outside 1 to 4 play the same effect as grade 1.
    /// </summary>
    private void PlaySkillCharacter_Me(int _level) {
        lbLevel.text = "Lv." + _level.ToString();
        anim.Play("ingame_skill_me", 0, 0f);
        switch (grade) {
        case 1:
            //노멀- 만족 틴 틴팅 (Satisfaction)
            SoundManager.Instance.PlayEffect_ID("EF_111");
            break;
        case 2:
            //레어- 매력 틴틴틴틴틴(Charm)
            SoundManager.Instance.PlayEffect_ID("EF_112");
            break;
        case 3:
            //슈퍼레어- 놀라움 트린↗트린(Surprise)
            SoundManager.Instance.PlayEffect_ID("EF_113");
            break;
        case 4:
            //레전드- 경이 (Awe) :뀌이잉(싸이렌소리처럼 고음이)→팽 →(빔같이 쏘는소리?) 
            SoundManager.Instance.PlayEffect_ID("EF_114");
            break;
        default:
            SoundManager.Instance.PlayEffect_ID("EF_111");
            break;
        }
    }

    /// <summary>
    /// This is the opponent-side version of PlaySkillCharacter_Me: it uses the other level label
    /// and the "ingame_skill_other" clip, with the same grade-to-sound mapping.
    /// </summary>
    private void PlaySkillCharacter_Other(int _level) {
        lbLevel_Other.text = "Lv." + _level.ToString();
        anim.Play("ingame_skill_other", 0, 0f);
        switch (grade) {
        case 1:
            //노멀- 만족 틴 틴팅 (Satisfaction)
            SoundManager.Instance.PlayEffect_ID("EF_111");
            break;
        case 2:
            //레어- 매력 틴틴틴틴틴(Charm)
            SoundManager.Instance.PlayEffect_ID("EF_112");
            break;
        case 3:
            //슈퍼레어- 놀라움 트린↗트린(Surprise)
            SoundManager.Instance.PlayEffect_ID("EF_113");
            break;
        case 4:
            //레전드- 경이 (Awe) :뀌이잉(싸이렌소리처럼 고음이)→팽 →(빔같이 쏘는소리?) 
            SoundManager.Instance.PlayEffect_ID("EF_114");
            break;
        default:
            SoundManager.Instance.PlayEffect_ID("EF_111");
            break;
        }        
    }

    public override void PageRefresh(string _name) {
    }

    /// <summary>
    /// Only the two side clips close the page. Any other clip name passed here is ignored.
    /// </summary>
    void OnCompleteAnimPage(string _name) {
        if (_name.Equals("ingame_skill_me")) {
            PageManager.Instance.ClosePage(gameObject.name);
        } 
        if (_name.Equals("ingame_skill_other")) {
            // After the opponent's clip, the crew deck is removed for every card except cidx 2042,
            // and the page then closes.
            if (cidx != 2042) {
                GameGUIManager.Instance.RemoveCrewDeck();
            }
            PageManager.Instance.ClosePage(gameObject.name);

        }
    }
}
