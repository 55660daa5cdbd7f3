// Stand-in for the ad service's "more apps" button manager: keeps whether the button is shown, nothing is drawn.
using UnityEngine;

namespace WorldMap.UI
{
    /// <summary>
    /// Made on first use as a component of its own object.
    /// </summary>
    public class MoreAppsManager : MonoBehaviour
    {
        private static MoreAppsManager s_Instance;

        private bool m_IsButtonShown;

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

        public bool IsButtonShown { get { return m_IsButtonShown; } }

        public void ShowMoreAppsButton(string location, string buttonPrefabPath)
        {
            m_IsButtonShown = true;
        }

        public void HideMoreAppsButton()
        {
            m_IsButtonShown = false;
        }

        public void HideMoreAppsButtonImmediately()
        {
            m_IsButtonShown = false;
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
