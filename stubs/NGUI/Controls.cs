// Stand-in for NGUI's controls (UIButton, UIToggle, UIProgressBar, UISlider, UIInput, UIEventTrigger): they hold their
// values and run their EventDelegate lists on the OnClick/OnPress messages and on value changes, as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (current != null || !enabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIToggle : MonoBehaviour
{
    static UIToggle current;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else Set(value, true);
        }
    }

    void Start()
    {
        if (mStarted) return;
        mIsActive = startsActive;
        mStarted = true;
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    // Before Start only the starting state is kept; afterwards a change runs onChange when notify is set.
    public void Set(bool state, bool notify)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
        }
        else if (mIsActive != state)
        {
            mIsActive = state;
            if (notify && current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    // Kept within 0..1; a change runs onChange.
    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            mValue = val;
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    static UIInput current;
    public string defaultText = "";
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = "";

    // A change runs onChange, but not again from inside an onChange handler.
    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}

public class UIEventTrigger : MonoBehaviour
{
    static UIEventTrigger current;
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(pressed ? onPress : onRelease);
        current = null;
    }
}
