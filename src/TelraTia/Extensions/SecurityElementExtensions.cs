using System.Collections;
using System.Security;

namespace TelraTia.Extensions
{
	/// <summary>
	/// SecurityElement helpers for reading the XML data files.
	/// </summary>
	public static class SecurityElementExtensions
	{
		/// <summary>
		/// The direct children of the element whose tag equals the given one, in document order. An
		/// element without children gives an empty list.
		/// </summary>
		public static ArrayList GetElementsByTagName(this SecurityElement element, string tag)
		{
			ArrayList elements = new ArrayList();
			if (element != null && element.Children != null)
			{
				foreach (SecurityElement child in element.Children)
				{
					if (child.Tag == tag)
					{
						elements.Add(child);
					}
				}
			}
			return elements;
		}

		/// <summary>
		/// The children of the root element of an XML text; empty when the root has none.
		/// </summary>
		public static ArrayList RootChildren(string xml)
		{
			Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
			parser.LoadXml(xml);
			SecurityElement root = parser.ToXml();
			return root != null && root.Children != null ? root.Children : new ArrayList();
		}
	}
}
