// Stand-in for Unity's Rigidbody2D: no simulation; its presence lets 2D trigger messages be sent.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private bool m_IsKinematic;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
    }
}
