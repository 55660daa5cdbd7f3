/*
 * Builds a grid of path nodes over a 2D map, records which cells are blocked by solid colliders,
 * links named locations into the grid and finds routes with an A* search. InitializeFromEditor
 * lays out the cells and stores their availability in the serialized m_NodeAvailabilities. At run
 * time, Initialize rebuilds the node array from that table, links each node to its available
 * neighbours and attaches every tagged location; it refuses to run until the editor pass has set
 * m_IsGridInitialized. FindPath and MoveTo then search the graph, reusing shared open and closed
 * lists that each search clears first. Solid objects can cut nodes out with
 * DisconnectNodesForSolidObject and restore them with ReconnectNodes.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using WorldMap.Entities.Components;
using WorldMap.Path;

namespace WorldMap.Grid
{
    public class GridManager : MonoBehaviour
    {
        //---------------INNER_CLASS---------------------   
        [System.Serializable]
        public class GridRow : SerializableList<bool> { }

        /// <summary>
        /// Availability table kept by Unity serialization: one GridRow per x column, each holding
        /// one bool per y, read back with the same x, y indices as m_Grid.
        /// </summary>
        [System.Serializable]
        public class GridList : SerializableList<GridRow> { }

        /// <summary>
        /// Search bookkeeping for one node during FindPath: cheapest known cost from the start, the
        /// parent record that cost came through, and cost plus estimate used to order the open
        /// list.
        /// </summary>
        public class NodeRecord
        {
            public GridNode m_CurrentNode;
            public NodeRecord m_PreviousRecord;
            public float m_CostSoFar;
            public float m_EstimatedTotalCost;
            /// <summary>
            /// Straight-line distance to the goal, computed once when the record is made and reused
            /// whenever a cheaper route updates the total.
            /// </summary>
            public float m_Heuristic;
        }

        /// <summary>
        /// Pairs an extra node placed at a location's position with the ID of the entity standing
        /// there; an empty ID means the location is free.
        /// </summary>
        public class LocationNode
        {
            public GridNode m_LocationNode;
            public string m_EntityID;
        }

        //---------------CONSTANT------------------------   
        protected const string LOCATION_TAG = "WorldMapLocation"; 
        
        //---------------FIELDS--------------------------
        private static GridManager m_Instance = null;
        /// <summary>
        /// Spacing between neighbouring node centres in world units, and the cell size in every
        /// index calculation.
        /// </summary>
        [SerializeField] protected float m_GridDist = 50.0f;
        /// <summary>
        /// Written only by InitializeFromEditor and kept through serialization, so Initialize can
        /// rebuild the grid without repeating the collider tests.
        /// </summary>
        [SerializeField] protected GridList m_NodeAvailabilities = null;
        /// <summary>
        /// Serialized flag set at the end of InitializeFromEditor; while it is false, Initialize
        /// only logs an error.
        /// </summary>
        [SerializeField] protected bool m_IsGridInitialized = false;

        /// <summary>
        /// Indexed [x, y]; node [x, y] sits at m_FirstNodePosition plus (x+1, y+1) times
        /// m_GridDist, so no node lies on the grid's outer edge.
        /// </summary>
        protected GridNode[,] m_Grid = null;
        protected Dictionary<string, LocationNode> m_Locations = new Dictionary<string, LocationNode>();

        /// <summary>
        /// Shared by every FindPath call; the open list stays sorted by estimated total cost,
        /// lowest first.
        /// </summary>
        protected List<NodeRecord> m_OpenedNodeList = new List<NodeRecord>();
        protected List<NodeRecord> m_ClosedNodeList = new List<NodeRecord>();

        protected float m_GridWidth = 0.0f;
        protected float m_GridHeight = 0.0f;
        protected bool m_IsInitialized = false;
        /// <summary>
        /// The offset given to the last initialization, not the first node itself, which lies one
        /// m_GridDist further along each axis.
        /// </summary>
        protected Vector2 m_FirstNodePosition = Vector2.zero;

        //-----------------PROPERTIES---------------------------
        public static GridManager Instance
        {
            get
            {
                if(IsInstanceNull)
                {
                    GridManager.Initialize<GridManager>();
                }
                
                return m_Instance;
            }
        }

        public static bool IsInstanceNull
        {
            get { return GridManager.m_Instance == null; }
        }

        public GridNode[,] Grid
        {
            get { return m_Grid; }
        }

        public Dictionary<string, LocationNode> Locations
        {
            get { return m_Locations; }
        }

        public bool IsInitialized
        {
            get { return m_IsInitialized; }
        }

        public bool IsGridInitialized
        {
            get { return m_IsGridInitialized && m_Grid != null; }
        }

        public float GridNodeDistance
        {
            get { return m_GridDist; }
        }

        //---------------CLASS_METHODS---------------------
        public static void Initialize<T>() where T : GridManager
        {
            // Looks for an existing component of type T in the scene and only creates a new
            // GameObject carrying T if none is found, so a subclass can serve as the instance.
            // Does nothing once an instance is stored.
            if(GridManager.m_Instance == null)
            {
                GridManager.m_Instance = (GridManager)FindObjectOfType(typeof(T));
                
                if(GridManager.m_Instance == null)
                {
                    GridManager.m_Instance = new GameObject("GridManager").AddComponent<T>();
                }
            }
        }

        /// <summary>
        /// Unknown location names are ignored; an occupied location is overwritten after a warning,
        /// so the earlier occupant is no longer recorded.
        /// </summary>
        public void SetEntityLocation(string entityID, string location)
        {
            if(m_Locations.ContainsKey(location))
            {
                if(!string.IsNullOrEmpty(m_Locations[location].m_EntityID))
                {
                    Debug.LogWarning("the entity named " + m_Locations[location].m_EntityID + " already occupies the location named " + 
                        location + ", they might overlap");
                }

                m_Locations[location].m_EntityID = entityID;
            }
        }

        /// <summary>
        /// Returns the location node's position with z = 0, or Vector3.zero when the name is not a
        /// registered location.
        /// </summary>
        public Vector3 GetLocationPosition(string locationName)
        {
            if(m_Locations.ContainsKey(locationName))
            {
                return m_Locations[locationName].m_LocationNode.Position;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Frees the location only when the given entity is its recorded occupant, so a stale
        /// removal leaves another entity's claim in place.
        /// </summary>
        public void RemoveEntityLocation(string entityID, string location)
        {
            if(m_Locations.ContainsKey(location) && m_Locations[location].m_EntityID == entityID)
            {
                m_Locations[location].m_EntityID = string.Empty;
            }
        }
        
        /// <summary>
        /// Targets the location's own node, so the path ends on the location's position rather than
        /// on the nearest grid node. Returns null for an unregistered location and whenever
        /// FindPath does.
        /// </summary>
        public GridPath MoveTo(string location, GridNode startNode)
        {
            if(!m_Locations.ContainsKey(location))
            {
                Debug.LogWarning("Character could not move to location : " + location + ", No node has been assigned to this location");
                return null;
            }
            
            return FindPath(startNode, m_Locations[location].m_LocationNode, string.Empty);
        }

        /// <summary>
        /// A* over node connections, scored by connection cost so far plus straight-line distance
        /// to the goal. Returns null when start and goal are the same node or the goal is
        /// unreachable; otherwise the path lists every node from start to goal inclusive, with
        /// Destination set to the given string.
        /// </summary>
        public GridPath FindPath(GridNode startNode, GridNode goalNode, string destination = "")
        {
            if(startNode == goalNode)
            {
                return null;
            }

            // The lists are fields shared between calls, so leftovers from the previous search are
            // dropped before this one starts.
            m_OpenedNodeList.Clear();
            m_ClosedNodeList.Clear();

            NodeRecord startRecord = new NodeRecord();
            startRecord.m_CurrentNode = startNode;
            startRecord.m_CostSoFar = 0;
            startRecord.m_PreviousRecord = null;
            startRecord.m_Heuristic = FindEstimatedCost(startNode, goalNode);
            startRecord.m_EstimatedTotalCost = startRecord.m_CostSoFar + startRecord.m_Heuristic;
            m_OpenedNodeList.Add(startRecord);

            NodeRecord currentRecord = null;
            while(m_OpenedNodeList.Count > 0)
            {
                // The open list is kept sorted by estimated total cost (see AddToOpenedList), so
                // index 0 is the record with the lowest cost so far plus straight-line distance.
                currentRecord = FindLessCostRecord();
                m_OpenedNodeList.RemoveAt(0);

                if(currentRecord.m_CurrentNode == goalNode)
                    break;
                
                GridConnection[] connections = currentRecord.m_CurrentNode.GridConnections.ToArray();
                foreach(var connection in connections)
                {
                    GridNode endNode = connection.ToNode;
                    float connectionCost = currentRecord.m_CostSoFar + connection.Cost;

                    NodeRecord closedRecord = ClosedListContains(endNode);
                    NodeRecord openedRecord = OpenedListContains(endNode);
                    NodeRecord nodeRecord = null;
                    if(closedRecord != null)
                    {
                        nodeRecord = closedRecord;
                        // An already expanded node is reopened only for a strictly cheaper route;
                        // an equal cost keeps the route found first.
                        if(nodeRecord.m_CostSoFar <= connectionCost)
                        {
                            continue;
                        }

                        // The cheaper route becomes the record's parent, here and in the opened
                        // branch, so the path walk below follows it.
                        RemoveFromClosedList(nodeRecord.m_CurrentNode);
                        nodeRecord.m_PreviousRecord = currentRecord;
                        nodeRecord.m_CostSoFar = connectionCost;
                        nodeRecord.m_EstimatedTotalCost = nodeRecord.m_CostSoFar + nodeRecord.m_Heuristic;
                        AddToOpenedList(nodeRecord);
                    }
                    else if(openedRecord != null)
                    {
                        nodeRecord = openedRecord;
                        if(nodeRecord.m_CostSoFar <= connectionCost)
                        {
                            continue;
                        }
                        // The lower cost moves the record up the open list.
                        m_OpenedNodeList.Remove(nodeRecord);
                        nodeRecord.m_PreviousRecord = currentRecord;
                        nodeRecord.m_CostSoFar = connectionCost;
                        nodeRecord.m_EstimatedTotalCost = nodeRecord.m_CostSoFar + nodeRecord.m_Heuristic;
                        AddToOpenedList(nodeRecord);
                    }
                    else 
                    {
                        // First time this node is seen: its heuristic is computed here and kept
                        // for any later update.
                        nodeRecord = new NodeRecord();
                        nodeRecord.m_CurrentNode = endNode;
                        nodeRecord.m_CostSoFar = connectionCost;
                        nodeRecord.m_PreviousRecord = currentRecord;
                        nodeRecord.m_Heuristic = FindEstimatedCost(nodeRecord.m_CurrentNode, goalNode);
                        nodeRecord.m_EstimatedTotalCost = nodeRecord.m_CostSoFar + nodeRecord.m_Heuristic;
                        AddToOpenedList(nodeRecord);
                    }
                }

                // The node is closed only after all its neighbours are scored; a neighbour later
                // found cheaper is taken back out of this list.
                m_ClosedNodeList.Add(currentRecord);
            }

            // currentRecord is the last record taken from the open list; if the list ran out
            // before the goal was taken, that record is some other node and there is no path.
            if(currentRecord == null || currentRecord.m_CurrentNode != goalNode)
            {
                return null;
            }

            GridPath path = new GridPath();
            // Follows parent links back from the goal; the start record is the only one without a
            // parent, and the walk stops on reaching the start node.
            while(currentRecord.m_CurrentNode != startNode)
            {
                path.AddNode(currentRecord.m_CurrentNode);
                currentRecord = currentRecord.m_PreviousRecord;
            }
            
            // The loop stops before the start, so it is added here. For a route A, B, C the list
            // is built as C, B, A and reversed to A, B, C.
            path.AddNode(startNode);
            path.ReversePath();
            path.Destination = destination;

            return path;
        }

        /// <summary>
        /// Editor-time layout: creates the nodes, marks a node blocked if its centre lies inside
        /// the Collider2D of a SolidObject with DetectCollisionForGrid set, and stores the result
        /// in m_NodeAvailabilities. No connections are made here; the flag is cleared first and set
        /// only at the end.
        /// </summary>
        public virtual void InitializeFromEditor(float width, float height, Vector2 offset = new Vector2())
        {
            m_IsGridInitialized = false;

            if(m_NodeAvailabilities != null)
            {
                m_NodeAvailabilities.Clear();
            }

            m_FirstNodePosition = offset;
            
            // One spacing is left free at each side. For width 500 and m_GridDist 50: floor((500 -
            // 50) / 50) = 9 columns, from offset.x + 50 to offset.x + 450.
            int width_count = Mathf.FloorToInt((width-m_GridDist)/m_GridDist);
            int height_count = Mathf.FloorToInt((height-m_GridDist)/m_GridDist);

            m_NodeAvailabilities = new GridList();
            Bounds bounds;
            bounds = new Bounds();
            bounds.size = new Vector2(m_GridDist/2, m_GridDist/2);

            List<SolidObject> solidObjects = FindObjectsOfType<SolidObject>().ToList();
            m_Grid = new GridNode[width_count, height_count];
            for(int x = 0; x < width_count; x++)
            {
                m_NodeAvailabilities.Add(new GridRow());

                for(int y = 0; y < height_count; y++)
                {
                    m_NodeAvailabilities[x].Add(true);

                    m_Grid[x,y] = new GridNode();
                    m_Grid[x,y].Position = offset + new Vector2((x+1) * m_GridDist, (y+1) * m_GridDist);
                    m_Grid[x,y].IsNodeAvailable = true;
                    m_Grid[x,y].i = x;
                    m_Grid[x,y].j = y;
                }
            }

            for(int x = 0; x < width_count; x++)
            {
                for(int y = 0; y < height_count; y++)
                {
                    if(m_NodeAvailabilities[x][y])
                    {
                        for(int i = 0; i < solidObjects.Count; i++)
                        {
                            if(solidObjects[i].DetectCollisionForGrid)
                            {
                                bounds.center = offset + new Vector2((x+1) * m_GridDist, (y+1) * m_GridDist);
                                // Only the cell centre is tested, so an object covering part of a
                                // cell but not its centre leaves the cell free.
                                bool contain = solidObjects[i].GetComponent<Collider2D>().OverlapPoint(bounds.center);
                                if(contain)
                                {
                                    m_NodeAvailabilities[x][y] = false;
                                    // Setting i to the count ends the object loop after the first
                                    // object that blocks the cell.
                                    i = solidObjects.Count;
                                    m_Grid[x,y].IsNodeAvailable = false;
                                }
                            }
                        }
                    }
                }
            }

            Debug.Log("===Grid Initialized===");            
            m_IsGridInitialized = true;
        }
        
        /// <summary>
        /// Centres the grid on the origin. For a 1000 by 600 rect the offset is (-500, -300), so
        /// with m_GridDist 50 the first node is at (-450, -250).
        /// </summary>
        public virtual void Initialize(Rect gridRect)
        {
            Initialize(gridRect.width, gridRect.height, new Vector2(-gridRect.width/2, -gridRect.height/2));
        }

        /// <summary>
        /// Width, height and m_GridDist must give the same counts as the editor pass, because
        /// availability is read from m_NodeAvailabilities by the same indices; larger counts would
        /// index past the stored rows.
        /// </summary>
        public virtual void Initialize(float width, float height, Vector2 offset = new Vector2())
        {
            if(m_IsGridInitialized)
            {
                m_GridWidth = width;
                m_GridHeight = height;
                m_FirstNodePosition = offset;
                
                int width_count = Mathf.FloorToInt((width-m_GridDist)/m_GridDist);
                int height_count = Mathf.FloorToInt((height-m_GridDist)/m_GridDist);

                m_Grid = new GridNode[width_count, height_count];
                
                for(int x = 0; x < width_count; x++)
                {
                    for(int y = 0; y < height_count; y++)
                    {
                        m_Grid[x,y] = new GridNode();
                        m_Grid[x,y].Position = offset + new Vector2((x+1) * m_GridDist, (y+1) * m_GridDist);
                        m_Grid[x,y].IsNodeAvailable = m_NodeAvailabilities[x][y];
                        m_Grid[x,y].i = x;
                        m_Grid[x,y].j = y;
                    }
                }
                
                // Connections need the full array in place, and locations link to grid nodes, so
                // MakeConnections runs before FindAllLocations.
                MakeConnections();
                FindAllLocations();

                m_IsInitialized = true;
            }
            else
            {
                Debug.LogError("Could not make grid connections as it was not initialized in editor mode", gameObject);
            }
        }

        /// <summary>
        /// Each node links only forward; since RetrieveConnection adds each link both ways, the
        /// sweep connects every adjacent pair.
        /// </summary>
        protected virtual void MakeConnections()
        {
            for(int i = 0; i < m_Grid.GetLength(0); i++)
            {
                for(int j = 0; j < m_Grid.GetLength(1); j++)
                {
                    m_Grid[i,j].RetrieveSiblings(m_Grid, i, j);
                }
            }            
        }

        /// <summary>
        /// Searches only the window from RetrieveNodeList, so it returns null when nothing in that
        /// window qualifies, even if nodes exist further away.
        /// </summary>
        public virtual GridNode FindClosestNode(Vector2 position, bool includeUnavailable = false)
        {
            List<GridNode> list = RetrieveNodeList(position, includeUnavailable);

            GridNode closest = null;
            float closestDist = float.MaxValue;
            foreach(var node in list)
            {
                if(Vector2.Distance(position, node.Position) < closestDist)
                {
                    closest = node;
                    closestDist = Vector2.Distance(position, node.Position);
                }
            }

            return closest;
        }
        
        /// <summary>
        /// Blocks every node whose position lies inside the object's Collider2D and cuts its links;
        /// the returned list is what ReconnectNodes takes to restore them.
        /// </summary>
        public virtual List<GridNode> DisconnectNodesForSolidObject(SolidObject entity)
        {   
            List<GridNode> list = RetrieveTouchedNodes(entity.GetComponent<Collider2D>());
            foreach(var node in list)
            {                
                node.IsNodeAvailable = false;
                RemoveNodeConnection(node);
            }
            
            return list;
        }
        /// <summary>
        /// Scans a padded index window around the collider's bounds and keeps the nodes the
        /// collider overlaps. For m_FirstNodePosition.x -500, m_GridDist 50 and bounds x from -120
        /// to -20: floor(379 / 50) = 7 and ceil(481 / 50) = 10, so columns 7 to 10 are tested, at x
        /// -100, -50, 0 and 50.
        /// </summary>
        public List<GridNode> RetrieveTouchedNodes(Collider2D collider)
        {
            List<GridNode> nodes = new List<GridNode>();
            float size = m_GridDist;
            
            int xNodeLengthIndex = m_Grid.GetLength(0)-1;
            int yNodeLengthIndex = m_Grid.GetLength(1)-1;

            int minX = Mathf.Clamp(Mathf.FloorToInt((collider.bounds.min.x-m_FirstNodePosition.x-1)/size), 0, xNodeLengthIndex);
            int maxX = Mathf.Clamp(Mathf.CeilToInt((collider.bounds.max.x-m_FirstNodePosition.x+1)/size), 0, xNodeLengthIndex);
            int minY = Mathf.Clamp(Mathf.FloorToInt((collider.bounds.min.y-m_FirstNodePosition.y-1)/size), 0, yNodeLengthIndex);
            int maxY = Mathf.Clamp(Mathf.CeilToInt((collider.bounds.max.y-m_FirstNodePosition.y+1)/size), 0, yNodeLengthIndex);
            
            for(int i = minX; i <= maxX && i < m_Grid.GetLength(0); i++)
            {
                for(int j = minY; j <= maxY && j < m_Grid.GetLength(1); j++)
                {
                    if(collider.OverlapPoint(m_Grid[i,j].Position))
                    {
                        nodes.Add(m_Grid[i,j]);
                    }
                }
            }

            return nodes;
        }
        
        /// <summary>
        /// Marks every given node available before relinking any, so each node's relinking already
        /// sees the other restored nodes as available.
        /// </summary>
        public virtual void ReconnectNodes(List<GridNode> nodes)
        {
            foreach(var node in nodes)
            {                
                node.IsNodeAvailable = true;
            }

            foreach(var node in nodes)
            {
                node.ReconnectNodeConnections(m_Grid);
            }
        }

        #region HELPING_METHODS
        /// <summary>
        /// Linear insertion into the sorted open list. With totals [3, 5, 8], a new 5 goes in at
        /// index 1, ahead of the existing 5, so among equal totals the newest record is taken
        /// first.
        /// </summary>
        protected void AddToOpenedList(NodeRecord newNodeRecord)
        {
            if(m_OpenedNodeList.Count == 0)
            {
                m_OpenedNodeList.Add(newNodeRecord);
                return;
            }

            for(int i = 0; i < m_OpenedNodeList.Count; i++)
            {
                // Ordered by estimated total cost. Ties go before existing entries.
                if(newNodeRecord.m_EstimatedTotalCost <= m_OpenedNodeList[i].m_EstimatedTotalCost)
                {
                    m_OpenedNodeList.Insert(i, newNodeRecord);
                    return;
                }
            }

            m_OpenedNodeList.Add(newNodeRecord);
        }

        protected float FindEstimatedCost(GridNode currentNode, GridNode finalNode)
        {
            return Vector2.Distance(currentNode.Position, finalNode.Position);
        }

        protected NodeRecord OpenedListContains(GridNode searchedNode)
        {
            foreach(var node in m_OpenedNodeList)
            {
                if(node.m_CurrentNode == searchedNode)
                {
                    return node;
                }
            }

            return null;
        }

        protected NodeRecord ClosedListContains(GridNode searchedNode)
        {
            foreach(var node in m_ClosedNodeList)
            {
                if(node.m_CurrentNode == searchedNode)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes only the first match; FindPath keeps at most one record per node across both
        /// lists.
        /// </summary>
        protected void RemoveFromClosedList(GridNode searchedNode)
        {
            for(int i = 0; i < m_ClosedNodeList.Count; i++)
            {
                if(m_ClosedNodeList[i].m_CurrentNode == searchedNode)
                {
                    m_ClosedNodeList.RemoveAt(i);
                    return;
                }
            }
        }

        protected NodeRecord FindLessCostRecord()
        {
            return m_OpenedNodeList[0];
        }

        /// <summary>
        /// Returns the nodes in index ranges reaching one cell diagonal (m_GridDist times the
        /// square root of 2) either side of the position. The shift by half of m_GridWidth and
        /// m_GridHeight matches a grid centred on the origin, as Initialize(Rect) lays it out.
        /// </summary>
        protected virtual List<GridNode> RetrieveNodeList(Vector2 position, bool includeUnavailable = false)
        {
            List<GridNode> nodeList = new List<GridNode>();

            float gridSize = m_GridDist;
            float gridHyp = Mathf.Sqrt(gridSize * gridSize + gridSize * gridSize);
            int arraySize = m_Grid.GetLength(0);
            int arraySizeRow = m_Grid.GetLength(1);

            // With m_GridWidth 1000, m_GridDist 50 and position.x 0: floor((500 - 70.7) / 50) = 8
            // and floor((500 + 70.7) / 50) = 11, so columns 8 to 11, at x -50 to 100. The clamp
            // allows the array length itself; the loop's i < arraySize test keeps the scan inside
            // the array.
            int indexXMin = Mathf.FloorToInt((position.x + (m_GridWidth/2)-gridHyp)/m_GridDist);
            indexXMin = Mathf.Clamp(indexXMin, 0, arraySize);
            int indexXMax = Mathf.FloorToInt((position.x + (m_GridWidth/2)+gridHyp)/m_GridDist);
            indexXMax = Mathf.Clamp(indexXMax, 0, arraySize);

            int indexYMin = Mathf.FloorToInt((position.y + (m_GridHeight/2)-gridHyp)/m_GridDist);
            indexYMin = Mathf.Clamp(indexYMin, 0, arraySizeRow);
            int indexYMax = Mathf.FloorToInt((position.y + (m_GridHeight/2)+gridHyp)/m_GridDist);
            indexYMax = Mathf.Clamp(indexYMax, 0, arraySizeRow);
            
            for(int i = indexXMin; i <= indexXMax && i < arraySize; i++)
            {
                for(int j = indexYMin; j <= indexYMax && j < arraySizeRow; j++)
                {
                    GridNode node = m_Grid[i,j];
                    if(includeUnavailable || node.IsNodeAvailable)
                    {
                        nodeList.Add(node);
                    }
                }
            }

            return nodeList;
        }

        /// <summary>
        /// Rebuilds the table from every object tagged LOCATION_TAG. Objects without a
        /// WorldMapLocation are skipped, the first of duplicate IDs is kept, and a location with no
        /// available grid node within reach is left out with a warning.
        /// </summary>
        protected void FindAllLocations()
        {
            GameObject[] locations = GameObject.FindGameObjectsWithTag(LOCATION_TAG);
            m_Locations.Clear();

            foreach(var locationRef in locations)
            {
                WorldMapLocation location = locationRef.GetComponent<WorldMapLocation>();
                
                if(location != null)
                {
                    if(m_Locations.ContainsKey(location.LocationID))
                    {
                        Debug.LogWarning("Location named : " + location.LocationID + "has a duplicate. All locations should be unique.");
                        continue;
                    }

                    LocationNode locationNode = new LocationNode();
                    // The location gets its own node outside m_Grid, linked both ways to the
                    // available grid nodes around it, so paths can end exactly on the location.
                    locationNode.m_LocationNode = new GridNode();
                    locationNode.m_LocationNode.Position = new Vector2(location.transform.position.x, location.transform.position.y);
                    List<GridNode> list = RetrieveNodeList(locationNode.m_LocationNode.Position);
                    foreach(var node in list)
                    {
                        locationNode.m_LocationNode.AddConnection(node);
                        node.AddConnection(locationNode.m_LocationNode);
                    }

                    if(locationNode.m_LocationNode.GridConnections.Count == 0)
                    {
                        Debug.LogWarning("Could not establish connection to location : " + location.LocationID);
                        continue;
                    }

                    m_Locations.Add(location.LocationID, locationNode);
                }
            }
        }

        /// <summary>
        /// Removes the links pointing at the node from each neighbour, then cuts the diagonal links
        /// between its orthogonal neighbours so no route passes the blocked node's corner. For a
        /// node at (5, 5), (5, 4) and (6, 5) lose their link to each other. Each pair is cut only
        /// when both nodes lie inside the array.
        /// </summary>
        protected void RemoveNodeConnection(GridNode node)
        {
            foreach(var contactNode in node.GridConnections)
            {
                contactNode.ToNode.RemoveConnectionNode(node);
            }
            
            if(node.j-1 >= 0)
            {
                if(node.i+1 < m_Grid.GetLength(0))
                {
                    m_Grid[node.i,node.j-1].RemoveConnectionNode(m_Grid[node.i+1,node.j]);
                    m_Grid[node.i+1,node.j].RemoveConnectionNode(m_Grid[node.i,node.j-1]);
                }

                if(node.i-1 >= 0)
                {
                    m_Grid[node.i,node.j-1].RemoveConnectionNode(m_Grid[node.i-1,node.j]);
                    m_Grid[node.i-1,node.j].RemoveConnectionNode(m_Grid[node.i,node.j-1]);
                }
            }

            if(node.j+1 < m_Grid.GetLength(1))
            {
                if(node.i+1 < m_Grid.GetLength(0))
                {
                    m_Grid[node.i,node.j+1].RemoveConnectionNode(m_Grid[node.i+1,node.j]);
                    m_Grid[node.i+1,node.j].RemoveConnectionNode(m_Grid[node.i,node.j+1]);
                }

                if(node.i-1 >= 0)
                {
                    m_Grid[node.i,node.j+1].RemoveConnectionNode(m_Grid[node.i-1,node.j]);
                    m_Grid[node.i-1,node.j].RemoveConnectionNode(m_Grid[node.i,node.j+1]);
                }
            }
        }
        #endregion //HELPING METHODS
    }
}
