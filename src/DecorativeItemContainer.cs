/*
 * Lets the player drag a decorative item out of the treasure-chest tray and into the garden. When
 * a drag starts, Initialize moves the dragged entity into the garden's decorative container and
 * onto the draggable-item layer, turns on the draggable-item camera, flags the tray entry as being
 * dragged and removes the item from the treasure chest. InstantiateNewItem creates the entity at
 * the container's position. While a cloned item is being dragged, a particle effect follows the
 * touch. When the touch ends, the effect is hidden and the dragging flag is cleared.
 */
using TelraTia.Extensions;
using UnityEngine;
using WorldMap.Camera;
using WorldMap.Entities;
using WorldMap.Grid;

public class DecorativeItemContainer : GardenDraggableItemContainer
{
    public override void OnTouchMoved(TouchEvent evt)
    {
        base.OnTouchMoved(evt);

        if (HasBeenCloned)
        {
            // The screen point is built with z of zero, and its z is then replaced with the
            // entity's own depth, so the particles stay in the same plane as the entity.
            Vector3 worldPosition = CameraManager.Instance.Camera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y));
            worldPosition.z = m_CurrentDraggableEntity.transform.position.z;

            (m_CurrentDraggableEntity as DecorativeItemEntity).ShowParticleSystem(worldPosition);
        }
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        base.OnTouchEnded(evt);

        // Guarded because the entity may be missing here, but the dragging flag below is cleared
        // either way.
        if (m_CurrentDraggableEntity != null)
            (m_CurrentDraggableEntity as DecorativeItemEntity).HideParticleSystem();

        DecorativeItemScrollDataItem gridItemScrollDataItem = this.ScrollDataItem as DecorativeItemScrollDataItem;
        if (gridItemScrollDataItem != null)
        {
            // Once cleared, DecorativeItemScrollData.RefreshComponentList may list this entry
            // again, because it skips entries that are still being dragged.
            gridItemScrollDataItem.IsBeingDragged = false;
        }
    }

    protected override Entity InstantiateNewItem()
    {
        Entity gardenItem = null;
        if (this.ScrollDataItem != null)
        {
            Vector3 worldPosition = this.transform.position;
            // Depth is forced to zero, and that position is used for both the current and the
            // initial position.
            worldPosition.z = 0;

            DecorativeItemEntity decorativeItem = DecorativeItemBuilder.Instance.AddNewDecorationItem(this.ScrollDataItem.ItemId);
            decorativeItem.transform.SetParent(GardenManager.Instance.m_DecorativeContainer);
            decorativeItem.transform.position = worldPosition;
            decorativeItem.InitialPosition = worldPosition;
            decorativeItem.IsDraggedFromTray = true;
            gardenItem = decorativeItem;

            decorativeItem.SetScale(1.25f);
        }

        return gardenItem;
    }

    protected override void Initialize()
    {
        base.Initialize();

        // Depends on base.Initialize having already set the current draggable container and
        // entity, since neither is null-checked here.
        m_ItemContainersManager.CurrentDraggableItemContainer.transform.SetParent(GetParent());
        m_CurrentDraggableEntity.gameObject.ChangeLayersRecursively("DraggableItemLayer");
        ((CustomCameraManager)CameraManager.Instance).EnableDraggableItemCamera(true);

        DecorativeItemScrollDataItem giftScrollDataItem = this.ScrollDataItem as DecorativeItemScrollDataItem;
        if (giftScrollDataItem != null)
        {
            giftScrollDataItem.IsBeingDragged = true;
        }

        // Must run after IsBeingDragged is set. The refresh inside it then leaves this entry out
        // of the tray even though it is no longer in the chest.
        RemoveItemFromTray();
    }

    protected override Transform GetParent()
    {
        return GardenManager.Instance.m_DecorativeContainer;
    }

    protected override Vector3 GetInitialPosition()
    {
        return GenericFunctions.GetWorldMapPosition(TreasureChestManager.Instance.OpenButtonPosition);
    }

    /// <summary>
    /// The index is read before removal, so SnapToItem lands on whichever entry moves into that
    /// slot. For example, removing entry 3 of 6 snaps to the entry that was fourth.
    /// </summary>
    private void RemoveItemFromTray()
    {
        // Get item index
        int index = TreasureChestManager.Instance.ScrollItemController.ScrollData.GetIndex(m_ItemId);

        // Permanently remove the item
        TreasureChestManager.Instance.RemoveItemInTreasureChest((this.ScrollDataItem as DecorativeItemScrollDataItem).DecorativeType);

        // Cleared before the refresh so the rebuilt list replaces the old one.
        TreasureChestManager.Instance.ScrollItemController.ClearScrollController();

        // Make sure the item is removed in the scroll
        TreasureChestManager.Instance.ScrollItemController.ScrollData.RefreshComponentList();

        // Snap to the neighbouring item
        TreasureChestManager.Instance.ScrollItemController.SnapToItem(index);

        // Hide the tray after zooming back in
        TreasureChestManager.Instance.HideTray();
    }
}
