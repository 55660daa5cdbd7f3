using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the entries of a ScrollData as a scrolling row (or column, when vertical): one item
/// container per entry, the entry's visual moved into it, laid out along the axis with
/// m_FixedPadding between neighbours. The list scrolls past the controller's origin (its
/// selection point): at rest the first entry sits there, and it can move until the last one does.
/// A looping list wraps around instead. It scrolls by touch (through a ScrollTouchController on
/// this object) with momentum and then snaps to the nearest entry, scrolls on its own (ScrollLoop,
/// ScrollTo) and jumps to an entry (SnapToItem). Observers (an ItemManager) are told LOAD_COMPLETE
/// when the containers are built, and the item taps and scroll moves.
/// </summary>
public class ScrollItemController : BaseItemController
{
	/// <summary>
	/// Screen pixels a touch may move and still count as a tap.
	/// </summary>
	protected const float TAP_TOLERANCE = 10.0f;
	/// <summary>
	/// A finger resting this long before lifting leaves no momentum.
	/// </summary>
	protected const float MOMENTUM_MAX_REST_TIME = 0.1f;

	protected enum eScrollMode
	{
		NONE,
		LOOP,
		SCROLL_TO,
		MOMENTUM,
		SNAP
	}

	#region Editor Fields
	[SerializeField]
	protected ScrollData m_ScrollData;
	/// <summary>
	/// Registered as an observer on wake, to be handed the item touches.
	/// </summary>
	[SerializeField]
	protected ItemManager m_ItemManager;
	[SerializeField]
	protected bool m_IsVertical;
	[SerializeField]
	protected bool m_IsLooping;
	/// <summary>
	/// Space between neighbouring entries, in this object's units.
	/// </summary>
	public float m_FixedPadding;
	[SerializeField]
	protected bool m_SnapToItems = true;
	[SerializeField]
	protected float m_SnapVelocity = 1500.0f;
	/// <summary>
	/// Share of the momentum lost per second (exponential).
	/// </summary>
	[SerializeField]
	protected float m_Deceleration = 4.0f;
	[SerializeField]
	protected float m_MinMomentumVelocity = 30.0f;
	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
	#endregion

	protected List<GameObject> m_ItemContainers = new List<GameObject>();
	protected List<float> m_ItemPositions = new List<float>();
	protected List<float> m_ItemSizes = new List<float>();
	protected float m_LoopLength;
	protected float m_ScrollOffset;
	protected bool m_IsLoaded;
	protected int m_PendingSnapIndex = -1;
	protected ScrollDataItem m_SelectedItem;
	protected ScrollTouchController m_TouchController;

	protected eScrollMode m_Mode = eScrollMode.NONE;
	protected float m_Velocity;
	protected float m_TargetOffset;
	protected float m_TargetVelocity;
	protected int m_TargetIndex = -1;
	protected bool m_SnapWhenStopped;
	protected float m_TouchVelocity;

	#region Properties
	/// <summary>
	/// The list shown. Setting it feeds the new list and rebuilds the containers.
	/// </summary>
	public ScrollData ScrollData
	{
		get
		{
			if (m_ScrollData != null)
			{
				m_ScrollData.Initialization(false);
			}
			return m_ScrollData;
		}
		set
		{
			m_ScrollData = value;
			if (m_ScrollData != null)
			{
				m_ScrollData.Initialization(true);
			}
			ResetScrollController();
		}
	}

	public List<GameObject> ItemContainers
	{
		get { return m_ItemContainers; }
	}

	/// <summary>
	/// The touch follower on this object; null when the list doesn't scroll by touch.
	/// </summary>
	public ScrollTouchController TouchController
	{
		get
		{
			if (m_TouchController == null)
			{
				m_TouchController = GetComponent<ScrollTouchController>();
			}
			return m_TouchController;
		}
	}

	public TouchHandler.Priority TouchPriority
	{
		get { return m_TouchPriority; }
	}

	/// <summary>
	/// The way the list runs in this object's space: right, or down when vertical.
	/// </summary>
	public Vector3 AxisDirection
	{
		get { return m_IsVertical ? Vector3.down : Vector3.right; }
	}
	#endregion

	#region Unity Methods
	protected virtual void Awake()
	{
		if (m_ItemManager != null)
		{
			RegisterObserver(m_ItemManager);
		}
	}

	protected virtual void Start()
	{
		if (!m_IsLoaded && m_ScrollData != null)
		{
			ResetScrollController();
		}
	}

