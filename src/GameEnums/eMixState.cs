namespace GameEnums
{
	/// <summary>
	/// Whether a seed has gone through the mixer. Deprecated by SeedData, kept for saved data.
	/// </summary>
	public enum eMixState
	{
		NEVER,
		MIXED
	}
}
