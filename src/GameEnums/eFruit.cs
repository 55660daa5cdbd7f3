namespace GameEnums
{
	/// <summary>
	/// Fruit half of a seed. Member names are read by reflection (VOData HOLE_/GARDEN_/WISH_ fields)
	/// and turned into asset names ("STRAWBERRY" -> "Strawberry"), so they must not be renamed.
	/// NONE marks a treat-only seed; NORMAL is the plain default plant.
	/// </summary>
	public enum eFruit
	{
		NONE,
		NORMAL,
		STRAWBERRY,
		LEMON,
		ORANGE,
		BLUEBERRY,
		PLUM,
		RASPBERRY,
		CHERRY
	}
}
