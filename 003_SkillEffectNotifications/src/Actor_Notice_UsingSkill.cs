/*
 * Plays a skill use, choosing a captain, ship or crew display by category. It first saves the
 * caster's captain tile and its combo, resets the other player's emotion and stops a local caster
 * from using more skills. When the display calls back, sub-notifications, fort-combo updates, an
 * optional combo page and demolitions run in order before the notice completes. A ship skill cast
 * by the local player also sends UsingSkill_Warp through ActorManager; the warp-ask actor has a
 * method of that name that opens tile choice.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using DG.Tweening;
using DLL_Common;
using DLL_Common.Enums;

public class Actor_Notice_UsingSkill : Actor
{
    Notice_UsingSkill notice;

    TileController tc;
    int before_combo = 0;

    public string eventTracking_skillType = string.Empty;
    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_UsingSkill;
        // PlayActor runs first, so the analytics attributes below are set after the skill sequence
        // has begun.
        PlayActor();

        
        if (notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            FabricManager.instance.SetAttributes("nick", MyUserData.instance.srvData.accPrimeIf.nick);
            FabricManager.instance.SetAttributes("level", notice.clv);
            FabricManager.instance.SetAttributes("round", GameGUIManager.Instance.round);
            FabricManager.instance.SetAttributes("turn", GameGUIManager.Instance.turn);
            if (notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                FabricManager.instance.SetAttributes("move", GameGUIManager.Instance.IsMoved(true));
            }
            else
            {
                FabricManager.instance.SetAttributes("move", GameGUIManager.Instance.IsMoved(false));
            }
            // The event name comes from the card index; for example, cidx 12 gives
            // "Skill_type_12".
            FabricManager.instance.FabricAnswerCustomLog(string.Format("Skill_type_{0}", notice.cidx));


            

        }

    }

    protected override void PlayActor()
    {
        if (notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainMe());
        }
        else
        {
            tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainOther());
        }
        // Saved before any sub-notification runs, so CompleteCombo can compare it with the combo
        // afterwards.
        before_combo = tc.combo;                      

        GameGUIManager.Instance.SetEmotionIdle_Other();

        if (notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            // Only a local caster has canSkill cleared here.
            InGameManager.Instance.canSkill = false;
        }

        // Only these three categories lead on to CompleteMainNoti.
        switch (notice.category)
        {
            case RewardType.CARD_CAPTAIN:
                PlayCaptain();
                break;

            case RewardType.CARD_SHIP:
                PlayShip();
                break;

            case RewardType.CARD_CREW:
                PlayCrew();
                break;
        }
    }

    void PlayCaptain()
    {
        GameGUIManager.Instance.OnUseSkill_CaptainShip(notice.cidx);
        InGameManager.Instance.AllHide_UI();
        PageManager.Instance.OpenPageParam<Notice_UsingSkill>("Ingame_Skill_Captain", notice, () => { CompleteMainNoti(); });

    }

    void PlayShip()
    {
        GameGUIManager.Instance.OnUseSkill_CaptainShip(notice.cidx);
        InGameManager.Instance.AllHide_UI();
        PageManager.Instance.OpenPageParam<Notice_UsingSkill>("Ingame_ShipSkill", notice, () => { CompleteMainNoti(); });
    }

    

    void PlayCrew()
    {
        InGameManager.Instance.AllHide_UI();
        if (notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.DisplaySkillCrewMe(notice, ()=> { CompleteMainNoti(); });
        }
        else
        {
            InGameManager.Instance.DisplaySkillCrewYou(notice, () => { CompleteMainNoti(); });
        }
    }

    void CompleteMainNoti()
    {
        // Any tutorial is turned off once the skill display has finished.
        if (null != GameGUIManager.Instance.tutorial)
        {
            GameGUIManager.Instance.tutorial.SetTutorialOff();
        }

        if (notice.category == RewardType.CARD_SHIP && notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            ActorManager.Instance.SendMessageActor("UsingSkill_Warp");
        }

        GameNotificationManager.Instance.SubNotification(notice.notilist, () => { CompleteSubNoti(); });
    }

    void CompleteSubNoti()
    {
        GameNotificationManager.Instance.SubNotification(notice.fortcomboupdatelist, () => { CompleteCombo(); });
    }

    void CompleteCombo()
    {
        if (tc.combo > before_combo)
        {      
           // Only the caster's combo entries are searched, matched on the captain tile's seq.
           FortressComboInfo f = notice.fortcomboupdatelist[notice.caster_uid].Find(p => p.idx == tc.seq);
           // If no entry matches tc.seq, the combo page is skipped and the chain continues with
           // CompleteComboPage.
           if(f != null)
           {
                PageManager.Instance.OpenPageParam<DLL_Common.Protocol.GameRoom.FortressComboInfo>("Ingame_Combo", f, CompleteComboPage);
           }
           else
           {
                CompleteComboPage();
           }
        }
        else
        {
            CompleteComboPage();
        }
    }

    void CompleteComboPage()
    {
        GameNotificationManager.Instance.SubNotification(notice.demolish_list, () => { CompleteDestroyBuilding(); });
    }

    void CompleteDestroyBuilding()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}
