namespace Host
{
	/// <summary>
	/// The garden scene's the holes and the customization view where seeds are planted and sprinkles painted.
	/// </summary>
	public static class GardenCustomization
	{
		public static void Build()
		{
		}
	}
}
