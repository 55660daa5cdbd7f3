/// <summary>
/// A rectangular block of grid cells read from the world map XML: the first and last row and
/// column it covers, both inclusive.
/// </summary>
public class BlockData
{
	public int startRow;
	public int endRow;
	public int startColumn;
	public int endColumn;
}
