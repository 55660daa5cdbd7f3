// Stand-in for Unity's LineRenderer: its points (nothing is drawn, widths are not kept); bounds enclose the points.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[] { Vector3.zero, new Vector3(0f, 0f, 1f) };
        [SerializeField] private bool m_UseWorldSpace = true;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] positions = (Vector3[])m_Positions.Clone();
                System.Array.Resize(ref positions, System.Math.Max(0, value));
                m_Positions = positions;
            }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) return;
            m_Positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
        }

        // The points in local space (world points are brought into the transform's space).
        internal override Bounds GetLocalBounds()
        {
            if (m_Positions.Length == 0) return new Bounds();
            Bounds b = new Bounds(ToLocal(m_Positions[0]), Vector3.zero);
            for (int i = 1; i < m_Positions.Length; i++) b.Encapsulate(ToLocal(m_Positions[i]));
            return b;
        }

        private Vector3 ToLocal(Vector3 point)
        {
            return m_UseWorldSpace ? transform.InverseTransformPoint(point) : point;
        }
    }
}
