// Stand-in for the native web view: no browser here, the page asked for is written to the log.
using UnityEngine;

namespace WorldMap.UI
{
    public class NativeWebViewManager
    {
        public static void NativeWebViewShowView(string url)
        {
            Debug.Log("NativeWebViewManager: web view asked to show " + url + " (no browser here).");
        }
    }
}
