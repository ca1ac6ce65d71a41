/*
 * Renders one mailbox entry. Awake builds the mail row from a prefab and collects its reward
 * icons, and SetMail fills the row from a MailBoxArticle and wires its receive button back to the
 * mailbox page. The article's custommsg is JSON whose caption key and values form the description,
 * remainsec becomes the remaining-time label, and the item's type picks one reward icon to show.
 * The icon list is indexed by slot (0 package, 1 gold, 2 gem, 3 captain, ship or crew card, 4
 * dice), so the order of children under Icons must match. Awake must run before SetMail, since
 * SetMail uses the labels and icons that Awake finds.
 */
using System.Collections.Generic;
using DLL_Common;
using Enums = DLL_Common.Enums;
using DLL_DataTables.DropContainers;
using DLL_DataTables.UserAssets;
using Newtonsoft.Json;
using UnityEngine;

public class MailController : MonoBehaviour
{
    private UILabel lbDesc = null;
    private UILabel lbRemainTime = null;
    /// <summary>
    /// The Set* helpers index this list directly from 0 to 4, so Icons needs at least five children
    /// for every reward type to work.
    /// </summary>
    private List<Transform> lsIcon = new List<Transform>();
    /// <summary>
    /// Holds the article last passed to SetMail; whoever receives this controller through the
    /// receive button can reach the article here.
    /// </summary>
    public DLL_Common.Protocol.Lobby.MailBoxArticle mail;

    private void Awake()
    {
        string path = "UI/Lobby/Popup_Mailbox_Mail";
        // The prefab is instantiated under this object's first child, so that child must exist;
        // the labels and icons are then found by name among its descendants.
        var go = ObjectLoader.Instance.MakeGO(path);
        Util.AttachTransform(go, this.transform.GetChild(0));

        // Setting icon 
        lsIcon.Clear();
        Transform tIcon = Util.FindChildRecursive(go, "Icons").transform;
        // Every icon starts hidden; SetMail later turns on only the one that matches the reward.
        for (int n = 0; n < tIcon.childCount; n++)
        {
            lsIcon.Add(tIcon.GetChild(n));
            tIcon.GetChild(n).gameObject.SetActive(false);
        }

        lbRemainTime = Util.FindChildRecursive(go, "Label_Time").GetComponent<UILabel>();
        lbDesc = Util.FindChildRecursive(go, "Label_Description").GetComponent<UILabel>();
        lbDesc.text = string.Empty;
    }

    public void SetMail(
        DLL_Common.Protocol.Lobby.MailBoxArticle _mail,
        PageController_Lobby_Popup_Mailbox mb)
    {
        // All icons are hidden again because the same controller can be filled with a different
        // mail, and the previous mail's icon would otherwise stay visible.
        foreach (var icon in lsIcon)
        {
            icon.gameObject.SetActive(false);
        }

        this.mail = _mail;

        // custommsg holds JSON for a caption key plus a list of values.
        var msg = JsonConvert.DeserializeObject<MailCustomMsg>(_mail.custommsg);
        try
        {
            // The caption text is a format string filled from msg.values. If it asks for more
            // placeholders than there are values (e.g. {1} with one value), string.Format throws,
            // and the catch leaves the description empty and logs the caption key.
            lbDesc.text = string.Format(Util.GetCaption(msg.caption), msg.values.ToArray());
        }
        catch
        {
            lbDesc.text = string.Empty;
            Debug.Log(msg.caption);
        }

        // Util.sb is a shared StringBuilder, so it is emptied before use; the label gets the time
        // caption followed by remainsec in day units.
        Util.sb.Remove(0, Util.sb.Length);
        Util.sb.Append(Util.GetCaption("caption_left_time_01"));
        Util.sb.Append(Util.GetStringTimerUnit_Day(_mail.remainsec));

        lbRemainTime.text = Util.sb.ToString();

        // The item's numeric type is cast to RewardType; a type not listed here shows no icon,
        // since all icons were hidden above.
        switch ((Enums.RewardType)_mail.itm.type)
        {
            case Enums.RewardType.GOLD: SetFCGold(_mail.itm); break;
            case Enums.RewardType.GEM: SetFCGem(_mail.itm); break;
            case Enums.RewardType.CARD_CAPTAIN: SetCardCaptain(_mail.itm); break;
            case Enums.RewardType.CARD_SHIP: SetCardShip(_mail.itm); break;
            case Enums.RewardType.CARD_CREW: SetCardCrew(_mail.itm); break;
            case Enums.RewardType.DICE: SetCardDice(_mail.itm); break;
            case Enums.RewardType.PACKAGE: SetPackage(_mail.itm); break;
        }

        // The receive button calls OnClickReceiveMail on the mailbox page with this controller as
        // its first parameter; clearing onClick first keeps a single handler even when SetMail
        // runs again on the same row.
        EventDelegate ed = new EventDelegate(mb, "OnClickReceiveMail");
        ed.parameters[0] = Util.MakeParameter(this, typeof(MailController));
        Util.FindChildRecursive(this.gameObject, "Button_Receive").GetComponent<UIButton>().onClick.Clear();
        Util.FindChildRecursive(this.gameObject, "Button_Receive").GetComponent<UIButton>().onClick.Add(ed);

        Util.FindChildRecursive(this.gameObject, "Label_send").GetComponent<UILabel>().text = Util.GetCaption("caption_all_104");
    }

