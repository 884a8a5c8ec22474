// Stand-in for NGUI's TweenAlpha: fades the alpha of the widget or panel on the object (or, if it
// has none, the first one below it) from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    public float value
    {
        get
        {
            UIRect rect = Rect();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = Rect();
            if (rect != null) rect.alpha = value;
        }
    }

    // The widget or panel on the object, else the first one below it.
    UIRect Rect()
    {
        if (mRect == null) mRect = GetComponent<UIRect>();
        if (mRect == null) mRect = GetComponentInChildren<UIRect>();
        return mRect;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    /// <summary>Fades go from its alpha now to alpha over duration seconds (at once when duration is 0).</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
