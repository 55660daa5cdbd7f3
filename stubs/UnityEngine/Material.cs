// Stand-in for Unity's Material: a shader and its named properties (color, floats, textures and their scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        // Unset, the color reads white, like Unity's default for _Color.
        private Color m_Color = Color.white;
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> m_TextureScales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
        }

        // A copy of the source's shader and properties.
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_Color = source.m_Color;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_TextureScales = new Dictionary<string, Vector2>(source.m_TextureScales);
            name = source.name;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        public Color color { get { return m_Color; } set { m_Color = value; } }

        public Texture mainTexture
        {
            get
            {
                Texture value;
                return m_Textures.TryGetValue("_MainTex", out value) ? value : null;
            }
            set { SetTexture("_MainTex", value); }
        }

        // Set properties, and the main color and texture every placeholder shader has.
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex" || m_Floats.ContainsKey(propertyName)
                || m_Textures.ContainsKey(propertyName) || m_TextureScales.ContainsKey(propertyName);
        }

        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

        public void SetTexture(string propertyName, Texture value) { m_Textures[propertyName] = value; }

        public void SetTextureScale(string propertyName, Vector2 scale) { m_TextureScales[propertyName] = scale; }
    }
}
