// Stand-in for Unity's AnimationState: the playback of one clip inside an Animation (time, speed, wrap mode).
namespace UnityEngine
{
    public class AnimationState : TrackedReference
    {
        private readonly Animation m_Animation;
        private string m_Name;
        private AnimationClip m_Clip;
        private float m_Time;
        private float m_Speed = 1f;
        private WrapMode m_WrapMode;
        private bool m_Enabled;
        private float m_Weight;
        private int m_Layer;

        internal AnimationState(Animation animation, AnimationClip clip, string name)
        {
            m_Animation = animation;
            m_Clip = clip;
            m_Name = name;
            m_WrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : animation.wrapMode;
        }

        public string name { get { return m_Name; } set { m_Name = value; } }
        public AnimationClip clip { get { return m_Clip; } }
        public float length { get { return m_Clip.length; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public float weight { get { return m_Weight; } set { m_Weight = value; } }
        /// <summary>
        /// The layer and weight are only stored. In Unity they decide blending and which states
        /// Play stops; nothing in this stub reads either of them.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }

        // An enabled state is playing.
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (value && m_Weight == 0f) m_Weight = 1f;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? m_Time / length : 0f; }
            set { m_Time = value * length; }
        }

        // The wrap mode in force: the state's, else the Animation's, else Once.
        internal WrapMode EffectiveWrapMode
        {
            get
            {
                if (m_WrapMode != WrapMode.Default) return m_WrapMode;
                if (m_Animation.wrapMode != WrapMode.Default) return m_Animation.wrapMode;
                return WrapMode.Once;
            }
        }
    }
}
