namespace GameEnums
{
	/// <summary>
	/// What a seed is made of: a treat only, a fruit only, or a fruit mixed with a treat.
	/// </summary>
	public enum eSeedType
	{
		TREAT,
		FRUIT,
		MIXED
	}
}
