// Stand-in for Unity's AudioLowPassFilter: the filter settings only (nothing is heard).
namespace UnityEngine
{
    public class AudioLowPassFilter : Behaviour
    {
        [SerializeField] private float m_CutoffFrequency = 5000f;

        public float cutoffFrequency { get { return m_CutoffFrequency; } set { m_CutoffFrequency = value; } }
    }
}
