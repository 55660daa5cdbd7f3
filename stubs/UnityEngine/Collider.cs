// Stand-in for Unity's Collider: a 3D collider whose world bounds answer ray casts (no physics simulation).
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // World-space AABB; empty when the collider is disabled or its GameObject inactive, as in Unity.
        public Bounds bounds
        {
            get
            {
                if (!IsLive) return new Bounds();
                return GetWorldBounds();
            }
        }

        internal bool IsLive
        {
            get { return this != null && m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        // The shape's world AABB; a plain Collider is a point at its transform.
        internal virtual Bounds GetWorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!IsLive) return false;
            float distance;
            Vector3 normal;
            if (!GetWorldBounds().IntersectRay(ray, out distance, out normal) || distance > maxDistance) return false;
            hitInfo.m_Point = ray.GetPoint(distance);
            hitInfo.m_Normal = normal;
            hitInfo.m_Distance = distance;
            hitInfo.m_Collider = this;
            return true;
        }
    }
}
