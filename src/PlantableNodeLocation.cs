/// <summary>
/// One grid cell of a plantable block: its column (i) and row (j), whether a plant can be put
/// there, and where it sits inside its block.
/// </summary>
public class PlantableNodeLocation
{
	public int i;
	public int j;
	public bool m_IsClickable;
	public GameEnums.ePlantableLocation m_Location;
}
