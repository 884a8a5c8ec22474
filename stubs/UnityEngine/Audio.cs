// Stand-in for Unity's audio and particles, which keep their state and make no sound or
// particles: AudioClip (a named placeholder with a length), AudioSource (plays for the clip's
// length, or until stopped when looping), AudioRolloffMode, ParticleSystem.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
    }

    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public float time { get; set; }

        bool m_Playing, m_Paused;
        /// <summary>One-shot clips still sounding: their remaining seconds.</summary>
        [System.NonSerialized] readonly System.Collections.Generic.List<float> m_OneShots = new System.Collections.Generic.List<float>();

        public bool isPlaying { get { return enabled && gameObject.activeInHierarchy && !m_Paused && (m_Playing || m_OneShots.Count > 0); } }

        public void Play() { if (clip == null) return; m_Playing = true; m_Paused = false; time = 0f; }
        public void Stop() { m_Playing = false; m_Paused = false; time = 0f; m_OneShots.Clear(); }
        public void Pause() { if (m_Playing) m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) m_OneShots.Add(clip.length); }

        void Awake() { if (playOnAwake && clip != null) Play(); }

        /// <summary>Time passes for the playing clip; a clip that does not loop ends at its length.</summary>
        void Update()
        {
            if (m_Paused) return;
            float dt = Time.deltaTime * pitch;
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
            {
                m_OneShots[i] -= dt;
                if (m_OneShots[i] <= 0f) m_OneShots.RemoveAt(i);
            }
            if (!m_Playing || clip == null) return;
            time += dt;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else { m_Playing = false; time = 0f; }
        }
    }

    /// <summary>Emits nothing: particleCount stays 0; playing lasts until Stop.</summary>
    public class ParticleSystem : Component
    {
        bool m_Playing;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return m_Playing && gameObject.activeInHierarchy; } }
        public int particleCount { get { return 0; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, p => p.m_Playing = true); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Each(withChildren, p => p.m_Playing = false); }

        void Each(bool withChildren, System.Action<ParticleSystem> act)
        {
            if (!withChildren) { act(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }

        void Awake() { if (playOnAwake) m_Playing = true; }
    }
}
