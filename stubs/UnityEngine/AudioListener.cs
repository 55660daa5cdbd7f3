// Stand-in for Unity's AudioListener: the global volume and pause (nothing is heard).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;
        private static bool s_Pause;

        public static float volume { get { return s_Volume; } set { s_Volume = value; } }
        public static bool pause { get { return s_Pause; } set { s_Pause = value; } }

        // For Engine.Reset.
        internal static void ResetAll()
        {
            s_Volume = 1f;
            s_Pause = false;
        }
    }
}
