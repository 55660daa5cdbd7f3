// Stand-in for the internet reachability service: there is no network here, so the internet is never reachable.
namespace WorldMap.UI
{
    public class LandanoInternetReachability
    {
        private static LandanoInternetReachability s_Instance;

        public static LandanoInternetReachability Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new LandanoInternetReachability();
                }
                return s_Instance;
            }
        }

        public bool IsInternetReachable { get { return false; } }
    }
}
