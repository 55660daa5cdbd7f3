// Stand-in for Unity's TextAsset: the text and bytes of a file from the Resources folder.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        [SerializeField] private byte[] m_Bytes = new byte[0];

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        // UTF-8, without a byte order mark.
        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }

        public byte[] bytes { get { return m_Bytes; } }

        public override string ToString()
        {
            return text;
        }
    }
}
