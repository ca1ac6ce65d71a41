/*
 * Shows the outcome of a combat dice roll in a boss fight, once the notice's sub-notifications
 * finish. When who is 0, the boss's result plays, but only after a coroutine finds no active actor
 * named after the boss-combat ask notice. Any other value of who plays that user's dice result
 * with its critical flag. Both paths end by completing the notice with its ack flag and sequence.
 */
using System.Collections;
using System.Collections.Generic;
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using DG.Tweening;

public class Actor_Notice_RollCombatDiceForBossCombat : Actor
{
    Notice_RollCombatDiceForBossCombat notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = (object)_notice as Notice_RollCombatDiceForBossCombat;
        PlayActor();
    }

    protected virtual void PlayActor()
    {
       
        GameNotificationManager.Instance.SubNotification(notice.notilist, () =>
        {
            CompleteSubNoti();
        });
    }

    void CompleteSubNoti()
    {                 //보스와 내가 싸울 때는 모든 사람이 해야됨;;
        
        if (notice.who == 0)                                        // 보스가 공격한 경우
        {
            // Stops any earlier CheckAsk on this actor, so only one poll runs at a time.
            StopAllCoroutines();
            StartCoroutine(CheckAsk());
        }
        else
        {
            InGameManager.Instance.FightBossResultDice_User(notice.who, notice.dice.resultNoLis,notice.dice.bCri, () =>
            {
                CompleteMainNotification();
            });
        }
      
    }

    IEnumerator CheckAsk()      ///사람이 전투중 보스가 등장하면
    {
        bool next = false;
        // Polls once per frame. next stays true only when no active actor object has the ask
        // notice's name, so the boss result waits until that actor is gone.
        while(true)
        {
            next = true;
            foreach(GameObject ao in ActorManager.Instance.lsActiveActor)
            {
                if(ao.name.Equals("Notice_RollCombatDiceForBossCombatAsk"))
                {
                    next = false;
                }
            }
            if (next == true)
                break;
            yield return null;           
        }
       
        InGameManager.Instance.FightBossResultDice_Boss(notice.dice.resultNoLis, () =>
        {
            CompleteMainNotification();
        });

    }

    void CompleteMainNotification()
    {
        CompleteNotification(notice.bNeedAck, notice.nSeq);
    }

}
