// Stand-in for Unity's GUIStyle: how GUI elements would look (nothing is drawn).
namespace UnityEngine
{
    public class GUIStyle
    {
        private GUIStyleState m_Normal = new GUIStyleState();

        public int fontSize;

        public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
    }
}
