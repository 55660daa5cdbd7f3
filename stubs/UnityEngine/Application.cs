// Stand-in for Unity's Application: the log callback and a settable persistentDataPath; with LogType.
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

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static readonly string DEFAULT_PERSISTENT_DATA_PATH = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn", "PersistentData");

        private static LogCallback s_RegisteredLogCallback;
        private static string s_PersistentDataPath = DEFAULT_PERSISTENT_DATA_PATH;

        // The old single-handler API: replaces the previous handler; null removes it.
        public static void RegisterLogCallback(LogCallback handler)
        {
            s_RegisteredLogCallback = handler;
        }

        internal static void CallLogCallbacks(string condition, string stackTrace, LogType type)
        {
            if (s_RegisteredLogCallback != null) s_RegisteredLogCallback(condition, stackTrace, type);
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

        internal static void ResetApplication()
        {
            s_RegisteredLogCallback = null;
            s_PersistentDataPath = DEFAULT_PERSISTENT_DATA_PATH;
        }
    }
}
