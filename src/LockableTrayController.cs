/*
 * Tapping or dropping a tray item whose id is not unlocked opens the store banner popup through
 * FlowManager; unlocked items do nothing here.
 */
using UnityEngine;


public class LockableTrayController : ItemManager
{
	protected override void OnItemTouchTap(ItemContainer itemContainer)
	{
		HandleItemTappedOrDropped(itemContainer);
	}

	protected override void OnItemTouchDrop(ItemContainer itemContainer)
	{
		HandleItemTappedOrDropped(itemContainer);
	}

	protected virtual void HandleItemTappedOrDropped(ItemContainer itemContainer)
	{
		ScrollDataItem dataItem = itemContainer.ScrollDataItem;
		bool isItemLocked = !CandyGardenLockableItem.IsItemUnlocked( dataItem.ItemId );
		if ( isItemLocked )
		{
			FlowManager.Instance.TriggerAction( "GO_TO_STORE_BANNER_POPUP", null, null );
		}
	}
}