	protected virtual void Update()
	{
		float deltaTime = Time.deltaTime;
		if (deltaTime <= 0.0f || m_Mode == eScrollMode.NONE)
		{
			return;
		}

		switch (m_Mode)
		{
			case eScrollMode.LOOP:
				// A positive velocity brings the later entries forward.
				if (!MoveBy(-m_Velocity * deltaTime))
				{
					m_Mode = eScrollMode.NONE;
				}
				if (m_IsLooping && m_LoopLength > 0.0f)
				{
					m_ScrollOffset = Wrap(m_ScrollOffset);
				}
				break;

			case eScrollMode.MOMENTUM:
				if (!MoveBy(m_Velocity * deltaTime))
				{
					m_Velocity = 0.0f;
				}
				m_Velocity *= Mathf.Exp(-m_Deceleration * deltaTime);
				if (Mathf.Abs(m_Velocity) < m_MinMomentumVelocity)
				{
					EndMomentum();
				}
				break;

			case eScrollMode.SCROLL_TO:
			case eScrollMode.SNAP:
				float step = m_TargetVelocity * deltaTime;
				float difference = m_TargetOffset - m_ScrollOffset;
				if (Mathf.Abs(difference) <= step)
				{
					m_ScrollOffset = m_TargetOffset;
					OnTargetReached();
				}
				else
				{
					m_ScrollOffset += Mathf.Sign(difference) * step;
				}
				break;
		}

		UpdateContainerPositions();
	}
	#endregion

	#region Containers
	/// <summary>
	/// Rebuilds the containers from the list, back at the first entry (or at the entry last asked
	/// for while there were none).
	/// </summary>
	public virtual void ResetScrollController()
	{
		ClearScrollController();
		LoadItemContainers();
	}

	/// <summary>
	/// Destroys the containers; each entry's visual goes back under its entry.
	/// </summary>
	public void ClearScrollController()
	{
		if (TouchController != null && TouchController.IsTouching)
		{
			TouchController.CancelTouch();
		}
		HaltScroll();

		foreach (GameObject containerObject in m_ItemContainers)
		{
			if (containerObject == null)
			{
				continue;
			}

			ItemContainer container = containerObject.GetComponent<ItemContainer>();
			if (container != null)
			{
				container.ReleaseItem();
			}
			Destroy(containerObject);
		}

		m_ItemContainers.Clear();
		m_ItemPositions.Clear();
		m_ItemSizes.Clear();
		m_LoopLength = 0.0f;
		m_IsLoaded = false;
	}

	protected virtual void LoadItemContainers()
	{
		m_IsLoaded = true;

		ScrollData data = ScrollData;
		if (data != null)
		{
			foreach (ScrollDataItem item in data.m_ComponentList)
			{
				if (item == null)
				{
					continue;
				}

				int count = m_ItemContainers.Count;
				CreateItemContainer(string.IsNullOrEmpty(item.ItemId) ? item.name : item.ItemId);
				if (m_ItemContainers.Count == count)
				{
					continue;
				}

				ItemContainer container = m_ItemContainers[m_ItemContainers.Count - 1].GetComponent<ItemContainer>();
				if (container != null)
				{
					container.Setup(this, item);
				}
			}
		}

		ComputeLayout();

		HaltScroll();
		m_ScrollOffset = 0.0f;
		m_SelectedItem = null;
		if (m_PendingSnapIndex >= 0)
		{
			int index = m_PendingSnapIndex;
			m_PendingSnapIndex = -1;
			SnapToItem(index);
		}
		UpdateContainerPositions();

		NotifyObservers(eNotifyState.LOAD_COMPLETE);
	}

	/// <summary>
	/// Makes a container object for an entry and adds it to m_ItemContainers; Setup is called on
	/// its ItemContainer afterwards.
	/// </summary>
	protected virtual void CreateItemContainer(string itemContainerName)
	{
		GameObject container = new GameObject(itemContainerName);
		container.AddComponent<ItemContainer>();

		container.transform.parent = transform;
		container.transform.localPosition = Vector3.zero;
		container.transform.localEulerAngles = Vector3.zero;
		container.transform.localScale = Vector3.one;

		// Only a list scrolled by touch needs its containers to be touched.
		if (TouchController != null)
		{
			container.AddComponent<BoxCollider>();
		}

		m_ItemContainers.Add(container);
	}

