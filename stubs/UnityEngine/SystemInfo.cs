// Stand-in for Unity's SystemInfo: device facts, settable here, defaulting to an iPad; with DeviceType.
namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public class SystemInfo
    {
        private static bool s_SupportsImageEffects = true;
        private static DeviceType s_DeviceType = DeviceType.Handheld;
        private static string s_DeviceModel = "iPad";

        /// <summary>
        /// Settable here; in Unity these are read-only and report the real device.
        /// </summary>
        public static bool supportsImageEffects { get { return s_SupportsImageEffects; } set { s_SupportsImageEffects = value; } }
        public static DeviceType deviceType { get { return s_DeviceType; } set { s_DeviceType = value; } }
        public static string deviceModel { get { return s_DeviceModel; } set { s_DeviceModel = value; } }
    }
}
