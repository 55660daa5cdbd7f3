// Stand-in for Unity's GUISkin: the styles GUI elements use by default.
namespace UnityEngine
{
    public class GUISkin : Object
    {
        private GUIStyle m_Button = new GUIStyle();

        public GUIStyle button { get { return m_Button; } set { m_Button = value; } }
    }
}
