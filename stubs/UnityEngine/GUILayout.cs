// Stand-in for Unity's GUILayout: automatic-layout GUI that draws nothing and is never clicked.
namespace UnityEngine
{
    public class GUILayout
    {
        // Runs the window's contents and keeps it where it is.
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            // The window function runs at once, inside this call, while Unity calls window
            // functions after the OnGUI code that asked for the windows.
            func(id);
            return screenRect;
        }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            func(id);
            return screenRect;
        }

        // Nothing scrolls: the position stays.
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            return false;
        }

        // Nothing clicks it: the value stays.
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options)
        {
            return value;
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            return value;
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption("stretchWidth", expand ? 1 : 0);
        }
    }
}
