// Stand-in for Unity's Texture2D: pixels kept in memory (row 0 at the bottom), read and written by the code,
// with PNG encoding and decoding for saving to and loading from disk.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        [SerializeField] private Color[] m_Pixels;

        // A blank placeholder (Resources: art that does not exist).
        private Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        // Every format keeps 8-bit RGBA here.
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Allocate(width, height);
        }

        private void Allocate(int width, int height)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Pixels = new Color[m_Width * m_Height];
        }

        // Coordinates outside the texture wrap or clamp by wrapMode.
        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }

        private int Wrap(int value, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return Mathf.Clamp(value, 0, size - 1);
            int r = value % size;
            return r < 0 ? r + size : r;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Store(color);
        }

        // Row by row from the bottom-left.
        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, m_Width, m_Height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int row = 0; row < blockHeight; row++)
            {
                for (int col = 0; col < blockWidth; col++)
                {
                    m_Pixels[(y + row) * m_Width + x + col] = Store(colors[row * blockWidth + col]);
                }
            }
        }

        private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
            {
                throw new ArgumentException("Texture2D pixel block out of bounds");
            }
        }

        // 256 levels per channel.
        private static Color Store(Color c)
        {
            return new Color(Quantize(c.r), Quantize(c.g), Quantize(c.b), Quantize(c.a));
        }

        private static float Quantize(float v)
        {
            return ToByte(v) / 255f;
        }

        private static byte ToByte(float v)
        {
            return (byte)Math.Round(Mathf.Clamp01(v) * 255f);
        }

        // Uploads to the GPU in Unity; the pixels here are already what is read back.
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false)
        {
        }

        // Nothing renders into a RenderTexture here: the block read is blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int row = 0; row < (int)source.height; row++)
            {
                for (int col = 0; col < (int)source.width; col++) SetPixel(destX + col, destY + row, Color.clear);
            }
        }

        // An 8-bit RGBA PNG, top row first.
        public byte[] EncodeToPNG()
        {
            byte[] rgba = new byte[m_Width * m_Height * 4];
            for (int y = 0; y < m_Height; y++)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    Color c = m_Pixels[(m_Height - 1 - y) * m_Width + x];
                    int i = (y * m_Width + x) * 4;
                    rgba[i] = ToByte(c.r);
                    rgba[i + 1] = ToByte(c.g);
                    rgba[i + 2] = ToByte(c.b);
                    rgba[i + 3] = ToByte(c.a);
                }
            }
            return PngCodec.Encode(m_Width, m_Height, rgba);
        }

        // Replaces size and pixels with the PNG's; false (and the texture unchanged) when it can't be read.
        public bool LoadImage(byte[] data)
        {
            int width, height;
            byte[] rgba = PngCodec.Decode(data, out width, out height);
            if (rgba == null) return false;
            Allocate(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    m_Pixels[(height - 1 - y) * width + x] = Store(new Color(rgba[i] / 255f, rgba[i + 1] / 255f, rgba[i + 2] / 255f, rgba[i + 3] / 255f));
                }
            }
            return true;
        }
    }
}
