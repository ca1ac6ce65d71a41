// Stand-in for NGUI's UITweener and the Tween* classes: linear, played once; each Update of the player loop moves the
// factor on by real time, and at the end the end value is set, the tween disables itself and onFinished runs.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween's factor runs from 0 to 1, or back when reversed. Begin or Play sets the direction and
/// enables the tween. Each Update waits out delay from its first frame, then adds amountPerDelta
/// times the frame's real time. Sample clamps the factor and passes it to the subclass's OnUpdate,
/// which writes the interpolated value. With duration 0.5, amountPerDelta is 2, so a 0.1 s frame
/// moves the factor 0.2.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    static UITweener current;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    // Factor change per second: 1/duration, negative when playing in reverse.
    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    void Update()
    {
        float time = Time.unscaledTime;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * RealTime.deltaTime;
        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                EventDelegate.Execute(onFinished);
                current = before;
            }
        }
        else Sample(mFactor, false);
    }

    void OnDisable() { mStarted = false; }

    public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        Update();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    static public T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.delay = delay;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Euler(from * (1f - factor) + to * factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // The alpha of the widget or panel on the same object.
    public float value
    {
        get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : 1f; }
        set { UIRect rect = GetComponent<UIRect>(); if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

// Fades an AudioSource in NGUI; no sound is played here, so there is nothing to set.
public class TweenVolume : UITweener
{
    protected override void OnUpdate(float factor, bool isFinished) { }
}
