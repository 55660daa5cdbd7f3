///-------------------------------------------------
/// Seed Draggable Entity
///-------------------------------------------------

using UnityEngine;

/// <summary>
/// Seed icon dragged from the tray: it follows the touch in GUI space, but placement is always
/// refused and releasing the touch does nothing here.
/// </summary>
public class SeedDraggableEntity : DraggableEntity 
{
	#region Protected Editor Exposed Variables
	[SerializeField]
	protected AlriLix m_SeedSprite;
	#endregion

	#region Protected Variables
	protected SeedData m_SeedData;
	protected SeedTrayController m_SeedTray;

	/// <summary>
	/// Starts true and has only a setter in this class.
	/// </summary>
	protected bool m_CanReturnToTray = true;
	#endregion

	#region Public Properties
	public SeedData SeedData
	{
		get { return m_SeedData; }
	}

	public SeedTrayController SeedTray
	{
		set { m_SeedTray = value; }
	}

	public bool CanReturnToTray
	{
		set { m_CanReturnToTray = value; }
	}
	#endregion

	#region Public Methods
	public virtual void Setup(SeedData seedData)
	{
		// The sprite is looked up by the fruit and treat pair; when the table has no entry, or no
		// sprite is assigned, the prefab keeps its current sprite.
		GameConstants.sSeedIcon seedIcon = new GameConstants.sSeedIcon(seedData.m_Fruit, seedData.m_Treat);
        if (m_SeedSprite != null && GameConstants.DRAGGABLE_ENTITY_VISUAL.ContainsKey(seedIcon))
		{
			GameConstants.sSpriteInfo spriteInfo = GameConstants.DRAGGABLE_ENTITY_VISUAL[seedIcon];
			m_SeedSprite.SwitchSprite(spriteInfo);
		}

		// The seed data is stored after the sprite switch; the SeedData getter returns this stored
		// value.
		m_SeedData = seedData.Copy();
	}
	#endregion

	#region TouchableEntity Overrides
	public override void OnTouchMove(Vector3 touchPosition)
	{
		// The touch point is mapped from the world camera to screen space and then into the GUI
		// camera's world space, so the icon stays under the finger while drawn by the GUI camera.
		Vector3 secondaryCamPos = CameraManager.Instance.GUICamera.ScreenToWorldPoint(WorldMap.Camera.CameraManager.Instance.Camera.WorldToScreenPoint(touchPosition));
		base.OnTouchMove(secondaryCamPos);
	}

	public override void OnTouchEnd(Vector3 touchPosition)
	{
	}
	#endregion

	#region DraggableEntity Abstract Methods
	protected override bool CanBePlaced()
	{
		// Always false, so this entity is never placed.
		return false;
	}

	protected override void FollowDraggableEntity(Vector3 touchPosition)
	{}

	#endregion
}
