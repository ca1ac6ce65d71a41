/*
 * Animates a pass ball from its own position to a target and, on arrival, applies the hit for
 * either this player or the opponent. Set_Target stores the target, count, hp, damage and finish
 * delegate, then plays the appear animation. Throw_PassBall then tweens the ball with DOTween over
 * 0.3 seconds, or calls the finish delegate at once when the target is gone. The arrival handlers
 * act only while the object is active in the hierarchy; otherwise the hit, health and card updates
 * are skipped.
 */
using DG.Tweening;
using UnityEngine;

public class PassBallController : MonoBehaviour {
    DeleGenericNoParam deleFinish;

    Transform tran;
    Transform target;
    Animator anim;

    int count;
    int hp;
    int dmg;
    bool isMe;

    /// <summary>
    /// Converts UI local units to world units as 2 divided by UIRoot.activeHeight, for example
    /// 2/1280 = 0.0015625; it stays 1 when no UIRoot exists.
    /// </summary>
    float divY = 1.0f;

    void Awake() {
        UIRoot root = FindObjectOfType<UIRoot>();
        if (root) {
            divY = 2f / root.activeHeight;
        }
        tran = gameObject.transform;
        anim = GetComponent<Animator>();
    }

    public void Set_Target(
            Transform _tr,
            bool _me,
            int _count,
            int _hp,
            int _dmg,
            DeleGenericNoParam _dele
        ) {
        deleFinish = _dele;
        count = _count;

        target = _tr;
        hp = _hp;
        dmg = _dmg;
        isMe = _me;

        anim.Play("pass_ball_appear", 0, 0);
        GameGUIManager.Instance.HideRoll();
    }

    public void Throw_PassBall() {
        if (target == null) {
            deleFinish();
            return;
        }

        PlayAnimation(
                divY,
                Util.GetPosLocal(tran),
                Util.GetPosLocal(target),
                0.3f
            );
    }

    public void PlayAnimation(
            float divY,
            Vector3 start_pos,
            Vector3 dest_pos,
            float duration
        ) {
        // Both points are shifted by -10 in z before scaling by divY; only the end point is used
        // as the tween target.
        Vector3 [] pathArr = new Vector3[]{
            (start_pos + new Vector3(0, 0,-10)),
            (dest_pos + new Vector3(0, 0,-10))
        };

        for (int i = 0; i < pathArr.Length; ++i) {
            pathArr[i] *= divY;
        }

        if (isMe) {
            // The isMe choice made here decides whether the health and card updates of this player
            // or of the opponent run on completion.
            tran.DOMove(pathArr[1], duration).SetEase(Ease.InQuad).OnComplete(OnFinished_Me);
        } else {
            tran.DOMove(pathArr[1], duration).SetEase(Ease.InQuad).OnComplete(OnFinished_Other);
        }
    }

    void OnFinished_Me() {
        if (gameObject.activeInHierarchy) {
            anim.Play("pass_ball_disappear", 0, 0);
            InGameManager.Instance.SetHealthMeDown(hp, dmg);
            InGameManager.Instance.CaptainHit_Me("FX_bomb", deleFinish,dmg!=0,hp<=0);
            GameGUIManager.Instance.ShowPassCard_Me(count);
        }
    }

    void OnFinished_Other() {
        if (gameObject.activeInHierarchy) {
            anim.Play("pass_ball_disappear", 0, 0);
            InGameManager.Instance.SetHealthYouDown(hp, dmg);
            InGameManager.Instance.CaptainHit_You("FX_bomb", deleFinish, dmg!=0,hp<=0);
            GameGUIManager.Instance.ShowPassCard_Other(count);
        }
    }

}
