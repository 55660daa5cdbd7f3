namespace LandanoStudios.Extensions
{
	/// <summary>
	/// String helpers; the conversions are the ones of TelraTia.Extensions.EnumExtensions.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// "CANDY_CANE" gives "CandyCane".
		/// </summary>
		public static string EnumToAssetName(this string enumName)
		{
			return TelraTia.Extensions.EnumExtensions.EnumToAssetName(enumName);
		}
	}
}
