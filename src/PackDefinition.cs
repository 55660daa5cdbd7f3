using System.Collections.Generic;
using System.Security;
using UnityEngine;

/// <summary>
/// Which store pack each item belongs to, read from the pack definitions data file. An item that no
/// pack lists is in DEFAULT_PACK, the free content.
/// </summary>
public class PackDefinition
{
	#region Constants
	private const string PACK_DEFINITIONS_PATH = "XML/Store/PackDefinitions";
	private const string PACK_TAG = "Pack";
	private const string ITEM_TAG = "Item";
	private const string NAME_ATTRIBUTE = "name";
	private const string ID_ATTRIBUTE = "id";
	#endregion

	#region Static
	private static PackDefinition m_Instance;

	/// <summary>
	/// Created on first use, which reads the pack definitions.
	/// </summary>
	public static PackDefinition Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new PackDefinition();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Members
	private Dictionary<string, PackDefinitionData> m_PackByItem = new Dictionary<string, PackDefinitionData>();
	#endregion

	#region Constructor
	private PackDefinition()
	{
		LoadPackDefinitions();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The pack of an item id ("StrawberryFruit", "CandyCaneTreat", a decoration asset name...).
	/// </summary>
	public PackDefinitionData GetPackForItem(string itemId)
	{
		PackDefinitionData pack;
		if (itemId != null && m_PackByItem.TryGetValue(itemId, out pack))
		{
			return pack;
		}
		return PackDefinitionData.DEFAULT_PACK;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Reads &lt;Pack name="..."&gt;&lt;Item id="..."/&gt;...&lt;/Pack&gt; entries; a pack name must be a
	/// PackDefinitionData member. An item listed twice stays in the first pack.
	/// </summary>
	private void LoadPackDefinitions()
	{
		TextAsset file = Resources.Load(PACK_DEFINITIONS_PATH) as TextAsset;
		if (file == null)
		{
			Debug.LogWarning("PackDefinition: no pack definitions at " + PACK_DEFINITIONS_PATH + ", every item is free");
			return;
		}

		foreach (SecurityElement packElement in TelraTia.Extensions.SecurityElementExtensions.RootChildren(file.text))
		{
			string packName = packElement.Attribute(NAME_ATTRIBUTE);
			if (packElement.Tag != PACK_TAG || packName == null || packElement.Children == null)
			{
				continue;
			}

			PackDefinitionData pack = packName;
			if (pack == null)
			{
				Debug.LogError("PackDefinition: unknown pack " + packName);
				continue;
			}

			foreach (SecurityElement itemElement in packElement.Children)
			{
				string itemId = itemElement.Attribute(ID_ATTRIBUTE);
				if (itemElement.Tag == ITEM_TAG && itemId != null && !m_PackByItem.ContainsKey(itemId))
				{
					m_PackByItem.Add(itemId, pack);
				}
			}
		}
	}
	#endregion
}
