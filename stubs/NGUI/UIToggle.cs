// Stand-in for NGUI's UIToggle: a checkbox or, with a group number, one option of a radio group.
// A click flips it (a grouped option cannot be clicked off unless optionCanBeNone); switching one
// on switches the rest of its group off; onChange runs on every change made with notify.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    static readonly List<UIToggle> list = new List<UIToggle>();

    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;

    public int group = 0;
    public bool optionCanBeNone = false;
    /// <summary>The value the toggle takes when it starts.</summary>
    public bool startsActive = false;
    /// <summary>Shown (alpha 1) while the toggle is on, hidden (alpha 0) while off.</summary>
    public UIWidget activeSprite;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            // A grouped option can be switched off this way only if the group may be left empty.
            if (value || group == 0 || optionCanBeNone) Set(value, true);
        }
    }

    void OnEnable()
    {
        list.RemoveAll(t => t == null);
        list.Add(this);
    }

    void OnDisable() { list.Remove(this); }

    void Start()
    {
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive, false);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    public void Set(bool state, bool notify = true)
    {
        if (!mStarted)
        {
            // Before Start only the starting value changes; Start applies it.
            startsActive = state;
            mIsActive = state;
            return;
        }
        if (mIsActive == state) return;

        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
                if (other != this && other != null && other.group == group && other.mIsActive) other.Set(false, notify);
        }

        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

        if (notify)
        {
            UIToggle previous = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = previous; }
        }
    }
}