    /// <summary>
    /// v1 is the box index in the TCBox table and v2 the count; the same icon goes on both box
    /// sprites, and the label reads "x3" for v2 = 3.
    /// </summary>
    private void SetPackage(DLL_Common.UserAssets.ItemCommonDesc _item)
    {
        TCBoxPrimeInfo ret;
        ret = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == _item.v1);
        Util.FindChildRecursive(lsIcon[0].gameObject, "Sprite_Box").GetComponent<UISprite>().spriteName = ret.icon;
        Util.FindChildRecursive(lsIcon[0].gameObject, "Sprite_Boxb").GetComponent<UISprite>().spriteName = ret.icon;
        lsIcon[0].gameObject.SetActive(true);

        Util.FindChildRecursive(lsIcon[0], "Label_RewardNum").GetComponent<UILabel>().text = "x" + _item.v2.ToString();
    }

    /// <summary>
    /// v1 carries the amount; "n0" adds group separators and no decimals, so 12500 shows as
    /// "12,500" under a culture that uses commas.
    /// </summary>
    private void SetFCGold(DLL_Common.UserAssets.ItemCommonDesc _item)
    {
        lsIcon[1].gameObject.SetActive(true);
        Util.FindChildRecursive(lsIcon[1], "Label_RewardNum").GetComponent<UILabel>().text = _item.v1.ToString("n0");
    }

    /// <summary>
    /// Same as gold, using gem slot 2.
    /// </summary>
    private void SetFCGem(DLL_Common.UserAssets.ItemCommonDesc _item)
    {
        lsIcon[2].gameObject.SetActive(true);
        Util.FindChildRecursive(lsIcon[2], "Label_RewardNum").GetComponent<UILabel>().text = _item.v1.ToString("n0");
    }

    /// <summary>
    /// v1 is the card index and v2 the count; the captain atlas is set before the sprite name so
    /// that the name resolves in that atlas.
    /// </summary>
    private void SetCardCaptain(DLL_Common.UserAssets.ItemCommonDesc _item)
    {
        CaptainCardDesc ret;
        ret = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == _item.v1);

        Util.FindChildRecursive(
            lsIcon[3].gameObject,
            "Sprite_Character")
            .GetComponent<UISprite>().atlas = LobbyGUIManager.Instance.atlas_cap;

        // A card index missing from the table gets the sprite name "-" instead of an icon.
        if (ret != null)
        {
            Util.FindChildRecursive(
                lsIcon[3].gameObject,
                "Sprite_Character")
                .GetComponent<UISprite>().spriteName = ret.icon;
        }
        else
        {
            Util.FindChildRecursive(
                lsIcon[3].gameObject,
                "Sprite_Character")
                .GetComponent<UISprite>().spriteName = "-";
        }

        // Captain cards always use the Frame_Efic frame, whatever the card.
        Util.FindChildRecursive(
            lsIcon[3].gameObject,
            "Sprite_Frame")
            .GetComponent<UISprite>().spriteName = ConfigData.Frame_Efic;

        lsIcon[3].gameObject.SetActive(true);
        Util.FindChildRecursive(lsIcon[3], "Label_RewardNum").GetComponent<UILabel>().text = "x" + _item.v2.ToString();
    }

    /// <summary>
    /// Fills the same card slot 3 as captains, but with the ship table and Frame_Normal.
    /// </summary>
    private void SetCardShip(DLL_Common.UserAssets.ItemCommonDesc _item)
    {
        ShipCardDesc ret;
        ret = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == _item.v1);

        // The captain atlas is assigned here as well.
        Util.FindChildRecursive(
            lsIcon[3].gameObject,
            "Sprite_Character")
            .GetComponent<UISprite>().atlas =
            LobbyGUIManager.Instance.atlas_cap;

        if (ret != null)
        {
            Util.FindChildRecursive(
                lsIcon[3].gameObject,
                "Sprite_Character")
                .GetComponent<UISprite>().spriteName = ret.icon;
        }
        else
        {
            Util.FindChildRecursive(
                lsIcon[3].gameObject,
                "Sprite_Character")
                .GetComponent<UISprite>().spriteName = "-";
        }

        Util.FindChildRecursive(
            lsIcon[3].gameObject,
            "Sprite_Frame")
            .GetComponent<UISprite>().spriteName = ConfigData.Frame_Normal;

        lsIcon[3].gameObject.SetActive(true);
        Util.FindChildRecursive(lsIcon[3], "Label_RewardNum").GetComponent<UILabel>().text = "x" + _item.v2.ToString();
    }

    /// <summary>
    /// Crew cards use the crew atlas and pick their frame by grade.
    /// </summary>
    private void SetCardCrew(DLL_Common.UserAssets.ItemCommonDesc _item)
    {
        CrewCardDesc ret;
        ret = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _item.v1);

        Util.FindChildRecursive(
            lsIcon[3].gameObject,
            "Sprite_Character")
            .GetComponent<UISprite>().atlas =
            LobbyGUIManager.Instance.atlas_crew;

        if (ret != null)
        {
            Util.FindChildRecursive(
                lsIcon[3].gameObject,
                "Sprite_Character")
                .GetComponent<UISprite>().spriteName = ret.icon;
        }
        else
        {
            Util.FindChildRecursive(
                lsIcon[3].gameObject,
                "Sprite_Character")
                .GetComponent<UISprite>().spriteName = "-";
        }

        // Frame_Normal is set first as the default. Below, grade 2 switches it to Frame_Rare, 3 to
        // Frame_Efic and 4 to Frame_Legend, while grade 1, any other grade or a missing row keeps
        // Frame_Normal.
        Util.FindChildRecursive(
            lsIcon[3].gameObject,
            "Sprite_Frame")
            .GetComponent<UISprite>().spriteName = ConfigData.Frame_Normal;

        if (ret != null)
        {
            switch (ret.grade)
            {
                case 1:
                    break;
                case 2:
                    Util.FindChildRecursive(
                        lsIcon[3].gameObject,
                        "Sprite_Frame")
                        .GetComponent<UISprite>().spriteName = ConfigData.Frame_Rare;
                    break;
                case 3:
                    Util.FindChildRecursive(
                        lsIcon[3].gameObject,
                        "Sprite_Frame")
                        .GetComponent<UISprite>().spriteName = ConfigData.Frame_Efic;
                    break;
                case 4:
                    Util.FindChildRecursive(
                        lsIcon[3].gameObject,
                        "Sprite_Frame")
                        .GetComponent<UISprite>().spriteName = ConfigData.Frame_Legend;
                    break;
            }
        }
        lsIcon[3].gameObject.SetActive(true);
        Util.FindChildRecursive(lsIcon[3], "Label_RewardNum").GetComponent<UILabel>().text = "x" + _item.v2.ToString();
    }

    /// <summary>
    /// v1 is the dice index; unlike the other rewards no count label is written, and lsIcon[4] is
    /// shown even when the table has no row.
    /// </summary>
    private void SetCardDice(DLL_Common.UserAssets.ItemCommonDesc _item)
    {
        MoveDiceDesc ret;
        ret = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _item.v1);

        if (ret != null)
        {
            Util.FindChildRecursive(
                lsIcon[4].gameObject,
                "Sprite_Character")
                .GetComponent<UISprite>().spriteName = ret.icon;
        }
        else
        {
            Util.FindChildRecursive(
                lsIcon[4].gameObject,
                "Sprite_Character")
                .GetComponent<UISprite>().spriteName = "-";
        }

        lsIcon[4].gameObject.SetActive(true);
    }


}
