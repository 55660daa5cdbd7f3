namespace Host
{
	/// <summary>
	/// The garden scene's interface: the flow and its views, panels, trays and hints.
	/// </summary>
	public static class GardenUI
	{
		public static void Build()
		{
		}
	}
}
