namespace GameEnums
{
	/// <summary>
	/// The characters who make wishes. Asset names ("STRAWBERRY_SHORTCAKE" -> "StrawberryShortcake")
	/// are used in the wish definitions and sprite names.
	/// </summary>
	public enum eCharacter
	{
		STRAWBERRY_SHORTCAKE,
		LEMON_MERINGUE,
		ORANGE_BLOSSOM,
		BLUEBERRY_MUFFIN,
		PLUM_PUDDING,
		RASPBERRY_TORTE,
		CHERRY_JAM
	}
}
