using UnityEngine;

/// <summary>
/// A scroll list whose entries can be dragged out: its containers are DraggableItemContainers set
/// up with its drag settings, placed under its containers manager when it has one.
/// </summary>
public class DraggableScrollItemController : ScrollItemController
{
	[SerializeField]
	protected bool m_ItemContainerIsDraggable = true;
	[SerializeField]
	protected float m_ItemDragDeltaTolerance = 20.0f;
	[SerializeField]
	protected DraggableItemContainerManager m_ItemContainersManager;
	[SerializeField]
	protected bool m_AutoDestroyDraggableItemContainer = true;
	[SerializeField]
	protected bool m_HandleTouchesOutOfBounds = true;
	[SerializeField]
	protected bool m_HandleMultipleTouch;
	/// <summary>
	/// The list to go back to; the starting list when empty.
	/// </summary>
	[SerializeField]
	protected ScrollData m_InitialScrollData;

	protected override void Awake()
	{
		if (m_InitialScrollData == null)
		{
			m_InitialScrollData = m_ScrollData;
		}

		base.Awake();
	}

	protected override void CreateItemContainer(string itemContainerName)
	{
		if (!m_ItemContainerIsDraggable)
		{
			base.CreateItemContainer(itemContainerName);
			return;
		}

		GameObject container = new GameObject(itemContainerName);
		DraggableItemContainer itemContainer = container.AddComponent<DraggableItemContainer>();

		itemContainer.m_IsVertical = m_IsVertical;
		itemContainer.m_DragDeltaTolerance = m_ItemDragDeltaTolerance;
		itemContainer.ScrollController = this;
		itemContainer.ItemContainersManager = m_ItemContainersManager;
		itemContainer.TouchPriority = m_TouchPriority;
		itemContainer.m_AutoDestroy = m_AutoDestroyDraggableItemContainer;
		itemContainer.m_HandleTouchesOutOfBounds = m_HandleTouchesOutOfBounds;
		itemContainer.HandleMultipleTouch = m_HandleMultipleTouch;

		GameObject parent = m_ItemContainersManager != null ? m_ItemContainersManager.gameObject : gameObject;
		container.transform.parent = parent.transform;
		container.transform.localPosition = Vector3.zero;
		container.transform.localEulerAngles = Vector3.zero;
		container.transform.localScale = Vector3.one;

		// The collider is what the container is touched through.
		container.AddComponent<BoxCollider>();

		m_ItemContainers.Add(container);
	}
}
