// Stand-in for the native app bridge that reports the URL the app was opened with: keeps the listener; no URL comes here.
using UnityEngine;

namespace WorldMap.UI
{
    /// <summary>
    /// The listener would get "OnOpenUrl" with the URL when the app is opened through one.
    /// </summary>
    public class NativeApp
    {
        private static MonoBehaviour s_Listener;

        public static void SetListener(MonoBehaviour listener)
        {
            s_Listener = listener;
        }
    }
}
