/*
 * Loads grid node data once in Awake from an XML text asset in Resources, throwing
 * FileLoadException when it is missing. The Plantables and Walkables sections each list blocks
 * given by start and end row and column. Every cell of each block becomes one node, and cells
 * whose parity is opposite to the block's start are treated as interior positions. Lookups by
 * column i and row j scan the lists linearly and return the first match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using UnityEngine;

/// <summary>
/// This class read the file structure and other information of worldMap from worldMapTable file 
/// </summary>
public class WorldMapGridData : SingletonComponent<WorldMapGridData> 
{
	public const string XML_PATH = "XML/WorldMap/WorldMap";
	private const string PLANTABLE_NODES_TAG = "Plantables";
	private const string WALKABLE_NODES_TAG = "Walkables";
	private const string START_ROW_KEY = "startRow";
	private const string END_ROW_KEY = "endRow";
	private const string START_COLUMN_KEY = "startColumn";
	private const string END_COLUMN_KEY = "endColumn";

	/// <summary>
	/// Hold every cell of every block, not only the interior ones, so overlapping blocks produce
	/// duplicate entries.
	/// </summary>
	List<PlantableNodeLocation> m_PlantableNodes = new List<PlantableNodeLocation>();
	List<WalkableNodeLocation> m_WalkableNodes = new List<WalkableNodeLocation>();
	public List<PlantableNodeLocation> PlantableNodes
	{ 
		get { return m_PlantableNodes; }
	}

	public List<WalkableNodeLocation> WalkableNodes
	{ 
		get { return m_WalkableNodes; }
	}

	protected override void Awake()
	{
		base.Awake();
		if ( !LoadNodeData( XML_PATH ) )
		{
			throw new FileLoadException( "Failed to Load Character Customization Data" );				
		}
	}

	public bool IsPlantableNode(int i, int j)
	{
		foreach (PlantableNodeLocation node in m_PlantableNodes) {
			if(node.i == i && node.j == j)
			{
				return true;
			}
		}

		return false;
    }

	public PlantableNodeLocation GetPlantableNode(int i, int j)
	{
		foreach (PlantableNodeLocation node in m_PlantableNodes) {
			if(node.i == i && node.j == j)
			{
				return node;
			}
		}

		// A miss returns a new default instance, not null, so only IsPlantableNode tells a miss
		// apart.
		return new PlantableNodeLocation();
	}

	public bool IsWalkableNode(int i, int j)
	{
		foreach (WalkableNodeLocation node in m_WalkableNodes) {
			if(node.i == i && node.j == j)
			{
				return true;
			}
		}

		return false;
	}

	public WalkableNodeLocation GetWalkableNode(int i, int j)
	{
		foreach (WalkableNodeLocation node in m_WalkableNodes) {
			if(node.i == i && node.j == j)
			{
				return node;
			}
		}

		return new WalkableNodeLocation();
	}

	protected virtual bool LoadNodeData( string path )
	{
		// Resources.Load takes a path without file extension and returns null when no asset exists
		// there.
		TextAsset file =  Resources.Load( path ) as TextAsset;
		if ( file == null )
		{
			Debug.LogError(" The path characther sheet : " + path + ", doesn't exist " );
			return false;
		}
		Mono.Xml.SecurityParser xml = new Mono.Xml.SecurityParser();
		xml.LoadXml( file.text );
		SecurityElement root = xml.ToXml();

		// Cleared before parsing so a second load replaces rather than appends.
		m_WalkableNodes.Clear();
		m_PlantableNodes.Clear();

		List<BlockData> plantableBlocks = LoadNodesLocations(root, PLANTABLE_NODES_TAG);
		foreach (BlockData block in plantableBlocks)
		{
			CreatePlantableNodeLocation( block.startRow, block.endRow, block.startColumn, block.endColumn );
		}

		List<BlockData> walkableBlocks = LoadNodesLocations(root, WALKABLE_NODES_TAG);
		foreach (BlockData block in walkableBlocks)
		{
			CreateWalkableNodeLocation(block.startRow, block.endRow, block.startColumn, block.endColumn);
		}

		return true;
	}

	protected List<BlockData> LoadNodesLocations(SecurityElement root, string tag)
	{
		// A missing section or one with no children yields an empty list.
		SecurityElement xmlNodes = root.SearchForChildByTag( tag );
		List < BlockData > retVal = new List<BlockData>();
		if ( xmlNodes != null && xmlNodes.Children != null )
		{
			foreach ( SecurityElement node in xmlNodes.Children )
			{
				BlockData block = new BlockData();

				// An absent attribute leaves that field as BlockData was constructed; int.Parse
				// throws on a non-numeric value.
				if ( node.Attributes.ContainsKey(START_ROW_KEY) )
				{
					string startRowStr = node.Attribute( START_ROW_KEY );
					block.startRow = int.Parse( startRowStr );
				}

				if ( node.Attributes.ContainsKey( END_ROW_KEY ) )
				{
					string endRowStr = node.Attribute( END_ROW_KEY );
					block.endRow =  int.Parse( endRowStr );
				}

				if ( node.Attributes.ContainsKey( START_COLUMN_KEY ) )
				{
					string startColumnStr = node.Attribute( START_COLUMN_KEY );
					block.startColumn = int.Parse( startColumnStr );	
				}

				if ( node.Attributes.ContainsKey( END_COLUMN_KEY ) )
				{
					string endColumnStr = node.Attribute( END_COLUMN_KEY );
					block.endColumn = int.Parse( endColumnStr );	
				}

				// Start and end must share parity and span at least 2: rows 2 to 4 pass, while 1
				// to 4 and 2 to 2 fail. Failures are only logged and the block is still added.
				if ( block.startRow % 2 != block.endRow % 2 || block.endRow - block.startRow < 2 )
				{
					Debug.LogError( "Your start and end row index are invalid format: " + node );
				}

				if ( block.startColumn % 2 != block.endColumn % 2 || block.endColumn - block.startColumn < 2 )
				{
					Debug.LogError( "Your start and end row index are invalid format: " + node );
				}

				retVal.Add( block );
			}
		}
		
		return retVal;
	}

	protected virtual void CreatePlantableNodeLocation(int startRow, int endRow, int startColumn, int endColumn)
	{
		// Interior cells have parity opposite to the start. For columns 2 to 8 and rows 0 to 2,
		// columns 3, 5 and 7 on row 1 are clickable and get LEFT, MIDDLE and RIGHT; for columns 2
		// to 4 only column 3 is clickable and the LEFT test wins.
		bool isStartRowEven = (startRow % 2) == 0;
		bool isStartColEven = (startColumn % 2) == 0;

		// i runs over columns and j over rows, so nodes are stored column by column.
		for (int i = startColumn; i <= endColumn; i++) {
			for (int j = startRow; j <= endRow; j++) {
				PlantableNodeLocation data = new PlantableNodeLocation();

				data.i = i;
				data.j = j;

				bool hasValidRow = false;
				bool hasValidCol = false;
				if(isStartRowEven)
				{
					hasValidRow = ( j%2 != 0 );
				}else{
					hasValidRow = ( j%2 == 0 );
				}

				if(isStartColEven)
				{
					hasValidCol = ( i%2 != 0 );
				}else{
					hasValidCol = ( i%2 == 0 );
				}

				data.m_IsClickable = ( hasValidRow && hasValidCol );

				if(data.m_IsClickable)
				{
					if(i == startColumn + 1)
					{
						data.m_Location = GameEnums.ePlantableLocation.LEFT;
					}else if(i == endColumn - 1)
					{
						data.m_Location = GameEnums.ePlantableLocation.RIGHT;
					}else
						data.m_Location = GameEnums.ePlantableLocation.MIDDLE;
				}

				// Non-clickable cells are added too, with m_Location left as constructed.
				m_PlantableNodes.Add(data);
			}
		}
	}

	protected virtual void CreateWalkableNodeLocation (int startRow, int endRow, int startColumn, int endColumn)
	{
	
		// Same parity rule as for plantable nodes, but with no clickable flag; interior cells get
		// BOTTOM_LEFT, BOTTOM_RIGHT or MIDDLE by the same column tests.
		bool isStartRowEven = (startRow % 2) == 0;
		bool isStartColEven = (startColumn % 2) == 0;

		for (int i = startColumn; i <= endColumn; i++) {
			for (int j = startRow; j <= endRow; j++) {
				WalkableNodeLocation data = new WalkableNodeLocation();

				data.i = i;
				data.j = j;

				bool hasValidRow = false;
				bool hasValidCol = false;

				if((isStartRowEven && (j%2 != 0)) || (!isStartRowEven && (j%2 == 0)))
					hasValidRow = true;
				else
					hasValidRow = false;

				if((isStartColEven && (i%2 != 0)) || (!isStartColEven && (i%2 == 0)))
					hasValidCol = true;
				else
					hasValidCol = false;

				if(hasValidRow && hasValidCol)
				{
					if(i == startColumn + 1)
					{
						data.m_Location = GameEnums.eWalkableLocation.BOTTOM_LEFT;
					}else if(i == endColumn - 1)
					{
						data.m_Location = GameEnums.eWalkableLocation.BOTTOM_RIGHT;
					}else
						data.m_Location = GameEnums.eWalkableLocation.MIDDLE;
				}

				// Every cell is added, and cells off the interior keep m_Location as constructed.
				m_WalkableNodes.Add(data);

			}

		}

	}
}
