namespace Host
{
	/// <summary>
	/// The garden scene's sky: the sun, the clouds and the sky and scripted events.
	/// </summary>
	public static class GardenSky
	{
		public static void Build()
		{
		}
	}
}
