namespace GameEnums
{
	/// <summary>
	/// Decorations that can be earned from wishes or unlocked in the store and placed in the garden.
	/// The asset name of a member ("GUMDROP_BENCH" -> "GumdropBench") is its item id, sprite name,
	/// prefab name and wish reward name.
	/// </summary>
	public enum DecorativeItemType
	{
		GUMDROP_BENCH,
		LOLLIPOP_LAMP,
		CANDY_CANE_ARCH,
		COOKIE_FOUNTAIN,
		CUPCAKE_HOUSE,
		JELLY_SWING,
		DONUT_WELL,
		MARSHMALLOW_BRIDGE,
		ICE_CREAM_STAND,
		CHOCOLATE_WINDMILL
	}
}
