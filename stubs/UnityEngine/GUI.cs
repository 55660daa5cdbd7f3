// Stand-in for Unity's GUI: immediate-mode GUI that draws nothing and is never clicked.
namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        private static GUISkin s_Skin;
        private static Color s_ContentColor = Color.white;

        public static GUISkin skin
        {
            get
            {
                if (s_Skin == null) s_Skin = new GUISkin();
                return s_Skin;
            }
            set { s_Skin = value; }
        }

        public static Color contentColor { get { return s_ContentColor; } set { s_ContentColor = value; } }

        // No pointer ever presses it.
        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static bool Button(Rect position, GUIContent content)
        {
            return false;
        }
    }
}
