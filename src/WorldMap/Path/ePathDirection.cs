namespace WorldMap.Path
{
	/// <summary>
	/// Which way along a path an entity moves.
	/// </summary>
	public enum ePathDirection
	{
		Forward,
		Backward,
	}
}
