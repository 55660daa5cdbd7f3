// Stand-in for Unity's Rigidbody2D: no simulation; its presence lets 2D trigger messages be sent.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private bool m_IsKinematic;
        private float m_GravityScale = 1f;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
    }
}
