namespace GameEnums
{
	/// <summary>
	/// Place of a clickable cell inside a plantable block of the world map grid. NONE is the value of
	/// the cells that are not clickable.
	/// </summary>
	public enum ePlantableLocation
	{
		NONE,
		LEFT,
		MIDDLE,
		RIGHT
	}
}
