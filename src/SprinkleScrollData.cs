/*
 * Rebuilds the list from all child items, including inactive ones, skipping any whose id
 * ActiveItemManager marks inactive and activating the rest in child order.
 */
using System.Collections.Generic;
using UnityEngine;

public class SprinkleScrollData : ScrollData 
{
	#region Public methods

	public override void RefreshComponentList()
	{
		m_ComponentList.Clear();

		List<ScrollDataItem> activeItems = new List<ScrollDataItem>();

		ScrollDataItem[] items = GetComponentsInChildren<ScrollDataItem>(true);

		for(int i = 0; i < items.Length; ++i)
		{
		    // Prevent inactive slices to show
            if (ActiveItemManager.Instance.IsInactive(items[i].m_ItemId)) continue;

			RevealColourScrollDataItem item = items[i] as RevealColourScrollDataItem;
			// Skipped items keep whatever active state they already had.
			items[i].gameObject.SetActive(true);
			activeItems.Add(item);
		}

		m_ComponentList.AddRange(activeItems);
	}

	public override void FeedComponentList()
	{
		RefreshComponentList();
	}

	#endregion
}
