using System;
using UnityEngine;
using WorldMap.Entities;

/// <summary>
/// An entity the player drags with a finger. While held it follows the finger; on release it is
/// placed where it is when CanBePlaced allows it, and otherwise moves back to InitialPosition.
/// </summary>
public class DraggableEntity : Entity
{
	/// <summary>
	/// Share of the screen width at each side where a dragged entity scrolls the garden camera.
	/// </summary>
	protected const float CAMERA_FOLLOW_SCREEN_EDGE = 0.1f;
	/// <summary>
	/// World units per second the camera scrolls at, at the very edge of the screen.
	/// </summary>
	protected const float CAMERA_FOLLOW_SPEED = 600.0f;

	/// <summary>
	/// Speed in world units per second at which the entity moves back when it cannot be placed.
	/// </summary>
	[SerializeField]
	protected float m_SnapToVelocity = 1500.0f;

	/// <summary>
	/// Called when a drag ends with the entity placed.
	/// </summary>
	public Action m_OnItemPlaced;
	/// <summary>
	/// Called when an entity that was not yet in the garden has gone back where it came from.
	/// </summary>
	public Action m_OnDragBackComplete;

	protected Vector3 m_InitialPosition;
	protected Vector3 m_StartTouchFingerPosition;
	protected bool m_IsPlacedOnGarden;
	protected bool m_MarkedForDestruction;

	#region Properties
	/// <summary>
	/// Where the entity goes back to when a drag ends somewhere it cannot be placed.
	/// </summary>
	public Vector3 InitialPosition
	{
		get { return m_InitialPosition; }
		set { m_InitialPosition = value; }
	}

	public bool IsPlacedOnGarden
	{
		get { return m_IsPlacedOnGarden; }
	}

	/// <summary>
	/// Set once the entity's drag source is gone: the entity is destroyed at once, or as soon as
	/// it has finished moving back.
	/// </summary>
	public bool MarkedForDestruction
	{
		get { return m_MarkedForDestruction; }
		set
		{
			m_MarkedForDestruction = value;
			if (m_MarkedForDestruction && iTween.Count(gameObject) == 0)
			{
				Destroy(gameObject);
			}
		}
	}
	#endregion

	#region Touch
	public virtual void OnTouchBegan(Vector3 touchPosition)
	{
		m_StartTouchFingerPosition = touchPosition;
	}

	/// <summary>
	/// The entity is put at the given position; the camera may scroll to follow it.
	/// </summary>
	public virtual void OnTouchMove(Vector3 touchPosition)
	{
		transform.position = touchPosition;
		FollowDraggableEntity(touchPosition);
	}

	/// <summary>
	/// The entity is put at the release point, then placed or sent back.
	/// </summary>
	public virtual void OnTouchEnd(Vector3 touchPosition)
	{
		transform.position = touchPosition;
		if (CanBePlaced())
		{
			HandleOnItemPlaced();
		}
		else
		{
			ReturnToOriginalPosition();
		}
	}
	#endregion

	#region Placing
	/// <summary>
	/// Placed where it is unless a subclass says otherwise.
	/// </summary>
	protected virtual bool CanBePlaced()
	{
		return true;
	}

	/// <summary>
	/// The drop was accepted; subclasses may move the entity first and call this base when done.
	/// </summary>
	protected virtual void HandleOnItemPlaced()
	{
		PlaceItem();
	}

	protected virtual void PlaceItem()
	{
		m_IsPlacedOnGarden = true;

		// Depth follows the new height in the garden.
		CustomStaticAutoDepth autoDepth = GetFirstEntityComponent<CustomStaticAutoDepth>();
		if (autoDepth != null)
		{
			autoDepth.Reposition();
		}

		m_InitialPosition = transform.position;
		SetPlacedVisuals();

		if (m_OnItemPlaced != null)
		{
			m_OnItemPlaced();
		}
	}

	/// <summary>
	/// Marks an entity restored from saved data as already placed where it was loaded.
	/// </summary>
	protected virtual void InitializeOnLoad()
	{
		m_IsPlacedOnGarden = true;
		m_InitialPosition = transform.position;
	}

	protected virtual void SetPlacedVisuals()
	{
	}

	/// <summary>
	/// Tints every sprite of the entity with the colour at the given alpha.
	/// </summary>
	protected virtual void SetColorAndAlpha(float alpha, Color color)
	{
		Color tint = color;
		tint.a = alpha;
		foreach (AlriLix sprite in GetComponentsInChildren<AlriLix>(true))
		{
			sprite.color = tint;
		}
	}
	#endregion

	#region Returning
	protected virtual void ReturnToOriginalPosition()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", m_InitialPosition, "speed", m_SnapToVelocity,
		                                      "easetype", iTween.EaseType.easeOutQuad,
		                                      "oncomplete", "OnMoveToComplete", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Back in place: an entity of the garden gets its placed look again; one that came from
	/// outside the garden (a tray) is handed back through GardenManager and m_OnDragBackComplete.
	/// </summary>
	protected virtual void OnMoveToComplete()
	{
		if (m_MarkedForDestruction)
		{
			Destroy(gameObject);
			return;
		}

		if (m_IsPlacedOnGarden)
		{
			SetPlacedVisuals();
		}
		else
		{
			WorldMap.Grid.GardenManager.Instance.RemoveGardenItem(this);
			if (m_OnDragBackComplete != null)
			{
				m_OnDragBackComplete();
			}
		}
	}
	#endregion

	/// <summary>
	/// Scrolls the garden camera sideways while the dragged entity is near the left or right edge
	/// of the screen, faster the closer it gets.
	/// </summary>
	protected virtual void FollowDraggableEntity(Vector3 touchPosition)
	{
		if (WorldMap.Camera.CameraManager.IsInstanceNull)
		{
			return;
		}

		WorldMap.Camera.CameraContext cameraContext = WorldMap.Camera.CameraManager.Instance.Context as WorldMap.Camera.CameraContext;
		if (cameraContext == null)
		{
			return;
		}

		UnityEngine.Camera camera = WorldMap.Camera.CameraManager.Instance.Camera;
		float viewportX = camera.WorldToViewportPoint(touchPosition).x;
		float direction = 0.0f;
		if (viewportX < CAMERA_FOLLOW_SCREEN_EDGE)
		{
			direction = -(CAMERA_FOLLOW_SCREEN_EDGE - viewportX) / CAMERA_FOLLOW_SCREEN_EDGE;
		}
		else if (viewportX > 1.0f - CAMERA_FOLLOW_SCREEN_EDGE)
		{
			direction = (viewportX - (1.0f - CAMERA_FOLLOW_SCREEN_EDGE)) / CAMERA_FOLLOW_SCREEN_EDGE;
		}

		if (direction != 0.0f)
		{
			// Measured from where the camera is now, like a camera drag, so the look-at point
			// never runs past the garden edge the context clamps the camera to.
			Vector3 lookAt = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.0f));
			lookAt.x += Mathf.Clamp(direction, -1.0f, 1.0f) * CAMERA_FOLLOW_SPEED * Time.deltaTime;
			cameraContext.m_WorldLookAtPosition = lookAt;
			cameraContext.m_ViewportLookFromPosition = new Vector3(0.5f, 0.5f, 0.0f);
		}
	}
}
