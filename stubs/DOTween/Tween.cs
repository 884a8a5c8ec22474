// Stand-in for DOTween (DG.Tweening): Tween, Tweener, Sequence, Ease, the delegates and the
// settings the game calls. A tween plays over the engine's frames (scaled Time.deltaTime), moved
// by the hidden driver in DOTween.cs; OnUpdate runs after each change, OnComplete at the end, and
// a tween is killed on completion unless SetAutoKill(false). No delays are set by the game, so
// includeDelay changes nothing here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        InOutElastic,
    }

    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration;
        internal float position;
        internal bool playing = true;
        internal bool autoKill = true;
        internal bool started;
        internal bool complete;
        internal bool killed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal Sequence parent;

        /// <summary>Captures the start state, the first time the tween moves.</summary>
        internal virtual void Startup() { }

        /// <summary>Sets the tweened value for the given elapsed time (0..duration).</summary>
        internal abstract void Render(float elapsed);

        internal void Goto(float to)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            position = Math.Clamp(to, 0f, duration);
            Render(position);
            onUpdate?.Invoke();
            if (position >= duration && !complete)
            {
                complete = true;
                onComplete?.Invoke();
            }
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !this.complete) Goto(duration);
            killed = true;
            playing = false;
            (this as Sequence)?.KillChildren();
        }

        public Tween Pause()
        {
            playing = false;
            return this;
        }

        /// <summary>Back to the start value and playing again; a killed tween stays dead.</summary>
        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            complete = false;
            playing = true;
            (this as Sequence)?.Rewind();
            if (started) Goto(0f);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutElastic:
                    if (t <= 0f || t >= 1f) return t;
                    const float p = 0.45f, s = p / 4f;
                    float u = t * 2f - 1f;
                    float wave = (float)Math.Sin((u - s) * (2f * Math.PI) / p);
                    return u < 0f
                        ? -0.5f * (float)Math.Pow(2f, 10f * u) * wave
                        : (float)Math.Pow(2f, -10f * u) * wave * 0.5f + 1f;
                default:
                    return t;
            }
        }
    }

    public abstract class Tweener : Tween
    {
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);
        public abstract Tweener ChangeEndValue(object newEndValue, bool snapStartValue);

        public new Tweener Pause()
        {
            base.Pause();
            return this;
        }
    }

    /// <summary>A value read through a getter, written through a setter, from start to end.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private T start;
        private T end;
        private bool startSet;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            if (!startSet) start = getter();
            startSet = true;
        }

        internal override void Render(float elapsed)
        {
            float t = duration > 0f ? elapsed / duration : 1f;
            setter(lerp(start, end, Evaluate(ease, t)));
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            start = (T)newStartValue;
            startSet = true;
            if (newDuration > 0f) duration = newDuration;
            return this;
        }

        public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue)
        {
            end = (T)newEndValue;
            if (snapStartValue)
            {
                start = getter();
                startSet = true;
            }
            return this;
        }
    }

    /// <summary>Shakes a transform's local rotation around where it started, fading out to it.</summary>
    internal sealed class ShakeRotationTweener : Tweener
    {
        private readonly Transform transform;
        private readonly int vibrato;
        private Vector3 strength;
        private Quaternion start;
        private Vector3[] points;

        internal ShakeRotationTweener(Transform transform, float duration, Vector3 strength, int vibrato)
        {
            this.transform = transform;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            target = transform;
            ease = Ease.Linear;
        }

        /// <summary>vibrato shakes a second: random angles within strength, smaller each time, then back to 0.</summary>
        internal override void Startup()
        {
            start = transform.localRotation;
            int n = Math.Max(1, (int)(vibrato * duration));
            points = new Vector3[n + 1];
            for (int i = 0; i < n; i++)
            {
                float fade = 1f - (float)i / n;
                points[i] = new Vector3(
                    UnityEngine.Random.Range(-1f, 1f) * strength.x,
                    UnityEngine.Random.Range(-1f, 1f) * strength.y,
                    UnityEngine.Random.Range(-1f, 1f) * strength.z) * fade;
            }
            points[n] = Vector3.zero;
        }

        internal override void Render(float elapsed)
        {
            int n = points.Length - 1;
            float at = (duration > 0f ? elapsed / duration : 1f) * (n + 1);
            int k = Math.Min((int)at, n);
            Vector3 offset = Vector3.Lerp(k == 0 ? Vector3.zero : points[k - 1], points[k], at - k);
            transform.localRotation = start * Quaternion.Euler(offset.x, offset.y, offset.z);
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            start = (Quaternion)newStartValue;
            if (newDuration > 0f) duration = newDuration;
            return this;
        }

        /// <summary>For a shake the end value is its strength.</summary>
        public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue)
        {
            strength = (Vector3)newEndValue;
            if (snapStartValue) started = false;
            return this;
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline, played as one tween.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        private readonly List<bool> fired = new List<bool>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Adopt(t, this);
            items.Add((atPosition, t, null));
            fired.Add(false);
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            items.Add((atPosition, null, callback));
            fired.Add(false);
            duration = Math.Max(duration, atPosition);
            return this;
        }

        internal override void Render(float elapsed)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                float local = elapsed - item.at;
                if (item.tween != null)
                {
                    if (local >= 0f && !item.tween.killed && (!item.tween.complete || local < item.tween.duration))
                    {
                        item.tween.Goto(local);
                    }
                }
                else if (local >= 0f && !fired[i])
                {
                    fired[i] = true;
                    item.callback();
                }
            }
        }

        internal void Rewind()
        {
            for (int i = 0; i < items.Count; i++)
            {
                fired[i] = false;
                if (items[i].tween != null) items[i].tween.complete = false;
            }
        }

        internal void KillChildren()
        {
            foreach (var item in items)
            {
                item.tween?.Kill();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }
}
