using UnityEngine;

/// <summary>
/// Holds one scroll entry in its scroll controller's list: the entry's visual (Item) is moved
/// under it, it takes the controller's layer, and its box collider is fitted to the entry's size.
/// When the list scrolls by touch, the touches that land on it are handed to the list's
/// ScrollTouchController (a touch that stays put is a tap on this container).
/// </summary>
public class ItemContainer : MonoBehaviour, ITouchable
{
	public string m_ItemId;

	[SerializeField]
	protected ScrollDataItem m_ScrollDataItem;
	[SerializeField]
	protected GameObject m_Item;
	[SerializeField]
	protected ScrollItemController m_ScrollController;
	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
	[SerializeField]
	protected bool m_HandleMultipleTouch;
	[SerializeField]
	protected Vector3 m_Size;

	protected TouchableComponent m_TouchableComponent;

	#region Properties
	public ScrollDataItem ScrollDataItem
	{
		get { return m_ScrollDataItem; }
		set { m_ScrollDataItem = value; }
	}

	/// <summary>
	/// The entry's visual.
	/// </summary>
	public GameObject Item
	{
		get { return m_Item; }
		set { m_Item = value; }
	}

	public ScrollItemController ScrollController
	{
		get { return m_ScrollController; }
		set { m_ScrollController = value; }
	}

	public TouchHandler.Priority TouchPriority
	{
		get { return m_TouchPriority; }
		set { m_TouchPriority = value; }
	}

	public bool HandleMultipleTouch
	{
		get { return m_HandleMultipleTouch; }
		set { m_HandleMultipleTouch = value; }
	}

	/// <summary>
	/// The entry's size in world units (zero when nothing gives it).
	/// </summary>
	public Vector3 Size
	{
		get { return m_Size; }
	}
	#endregion

	#region Unity Methods
	protected virtual void Start()
	{
		// A clone made by Instantiate registers here, with the settings it was copied with.
		RegisterTouch();
	}

	protected virtual void OnDestroy()
	{
		UnregisterTouch();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Takes the entry in: its id, its visual and its size; called by the controller right after
	/// the container is made.
	/// </summary>
	public virtual void Setup(ScrollItemController controller, ScrollDataItem dataItem)
	{
		m_ScrollController = controller;
		m_ScrollDataItem = dataItem;
		m_ItemId = dataItem.ItemId;
		m_TouchPriority = controller.TouchPriority;
		gameObject.layer = controller.gameObject.layer;

		m_Item = dataItem.m_ToBeDisplayed;
		if (m_Item != null)
		{
			m_Item.transform.SetParent(transform, false);
		}

		MeasureItem();
		RegisterTouch();
	}

	/// <summary>
	/// Gives the visual back to its entry and stops taking touches; called before the controller
	/// destroys the container.
	/// </summary>
	public void ReleaseItem()
	{
		UnregisterTouch();

		if (m_Item != null && m_ScrollDataItem != null && m_Item.transform.parent == transform)
		{
			m_Item.transform.SetParent(m_ScrollDataItem.transform, false);
		}
	}

	public void RegisterTouch()
	{
		if (m_TouchableComponent != null || m_ScrollController == null || m_ScrollController.TouchController == null)
		{
			return;
		}

		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = true;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultipleTouch;
	}

	public void UnregisterTouch()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}
	#endregion

	#region ITouchable
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		ScrollTouchController touchController = GetTouchController();
		return touchController != null && touchController.BeginTouch(evt, this);
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		ScrollTouchController touchController = GetTouchController();
		if (touchController != null)
		{
			touchController.MoveTouch(evt);
		}
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		ScrollTouchController touchController = GetTouchController();
		if (touchController != null)
		{
			touchController.EndTouch(evt);
		}
	}
	#endregion

	#region Protected Methods
	protected ScrollTouchController GetTouchController()
	{
		return m_ScrollController != null ? m_ScrollController.TouchController : null;
	}

	/// <summary>
	/// The size comes from the entry's m_ItemCollider, else from the colliders, else the
	/// renderers, of its visual; the box collider (if any) is fitted to it, centred on the
	/// container.
	/// </summary>
	protected void MeasureItem()
	{
		Bounds bounds = new Bounds();
		bool hasBounds = false;

		if (m_ScrollDataItem != null && m_ScrollDataItem.m_ItemCollider != null)
		{
			bounds = m_ScrollDataItem.m_ItemCollider.bounds;
			hasBounds = bounds.size != Vector3.zero;
		}

		if (!hasBounds && m_Item != null)
		{
			foreach (Collider collider in m_Item.GetComponentsInChildren<Collider>())
			{
				Encapsulate(ref bounds, ref hasBounds, collider.bounds);
			}
		}

		if (!hasBounds && m_Item != null)
		{
			foreach (Renderer renderer in m_Item.GetComponentsInChildren<Renderer>())
			{
				Encapsulate(ref bounds, ref hasBounds, renderer.bounds);
			}
		}

		m_Size = hasBounds ? bounds.size : Vector3.zero;

		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null && hasBounds)
		{
			Vector3 scale = transform.lossyScale;
			box.center = Vector3.zero;
			box.size = new Vector3(
				m_Size.x / Mathf.Max(Mathf.Abs(scale.x), Mathf.Epsilon),
				m_Size.y / Mathf.Max(Mathf.Abs(scale.y), Mathf.Epsilon),
				Mathf.Max(m_Size.z / Mathf.Max(Mathf.Abs(scale.z), Mathf.Epsilon), 1.0f));
		}
	}

	private static void Encapsulate(ref Bounds bounds, ref bool hasBounds, Bounds other)
	{
		if (other.size == Vector3.zero)
		{
			return;
		}

		if (hasBounds)
		{
			bounds.Encapsulate(other);
		}
		else
		{
			bounds = other;
			hasBounds = true;
		}
	}
	#endregion
}