	/// <summary>
	/// Puts a container in another's place in the list (a clone taking the place of the
	/// container dragged out).
	/// </summary>
	public void ReplaceItemContainer(GameObject oldContainer, GameObject newContainer)
	{
		int index = m_ItemContainers.IndexOf(oldContainer);
		if (index >= 0)
		{
			m_ItemContainers[index] = newContainer;
			UpdateContainerPositions();
		}
	}

	/// <summary>
	/// The container under the screen point; null when none is.
	/// </summary>
	public ItemContainer GetItemContainerAt(Vector2 screenPosition)
	{
		foreach (GameObject containerObject in m_ItemContainers)
		{
			if (containerObject == null)
			{
				continue;
			}

			Component collider = containerObject.GetComponent<Collider>();
			if (collider == null)
			{
				collider = containerObject.GetComponent<Collider2D>();
			}

			if (collider != null && Utils.IsUnderScreenPoint(collider, screenPosition))
			{
				return containerObject.GetComponent<ItemContainer>();
			}
		}

		return null;
	}

	/// <summary>
	/// The entry last scrolled or snapped to on purpose; otherwise the one nearest the selection
	/// point. Null for an empty list.
	/// </summary>
	public ScrollDataItem GetSelectedComponent()
	{
		if (m_SelectedItem != null)
		{
			return m_SelectedItem;
		}

		int index = GetNearestIndex();
		if (index >= 0)
		{
			ItemContainer container = m_ItemContainers[index].GetComponent<ItemContainer>();
			if (container != null)
			{
				return container.ScrollDataItem;
			}
		}

		ScrollData data = ScrollData;
		return data != null && data.m_ComponentList.Count > 0 ? data.m_ComponentList[0] : null;
	}
	#endregion

	#region Scrolling
	/// <summary>
	/// Scrolls on its own at the velocity (units per second; positive brings the later entries
	/// forward) until StopScroll; a list that doesn't loop stops at its end. With snapWhenStopped,
	/// StopScroll snaps to the nearest entry.
	/// </summary>
	public void ScrollLoop(float velocity, bool snapWhenStopped = false)
	{
		m_Mode = eScrollMode.LOOP;
		m_Velocity = velocity;
		m_SnapWhenStopped = snapWhenStopped;
		m_SelectedItem = null;
	}

	/// <summary>
	/// Stops any scrolling (snapping first when the loop asked for it).
	/// </summary>
	public void StopScroll()
	{
		bool snap = m_Mode == eScrollMode.LOOP && m_SnapWhenStopped;
		HaltScroll();

		if (snap)
		{
			StartSnap(GetNearestIndex());
		}
	}

	/// <summary>
	/// Scrolls at the velocity until the entry sits at the selection point; with
	/// offsetByChildSize its leading edge does instead of its centre. With isAtChild the entry
	/// becomes the selected one when reached.
	/// </summary>
	public void ScrollTo(float velocity, int index, bool isAtChild = false, bool offsetByChildSize = false)
	{
		int count = GetLaidOutCount();
		if (count == 0)
		{
			return;
		}

		index = Mathf.Clamp(index, 0, count - 1);
		float position = m_ItemPositions[index];
		if (offsetByChildSize)
		{
			position -= m_ItemSizes[index] * 0.5f;
		}

		HaltScroll();
		m_SelectedItem = null;
		m_Mode = eScrollMode.SCROLL_TO;
		m_TargetOffset = GetOffsetFor(position);
		m_TargetVelocity = Mathf.Abs(velocity);
		m_TargetIndex = isAtChild ? index : -1;

		if (m_TargetVelocity <= 0.0f)
		{
			m_ScrollOffset = m_TargetOffset;
			OnTargetReached();
			UpdateContainerPositions();
		}
	}

	public void ScrollTo(float velocity, string itemId, bool isAtChild = false, bool offsetByChildSize = false)
	{
		int index = GetContainerIndex(itemId);
		if (index >= 0)
		{
			ScrollTo(velocity, index, isAtChild, offsetByChildSize);
		}
	}

	/// <summary>
	/// Puts the entry at the selection point at once and selects it. Asked while there are no
	/// containers, it happens when they are next built.
	/// </summary>
	public void SnapToItem(int index)
	{
		int count = GetLaidOutCount();
		if (count == 0)
		{
			m_PendingSnapIndex = Mathf.Max(0, index);
			return;
		}

		index = Mathf.Clamp(index, 0, count - 1);
		HaltScroll();
		m_ScrollOffset = GetOffsetFor(m_ItemPositions[index]);
		ItemContainer container = m_ItemContainers[index] != null ? m_ItemContainers[index].GetComponent<ItemContainer>() : null;
		m_SelectedItem = container != null ? container.ScrollDataItem : null;
		UpdateContainerPositions();
	}

