using DLL_Common.Enums;
using DLL_Common.UserAssets;
using UnityEngine;

/// <summary>
/// The player's own captain, ship and crew cards: a list card turns from greyed to owned, and a
/// deck slot shows the card held in it.
/// </summary>
public partial class CardController
{
    public void SetMyCard(CaptainCardItem _card)
    {
        SetMyCardCommon(_card.SID, _card.Lv);
        SetMyCardHP();
    }

    public void SetMyCard(ShipCardItem _card)
    {
        SetMyCardCommon(_card.SID, _card.Lv);
        gold = Util.GetCardHPGOLD_ID(index);
    }

    /// <summary>
    /// An owned crew card moves from the locked grid into _grid and shows its count in place of
    /// the unlock text.
    /// </summary>
    public void SetMyCard(CrewCardItem _card, Transform _grid)
    {
        Util.AttachTransform(gameObject, _grid);
        Util.FindChildRecursive(gameObject, "NotFound").SetActive(false);
        Util.FindChildRecursive(gameObject, "Progress Bar").SetActive(true);

        SetMyCardCommon(_card.SID, _card.Lv);
        SetMyCardHP();
    }

    /// <summary>
    /// index must already hold the card id from InitCard, as in SetMyCard for dice.
    /// </summary>
    void SetMyCardCommon(long _sid, int _lv)
    {
        UISprite character = Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>();
        character.GrayScale(false);
        character.color = Color.white;

        sid = _sid;
        level = _lv;
        isMyCard = true;

        // As in the shop's daily card: max 0 shows an empty bar, -1 (top level) a full bar read
        // "max", any other max the count over it.
        int count = Util.GetCardCurCount_ID(index);
        int max = Util.GetCardMaxCount_ID(index);
        UISlider progress = Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>();
        progress.value = max == 0 ? 0f : (max < 0 ? 1f : (float)count / (float)max);
        Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = max < 0 ? "max" : count + "/" + max;
        SetMaxProgress(max < 0);

        Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(true);
        Util.FindChildRecursive(gameObject, "Label_LvNum").GetComponent<UILabel>().text = level.ToString();

        Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(MyUserData.instance.GetNewCardList().Contains(index));
        SetIconSkill(index);
    }

    // Captains and crew show their HP at the owned level, the HP the deck total adds up.
    void SetMyCardHP()
    {
        hp = Util.GetCardHPGOLD_ID(index);

        Util.FindChildRecursive(gameObject, "Skill_Icon").SetActive(true);
        Util.FindChildRecursive(gameObject, "Label_HP").SetActive(true);
        Util.FindChildRecursive(gameObject, "Sprite_HP").SetActive(true);
        Util.FindChildRecursive(gameObject, "Label_HP").GetComponent<UILabel>().text = hp.ToString();
    }

    public void SetMyDeckCaptain(long _sid)
    {
        if (SetMyDeckCard(RewardType.CARD_CAPTAIN, _sid))
            hp = Util.GetCardHPGOLD_ID(index);
    }

    public void SetMyDeckShip(long _sid)
    {
        if (SetMyDeckCard(RewardType.CARD_SHIP, _sid))
            gold = Util.GetCardHPGOLD_ID(index);
    }

    /// <summary>
    /// A crew slot also takes the equipped frame of the crew's grade.
    /// </summary>
    public void SetMyDeckCrew(long _sid)
    {
        if (!SetMyDeckCard(RewardType.CARD_CREW, _sid))
        {
            return;
        }

        hp = Util.GetCardHPGOLD_ID(index);
        grade = Util.GetCardGrade_ID(index);
        Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>().spriteName = grade == 4 ? ConfigData.Frame2_Grade4 : ConfigData.Frame2_Grade123;
    }

    // False, leaving the slot as it was, when the player holds no card of that kind and serial.
    bool SetMyDeckCard(RewardType _type, long _sid)
    {
        int cidx = Util.GetCardID_SID(_type, _sid);
        if (cidx < 0)
        {
            return false;
        }

        sid = _sid;
        index = cidx;
        level = Util.GetCardLevel_SID(_type, _sid);

        SetIconSkill(index);
        UISprite character = Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>();
        character.spriteName = Util.GetCardIcon_ID(index);
        character.GrayScale(false);
        character.color = Color.white;
        return true;
    }
}
