// Stand-in for Unity's Collider2D: a 2D shape in the transform's space for point tests, bounds and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector2 m_Offset = Vector2.zero;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        // The Rigidbody2D this collider moves with: on its GameObject or a parent.
        public Rigidbody2D attachedRigidbody
        {
            get { return gameObject != null ? gameObject.GetComponentInParent<Rigidbody2D>() : null; }
        }

        // World AABB; z is the transform's z with no depth. Empty when disabled or inactive, as in Unity.
        public Bounds bounds
        {
            get
            {
                if (!IsLive) return new Bounds();
                Vector2[] corners = GetWorldOutline();
                float z = transform.position.z;
                if (corners.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Bounds b = new Bounds(new Vector3(corners[0].x, corners[0].y, z), Vector3.zero);
                for (int i = 1; i < corners.Length; i++) b.Encapsulate(new Vector3(corners[i].x, corners[i].y, z));
                return b;
            }
        }

        internal bool IsLive
        {
            get { return this != null && enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        // Whether the world point lies inside the shape; false when disabled or inactive.
        public bool OverlapPoint(Vector2 point)
        {
            if (!IsLive) return false;
            return ContainsLocal(ToShapeSpace(point));
        }

        // World point to the shape's space: the transform's local space less the offset.
        internal Vector2 ToShapeSpace(Vector2 worldPoint)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(worldPoint.x, worldPoint.y, transform.position.z));
            return new Vector2(local.x - m_Offset.x, local.y - m_Offset.y);
        }

        internal Vector2 ToWorld(Vector2 shapePoint)
        {
            return transform.TransformPoint(new Vector3(shapePoint.x + m_Offset.x, shapePoint.y + m_Offset.y, 0f));
        }

        // Point test in shape space (offset removed); a plain Collider2D has no area.
        internal virtual bool ContainsLocal(Vector2 point)
        {
            return false;
        }

        // Points whose AABB is the shape's world bounds.
        internal virtual Vector2[] GetWorldOutline()
        {
            return new Vector2[] { ToWorld(Vector2.zero) };
        }

        // Enabled 2D colliders on active scene objects.
        internal static List<Collider2D> GetLive()
        {
            return SceneComponents.Live<Collider2D>().FindAll(c => c.enabled);
        }
    }
}
