/*
 * Fades an AudioSource in and out and can loop the clip with a fade at each end. FadeInSound ramps
 * the volume from 0 to 1 over fadeInTime and then restarts FadeOutTimer. FadeOutTimer waits until
 * playback reaches startFadeOutTime, fades out, and fades in again when loop is set. Coroutines
 * are started and stopped by name, so PlayFadeIn and PlayFadeOut can cancel a running fade.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour
{
    AudioSource currentAudio;
    public float debugTime;
    public float fullAudioTime;
    
    public float fadeInTime;      
    public float fadeOutTime;

    public float loopFadeOutTime;
    public float startFadeOutTime;
    public bool loop;

    bool outing;

    void Awake ()
    {
        currentAudio = GetComponent<AudioSource>();

        fullAudioTime = currentAudio.clip.length;
        // Fade-out starts loopFadeOutTime seconds before the clip ends; for example, a 30 s clip
        // with 2 s gives 28 s.
        startFadeOutTime = fullAudioTime - loopFadeOutTime;
    }

    void Start()
    {
        currentAudio.time = 0;
    }

    IEnumerator FadeOutTimer()
    {
        while (currentAudio.time < startFadeOutTime)
        {
            debugTime = currentAudio.time;
            yield return null;
        }

        // Waits for the fade-out to finish before deciding whether to loop.
        yield return StartCoroutine("FadeOutSound");

        if (loop)
        {
            StartCoroutine("FadeInSound");
        }
    }

    public IEnumerator FadeInSound()
    {
        currentAudio.volume = 0;
        currentAudio.Play();

        float currentTime = 0f;
        while (fadeInTime >= currentTime)
        {
            currentTime += RealTime.deltaTime;
            var ratio = currentTime / fadeInTime;
            currentAudio.volume = ratio;
            
            yield return null;
        }

        currentAudio.volume = 1;
        yield return null;

        StopCoroutine("FadeOutTimer");
        StartCoroutine("FadeOutTimer");

    }

    /// <summary>
    /// While outing is set, a second call returns at once, so two fade-outs never overlap.
    /// </summary>
    public IEnumerator FadeOutSound()
    {
        if (outing)
            yield break;

        outing = true;

        currentAudio.volume = 1;

        float currentTime = 0f;
        while (fadeOutTime >= currentTime)
        {
            currentTime += RealTime.deltaTime;
            var ratio = 1 - (currentTime / fadeOutTime);
            currentAudio.volume = ratio;
            yield return null;
        }

        currentAudio.time = 0;
        currentAudio.volume = 0;
        currentAudio.Stop();

        outing = false;

        yield return null;
    }

    public void ReStartSound()
    {
        currentAudio.time = 0;
    }
    public void Stop()
    {
        currentAudio.Stop();
    }

    public void Play()
    {
        currentAudio.Play();
    }

    public void PlayFadeIn()
    {
        StopCoroutine("FadeOutSound");
        // Clears outing because a fade-out stopped mid-way never reaches the line that resets it.
        outing = false;
        StopCoroutine("FadeInSound");
        StartCoroutine("FadeInSound");
    }
    public void PlayFadeOut()
    {
        outing = false;

        StopCoroutine("FadeInSound");
        StopCoroutine("FadeOutSound");
        StartCoroutine("FadeOutSound");
    }

    public bool isPlaying()
    {
        return currentAudio.isPlaying;
    }
}
