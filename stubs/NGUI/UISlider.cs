// Stand-in for NGUI's UISlider: a value from 0 to 1, set by code or by dragging it; onChange runs
// on every change made with notify.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : UIWidgetContainer
{
    /// <summary>The slider whose onChange is running.</summary>
    public static UISlider current;

    /// <summary>The bar that fills with the value; its width is the length a drag moves along.</summary>
    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { Set(value, true); }
    }

    public void Set(float val, bool notify = true)
    {
        val = Mathf.Clamp01(val);
        if (mValue == val) return;
        mValue = val;
        if (notify)
        {
            UISlider previous = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = previous; }
        }
    }

    /// <summary>A horizontal drag moves the value by the dragged share of the bar's width.</summary>
    void OnDrag(Vector2 delta)
    {
        UIWidget bar = foregroundWidget != null ? foregroundWidget : GetComponent<UIWidget>();
        if (bar != null && bar.width > 0) value = mValue + delta.x / bar.width;
    }
}
