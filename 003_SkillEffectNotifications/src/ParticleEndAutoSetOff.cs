/*
 * Deactivates the object after the main duration of the first active child ParticleSystem, or
 * after 1 second if none is found; every re-enable restarts the timer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ParticleEndAutoSetOff : MonoBehaviour {
    void OnEnable() {
        float duration = 1;
        ParticleSystem ps = gameObject.GetComponentInChildren<ParticleSystem>();
        if (ps != null) {
            duration = ps.main.duration;
        }
        StartCoroutine(PlayEffect(duration));
    }

    IEnumerator PlayEffect(float _duration) {
        yield return Util.GetWaitForSeconds(_duration);

        gameObject.SetActive(false);
    }
}
