/*
 * Plays a movement dice roll, each step starting from the previous step's callback. The two dice
 * animate for the local or the other mover. Then come the start sub-notifications, dropping an
 * anchor, the mover's move sub-notifications, removing the anchor and the arrival
 * sub-notifications. Building info may then show for the destination tile before fort-combo
 * updates and demolitions. The last step unlocks buttons, turns any tutorial off and completes the
 * notice.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using DG.Tweening;
using DLL_Common;

public class Actor_Notice_RollMovingDice : Actor
{
    Notice_RollMovingDice notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_RollMovingDice;
        PlayActor();
    }

    protected override void PlayActor()
    {
        // The mover is found by comparing who.idx with the local account uid. The local branch
        // also locks and idles buttons and sets the captain-ship skill display with the first ship
        // slot's card.
        if (notice.who.idx == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.SetSkillRangeOff();
            GameGUIManager.Instance.AllButtonCancle();

            // Only the first two entries of resultNoLis are read, so the list must hold at least
            // two values.
            InGameManager.Instance.ResultDiceMove_Me(notice.rmdResult.resultNoLis[0], notice.rmdResult.resultNoLis[1], notice.rmdResult.bTwinkle, () => { CompleteRollDice(); });
            GameGUIManager.Instance.LockButtons();
            GameGUIManager.Instance.OnUseSkill_CaptainShip(InGameManager.Instance.player_info.deck.shipSlots[0].card_idx);
            GameGUIManager.Instance.buttonManager.All_SIdle();
        }
        else
        {
            InGameManager.Instance.ResultDiceMove_Other(notice.rmdResult.resultNoLis[0], notice.rmdResult.resultNoLis[1], notice.rmdResult.bTwinkle, () => { CompleteRollDice(); });
        }
    }

    void CompleteRollDice()
    {
        GameNotificationManager.Instance.SubNotification(notice.start_notilist, () => { CompleteStartNotice(); });
    }

    void CompleteStartNotice()
    {
        InGameManager.Instance.SetDicePreviewOff();
        InGameManager.Instance.DropAnchor(notice.who.idx, notice.pos_anchor,() => { CompleteAnchor(); });
    }

    void CompleteAnchor()
    {
        GameNotificationManager.Instance.SubNotification(notice.who.idx, notice.notilist, () => { CompleteCaptainMove(); });
    }

    void CompleteCaptainMove()
    {
        InGameManager.Instance.DisappearAnchor(notice.who.idx);
        GameNotificationManager.Instance.SubNotification(notice.arrive_notilist, () => { CompleteRollMovingDice(); });
    }

    void CompleteRollMovingDice()
    {
        TileController t_tile = TileManager.Instance.GetTileController(notice.rmdResult.destTileIdx);

        // Info is only looked at when the tile's owner is below 1 or is the mover. Level 2 always
        // shows code 4. At other levels the price is the buy price at level 0, the upgrade price
        // at level 1 and 0 otherwise. Code 3 shows when the mover's gold is below that price; for
        // example, level 0, price_buy 300 and myGold 250 for a local mover shows code 3.
        if (t_tile.owner < 1 || t_tile.owner == notice.who.idx)
        {
            if (t_tile.level == 2)
            {
                GameGUIManager.Instance.ShowBuildingInfo(notice.who.idx, t_tile.trDummyText, 4);
            }
            else 
            {
                int price = 0;

                if (t_tile.level == 0)
                {
                    price = t_tile.price_buy;
                }

                if (t_tile.level == 1)
                {
                    price = t_tile.price_upgrade;
                }

                // Gold comes from myGold for the local mover and from yourGold for the other.
                if (notice.who.idx == MyUserData.instance.srvData.accPrimeIf.uid)
                {
                    if (InGameManager.Instance.myGold < price)
                    {
                        GameGUIManager.Instance.ShowBuildingInfo(notice.who.idx, t_tile.trDummyText, 3);
                    }
                }
                else
                {
                    if (InGameManager.Instance.yourGold < price)
                    {
                        GameGUIManager.Instance.ShowBuildingInfo(notice.who.idx, t_tile.trDummyText, 3);
                    }
                }
            }
        }

        // Runs whether or not building info was shown.
        GameNotificationManager.Instance.SubNotification(notice.fortcomboupdatelist, () => { CompleteComboNotification(); });
    }

    void CompleteComboNotification()
    {
        GameNotificationManager.Instance.SubNotification(notice.demolish_list, () => { CompleteDemolishNotification(); });
    }

    void CompleteDemolishNotification()
    {
        GameGUIManager.Instance.UnLockButtons();

        if (GameGUIManager.Instance.tutorial != null)
        {
            GameGUIManager.Instance.tutorial.SetTutorialOff();
        }

        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
