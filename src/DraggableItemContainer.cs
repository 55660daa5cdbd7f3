using UnityEngine;

/// <summary>
/// An item container whose entry can be dragged out of the tray. A touch on it scrolls the tray
/// until it moves more than m_DragDeltaTolerance across the tray's axis (before moving that much
/// along it): then the container clones itself, the clone takes its place in the tray, and this
/// container (HasBeenCloned) follows the rest of the touch for its subclass to drag the entry
/// around. Its scroll controller's observers are told of each drag move and of the drop. With
/// m_AutoDestroy the dragged container destroys itself when the touch ends.
/// </summary>
public class DraggableItemContainer : ItemContainer, ITouchable
{
	/// <summary>
	/// The tray runs vertically, so dragging out goes sideways.
	/// </summary>
	public bool m_IsVertical;
	/// <summary>
	/// Distance across the tray, in the tray's units, that starts a drag.
	/// </summary>
	public float m_DragDeltaTolerance = 20.0f;
	public bool m_AutoDestroy = true;
	/// <summary>
	/// When false, a touch that leaves the container before a drag starts is let go.
	/// </summary>
	public bool m_HandleTouchesOutOfBounds = true;

	[SerializeField]
	protected DraggableItemContainerManager m_ItemContainersManager;

	protected bool m_HasBeenCloned;
	protected TouchEvent m_Touch;
	protected Vector3 m_TouchStartPosition;
	protected bool m_IsDragRefused;

	#region Properties
	public DraggableItemContainerManager ItemContainersManager
	{
		get { return m_ItemContainersManager; }
		set { m_ItemContainersManager = value; }
	}

	/// <summary>
	/// This is the container dragged out: a clone has taken its place in the tray.
	/// </summary>
	public bool HasBeenCloned
	{
		get { return m_HasBeenCloned; }
	}

	/// <summary>
	/// Entries that aren't draggable (locked ones) only scroll and tap.
	/// </summary>
	public bool CanBeDragged
	{
		get
		{
			DraggableScrollDataItem item = m_ScrollDataItem as DraggableScrollDataItem;
			return item != null && item.m_IsDraggable;
		}
	}
	#endregion

	#region Touches
	public override bool OnTouchBegan(TouchEvent evt)
	{
		// The dragged container takes no new touch.
		if (m_HasBeenCloned || !base.OnTouchBegan(evt))
		{
			return false;
		}

		m_Touch = evt;
		m_TouchStartPosition = m_ScrollController.ScreenToLocal(evt.position);
		m_IsDragRefused = false;
		return true;
	}

	public override void OnTouchMoved(TouchEvent evt)
	{
		if (evt != m_Touch || m_HasBeenCloned)
		{
			return;
		}

		if (!m_IsDragRefused)
		{
			if (!m_HandleTouchesOutOfBounds && !IsUnderTouch(evt.position))
			{
				// Let go: the tray gets the touch's end now.
				m_Touch = null;
				base.OnTouchEnded(evt);
				return;
			}

			Vector3 delta = m_ScrollController.ScreenToLocal(evt.position) - m_TouchStartPosition;
			float along = Mathf.Abs(m_IsVertical ? delta.y : delta.x);
			float across = Mathf.Abs(m_IsVertical ? delta.x : delta.y);

			if (along > m_DragDeltaTolerance && along >= across)
			{
				// A scroll: this touch no longer drags.
				m_IsDragRefused = true;
			}
			else if (across > m_DragDeltaTolerance && CanBeDragged)
			{
				StartDrag();
				return;
			}
		}

		base.OnTouchMoved(evt);
	}

	public override void OnTouchEnded(TouchEvent evt)
	{
		if (evt != m_Touch)
		{
			return;
		}

		m_Touch = null;

		if (m_HasBeenCloned)
		{
			if (m_AutoDestroy)
			{
				DestroyDraggableContainer();
			}
			return;
		}

		base.OnTouchEnded(evt);
	}

	bool ITouchable.OnTouchBegan(TouchEvent evt)
	{
		return OnTouchBegan(evt);
	}

	void ITouchable.OnTouchMoved(TouchEvent evt)
	{
		OnTouchMoved(evt);

		// Told after the subclass has moved what it drags.
		if (m_HasBeenCloned && evt == m_Touch)
		{
			NotifyItemEvent(BaseItemController.eNotifyState.ITEM_DRAGGED);
		}
	}

	void ITouchable.OnTouchEnded(TouchEvent evt)
	{
		bool wasDragging = m_HasBeenCloned && evt == m_Touch;

		OnTouchEnded(evt);

		if (wasDragging)
		{
			NotifyItemEvent(BaseItemController.eNotifyState.ITEM_DROPPED);
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Destroys the container dragged out; a container still in the tray stays.
	/// </summary>
	public void DestroyDraggableContainer()
	{
		if (!m_HasBeenCloned)
		{
			return;
		}

		UnregisterTouch();

		if (m_ItemContainersManager != null)
		{
			m_ItemContainersManager.OnContainerDestroyed(this);
		}

		Destroy(gameObject);
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// The tray lets go of the touch and a clone of this container takes its place there; the
	/// entry's visual is now the clone's.
	/// </summary>
	protected void StartDrag()
	{
		ScrollTouchController touchController = GetTouchController();
		if (touchController != null && touchController.IsTouching)
		{
			touchController.CancelTouch();
		}

		GameObject copy = Instantiate(gameObject, transform.position, transform.rotation) as GameObject;
		copy.name = gameObject.name;
		copy.transform.SetParent(transform.parent, true);
		copy.transform.localScale = transform.localScale;
		DraggableItemContainer clone = copy.GetComponent<DraggableItemContainer>();

		m_HasBeenCloned = true;

		if (m_ScrollController != null)
		{
			m_ScrollController.ReplaceItemContainer(gameObject, copy);
		}

		if (m_ScrollDataItem != null && clone != null && clone.Item != null)
		{
			m_ScrollDataItem.m_ToBeDisplayed = clone.Item;
		}

		if (m_ItemContainersManager != null)
		{
			m_ItemContainersManager.OnContainerCloned(this, clone);
		}
	}

	protected bool IsUnderTouch(Vector2 screenPosition)
	{
		Component collider = GetComponent<Collider>();
		if (collider == null)
		{
			collider = GetComponent<Collider2D>();
		}
		return collider == null || Utils.IsUnderScreenPoint(collider, screenPosition);
	}

	protected void NotifyItemEvent(BaseItemController.eNotifyState state)
	{
		if (m_ScrollController != null)
		{
			m_ScrollController.NotifyItemEvent(state, this);
		}
	}
	#endregion
}
