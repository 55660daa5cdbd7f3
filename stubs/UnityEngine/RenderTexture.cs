// Stand-in for Unity's RenderTexture: a texture that can be a render target; nothing renders into it here.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private static RenderTexture s_Active;

        [SerializeField] private int m_Depth;

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            m_Depth = depth;
        }

        public int depth { get { return m_Depth; } set { m_Depth = value; } }

        public static RenderTexture active { get { return s_Active; } set { s_Active = value; } }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        // Gives the texture back.
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null) return;
            if (s_Active == temp) s_Active = null;
        }
    }
}
