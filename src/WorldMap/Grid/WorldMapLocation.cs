/*
 * Marks a scene object as a named map location that the grid manager links into its node graph.
 */
using UnityEngine;

namespace WorldMap.Grid
{
    public class WorldMapLocation : MonoBehaviour
    {
        [SerializeField] protected string m_LocationID = string.Empty;

        public string LocationID
        {
            get { return m_LocationID; }
        }
    }
}
