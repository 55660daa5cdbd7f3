///-------------------------------------------------
/// Seed Tray Scroll Item Controller
/// I know this is used for everything.
/// but more often than not the potions and the seed tray
/// will be the only two that will have seed touch events.
///-------------------------------------------------

using UnityEngine;

public class SeedTrayScrollItemController : CandyGardenScrollItemController
{
	#region Editor Exposed Variables
	[SerializeField]
	protected Transform m_ReturnPoint;

	[SerializeField]
	protected SeedTrayController m_SeedTray;
	#endregion

	#region Protected Methods

	/// <summary>
	/// Creates the item container.
	/// </summary>
	protected override void CreateItemContainer (string itemContainerName)
	{
		// Containers that cannot be dragged use the base behavior. Draggable ones get a seed
		// container that knows its tray.
		if(!m_ItemContainerIsDraggable)
		{
			base.CreateItemContainer(itemContainerName);
		}
		else
		{
			GameObject container = new GameObject(itemContainerName);
			SeedDraggableItemContainer itemContainer = null;

			itemContainer = container.AddComponent<SeedDraggableItemContainer>();
			itemContainer.SeedTray = m_SeedTray;

			itemContainer.m_IsVertical = m_IsVertical;
			itemContainer.m_DragDeltaTolerance = m_ItemDragDeltaTolerance;
			itemContainer.ScrollController = this;
			itemContainer.ItemContainersManager = m_ItemContainersManager;
			itemContainer.TouchPriority = m_TouchPriority;
			itemContainer.m_AutoDestroy = m_AutoDestroyDraggableItemContainer;
			itemContainer.m_HandleTouchesOutOfBounds = m_HandleTouchesOutOfBounds;
			itemContainer.HandleMultipleTouch = m_HandleMultipleTouch;

			// Goes under the containers manager when there is one, otherwise under this
			// controller.
			var container_parent = (m_ItemContainersManager) !=null ? m_ItemContainersManager.gameObject : gameObject;
			container.transform.parent = container_parent.transform;
			
			container.transform.localPosition = Vector3.zero;
			container.transform.localEulerAngles = Vector3.zero;
			container.transform.localScale = Vector3.one;
			
			// The collider is what lets the container receive touches.
			container.AddComponent<BoxCollider>();
			
			m_ItemContainers.Add(container);
		}
	}
	#endregion
}
