/*
 * Tweens a UISlider's value between from and to, with the UITweener base supplying the factor.
 * Begin starts a tween from the slider's current value to a target value.
 */
using System;
using UnityEngine;
using DLL_Common;

[RequireComponent(typeof(UISlider))]
public class TweenSlider : UITweener {
    [Range(0f, 1f)]
    public float from;
    [Range(0f, 1f)]
    public float to = 1f;

	UISlider _slider;

	public UISlider slider
    {
        get
        {
		    return _slider;
        }

		private set
        {
		    _slider = value;
        }
    }

    public float value
    {
        get
        {
            return _slider.value;
        }

        set
        {
            _slider.value = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) {
        if(slider == null)
        {
            slider = GetComponent<UISlider>();
        }

        // Linear blend: from 0.2, to 1 and factor 0.5 give 0.6.
        slider.value = from * (1f - factor) + to * factor;
    }

    static public TweenSlider Begin(GameObject go, float duration, float value)
    {
        TweenSlider comp = UITweener.Begin<TweenSlider>(go, duration, 0f);
        comp.from = comp.value;
        comp.to = value;

        // A zero or negative duration jumps straight to the end value and disables the tweener.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    void Awake()
    {
        slider = GetComponent<UISlider>();
    }
}
