// Stand-in for Unity's MeshFilter: the mesh a MeshRenderer draws (its own copy once mesh is read).
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        // The copy this filter made of a shared mesh, as Unity does on first access of mesh.
        private Mesh m_Instance;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && m_Mesh != m_Instance)
                {
                    m_Instance = (Mesh)Instantiate(m_Mesh);
                    m_Mesh = m_Instance;
                }
                else if (m_Mesh == null)
                {
                    m_Instance = new Mesh();
                    m_Mesh = m_Instance;
                }
                return m_Instance;
            }
            set
            {
                m_Mesh = value;
                m_Instance = value;
            }
        }
    }
}
