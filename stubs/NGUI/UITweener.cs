// Stand-in for NGUI's UITweener: the base of the tweens. While enabled, each frame moves a factor
// from 0 to 1 (or back, when played in reverse) over `duration` seconds of real time after `delay`,
// and has the tween apply from + (to - from) * factor. Once: stops at the end, disables itself and
// runs onFinished, then the legacy finish message (callWhenFinished sent to eventReceiver, as a
// view may set them). Loop: starts over. PingPong: turns around at each end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    /// <summary>The tween whose onFinished is running.</summary>
    public static UITweener current;

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    float mFactor;
    int mDirection = 1;
    bool mStarted;
    float mStartTime;

    public float tweenFactor { get { return mFactor; } }

    protected virtual void Start() { Advance(); }

    protected virtual void Update() { Advance(); }

    void Advance()
    {
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = now + delay;
            delta = 0f;
        }
        if (now < mStartTime) return;

        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
        }
        else if (duration <= 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            // Disabled before the callbacks, so that they may start it again.
            enabled = false;
            UITweener previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onFinished);
                if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                    eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
            finally { current = previous; }
            return;
        }
        OnUpdate(mFactor, false);
    }

    /// <summary>Applies the tween at factor (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction (from, or to when reversed), waiting for delay again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    /// <summary>onFinished becomes this one callback.</summary>
    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    /// <summary>The object's tween of type T (added if missing), started afresh forward once over duration.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}
