/*
 * Plays a fortress battle result one step at a time, each step starting in the callback of the
 * step before. It first runs the pre sub-notifications and then the fight result animation. It
 * changes the tile's owner if the invader won, then runs the post sub-notifications and both
 * players' fortress combo lists. A combo page opens if the combo went up, then demolitions run.
 * The captain tile and its saved combo are state shared between PlayActor and CompleteCombo. The
 * last step unlocks buttons and completes the notice with its ack flag and sequence.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using DLL_Common;

public class Actor_Notice_ReplySiegeWarAsk_Battle : Actor
{
    Notice_ReplySiegeWarAsk_Battle notice;

    TileController tc;
    /// <summary>
    /// Combo of the giver's captain tile, saved before any sub-notification runs so CompleteCombo
    /// can tell whether it rose; for example, 2 saved and 3 afterwards opens the combo page.
    /// </summary>
    int before_combo = 0;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_ReplySiegeWarAsk_Battle;
        PlayActor();
    }

    protected override void PlayActor()
    {
        // The giver is matched against the local account uid to choose which captain's tile to
        // watch.
        if(notice.giver.uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainMe());
        }
        else
        {
            tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainOther());
        }
        before_combo = tc.combo;
        
        GameNotificationManager.Instance.SubNotification(notice.pre_notilist, () =>
        {
            CompletePreSubNotice();
        });
    }

    void CompletePreSubNotice()
    {
        InGameManager.Instance.ResultFortressFight(notice, () =>
        {
            CompleteMainNotice();
        });
    }

    void CompleteMainNotice()
    {
        if (notice.bInvaderWin)
        {
            TileManager.Instance.SetChangeOwnerTile(notice.giver.uid, notice.whereTileIdx);
        }

        GameNotificationManager.Instance.SubNotification(notice.post_notilist, () =>
        {
            CompletePostSubNotice();
        });
    }

    void CompletePostSubNotice()
    {
        // The giver's list is started with no callback, so only the end of the receiver's list
        // moves the chain on.
        GameNotificationManager.Instance.SubNotification(notice.giver_fortressComboInfoList, null);
        GameNotificationManager.Instance.SubNotification(notice.receiver_fortressComboInfoList, () =>
        {
            CompleteCombo();
        });
    }

    void CompleteCombo()
    {
        if (tc.combo > before_combo)
        {
            // Looks in the giver's combo list first and then in the receiver's, matching on the
            // captain tile's seq.
            FortressComboInfo f = notice.giver_fortressComboInfoList.Find(p => p.idx == tc.seq);
            if(f == null)
            {
                f = notice.receiver_fortressComboInfoList.Find(p => p.idx == tc.seq);
            }
            
            PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.FortressComboInfo>("Ingame_Combo", f, CompleteComboPage);
         }
        else
        {
            CompleteComboPage();
        }   
    }

    void CompleteComboPage()
    {
        GameNotificationManager.Instance.SubNotification(notice.demolish_list, () => 
        {
            CompleteDestroyBuilding();
        });
    }

    void CompleteDestroyBuilding()
    {
        GameGUIManager.Instance.UnLockButtons();
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }

}
