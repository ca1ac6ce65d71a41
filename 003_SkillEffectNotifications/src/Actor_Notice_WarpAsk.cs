/*
 * Lets the player pick a destination tile for a free move. If a Notice_UsingSkill actor is active,
 * the choice waits until UsingSkill_Warp is invoked; otherwise it starts at once. Picking a tile
 * passes it to InGameManager and completes the notice.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using DG.Tweening;

public class Actor_Notice_WarpAsk : Actor
{

    Notice_WarpAsk notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_WarpAsk;
        PlayActor();
    }

    protected virtual void PlayActor()
    {
        
        if(!ActorManager.Instance.IsActiveActor("Notice_UsingSkill"))
        {
            TileManager.Instance.SetDicePreview_Off();
            InGameManager.Instance.TileFreeMoveChoice(notice, ClickFreeMoveDestTile);
        }

    }

    void UsingSkill_Warp()
    {
        TileManager.Instance.SetDicePreview_Off();
        InGameManager.Instance.TileFreeMoveChoice(notice, ClickFreeMoveDestTile);
    }

    void ClickFreeMoveDestTile(int _destTile)
    {
        InGameManager.Instance.ClickFreeMoveDestTile(_destTile);
        // The notice completes right after the chosen tile is passed on, without waiting for a
        // move.
        CompleteMainNotice();
    }

    void CompleteMainNotice()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
