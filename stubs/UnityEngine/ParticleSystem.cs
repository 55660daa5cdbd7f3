// Stand-in for Unity's ParticleSystem: whether it is emitting (no particles); a system that does not loop
// stops playing once its duration has passed.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;

        private bool m_Playing;
        // Time.time when play started.
        private float m_StartTime;

        public float duration { get { return m_Duration; } set { m_Duration = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool isPlaying
        {
            get { return m_Playing && (m_Loop || Time.time - m_StartTime < m_Duration); }
        }

        // Plays this system and, by default, the ones under it; one already playing goes on.
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (system.isPlaying) continue;
                system.m_Playing = true;
                system.m_StartTime = Time.time;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren)) system.m_Playing = false;
        }

        // Removes the particles; there are none to remove here.
        public void Clear(bool withChildren = true)
        {
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }
    }
}
