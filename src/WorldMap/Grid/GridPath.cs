/*
 * An ordered list of grid nodes, filled by FindPath from the goal back and then reversed, plus the
 * name of the place it leads to. BuildPath turns the node positions into points at z = 0 and hands
 * them to PathBuilder.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldMap.Grid
{
    public class GridPath
    {
        protected List<GridNode> m_NodeList = new List<GridNode>();
        protected string m_Destination = string.Empty;

        //---------------PROPERTIES------------------------
        public string Destination
        {
            get { return m_Destination; }
            set { m_Destination = value; }
        }

        public int NodeCount
        {
            get
            {
                return (m_NodeList == null) ? 0 : m_NodeList.Count;
            }
        }

        //---------------PUBLIC_METHODS------------------------
        public void AddNode(GridNode node)
        {
            m_NodeList.Add(node);
        }

        public void ReversePath()
        {
            m_NodeList.Reverse();
        }
        
        /// <summary>
        /// isFillWithPoints is passed through unchanged to PathBuilder.BuildPath.
        /// </summary>
        public Path.Path BuildPath(bool isFillWithPoints = true)
        {
            var points = new Vector3[m_NodeList.Count];
            for(int i = 0; i < m_NodeList.Count; i++)
            {
                points[i] = new Vector3(m_NodeList[i].Position.x, m_NodeList[i].Position.y, 0);
            }

            return Path.PathBuilder.BuildPath(points, isFillWithPoints);
        }
    }
}
