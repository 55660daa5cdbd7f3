// Stand-in for Unity's Application: log callbacks, a settable persistentDataPath, platform facts, OpenURL and
// Quit; with LogType and RuntimePlatform.
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static readonly string DEFAULT_PERSISTENT_DATA_PATH = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn", "PersistentData");

        private static LogCallback s_RegisteredLogCallback;
        private static string s_PersistentDataPath = DEFAULT_PERSISTENT_DATA_PATH;
        private static RuntimePlatform s_Platform = RuntimePlatform.IPhonePlayer;

        public static event LogCallback logMessageReceived;

        // The old single-handler API: replaces the previous handler; null removes it.
        public static void RegisterLogCallback(LogCallback handler)
        {
            s_RegisteredLogCallback = handler;
        }

        internal static void CallLogCallbacks(string condition, string stackTrace, LogType type)
        {
            if (s_RegisteredLogCallback != null) s_RegisteredLogCallback(condition, stackTrace, type);
            if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
        }

        // Settable here (stand-in); the folder exists once asked for.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        public static bool isPlaying { get { return true; } }

        // Settable here (stand-in); the game is an iOS one.
        public static RuntimePlatform platform { get { return s_Platform; } set { s_Platform = value; } }

        // No browser here: the request is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        // Sends OnApplicationQuit and sets Engine.QuitRequested for the host.
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.RequestQuit();
        }

        internal static void ResetApplication()
        {
            s_RegisteredLogCallback = null;
            logMessageReceived = null;
            s_PersistentDataPath = DEFAULT_PERSISTENT_DATA_PATH;
            s_Platform = RuntimePlatform.IPhonePlayer;
        }
    }
}
