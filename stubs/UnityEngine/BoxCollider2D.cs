// Stand-in for Unity's BoxCollider2D: a box of the given size around the offset, in the transform's space.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override bool ContainsLocal(Vector2 point)
        {
            return System.Math.Abs(point.x) <= m_Size.x * 0.5f && System.Math.Abs(point.y) <= m_Size.y * 0.5f;
        }

        internal override Vector2[] GetWorldOutline()
        {
            float hx = m_Size.x * 0.5f, hy = m_Size.y * 0.5f;
            return new Vector2[]
            {
                ToWorld(new Vector2(-hx, -hy)), ToWorld(new Vector2(hx, -hy)),
                ToWorld(new Vector2(hx, hy)), ToWorld(new Vector2(-hx, hy)),
            };
        }
    }
}
