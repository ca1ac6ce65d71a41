/*
 * Returns an effect object to ObjectLoader after its particle system has run for one duration,
 * calling the optional start and end delegates first. OnEnable reads the duration from the first
 * child ParticleSystem, inactive ones included, falls back to 1 second, and starts the timer.
 * Animation events can fire the delegates earlier. Each delegate is cleared after its first call,
 * so it runs at most once per assignment. The end event fires only when SetCompleteDele asked for
 * it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ParticleEndAutoObjectPoolReturn : MonoBehaviour {
    public float duration;

    DeleGenericNoParam deleEnd;
    bool needEndAnim;

    DeleGenericNoParam deleStart;

    void Awake() {
        deleStart = null;
        deleEnd = null;
        needEndAnim = false;
    }

    void OnEnable() {

        duration = 1;
        var ps = gameObject.GetComponentInChildren<ParticleSystem>(true);
        if (ps != null) {
            duration = ps.main.duration;
        }
        StartCoroutine(PlayEffect(duration));
    }

    public void SetCompleteDele(DeleGenericNoParam _dele, bool _needEndAnim) {
        needEndAnim = _needEndAnim;
        deleEnd = _dele;

    }

    public void SetStartDele(DeleGenericNoParam _dele) {
        deleStart = _dele;
    }

    IEnumerator PlayEffect(float _duration) {
        yield return Util.GetWaitForSeconds(_duration);

        if (deleStart != null) {
            deleStart();
            deleStart = null;
        }

        if (deleEnd != null) {
            deleEnd();
            deleEnd = null;
        }

        ObjectLoader.Instance.Unload(gameObject);
    }

    void OnAnimEventSkill_Start() {
        if (deleStart != null) {
            deleStart();
            deleStart = null;
        }
    }

    void OnAnimEventSkill_End() {
        if (!needEndAnim) {
            return;
        }
        if (deleEnd != null) {
            deleEnd();
            deleEnd = null;
        }
    }

}
