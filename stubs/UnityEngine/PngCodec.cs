// Stand-in helper (no Unity API) for Texture2D.EncodeToPNG/LoadImage: 8-bit PNG through System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class PngCodec
    {
        private static readonly byte[] SIGNATURE = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] s_CrcTable;

        // RGBA bytes, top row first, to an 8-bit RGBA PNG (no filtering).
        internal static byte[] Encode(int width, int height, byte[] rgba)
        {
            MemoryStream output = new MemoryStream();
            output.Write(SIGNATURE, 0, SIGNATURE.Length);

            byte[] header = new byte[13];
            WriteUInt32(header, 0, (uint)width);
            WriteUInt32(header, 4, (uint)height);
            header[8] = 8;   // bit depth
            header[9] = 6;   // color type RGBA
            WriteChunk(output, "IHDR", header);

            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                int stride = width * 4;
                for (int y = 0; y < height; y++)
                {
                    zlib.WriteByte(0);   // filter: none
                    zlib.Write(rgba, y * stride, stride);
                }
            }
            WriteChunk(output, "IDAT", compressed.ToArray());
            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        // An 8-bit, non-interlaced, unfiltered RGBA PNG, as Encode writes it, to RGBA bytes, top row first;
        // null for anything else.
        internal static byte[] Decode(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null || data.Length < 8) return null;
            for (int i = 0; i < SIGNATURE.Length; i++)
            {
                if (data[i] != SIGNATURE[i]) return null;
            }

            bool rgba8 = false;
            MemoryStream idat = new MemoryStream();
            int pos = 8;
            while (pos + 8 <= data.Length)
            {
                int length = (int)ReadUInt32(data, pos);
                string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                int body = pos + 8;
                if (length < 0 || body + length > data.Length) return null;
                if (type == "IHDR")
                {
                    width = (int)ReadUInt32(data, body);
                    height = (int)ReadUInt32(data, body + 4);
                    // Only non-interlaced 8-bit RGBA passes this check, while Unity's
                    // Texture2D.LoadImage also reads other PNG color types, such as RGB or
                    // grayscale, and JPG data.
                    rgba8 = data[body + 8] == 8 && data[body + 9] == 6 && data[body + 12] == 0;
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, body, length);
                }
                else if (type == "IEND")
                {
                    break;
                }
                pos = body + length + 4;
            }
            if (!rgba8 || width <= 0 || height <= 0) return null;

            int stride = width * 4;
            byte[] raw = new byte[(stride + 1) * height];
            try
            {
                idat.Position = 0;
                using (ZLibStream zlib = new ZLibStream(idat, CompressionMode.Decompress))
                {
                    int read = 0;
                    while (read < raw.Length)
                    {
                        int n = zlib.Read(raw, read, raw.Length - read);
                        if (n <= 0) return null;
                        read += n;
                    }
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }

            byte[] rgba = new byte[stride * height];
            for (int y = 0; y < height; y++)
            {
                // Any row filter other than none makes the whole decode return null, while Unity's
                // LoadImage decodes filtered PNGs as ordinary image tools write them.
                if (raw[y * (stride + 1)] != 0) return null;
                Array.Copy(raw, y * (stride + 1) + 1, rgba, y * stride, stride);
            }
            return rgba;
        }

        private static void WriteChunk(Stream output, string type, byte[] body)
        {
            byte[] lengthBytes = new byte[4];
            WriteUInt32(lengthBytes, 0, (uint)body.Length);
            output.Write(lengthBytes, 0, 4);
            byte[] typeAndBody = new byte[4 + body.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndBody, 0);
            Array.Copy(body, 0, typeAndBody, 4, body.Length);
            output.Write(typeAndBody, 0, typeAndBody.Length);
            byte[] crc = new byte[4];
            WriteUInt32(crc, 0, Crc32(typeAndBody));
            output.Write(crc, 0, 4);
        }

        private static uint Crc32(byte[] bytes)
        {
            if (s_CrcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_CrcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in bytes) crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        private static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint ReadUInt32(byte[] buffer, int offset)
        {
            return ((uint)buffer[offset] << 24) | ((uint)buffer[offset + 1] << 16) | ((uint)buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }
}
