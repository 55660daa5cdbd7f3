// Stand-in for the interstitial ad service wrapper: no ads here, each request is written to the log.
using UnityEngine;

public class CBWrapper
{
    /// <summary>
    /// Asks for an interstitial ad at the named location.
    /// </summary>
    public static void ShowInterstitial(string location)
    {
        Debug.Log("CBWrapper: interstitial requested at " + location + " (no ads here).");
    }
}