	public void SnapToItem(string itemId)
	{
		int index = GetContainerIndex(itemId);
		if (index >= 0)
		{
			SnapToItem(index);
		}
	}
	#endregion

	#region Touch
	/// <summary>
	/// A touch lands on the list: whatever scrolling was going on stops. False refuses the touch.
	/// </summary>
	public virtual bool OnTouchStart(ScrollTouchController touchController)
	{
		HaltScroll();
		m_TouchVelocity = 0.0f;
		return true;
	}

	/// <summary>
	/// The list follows the finger along its axis.
	/// </summary>
	public virtual void OnTouchMove(ScrollTouchController touchController)
	{
		float delta = Vector3.Dot(ScreenToLocal(touchController.Position) - ScreenToLocal(touchController.PreviousPosition), AxisDirection);
		if (delta == 0.0f)
		{
			return;
		}

		m_SelectedItem = null;
		MoveBy(delta);
		if (touchController.DeltaTime > 0.0f)
		{
			m_TouchVelocity = Mathf.Lerp(m_TouchVelocity, delta / touchController.DeltaTime, 0.5f);
		}
		UpdateContainerPositions();

		NotifyScrollEvent(touchController);
	}

	/// <summary>
	/// A touch that stayed put on a container is a tap on it; otherwise the list goes on with the
	/// finger's speed and then snaps.
	/// </summary>
	public virtual void OnTouchEnd(ScrollTouchController touchController)
	{
		if (touchController.TouchedContainer != null && Vector2.Distance(touchController.StartPosition, touchController.Position) <= TAP_TOLERANCE)
		{
			NotifyItemEvent(eNotifyState.ITEM_TAPPED, touchController.TouchedContainer);
			return;
		}

		if (touchController.DeltaTime > MOMENTUM_MAX_REST_TIME)
		{
			m_TouchVelocity = 0.0f;
		}

		m_Velocity = m_TouchVelocity;
		m_Mode = eScrollMode.MOMENTUM;
		if (Mathf.Abs(m_Velocity) < m_MinMomentumVelocity)
		{
			EndMomentum();
		}
	}

	/// <summary>
	/// The touch was taken over (an entry dragged out): the list settles on an entry.
	/// </summary>
	public virtual void OnTouchCancel(ScrollTouchController touchController)
	{
		m_TouchVelocity = 0.0f;
		EndMomentum();
	}

