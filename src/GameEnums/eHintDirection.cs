namespace GameEnums
{
	/// <summary>
	/// Direction a swipe hint moves from its start position.
	/// </summary>
	public enum eHintDirection
	{
		UP,
		DOWN,
		LEFT,
		RIGHT
	}
}
