using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the touches (or, with no touch on screen, the left mouse button as finger 0) every frame
/// and hands them to the registered touch handlers. A new touch is offered to the handlers under
/// it from the highest priority down (within one priority, the one in front first): each one
/// that accepts it follows it, and one that swallows touches ends the offer. A handler whose
/// touchable has no collider is under every touch. Moves and ends go to the handlers following
/// the touch. Made on first use when the scene has none.
/// </summary>
public class TouchManager : MonoBehaviour
{
	private static TouchManager m_Instance;

	protected List<TouchHandler> m_Handlers = new List<TouchHandler>();
	/// <summary>
	/// The fingers on screen, by finger id.
	/// </summary>
	protected Dictionary<int, TouchEvent> m_Touches = new Dictionary<int, TouchEvent>();
	protected Dictionary<int, float> m_LastEventTimes = new Dictionary<int, float>();

	public static TouchManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("TouchManager").AddComponent<TouchManager>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	protected virtual void Awake()
	{
		if (m_Instance != null && m_Instance != this)
		{
			Destroy(this);
			return;
		}
		m_Instance = this;
	}

	protected virtual void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	protected virtual void Update()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				switch (touch.phase)
				{
					case TouchPhase.Began:
						TouchBegan(touch.fingerId, touch.position);
						break;
					case TouchPhase.Moved:
						TouchMoved(touch.fingerId, touch.position);
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						TouchEnded(touch.fingerId, touch.position);
						break;
				}
			}
		}
		else
		{
			// A press and a release within one frame make a touch that begins and ends there.
			Vector2 mousePosition = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				TouchBegan(0, mousePosition);
			}
			else if (Input.GetMouseButton(0))
			{
				TouchMoved(0, mousePosition);
			}

			if (Input.GetMouseButtonUp(0))
			{
				TouchEnded(0, mousePosition);
			}
		}
	}

	public void RegisterTouchHandler(TouchHandler handler, TouchHandler.Priority priority)
	{
		handler.TouchPriority = priority;
		if (!m_Handlers.Contains(handler))
		{
			m_Handlers.Add(handler);
		}
	}

	public void UnregisterTouchHandler(TouchHandler handler)
	{
		m_Handlers.Remove(handler);
	}

	/// <summary>
	/// Every handler stops following its touches, so no one gets their moves or ends; the fingers
	/// must lift and touch again.
	/// </summary>
	public void CancelAllTouches()
	{
		foreach (TouchHandler handler in m_Handlers)
		{
			handler.CancelAllTouches();
		}
	}

	protected virtual void TouchBegan(int fingerId, Vector2 position)
	{
		TouchEvent evt;
		if (m_Touches.TryGetValue(fingerId, out evt))
		{
			// A finger that begins again without having ended drops its old touch.
			foreach (TouchHandler handler in m_Handlers)
			{
				handler.TouchEnded(evt);
			}
		}

		evt = new TouchEvent();
		evt.fingerId = fingerId;
		evt.position = position;
		evt.deltaTime = 0.0f;
		m_Touches[fingerId] = evt;
		m_LastEventTimes[fingerId] = Time.time;

		// Front to back: priority, then the camera drawn last, then the nearest hit.
		List<KeyValuePair<TouchHandler, Vector3>> hits = new List<KeyValuePair<TouchHandler, Vector3>>();
		foreach (TouchHandler handler in m_Handlers)
		{
			float cameraDepth, distance;
			if (handler.m_IsEnabled && IsUnderTouch(handler, position, out cameraDepth, out distance))
			{
				hits.Add(new KeyValuePair<TouchHandler, Vector3>(handler, new Vector3((float)handler.TouchPriority, cameraDepth, distance)));
			}
		}

		foreach (KeyValuePair<TouchHandler, Vector3> hit in hits.OrderByDescending(x => x.Value.x).ThenByDescending(x => x.Value.y).ThenBy(x => x.Value.z).ToList())
		{
			if (hit.Key.TouchBegan(evt) && hit.Key.m_swallowsTouches)
			{
				break;
			}
		}
	}

	/// <summary>
	/// A move to where the finger already is is no move.
	/// </summary>
	protected virtual void TouchMoved(int fingerId, Vector2 position)
	{
		if (!m_Touches.ContainsKey(fingerId) || m_Touches[fingerId].position == position)
		{
			return;
		}

		TouchEvent evt = UpdateTouch(fingerId, position);
		foreach (TouchHandler handler in SortedHandlers())
		{
			handler.TouchMoved(evt);
		}
	}

	protected virtual void TouchEnded(int fingerId, Vector2 position)
	{
		TouchEvent evt = UpdateTouch(fingerId, position);
		if (evt != null)
		{
			m_Touches.Remove(fingerId);
			m_LastEventTimes.Remove(fingerId);
			foreach (TouchHandler handler in SortedHandlers())
			{
				handler.TouchEnded(evt);
			}
		}
	}

	protected TouchEvent UpdateTouch(int fingerId, Vector2 position)
	{
		TouchEvent evt;
		if (!m_Touches.TryGetValue(fingerId, out evt))
		{
			return null;
		}

		evt.position = position;
		evt.deltaTime = Time.time - m_LastEventTimes[fingerId];
		m_LastEventTimes[fingerId] = Time.time;
		return evt;
	}

	protected List<TouchHandler> SortedHandlers()
	{
		return m_Handlers.OrderByDescending(x => (int)x.TouchPriority).ToList();
	}

	/// <summary>
	/// A touchable is under the touch when a camera that draws its layer sees its enabled collider
	/// (3D: the ray through the point hits it; 2D: the point lies in it) at that screen point.
	/// </summary>
	protected virtual bool IsUnderTouch(TouchHandler handler, Vector2 position, out float cameraDepth, out float distance)
	{
		cameraDepth = float.MinValue;
		distance = float.MaxValue;

		Component owner = handler.Touchable as Component;
		if (ReferenceEquals(owner, null))
		{
			return true;
		}
		if (owner == null || !owner.gameObject.activeInHierarchy)
		{
			return false;
		}

		Collider collider = owner.GetComponent<Collider>();
		Collider2D collider2D = owner.GetComponent<Collider2D>();
		if (collider == null && collider2D == null)
		{
			return true;
		}

		bool isHit = false;
		int layerMask = 1 << owner.gameObject.layer;
		foreach (Camera camera in Camera.allCameras)
		{
			if ((camera.cullingMask & layerMask) == 0)
			{
				continue;
			}

			float hitDistance;
			if (collider != null && collider.enabled)
			{
				RaycastHit hitInfo;
				if (!collider.Raycast(camera.ScreenPointToRay(position), out hitInfo, float.MaxValue))
				{
					continue;
				}
				hitDistance = hitInfo.distance;
			}
			else if (collider2D != null && collider2D.enabled && collider2D.OverlapPoint(camera.ScreenToWorldPoint(position)))
			{
				hitDistance = owner.transform.position.z - camera.transform.position.z;
			}
			else
			{
				continue;
			}

			if (!isHit || camera.depth > cameraDepth || (camera.depth == cameraDepth && hitDistance < distance))
			{
				isHit = true;
				cameraDepth = camera.depth;
				distance = hitDistance;
			}
		}
		return isHit;
	}
}
