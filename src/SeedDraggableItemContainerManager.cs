///-------------------------------------------------
/// Seed Draggable Item Container Manager
///-------------------------------------------------

using UnityEngine;

public class SeedDraggableItemContainerManager : DraggableItemContainerManager 
{

	#region Protected Variables
	[SerializeField]
	protected SeedTrayController m_SeedTray;
	#endregion

	/// <summary>
	/// Rauses the on clone event.
	/// </summary>
	protected override void OnClone(ItemContainer oldItemContainer, ItemContainer newItemContainer)
	{
		//don't know if we actually need this, but its probably good to
		//explicitly set the seedtray if we need to
		if(m_CurrentDraggableItemContainer != null)
		{
			// Assumes the container has a GardenDraggableItemContainer component. Only a seed
			// entity takes the tray; a mixer entity has none.
			DraggableEntity entity = m_CurrentDraggableItemContainer.GetComponent<GardenDraggableItemContainer>().CurrentDraggableEntity;

			if(entity is SeedDraggableEntity)
			{
				(entity as SeedDraggableEntity).SeedTray = m_SeedTray;
			}
		}
	}
}
