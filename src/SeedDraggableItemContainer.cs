///-------------------------------------------------
/// Seed Draggable Item Container
///-------------------------------------------------

using UnityEngine;
using LandanoStudios.Util;

/// <summary>
/// Scroll item container that spawns a seed or mixer entity when dragged out, then destroys itself
/// once its touch ends after being cloned.
/// </summary>
public class SeedDraggableItemContainer : GardenDraggableItemContainer
{
	#region Private Constants
	private const string LAYER_NAME = "Plantable";

	private const string SEED_PREFAB_PATH = "Prefabs/InGame/Garden/Plant/SeedEntity";
	private const string MIXER_PREFAB_PATH = "Prefabs/InGame/Garden/Mixer/MixerEntity";
	private const string TREAT_PREFAB_PATH = "Prefabs/InGame/Garden/Plant/TreatEntity";
	#endregion

	//Set by CandyGardenScrollItemController
	//or SeedTrayController based on what 
	//the object is that is spawning it
	#region Public Variables
	public System.Action m_OnMixerTriggered;
	#endregion

	#region Protected Variables
	protected SeedTrayController m_SeedTray;
	#endregion

	#region Public Properties
	public SeedTrayController SeedTray
	{
		set {m_SeedTray = value;}
	}
	#endregion

	#region TouchableEntity Overrides

	/// <summary>
	/// Raises the touch ended event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	public override void OnTouchEnded(TouchEvent evt)
	{
		// The base handling runs first; only a container that has been cloned unregisters its
		// delegates and destroys itself.
		base.OnTouchEnded(evt);

		if(HasBeenCloned)
		{
			UnRegisterDelegates();

			//deletes this container
			DestroyContainer();
		}
	}
	#endregion

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();

		// Needs m_CurrentDraggableEntity to be assigned already; Item is parented to it so the
		// item moves with the dragged entity.
		Item.transform.SetParent(m_CurrentDraggableEntity.transform);
	}

	protected override Vector3 GetInitialPosition()
	{
		// Offset 10 units along negative z from the scroll controller.
		return m_ScrollController.transform.position + new Vector3(0,0,-10);
	}

	protected override Transform GetParent()
	{
		return WorldMap.Grid.GardenManager.Instance.transform;
	}

	/// <summary>
	/// Instantiates the new item.
	/// </summary>
	/// <returns>The new item.</returns>
	protected override WorldMap.Entities.Entity InstantiateNewItem()
	{
		Vector3 worldPosition = transform.position;
		// The same 10-unit negative z offset applied to this container's position, e.g. (2, 1, 0)
		// becomes (2, 1, -10).
		worldPosition.z -= 10.0f;

		// The mixer prefab is used only when the scroll item is a
		// MixingSeedDraggableScrollDataItem with IsMixer set; every other item spawns the seed
		// prefab.
		if(m_ScrollDataItem is MixingSeedDraggableScrollDataItem && ((MixingSeedDraggableScrollDataItem)m_ScrollDataItem).IsMixer)
		{
			m_CurrentDraggableEntity = Instantiate<GameObject>(Resources.Load(MIXER_PREFAB_PATH) as GameObject).GetComponent<MixerDraggableEntity>();
		}
		else
		{
			m_CurrentDraggableEntity = (Instantiate(Resources.Load(SEED_PREFAB_PATH)) as GameObject).GetComponent<SeedDraggableEntity>();
		}
		// Only a seed entity receives seed data and the tray; a mixer entity gets neither.
		if(m_CurrentDraggableEntity is SeedDraggableEntity)
		{
			((SeedDraggableEntity)m_CurrentDraggableEntity).Setup((ScrollDataItem as SeedDraggableScrollDataItem).SeedData);
			((SeedDraggableEntity)m_CurrentDraggableEntity).SeedTray = m_SeedTray;
		}
		// Parented under the garden manager, the same transform GetParent returns.
		m_CurrentDraggableEntity.transform.SetParent(WorldMap.Grid.GardenManager.Instance.transform);
		m_CurrentDraggableEntity.transform.position = worldPosition;
		
		// The spawn point is recorded as the entity's initial position.
		m_CurrentDraggableEntity.InitialPosition = worldPosition;


		return m_CurrentDraggableEntity;
	}

	#region Util methods

	/// <summary>
	/// Destroys the container.
	/// </summary>
	private void DestroyContainer()
	{
		if(m_CurrentDraggableEntity != null)
		{
			// The entity is flagged before the container is torn down.
			m_CurrentDraggableEntity.MarkedForDestruction = true;
		}

		DestroyDraggableContainer();
	}

	#endregion

}
