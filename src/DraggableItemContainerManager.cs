using UnityEngine;

/// <summary>
/// Parent of a tray's draggable containers; it knows the container being dragged out and lets
/// subclasses move what they need onto the clone left in the tray.
/// </summary>
public class DraggableItemContainerManager : MonoBehaviour
{
	protected DraggableItemContainer m_CurrentDraggableItemContainer;

	/// <summary>
	/// The container being dragged out of the tray; null when none is.
	/// </summary>
	public DraggableItemContainer CurrentDraggableItemContainer
	{
		get { return m_CurrentDraggableItemContainer; }
	}

	/// <summary>
	/// Called by a container that has just been cloned to be dragged out.
	/// </summary>
	public void OnContainerCloned(DraggableItemContainer draggedContainer, DraggableItemContainer clone)
	{
		m_CurrentDraggableItemContainer = draggedContainer;
		OnClone(draggedContainer, clone);
	}

	/// <summary>
	/// Called by a dragged container as it is destroyed.
	/// </summary>
	public void OnContainerDestroyed(DraggableItemContainer container)
	{
		if (m_CurrentDraggableItemContainer == container)
		{
			m_CurrentDraggableItemContainer = null;
		}
	}

	/// <summary>
	/// oldItemContainer is the one dragged out, newItemContainer the clone left in the tray.
	/// </summary>
	protected virtual void OnClone(ItemContainer oldItemContainer, ItemContainer newItemContainer)
	{
	}
}
