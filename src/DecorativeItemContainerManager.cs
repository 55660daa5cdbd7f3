/*
 * Copies a cloned container to the original's decorative scroll data item, so that entry can
 * rebind its sprite, gift renderers and wish popup. Other item types are ignored.
 */
using UnityEngine;

public class DecorativeItemContainerManager : DraggableItemContainerManager
{
    protected override void OnClone(ItemContainer oldItemContainer, ItemContainer newItemContainer)
    {
        DecorativeItemScrollDataItem DecorativeScrollDataItem = oldItemContainer.ScrollDataItem as DecorativeItemScrollDataItem;
        if (DecorativeScrollDataItem is DecorativeItemScrollDataItem)
        {
            DecorativeScrollDataItem.OnClone(newItemContainer, oldItemContainer);
        }
    }
}
