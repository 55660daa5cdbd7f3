// Stand-in for Unity's AudioClip: a named sound of some length in seconds (no samples); the length is settable here.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length = 1f;

        public AudioClip()
        {
        }

        // Stand-in only: a clip of the given name and length in seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length { get { return m_Length; } set { m_Length = value; } }
    }
}
