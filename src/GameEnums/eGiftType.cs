namespace GameEnums
{
	/// <summary>
	/// Kind of gift a character gives: a wish gift (HAPPINESS, "Wish" sprites) or an experience gift
	/// ("XP" sprites).
	/// </summary>
	public enum eGiftType
	{
		HAPPINESS,
		EXPERIENCE
	}
}
