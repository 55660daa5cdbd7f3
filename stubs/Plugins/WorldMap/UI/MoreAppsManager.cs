// Stand-in for the ad service's "more apps" button manager: nothing is shown or drawn.
using UnityEngine;

namespace WorldMap.UI
{
    /// <summary>
    /// Made on first use as a component of its own object.
    /// </summary>
    public class MoreAppsManager : MonoBehaviour
    {
        private static MoreAppsManager s_Instance;

        public static MoreAppsManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new GameObject("MoreAppsManager").AddComponent<MoreAppsManager>();
                }
                return s_Instance;
            }
        }

        public void ShowMoreAppsButton(string location, string buttonPrefabPath)
        {
        }

        public void HideMoreAppsButton()
        {
        }

        public void HideMoreAppsButtonImmediately()
        {
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(s_Instance, this))
            {
                s_Instance = null;
            }
        }
    }
}
