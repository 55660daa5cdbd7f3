namespace Host
{
	/// <summary>
	/// The garden scene's the background, parallax layers and the initializers that fit the garden to the screen.
	/// </summary>
	public static class GardenBackground
	{
		public static void Build()
		{
		}
	}
}
