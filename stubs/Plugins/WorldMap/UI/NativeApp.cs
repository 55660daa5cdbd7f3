// Stand-in for the native app bridge that reports the URL the app was opened with: keeps the listener; only a test can deliver a URL.
using UnityEngine;

namespace WorldMap.UI
{
    /// <summary>
    /// The listener gets "OnOpenUrl" with the URL when the app is opened through one.
    /// </summary>
    public class NativeApp
    {
        private static MonoBehaviour s_Listener;

        public static void SetListener(MonoBehaviour listener)
        {
            s_Listener = listener;
        }

        #region Stand-in only, for tests
        /// <summary>
        /// Does what opening the app through a URL does: sends it to the listener.
        /// </summary>
        public static void OpenUrlForTest(string url)
        {
            if (s_Listener != null)
            {
                s_Listener.gameObject.SendMessage("OnOpenUrl", url);
            }
        }
        #endregion
    }
}
