// Stand-in for DOTween's static DOTween class and its shortcut extensions on Transform. The
// playing tweens are moved once a frame by a hidden MonoBehaviour ("[DOTween]", kept across scene
// loads), made on first use and again after the engine's world was reset.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenDriver driver;

        public static void Init()
        {
            EnsureDriver();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new ValueTweener<Color>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
        }

        /// <summary>Only the alpha moves; the colour keeps the start value's r, g, b.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<Color>(getter, setter, new Color(0f, 0f, 0f, endValue), duration,
                (a, b, t) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * t)));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Restarts the tweens with this target and id; returns how many.</summary>
        public static int Restart(object target, object id, bool includeDelay = true)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (Equals(t.target, target) && Equals(t.id, id) && !t.killed)
                {
                    t.Restart(includeDelay);
                    n++;
                }
            }
            return n;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureDriver();
            tweens.Add(t);
            return t;
        }

        /// <summary>A tween put into a sequence is played by the sequence, not on its own.</summary>
        internal static void Adopt(Tween t, Sequence parent)
        {
            tweens.Remove(t);
            t.parent = parent;
        }

        internal static int ForTarget(object target, System.Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && Equals(t.target, target))
                {
                    action(t);
                    n++;
                }
            }
            return n;
        }

        private static void EnsureDriver()
        {
            if (driver == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && t.playing && !t.complete)
                {
                    t.Goto(t.position + deltaTime);
                }
                if (t.complete && t.autoKill)
                {
                    t.Kill();
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }

    internal sealed class DOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        void OnDestroy()
        {
            DOTween.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var t = DOTween.Add(new ValueTweener<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, (a, b, f) => a + (b - a) * f));
            t.target = target;
            return t;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var t = DOTween.Add(new ValueTweener<Vector3>(() => target.position, v => target.position = v, endValue, duration,
                (a, b, f) =>
                {
                    Vector3 v = a + (b - a) * f;
                    return snapping ? new Vector3((float)System.Math.Round(v.x), (float)System.Math.Round(v.y), (float)System.Math.Round(v.z)) : v;
                }));
            t.target = target;
            return t;
        }

        /// <summary>randomness is taken and not used: each axis of each shake is already random.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
        {
            return DOTween.Add(new ShakeRotationTweener(target, duration, strength, vibrato));
        }

        /// <summary>Kills the tweens of this target; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.ForTarget(target, t => t.Kill(complete));
        }

        /// <summary>Restarts the tweens of this target; returns how many.</summary>
        public static int DORestart(this Component target, bool includeDelay = true)
        {
            return DOTween.ForTarget(target, t => t.Restart(includeDelay));
        }
    }
}
