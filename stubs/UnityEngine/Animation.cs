// Stand-in for Unity's legacy Animation (Animation, AnimationState, AnimationClip and their
// enums) and the Animator component. No pose is computed: each playing state's time advances
// with the frames, a clip that is not looping stops at its length, queued clips start when the
// others end. Clips come from the prefab data (Animation's "clips" and "clip" fields, as
// "Name" or "Name:seconds"; 1 s when no length is given).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; internal set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        internal Animation m_Owner;
        internal bool m_Queued;
        readonly List<Transform> m_Mixing = new List<Transform>();

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public float length { get { return clip.length; } }
        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0f; }
            set { time = value * length; }
        }

        public void AddMixingTransform(Transform mix) { AddMixingTransform(mix, true); }
        /// <summary>
        /// The recursive flag is ignored, and the list is never read, so mixing transforms change
        /// nothing here; in Unity they limit the state to those bones (and, with recursive, their
        /// children).
        /// </summary>
        public void AddMixingTransform(Transform mix, bool recursive) { if (!m_Mixing.Contains(mix)) m_Mixing.Add(mix); }
        public void RemoveMixingTransform(Transform mix) { m_Mixing.Remove(mix); }

        internal WrapMode EffectiveWrap
        {
            get
            {
                if (wrapMode != WrapMode.Default) return wrapMode;
                if (clip.wrapMode != WrapMode.Default) return clip.wrapMode;
                return m_Owner.wrapMode;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // Set from the prefab data.
        AnimationClip[] clips = new AnimationClip[0];
        AnimationClip m_Clip;
        [NonSerialized] List<AnimationState> m_States;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        /// <summary>
        /// cullingType is stored but never read: playing states advance every frame whether or not
        /// anything is seen, unlike Unity's BasedOnRenderers, which pauses the animation while it
        /// is off screen.
        /// </summary>
        public AnimationCullingType cullingType { get; set; }

        List<AnimationState> States
        {
            get
            {
                if (m_States != null) return m_States;
                m_States = new List<AnimationState>();
                foreach (AnimationClip c in clips) if (c != null) AddClip(c, c.name);
                if (m_Clip != null && this[m_Clip.name] == null) AddClip(m_Clip, m_Clip.name);
                return m_States;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in States)
                    if (s.name == name && !s.m_Queued) return s;
                return null;
            }
        }

        void AddClip(AnimationClip clip, string newName)
        {
            List<AnimationState> states = m_States ?? States;
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { m_Owner = this, name = newName, clip = clip, weight = 0f });
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States) if (s.enabled) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            foreach (AnimationState s in States)
                if (s.enabled && s.name == name) return true;
            return false;
        }

        AnimationState Find(string name)
        {
            AnimationState s = this[name];
            if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
            return s;
        }

        void StopOthers(AnimationState keep, PlayMode mode)
        {
            foreach (AnimationState s in States.ToArray())
            {
                if (s == keep || !s.enabled) continue;
                if (mode == PlayMode.StopAll || s.layer == keep.layer) StopState(s);
            }
        }

        void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
            s.weight = 0f;
            if (s.m_Queued) m_States.Remove(s);
        }

        void Start(AnimationState s, float weight)
        {
            s.enabled = true;
            s.weight = weight;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return m_Clip != null && Play(m_Clip.name, mode); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = Find(animation);
            if (s == null) return false;
            StopOthers(s, mode);
            if (!s.enabled) s.time = 0f;
            Start(s, 1f);
            return true;
        }

        /// <summary>Fades to the clip; the others of the layer (or all) stop. The fade itself is not modelled.</summary>
        public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            AnimationState s = Find(animation);
            if (s == null) return;
            StopOthers(s, mode);
            Start(s, 1f);
        }

        public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
        public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
        /// <summary>
        /// fadeLength is ignored: the weight jumps to targetWeight at once, where Unity moves it
        /// there over fadeLength seconds.
        /// </summary>
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState s = Find(animation);
            if (s == null) return;
            if (targetWeight <= 0f) StopState(s);
            else Start(s, targetWeight);
        }

        public AnimationState CrossFadeQueued(string animation) { return CrossFadeQueued(animation, 0.3f, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return CrossFadeQueued(animation, fadeLength, queue, PlayMode.StopSameLayer); }

        /// <summary>
        /// A copy of the clip's state that starts at once (PlayNow) or when the others of its layer
        /// (or all, with StopAll) have ended (CompleteOthers); it goes away when it ends.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
        {
            AnimationState original = Find(animation);
            if (original == null) return null;
            // fadeLength is not used: the queued copy starts at full weight when it is started,
            // with no fade-in as in Unity.
            var q = new AnimationState
            {
                m_Owner = this, m_Queued = true, name = original.name, clip = original.clip,
                wrapMode = original.wrapMode, speed = original.speed, layer = original.layer, blendMode = original.blendMode,
            };
            m_States.Add(q);
            m_Pending.Add(new KeyValuePair<AnimationState, PlayMode>(q, mode));
            if (queue == QueueMode.PlayNow) StartQueued(0);
            else StartDueQueued();
            return q;
        }

        [NonSerialized] readonly List<KeyValuePair<AnimationState, PlayMode>> m_Pending = new List<KeyValuePair<AnimationState, PlayMode>>();

        void StartQueued(int index)
        {
            var p = m_Pending[index];
            m_Pending.RemoveAt(index);
            StopOthers(p.Key, p.Value);
            Start(p.Key, 1f);
        }

        void StartDueQueued()
        {
            while (m_Pending.Count > 0)
            {
                AnimationState q = m_Pending[0].Key;
                PlayMode mode = m_Pending[0].Value;
                foreach (AnimationState s in States)
                    if (s.enabled && (mode == PlayMode.StopAll || s.layer == q.layer)) return;
                StartQueued(0);
            }
        }

        public void Stop()
        {
            m_Pending.Clear();
            foreach (AnimationState s in States.ToArray()) StopState(s);
        }

        public void Stop(string name)
        {
            foreach (AnimationState s in States.ToArray())
                if (s.name == name) StopState(s);
        }

        public void Rewind()
        {
            foreach (AnimationState s in States) s.time = 0f;
        }

        /// <summary>Applies the current pose: there is none to apply here.</summary>
        public void Sample() { }

        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

        void OnEnable()
        {
            if (playAutomatically && m_Clip != null && !isPlaying) Play();
        }

        /// <summary>Each frame the playing states advance.</summary>
        void Update()
        {
            float dt = Time.deltaTime;
            foreach (AnimationState s in States.ToArray())
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                WrapMode w = s.EffectiveWrap;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) continue;
                if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) StopState(s);
            }
            StartDueQueued();
        }
    }

    /// <summary>The Mecanim component: state only.</summary>
    public class Animator : Behaviour { }
}
