// Stand-in for Unity's AudioSource: plays nothing aloud, but is playing for its clip's length (looping keeps it playing).

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private float m_SpatialBlend;

        // Stand-in only: told of each clip that starts playing (the host prints it).
        public static System.Action<AudioClip> Started;

        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }

        // Playback position in seconds within the clip.
        public float time
        {
            get
            {
                return m_Time;
            }
            set
            {
                m_Time = m_Clip != null ? Mathf.Clamp(value, 0f, m_Clip.length) : 0f;
            }
        }

        // True while the clip is playing (not while paused).
        public bool isPlaying
        {
            get
            {
                return m_Playing && !m_Paused;
            }
        }

        // Starts the clip from the beginning.
        public void Play()
        {
            m_Time = 0f;
            m_Paused = false;
            m_Playing = m_Clip != null && IsLive;
            if (m_Playing && Started != null) Started(m_Clip);
        }

        public void Pause()
        {
            if (m_Playing) m_Paused = true;
        }

        public void UnPause()
        {
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
        }

        private bool IsLive
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        // Called once a frame by Engine.Step: every AudioSource of the scene, active or not.
        internal static void TickAll(float deltaTime)
        {
            foreach (AudioSource source in SceneComponents.All<AudioSource>())
            {
                if (source != null) source.Tick(deltaTime);
            }
        }

        private void Tick(float deltaTime)
        {
            // A disabled source or inactive object stops sounding.
            if (!IsLive)
            {
                if (m_Playing) Stop();
                return;
            }
            // AudioListener.pause holds every source where it is.
            if (AudioListener.pause) return;

            if (!m_Playing || m_Paused) return;
            if (m_Clip == null)
            {
                Stop();
                return;
            }
            m_Time += deltaTime * m_Pitch;
            float length = m_Clip.length;
            if (m_Time < length) return;
            if (m_Loop && length > 0f) m_Time %= length;
            else Stop();
        }
    }
}
