using System.Collections.Generic;
using System.Security;
using UnityEngine;

/// <summary>
/// Items left out of the game for now (not listed in trays and not counted as rewards), read from
/// the inactive items data file. Every other item is active.
/// </summary>
public class ActiveItemManager
{
	#region Constants
	private const string INACTIVE_ITEMS_PATH = "XML/Store/InactiveItems";
	private const string ITEM_TAG = "Item";
	private const string ID_ATTRIBUTE = "id";
	#endregion

	#region Static
	private static ActiveItemManager m_Instance;

	/// <summary>
	/// Created on first use, which reads the list.
	/// </summary>
	public static ActiveItemManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ActiveItemManager();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Members
	private HashSet<string> m_InactiveItems = new HashSet<string>();
	#endregion

	#region Constructor
	private ActiveItemManager()
	{
		LoadInactiveItems();
	}
	#endregion

	#region Public Methods
	public bool IsInactive(string itemId)
	{
		return itemId != null && m_InactiveItems.Contains(itemId);
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Reads the &lt;Item id="..."/&gt; children of the file's root.
	/// </summary>
	private void LoadInactiveItems()
	{
		TextAsset file = Resources.Load(INACTIVE_ITEMS_PATH) as TextAsset;
		if (file == null)
		{
			return;
		}

		foreach (SecurityElement itemElement in TelraTia.Extensions.SecurityElementExtensions.RootChildren(file.text))
		{
			string itemId = itemElement.Attribute(ID_ATTRIBUTE);
			if (itemElement.Tag == ITEM_TAG && itemId != null)
			{
				m_InactiveItems.Add(itemId);
			}
		}
	}
	#endregion
}
