// Stand-in for Unity's Renderer: draws nothing; keeps its materials (a per-renderer instance made on first
// access of material, as in Unity) and gives world bounds from the transform.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        // The material instances this renderer made for itself, by slot (a clone of the renderer makes its own).
        private Material[] m_Instances = new Material[0];

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] materials = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                materials[0] = value;
                m_Materials = materials;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // The renderer's own copy of its first material, made on first access and used by the renderer from
        // then on. A renderer with no material gets a default one, as every renderer of a scene has one.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                return Instance(0);
            }
            set
            {
                // The assigned material becomes the renderer's own.
                sharedMaterial = value;
                if (m_Instances.Length != m_Materials.Length) System.Array.Resize(ref m_Instances, m_Materials.Length);
                m_Instances[0] = value;
            }
        }

        // Every material, each instantiated for this renderer as material does for the first.
        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++) result[i] = Instance(i);
                return result;
            }
            set { sharedMaterials = value; }
        }

        private Material Instance(int slot)
        {
            if (m_Instances.Length != m_Materials.Length) System.Array.Resize(ref m_Instances, m_Materials.Length);
            Material shared = m_Materials[slot];
            if (m_Instances[slot] == null || shared != m_Instances[slot])
            {
                Material instance = shared != null ? new Material(shared) : new Material(Shader.Find("Diffuse"));
                if (shared != null) instance.name = shared.name + " (Instance)";
                m_Instances[slot] = instance;
                m_Materials[slot] = instance;
            }
            return m_Instances[slot];
        }

        // World AABB of the local bounds taken through the transform (position, rotation, scale).
        public Bounds bounds
        {
            get
            {
                Bounds local = GetLocalBounds();
                Vector3 half = local.extents;
                Bounds result = new Bounds(transform.TransformPoint(local.center - half), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
                    result.Encapsulate(transform.TransformPoint(local.center + corner));
                }
                return result;
            }
        }

        // The drawn shape in local space; a plain renderer is a unit quad, like a sprite or a plane of the 2D scene.
        internal virtual Bounds GetLocalBounds()
        {
            return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
        }
    }
}
