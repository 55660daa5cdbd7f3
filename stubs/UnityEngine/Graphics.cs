// Stand-in for Unity's Graphics: no shaders run; a blit copies the source's pixels (nearest, scaled to fit).
namespace UnityEngine
{
    public class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            Copy(source, dest);
        }

        // The material's shader does not run here: a plain copy.
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            Copy(source, dest);
        }

        // The taps are not sampled and averaged here: a plain copy.
        public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets)
        {
            Copy(source, dest);
        }

        // A null destination is the screen, which holds nothing.
        private static void Copy(Texture source, RenderTexture dest)
        {
            if (source == null || dest == null || dest.width <= 0 || dest.height <= 0 || source.width <= 0 || source.height <= 0) return;
            Texture2D texture = source as Texture2D;
            RenderTexture target = source as RenderTexture;
            Color[] pixels = new Color[dest.width * dest.height];
            for (int y = 0; y < dest.height; y++)
            {
                int sy = y * source.height / dest.height;
                for (int x = 0; x < dest.width; x++)
                {
                    int sx = x * source.width / dest.width;
                    pixels[y * dest.width + x] = texture != null ? texture.GetPixel(sx, sy) : target != null ? target.GetPixel(sx, sy) : Color.clear;
                }
            }
            dest.SetPixels(pixels);
        }
    }
}
