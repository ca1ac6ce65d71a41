/*
 * Plays the gold-stealing animation for a skill effect notice. SetStolen stores the notice and a
 * completion callback, then calls PlayStolen. PlayStolen lowers the giver's gold through
 * InGameManager, choosing the local or the opponent side by comparing the giver with the local
 * account uid, and flies five GET_GOLD effects from that side's gold sprite to the other. Only the
 * first effect carries ArriveGold, which raises the receiver's gold and then runs the stored
 * callback. A new SetStolen call replaces the stored notice and callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldPlayer : MonoBehaviour
{
    private GameObject pre_gold;
    private DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Gold_Stolen notice_stolen;
    private DeleGenericNoParam deleStolen;

    Transform trGoldMe;
    Transform trGoldYou;

    void Awake() {
        pre_gold = Resources.Load("GET_GOLD") as GameObject;

        trGoldMe = Util.FindChildRecursive(GameGUIManager.Instance.ui, "Sprite_Gold_Me").transform;
        trGoldYou = Util.FindChildRecursive(GameGUIManager.Instance.ui, "Sprite_Gold_You").transform;
    }

    public void SetStolen (DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Gold_Stolen _notice_stolen, DeleGenericNoParam _dele) {
        notice_stolen = _notice_stolen;
        deleStolen = _dele;
        PlayStolen();
    }

    void PlayStolen () {
        var rule = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find (p => p.efidx == notice_stolen.efidx);
        // When the local player is the giver, coins fly from the local gold sprite to the
        // opponent's; otherwise they fly the other way round.
        if (notice_stolen.giver == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) {
            InGameManager.Instance.SetGoldMeDown(notice_stolen.giver_post, notice_stolen.amount);
            StartCoroutine(GetGameGoldEffectPlay(trGoldMe, trGoldYou, new DeleGenericNoParam(ArriveGold)));
        }
        else {
            InGameManager.Instance.SetGoldYouDown(notice_stolen.giver_post, notice_stolen.amount);
            StartCoroutine(GetGameGoldEffectPlay(trGoldYou, trGoldMe, new DeleGenericNoParam(ArriveGold)));
        }
    }

    void ArriveGold () {
        var rule = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find (p => p.efidx == notice_stolen.efidx);
        if (notice_stolen.receiver == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) {
            InGameManager.Instance.SetGoldMeUp(notice_stolen.receiver_post, notice_stolen.amount);
        }
        else {
            InGameManager.Instance.SetGoldYouUp(notice_stolen.receiver_post, notice_stolen.amount);
        }
        // Cleared before the call so the callback runs at most once per SetStolen.
        if (deleStolen != null) {
            DeleGenericNoParam dele = deleStolen;
            deleStolen = null;
            dele();
        }
    }

    /// <summary>
    /// Spawns count effects 0.05 s apart, each aimed at _trEnd; with 5 effects, the last one starts
    /// about 0.2 s after the first.
    /// </summary>
    public IEnumerator GetGameGoldEffectPlay(Transform _trStart, Transform _trEnd, DeleGenericNoParam _dele) {
        int count = 5;
        for(int i=0; i<count; i++) {
            GameObject goEffect = (GameObject)GameObject.Instantiate(pre_gold);
            goEffect.GetComponent<TestRewardAnimation>().target = _trEnd;
            // Only the first effect is given the finish callback, and the other effects get null.
            if (i == 0) {
                goEffect.GetComponent<TestRewardAnimation>().deleFinish = _dele;
            }
            else {
                goEffect.GetComponent<TestRewardAnimation>().deleFinish = null;
            }
            Util.AttachTransform(goEffect, _trStart);
            // After being attached to the start transform, the effect is reparented under the UI
            // root.
            goEffect.transform.parent = GameGUIManager.Instance.ui.transform;
            goEffect.SetActive(false);
            goEffect.SetActive(true);

            yield return Util.GetWaitForSeconds(0.05f);
        }
        yield return null;
    }
}
