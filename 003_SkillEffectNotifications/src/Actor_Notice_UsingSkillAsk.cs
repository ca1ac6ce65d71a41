/*
 * Gives the local player a chance to use a skill before the turn ends. If no skill can be used,
 * the notice completes at once. Otherwise the skill time shows and a popup gets the timeout
 * seconds, completing the notice when it closes. For another player, only their emotion is set to
 * select.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_Common;

public class Actor_Notice_UsingSkillAsk : Actor
{
    Notice_UsingSkillAsk notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_UsingSkillAsk;
        PlayActor();
    }

    protected override void PlayActor()
    {
        if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            // Runs before the check, even when the popup ends up skipped.
            GameGUIManager.Instance.SetSkillTimeBeforeTurnEnd();

            if(!GameGUIManager.Instance.buttonManager.CanAbleSkill())
            {
                CompleteMainNoti();
                // Returning here stops the popup from opening after the notice has completed.
                return;
            }

            GameGUIManager.Instance.ShowSkillTime();
            PageManager.Instance.OpenPageParamDele<int>("popup_use_skill", notice.timeoutsec, CompleteMainNoti, null);
            GameGUIManager.Instance.buttonManager.All_Idle_Able();
        }
        else
        {
            GameGUIManager.Instance.SetEmotionSelect_Other();
        }
    }

    void CompleteMainNoti()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }

}
