// Stand-in for Unity's RenderTexture: a texture that can be a render target; nothing renders into it here,
// but Graphics.Blit copies pixels into it and Texture2D.ReadPixels reads them back.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private static RenderTexture s_Active;

        [SerializeField] private int m_Depth;
        private Color[] m_Pixels;

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            m_Depth = depth;
        }

        public int depth { get { return m_Depth; } set { m_Depth = value; } }

        // The target that ReadPixels reads from.
        public static RenderTexture active { get { return s_Active; } set { s_Active = value; } }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        // Gives the texture back; its contents are dropped.
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null) return;
            temp.m_Pixels = null;
            if (s_Active == temp) s_Active = null;
        }

        // Blank (transparent black) until something is blitted in.
        internal Color GetPixel(int x, int y)
        {
            if (m_Pixels == null || x < 0 || y < 0 || x >= m_Width || y >= m_Height) return Color.clear;
            return m_Pixels[y * m_Width + x];
        }

        internal void SetPixels(Color[] pixels)
        {
            m_Pixels = pixels;
        }
    }
}
