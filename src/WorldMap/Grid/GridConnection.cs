/*
 * Directed edge between two grid nodes whose cost is the straight-line distance between their
 * positions, computed once in the constructor. Example: nodes at (0,0) and (3,4) give a cost of 5,
 * and moving a node later leaves that cost unchanged.
 */
namespace WorldMap.Grid
{
	using UnityEngine;

	public class GridConnection
	{
		#region Members
		protected GridNode	m_StartingNode;
        protected GridNode  m_EndNode;
		protected float		m_Cost = -1f;
        #endregion

        public GridConnection(GridNode startNode, GridNode endNode)
        {
            m_StartingNode = startNode;
            m_EndNode = endNode;
            m_Cost = Vector2.Distance(startNode.Position, endNode.Position);
        }

        #region Properties
        public float Cost
		{
			get
			{
				return m_Cost;
			}
		} 

		public GridNode FromNode
		{
			get
			{
				return m_StartingNode;
			}
		}
        
		public GridNode ToNode
		{
			get
			{
				return m_EndNode;
			}
		}
        #endregion
    }
}
