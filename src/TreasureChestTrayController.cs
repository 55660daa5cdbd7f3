/*
 * Routes each tapped or dropped tray item to its decorative scroll item's tap handling.
 */
using UnityEngine;

public class TreasureChestTrayController : LockableTrayController
{
   protected override void HandleItemTappedOrDropped( ItemContainer itemContainer )
   {
      (itemContainer.ScrollDataItem as DecorativeItemScrollDataItem).HandleItemTapped();
   }
}
