// Stand-in for Unity's Screen: a settable screen size (default 1024x768, an iPad in landscape).
namespace UnityEngine
{
    public class Screen
    {
        private const int DEFAULT_WIDTH = 1024;
        private const int DEFAULT_HEIGHT = 768;

        private static int s_Width = DEFAULT_WIDTH;
        private static int s_Height = DEFAULT_HEIGHT;

        public static int width { get { return s_Width; } set { s_Width = value; } }
        public static int height { get { return s_Height; } set { s_Height = value; } }

        internal static void ResetScreen()
        {
            s_Width = DEFAULT_WIDTH;
            s_Height = DEFAULT_HEIGHT;
        }
    }
}
