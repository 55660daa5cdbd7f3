namespace GameEnums
{
	/// <summary>
	/// Treat half of a seed. Member names match the VOData GARDEN_&lt;TREAT&gt;_01/_02 fields and give
	/// the asset names of plant prefabs, seed bags and unlock ids ("CANDY_CANE" -> "CandyCane").
	/// NONE marks a fruit-only seed; NORMAL is the plain default plant.
	/// </summary>
	public enum eTreat
	{
		NONE,
		NORMAL,
		DONUT,
		CANDY_CORN,
		MUFFIN_CUPCAKE,
		MARSHMALLOWS,
		GUMMY_BEAR,
		LOLLYPOP,
		MACARON,
		FLOWER_CANDY,
		CANDY_CANE,
		JELLY_BEAN,
		JELLY_HEART,
		EGG_CANDY
	}
}
