// Stand-in for Unity's Debug: log messages to the console and to the Application log callbacks.
using System;

namespace UnityEngine
{
    public class Debug
    {
        private static bool s_InCallback;

        public static void Log(object message) { Write(LogType.Log, ToText(message), ""); }
        /// <summary>
        /// The context argument is ignored in this stub, while Unity uses it to link the console
        /// entry to that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, ToText(message), ""); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, ToText(message), Environment.StackTrace); }
        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        private static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        // The console gets warnings, errors and exceptions marked; a callback that logs again only
        // reaches the console.
        private static void Write(LogType type, string message, string stackTrace)
        {
            switch (type)
            {
                case LogType.Log: Console.WriteLine(message); break;
                case LogType.Exception: Console.WriteLine(type + ": " + message + Environment.NewLine + stackTrace); break;
                default: Console.WriteLine(type + ": " + message); break;
            }
            if (s_InCallback) return;
            s_InCallback = true;
            try
            {
                Application.CallLogCallbacks(message, stackTrace, type);
            }
            finally
            {
                s_InCallback = false;
            }
        }
    }
}
