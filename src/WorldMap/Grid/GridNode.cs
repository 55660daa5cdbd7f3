/*
 * A grid cell or location point holding a position, an availability flag and a list of outgoing
 * connections. RetrieveConnection links a pair in both directions, while connection lookup and
 * removal match nodes by their i, j indices rather than by reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldMap.Grid
{
    public class GridNode
    {
        protected Vector2 m_Position = Vector2.zero;
        protected List<GridConnection> m_Connections = new List<GridConnection>();
        protected bool m_IsNodeAvailable = true;

        /// <summary>
        /// Column and row in the owning grid array; nodes made outside the array keep both at 0.
        /// </summary>
        public int i;
        public int j;

        //-----------------PROPERTIES---------------------------
        public Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public virtual bool IsNodeAvailable
        {
            get { return m_IsNodeAvailable; }
            set { m_IsNodeAvailable = value; }
        }

        public List<GridConnection> GridConnections
        {
            get { return m_Connections; }
        }
        
        /// <summary>
        /// Adds at most one connection per target, as judged by IsNodeAlreadyConnected's index
        /// comparison.
        /// </summary>
        public void AddConnection(GridNode connectionNode)
        {
            if(!IsNodeAlreadyConnected(connectionNode))
            {
                GridConnection connection = new GridConnection(this, connectionNode);
                m_Connections.Add(connection);               
            }
        }
        
        /// <summary>
        /// Links (row, column+1) and (row+1, column-1 to column+1); run over every node with
        /// two-way links, these four directions connect all eight neighbours.
        /// </summary>
        public void RetrieveSiblings(GridNode[,] grid, int row, int column)
        {
            RetrieveConnection(grid, row, column+1);

            RetrieveConnection(grid, row+1, column-1);
            RetrieveConnection(grid, row+1, column);
            RetrieveConnection(grid, row+1, column+1);
        }        
        
        public void ClearAllConnections()
        {
            m_Connections.Clear();
        }

        /// <summary>
        /// Matches targets by i and j, not by reference.
        /// </summary>
        public void RemoveConnectionNode(GridNode node)
        {
            for(int i = 0; i < m_Connections.Count; i++)
            {
                if(m_Connections[i].ToNode.j == node.j && m_Connections[i].ToNode.i == node.i)
                {
                    m_Connections.Remove(m_Connections[i]);
                }
            }
        }

        /// <summary>
        /// Links the node to all eight neighbours: RetrieveSiblings covers four, the calls below
        /// the other four.
        /// </summary>
        public void ReconnectNodeConnections(GridNode[,] nodes )
        {
            RetrieveSiblings(nodes, i, j);
            
            RetrieveConnection(nodes, i-1, j+1);
            RetrieveConnection(nodes, i-1, j-1);
            RetrieveConnection(nodes, i-1, j);
            RetrieveConnection(nodes, i, j-1);
        }

        /// <summary>
        /// Out-of-range indices and unavailable neighbours are skipped; only the neighbour's
        /// availability is checked.
        /// </summary>
        private void RetrieveConnection(GridNode[,] grid, int row, int column)
        {
            if( row >= 0 && row < grid.GetLength(0) && 
                column >= 0 && column < grid.GetLength(1) && grid[row,column].IsNodeAvailable)
            {
                AddConnection(grid[row,column]);
                grid[row,column].AddConnection(this);
            }
        }

        private bool IsNodeAlreadyConnected(GridNode endNode)
        {
            foreach(var connection  in m_Connections)
            {
                if(connection.ToNode.j == endNode.j && connection.ToNode.i == endNode.i)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
