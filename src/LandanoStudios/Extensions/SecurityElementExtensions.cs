using System.Collections;
using System.Security;

namespace LandanoStudios.Extensions
{
	/// <summary>
	/// SecurityElement helpers; same lookup as TelraTia.Extensions.SecurityElementExtensions.
	/// </summary>
	public static class SecurityElementExtensions
	{
		/// <summary>
		/// The direct children of the element whose tag equals the given one.
		/// </summary>
		public static ArrayList GetElementsByTagName(this SecurityElement element, string tag)
		{
			return TelraTia.Extensions.SecurityElementExtensions.GetElementsByTagName(element, tag);
		}
	}
}
