// Stand-in for Unity's AnimationClip: a named length with events (no curves); the length is settable here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] private float m_Length = 1f;
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        [SerializeField] private bool m_Legacy = true;
        [SerializeField] private List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationClip()
        {
        }

        // Stand-in only: a clip of the given name and length in seconds.
        public AnimationClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length { get { return m_Length; } set { m_Length = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public bool legacy { get { return m_Legacy; } set { m_Legacy = value; } }

        // A copy sorted by time, like Unity's.
        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set
            {
                m_Events = new List<AnimationEvent>(value);
                m_Events.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
            m_Events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        internal List<AnimationEvent> EventList { get { return m_Events; } }
    }
}
