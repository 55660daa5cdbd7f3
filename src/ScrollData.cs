using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Feeds a scroll controller the entries it shows: the ScrollDataItems under this object, in
/// hierarchy order. Subclasses choose and order the entries in RefreshComponentList. The list is
/// fed once on start (or when first asked for) and again on Initialization(true).
/// </summary>
public class ScrollData : MonoBehaviour
{
	public List<ScrollDataItem> m_ComponentList = new List<ScrollDataItem>();

	protected bool m_IsInitialized;

	public List<ScrollDataItem> ComponentList
	{
		get { return m_ComponentList; }
	}

	public bool IsInitialized
	{
		get { return m_IsInitialized; }
	}

	protected virtual void Start()
	{
		Initialization(false);
	}

	/// <summary>
	/// Feeds the list the first time, or every time when forced.
	/// </summary>
	public virtual void Initialization(bool forceFeed)
	{
		if (m_IsInitialized && !forceFeed)
		{
			return;
		}

		m_IsInitialized = true;
		FeedComponentList();
	}

	public virtual void FeedComponentList()
	{
		RefreshComponentList();
	}

	/// <summary>
	/// Rebuilds the list from the active entries under this object.
	/// </summary>
	public virtual void RefreshComponentList()
	{
		m_ComponentList.Clear();
		m_ComponentList.AddRange(GetComponentsInChildren<ScrollDataItem>());
	}

	/// <summary>
	/// Position of the entry with that id in the list; -1 when it is not listed.
	/// </summary>
	public int GetIndex(string itemId)
	{
		return m_ComponentList.FindIndex(x => x != null && x.ItemId == itemId);
	}

	/// <summary>
	/// Highlights the entry with that id and clears the others.
	/// </summary>
	public void HighlightItem(string itemId)
	{
		foreach (ScrollDataItem item in m_ComponentList)
		{
			if (item != null)
			{
				item.SetHighlighted(item.ItemId == itemId);
			}
		}
	}
}
