/*
 * Lists mail as a scrolling grid of mail items built from a prefab. Open asks the lobby socket for
 * the mail list. GetMailBoxList turns a Response_MailBox_List into items, newest first, toggles
 * the "Empty" marker and refreshes scrolling and culling. Taking one mail removes its item, opens
 * a popup for the item and sends a take request with that mail's ridx. Close updates the lobby
 * mail dot with the number of mails left and destroys all items, so the next Open rebuilds the
 * list from the server.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Protocol.Lobby;

public class PageController_Lobby_Popup_Mailbox : PageController
{
    UIScrollView sv;
    UIPanel scroll_panel;
    UIGrid grid;
    Transform trRootMail;
    GameObject pre_mail;

    /// <summary>
    /// Kept in step after every change to the grid's children through SetCull.
    /// </summary>
    GridCullContorller grid_cull;

    protected override void Awake()
    {
        base.Awake();

        sv = GetComponentInChildren<UIScrollView>();
        scroll_panel = sv.GetComponent<UIPanel>();

        grid = GetComponentInChildren<UIGrid>();
        grid_cull = grid.GetComponent<GridCullContorller>();
        
        trRootMail = grid.transform;

        EventDelegate dele_close = new EventDelegate(this, "OnClickClose");
        UIButton close_btn = Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>();
        close_btn.onClick.Add(dele_close);

        // The mail item prefab is loaded once per page instance and copied for each mail.
        pre_mail = Resources.Load("LobbyItem/Popup_Mailbox_Mail") as GameObject;
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        WebSocketStateLobby.Instance.Request_MailBox_List();
    }

    public override void Close()
    {
        base.Close();

        // The mails still in the grid are counted before anything is destroyed, and that count
        // becomes the lobby mail indicator.
        int count = grid.transform.childCount; // Active.SetActive 여부와 상관없이 카운트가 가능하다
        LobbyGUIManager.Instance.UpdateMail_Dot(count);

        for (int i = 0; i < count; i++)
        {
            // Every item is turned back on so that GetChildList, which collects the items for
            // removal, includes the ones hidden by culling.
            grid.transform.GetChild(i).gameObject.SetActive(true);
        }

        foreach (Transform tr in grid.GetChildList())
        {
            grid.RemoveChild(tr);
            GameObject.Destroy(tr.gameObject);
        }
    }

    void SetPageData(string _result)
    {
    }

    public override void PageRefresh(string _name)
    {
    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(name);
    }


    void GetMailBoxList(Response_MailBox_List _res)
    {
        // Sorts by recv_dt from newest to oldest, so the newest mail comes first in the grid.
        var sorted = from mailDatas in _res.mails orderby mailDatas.recv_dt descending select mailDatas;
        foreach (MailBoxArticle mailData in sorted)
        {
            GameObject go = GameObject.Instantiate(pre_mail);
            Util.AttachTransform(go, trRootMail);

            go.SetActive(false);
            go.SetActive(true);
            // Each item gets this page as its owner along with its mail data.
            go.GetComponent<MailController>().SetMail(mailData, this);
        }

        if (_res.mails.Count > 0)
        {
            Util.FindChildRecursive(gameObject, "Empty").SetActive(false);
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Empty").SetActive(true);
        }

        // The scroll position is reset before the grid is repositioned and culling recomputed, so
        // culling works on the final layout.
        sv.ResetPosition();
        grid.Reposition();

        grid_cull.SetCull();
    }

    void OnClickReceiveMail(MailController _mail)
    {
        // Destroy is deferred until the end of the frame, so the item is detached first; otherwise
        // the Reposition below would still lay it out.
        _mail.gameObject.transform.parent = null;
        GameObject.Destroy(_mail.gameObject);

        grid.Reposition();

        sv.RestrictBounds_RemoveItem();
        grid_cull.SetCull();

        // A box opens the box-opening popup for it; every other item opens
        // the generic gacha popup.
        if ((DLL_Common.Enums.RewardType)_mail.mail.itm.type == DLL_Common.Enums.RewardType.TCBOX)
        {
            // For a box, v1 is the box table index; the popup opens only when the box is found,
            // and gets that box's box_open value.
            DLL_DataTables.DropContainers.TCBoxPrimeInfo tcBoxInfo = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == _mail.mail.itm.v1);
            if (tcBoxInfo != null)
            {
                Debug.Log(tcBoxInfo.box_open);
                PageManager.Instance.OpenPageParam<string>("Popup_Gacha_Open", tcBoxInfo.box_open, null);
            }
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Gacha", string.Empty, null);
        }

        List<MailID> take_mail_list = new List<MailID>();
        MailID take_mail = new MailID();
        take_mail.ridx = _mail.mail.ridx;
        take_mail_list.Add(take_mail);
        // The take request holds one MailID built from this mail's ridx.
        WebSocketStateLobby.Instance.Request_MailBox_TakeItems(take_mail_list);

        // Checked after the item was detached, so taking the last mail shows the "Empty" marker.
        if (grid.GetChildList().Count < 1)
        {
            Util.FindChildRecursive(gameObject, "Empty").SetActive(true);
        }
    }

    void OnClickReceiveAll()
    {
    }

}
