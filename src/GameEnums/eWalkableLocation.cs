namespace GameEnums
{
	/// <summary>
	/// Place of a cell inside a walkable block of the world map grid. NONE is the value of the
	/// border cells.
	/// </summary>
	public enum eWalkableLocation
	{
		NONE,
		BOTTOM_LEFT,
		MIDDLE,
		BOTTOM_RIGHT
	}
}
