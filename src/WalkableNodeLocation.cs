/// <summary>
/// One grid cell of a walkable block: its column (i) and row (j) and where it sits inside its
/// block.
/// </summary>
public class WalkableNodeLocation
{
	public int i;
	public int j;
	public GameEnums.eWalkableLocation m_Location;
}
