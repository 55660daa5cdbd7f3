using System.Text;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Conversions between enum member names (UPPER_SNAKE_CASE) and asset names (PascalCase), e.g.
	/// "CANDY_CANE" &lt;-&gt; "CandyCane", "NEED_WATER_2_STATE" &lt;-&gt; "NeedWater2State".
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// Each underscore-separated word keeps its first letter upper case and the rest lower case,
		/// and the words are joined: "CANDY_CANE" gives "CandyCane".
		/// </summary>
		public static string EnumToAssetName(this string enumName)
		{
			if (string.IsNullOrEmpty(enumName))
			{
				return string.Empty;
			}

			StringBuilder assetName = new StringBuilder(enumName.Length);
			string[] words = enumName.Split('_');
			foreach (string word in words)
			{
				if (word.Length == 0)
				{
					continue;
				}
				assetName.Append(char.ToUpperInvariant(word[0]));
				assetName.Append(word.Substring(1).ToLowerInvariant());
			}

			return assetName.ToString();
		}

		/// <summary>
		/// The reverse of EnumToAssetName: a word starts at each upper case letter that follows a
		/// lower case letter or a digit, and at each digit that follows a letter. "CandyCane" gives
		/// "CANDY_CANE". A name already in enum form comes back unchanged.
		/// </summary>
		public static string AssetNameToEnum(this string assetName)
		{
			if (string.IsNullOrEmpty(assetName))
			{
				return string.Empty;
			}

			StringBuilder enumName = new StringBuilder(assetName.Length + 8);
			for (int i = 0; i < assetName.Length; i++)
			{
				char c = assetName[i];
				if (i > 0)
				{
					char previous = assetName[i - 1];
					bool newWord = (char.IsUpper(c) && (char.IsLower(previous) || char.IsDigit(previous)))
						|| (char.IsDigit(c) && char.IsLetter(previous));
					if (newWord)
					{
						enumName.Append('_');
					}
				}
				enumName.Append(char.ToUpperInvariant(c));
			}

			return enumName.ToString();
		}
	}
}
