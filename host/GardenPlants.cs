namespace Host
{
	/// <summary>
	/// The prefabs of the garden's plants.
	/// </summary>
	public static class GardenPlants
	{
		public static void Build()
		{
		}
	}
}
