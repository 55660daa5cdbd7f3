using UnityEngine;

/// <summary>
/// Follows the touch that scrolls a ScrollItemController. It goes on the controller's object; the
/// item containers hand it the touches that land on them, and when its object has a collider (the
/// tray's area) it also takes the touches on that area that miss every container. It tells its
/// controller when the touch starts, moves and ends, and keeps the touch's screen positions.
/// </summary>
public class ScrollTouchController : MonoBehaviour, ITouchable
{
	[SerializeField]
	protected ScrollItemController m_ScrollItemController;

	protected TouchableComponent m_TouchableComponent;
	protected TouchEvent m_Touch;
	protected ItemContainer m_TouchedContainer;
	protected Vector2 m_StartPosition;
	protected Vector2 m_Position;
	protected Vector2 m_PreviousPosition;
	protected float m_DeltaTime;

	#region Properties
	public ScrollItemController ScrollItemController
	{
		get { return m_ScrollItemController; }
	}

	public bool IsTouching
	{
		get { return m_Touch != null; }
	}

	/// <summary>
	/// The container the touch landed on; null on the bare area.
	/// </summary>
	public ItemContainer TouchedContainer
	{
		get { return m_TouchedContainer; }
	}

	public Vector2 StartPosition
	{
		get { return m_StartPosition; }
	}

	public Vector2 Position
	{
		get { return m_Position; }
	}

	public Vector2 PreviousPosition
	{
		get { return m_PreviousPosition; }
	}

	public float DeltaTime
	{
		get { return m_DeltaTime; }
	}
	#endregion

	#region Unity Methods
	protected virtual void Awake()
	{
		if (m_ScrollItemController == null)
		{
			m_ScrollItemController = GetComponent<ScrollItemController>();
		}
	}

	protected virtual void Start()
	{
		// Without a collider the TouchManager would hand this every touch on screen, so the area
		// only takes touches when it has one.
		if (GetComponent<Collider>() != null || GetComponent<Collider2D>() != null)
		{
			m_TouchableComponent = new TouchableComponent(this, true);
			m_TouchableComponent.RegisterTouchComponent(m_ScrollItemController != null ? m_ScrollItemController.TouchPriority : TouchHandler.Priority.Medium);
			m_TouchableComponent.getTouchHandler().m_swallowsTouches = true;
		}
	}

	protected virtual void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}
	#endregion

	#region ITouchable
	public bool OnTouchBegan(TouchEvent evt)
	{
		// A touch on an item belongs to the item's container, which hands it back here.
		if (m_ScrollItemController == null || m_ScrollItemController.GetItemContainerAt(evt.position) != null)
		{
			return false;
		}

		return BeginTouch(evt, null);
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		MoveTouch(evt);
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		EndTouch(evt);
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Starts following the touch, landed on the container (or on the bare area when null). False
	/// when another touch is being followed or the controller refuses it.
	/// </summary>
	public bool BeginTouch(TouchEvent evt, ItemContainer container)
	{
		if (m_Touch != null || m_ScrollItemController == null || !m_ScrollItemController.isActiveAndEnabled)
		{
			return false;
		}

		m_Touch = evt;
		m_TouchedContainer = container;
		m_StartPosition = evt.position;
		m_Position = evt.position;
		m_PreviousPosition = evt.position;
		m_DeltaTime = 0.0f;

		if (!m_ScrollItemController.OnTouchStart(this))
		{
			m_Touch = null;
			m_TouchedContainer = null;
			return false;
		}

		return true;
	}

	public void MoveTouch(TouchEvent evt)
	{
		if (evt != m_Touch)
		{
			return;
		}

		m_PreviousPosition = m_Position;
		m_Position = evt.position;
		m_DeltaTime = evt.deltaTime;
		m_ScrollItemController.OnTouchMove(this);
	}

	public void EndTouch(TouchEvent evt)
	{
		if (evt != m_Touch)
		{
			return;
		}

		m_PreviousPosition = m_Position;
		m_Position = evt.position;
		m_DeltaTime = evt.deltaTime;
		m_ScrollItemController.OnTouchEnd(this);

		m_Touch = null;
		m_TouchedContainer = null;
	}

	/// <summary>
	/// Stops following the touch without ending it: an item dragged out of the tray takes it over.
	/// </summary>
	public void CancelTouch()
	{
		m_Touch = null;
		m_TouchedContainer = null;
		if (m_ScrollItemController != null)
		{
			m_ScrollItemController.OnTouchCancel(this);
		}
	}
	#endregion
}
