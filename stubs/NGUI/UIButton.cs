// Stand-in for NGUI's UIButton: on click runs its onClick delegates; isEnabled switches its
// collider (a disabled button gets no events); state follows press and enable.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    State mState = State.Normal;

    public State state { get { return isEnabled ? mState : State.Disabled; } }

    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col != null && col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            mState = State.Normal;
        }
    }

    void OnPress(bool isPressed)
    {
        if (isEnabled) mState = isPressed ? State.Pressed : State.Normal;
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}