	/// <summary>
	/// The screen point on this object's plane, in its space, as seen by the camera that draws it.
	/// </summary>
	public Vector3 ScreenToLocal(Vector2 screenPosition)
	{
		Camera camera = Utils.GetCameraForLayer(gameObject.layer);
		if (camera == null)
		{
			return transform.InverseTransformPoint(new Vector3(screenPosition.x, screenPosition.y, transform.position.z));
		}

		Vector3 world = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, transform.position.z - camera.transform.position.z));
		return transform.InverseTransformPoint(world);
	}
	#endregion

	#region Layout
	protected void ComputeLayout()
	{
		m_ItemPositions.Clear();
		m_ItemSizes.Clear();
		m_LoopLength = 0.0f;

		Vector3 scale = transform.lossyScale;
		float axisScale = Mathf.Abs(m_IsVertical ? scale.y : scale.x);
		if (axisScale <= 0.0f)
		{
			axisScale = 1.0f;
		}

		float position = 0.0f;
		for (int i = 0; i < m_ItemContainers.Count; ++i)
		{
			ItemContainer container = m_ItemContainers[i] != null ? m_ItemContainers[i].GetComponent<ItemContainer>() : null;
			Vector3 worldSize = container != null ? container.Size : Vector3.zero;
			float size = (m_IsVertical ? worldSize.y : worldSize.x) / axisScale;

			if (i > 0)
			{
				position += (m_ItemSizes[i - 1] + size) * 0.5f + m_FixedPadding;
			}

			m_ItemPositions.Add(position);
			m_ItemSizes.Add(size);
		}

		if (m_ItemPositions.Count > 0)
		{
			m_LoopLength = position + (m_ItemSizes[m_ItemSizes.Count - 1] + m_ItemSizes[0]) * 0.5f + m_FixedPadding;
		}
	}

	protected void UpdateContainerPositions()
	{
		for (int i = 0; i < m_ItemContainers.Count && i < m_ItemPositions.Count; ++i)
		{
			if (m_ItemContainers[i] == null)
			{
				continue;
			}

			float position = GetDisplayedPosition(i);
			m_ItemContainers[i].transform.position = transform.TransformPoint(AxisDirection * position);
		}
	}

	/// <summary>
	/// Where the entry is along the axis, from the selection point.
	/// </summary>
	protected float GetDisplayedPosition(int index)
	{
		float position = m_ItemPositions[index] + m_ScrollOffset;
		return m_IsLooping && m_LoopLength > 0.0f ? Wrap(position) : position;
	}

	/// <summary>
	/// Into [-L/2, L/2) for the loop length L.
	/// </summary>
	protected float Wrap(float position)
	{
		float half = m_LoopLength * 0.5f;
		float wrapped = (position + half) % m_LoopLength;
		if (wrapped < 0.0f)
		{
			wrapped += m_LoopLength;
		}
		return wrapped - half;
	}

	/// <summary>
	/// The offset that brings a list position to the selection point (the nearest way round for a
	/// looping list).
	/// </summary>
	protected float GetOffsetFor(float position)
	{
		if (m_IsLooping && m_LoopLength > 0.0f)
		{
			return m_ScrollOffset - Wrap(position + m_ScrollOffset);
		}

		return ClampOffset(-position);
	}

	protected float ClampOffset(float offset)
	{
		float last = m_ItemPositions.Count > 0 ? m_ItemPositions[m_ItemPositions.Count - 1] : 0.0f;
		return Mathf.Clamp(offset, -last, 0.0f);
	}

	/// <summary>
	/// Moves the list; false when a list that doesn't loop hit its end.
	/// </summary>
	protected bool MoveBy(float delta)
	{
		float offset = m_ScrollOffset + delta;
		if (m_IsLooping && m_LoopLength > 0.0f)
		{
			m_ScrollOffset = offset;
			return true;
		}

		m_ScrollOffset = ClampOffset(offset);
		return m_ScrollOffset == offset;
	}

	protected int GetNearestIndex()
	{
		int nearest = -1;
		float nearestDistance = float.MaxValue;
		for (int i = 0; i < m_ItemPositions.Count && i < m_ItemContainers.Count; ++i)
		{
			float distance = Mathf.Abs(GetDisplayedPosition(i));
			if (m_ItemContainers[i] != null && distance < nearestDistance)
			{
				nearestDistance = distance;
				nearest = i;
			}
		}
		return nearest;
	}

	/// <summary>
	/// Containers that have a place in the layout (none once the containers are cleared).
	/// </summary>
	protected int GetLaidOutCount()
	{
		return Mathf.Min(m_ItemPositions.Count, m_ItemContainers.Count);
	}

	protected int GetContainerIndex(string itemId)
	{
		for (int i = 0; i < m_ItemContainers.Count; ++i)
		{
			ItemContainer container = m_ItemContainers[i] != null ? m_ItemContainers[i].GetComponent<ItemContainer>() : null;
			if (container != null && container.m_ItemId == itemId)
			{
				return i;
			}
		}
		return -1;
	}

	protected void HaltScroll()
	{
		m_Mode = eScrollMode.NONE;
		m_Velocity = 0.0f;
		m_TargetIndex = -1;
		m_SnapWhenStopped = false;
	}

	protected void EndMomentum()
	{
		HaltScroll();
		if (m_SnapToItems)
		{
			StartSnap(GetNearestIndex());
		}
	}

	protected void StartSnap(int index)
	{
		if (index < 0)
		{
			return;
		}

		m_Mode = eScrollMode.SNAP;
		m_TargetOffset = GetOffsetFor(m_ItemPositions[index]);
		m_TargetVelocity = m_SnapVelocity;
		m_TargetIndex = -1;
	}

	protected void OnTargetReached()
	{
		if (m_TargetIndex >= 0 && m_TargetIndex < m_ItemContainers.Count && m_ItemContainers[m_TargetIndex] != null)
		{
			ItemContainer container = m_ItemContainers[m_TargetIndex].GetComponent<ItemContainer>();
			m_SelectedItem = container != null ? container.ScrollDataItem : null;
		}

		HaltScroll();
	}
	#endregion
}
