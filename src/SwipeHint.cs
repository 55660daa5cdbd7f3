using UnityEngine;

/// <summary>
/// A hand that shows the player what to do: a drag hint slides it from a start position to an end
/// position (or m_DragDistance in a direction), a tap hint presses it down and up on a position.
/// Either repeats, with a short pause, until StopHint hides it.
/// </summary>
public class SwipeHint : MonoBehaviour
{
	protected enum eHintMode
	{
		NONE,
		TAP,
		DRAG
	}

	/// <summary>
	/// The hand's visual; the first child when empty.
	/// </summary>
	[SerializeField]
	protected Transform m_Hand;
	[SerializeField]
	protected float m_DragDuration = 1.0f;
	[SerializeField]
	protected float m_DragDistance = 200.0f;
	[SerializeField]
	protected float m_TapDuration = 0.5f;
	[SerializeField]
	protected float m_TapScale = 0.8f;
	[SerializeField]
	protected float m_PauseDuration = 0.5f;

	protected eHintMode m_Mode = eHintMode.NONE;
	protected Vector3 m_StartPosition;
	protected Vector3 m_EndPosition;
	protected Vector3 m_HandScale = Vector3.one;
	protected float m_Time;

	public bool IsShowing
	{
		get { return m_Mode != eHintMode.NONE; }
	}

	protected bool m_IsInitialized;

	protected virtual void Start()
	{
		Initialize();
	}

	/// <summary>
	/// Finds the hand and hides it until a hint shows.
	/// </summary>
	protected void Initialize()
	{
		if (m_IsInitialized)
		{
			return;
		}

		m_IsInitialized = true;
		if (m_Hand == null)
		{
			m_Hand = transform.childCount > 0 ? transform.GetChild(0) : transform;
		}
		m_HandScale = m_Hand.localScale;
		m_Hand.gameObject.SetActive(false);
	}

	/// <summary>
	/// Slides the hand from the start position the given way.
	/// </summary>
	public void ShowHint(Vector3 startPosition, GameEnums.eHintDirection direction)
	{
		Vector3 step = Vector3.zero;
		switch (direction)
		{
			case GameEnums.eHintDirection.UP:
				step = Vector3.up;
				break;
			case GameEnums.eHintDirection.DOWN:
				step = Vector3.down;
				break;
			case GameEnums.eHintDirection.LEFT:
				step = Vector3.left;
				break;
			case GameEnums.eHintDirection.RIGHT:
				step = Vector3.right;
				break;
		}

		ShowHint(startPosition, startPosition + step * m_DragDistance);
	}

	/// <summary>
	/// Slides the hand from the start position to the end position; the end keeps the start's
	/// depth.
	/// </summary>
	public void ShowHint(Vector3 startPosition, Vector3 endPosition)
	{
		m_StartPosition = startPosition;
		m_EndPosition = new Vector3(endPosition.x, endPosition.y, startPosition.z);
		Begin(eHintMode.DRAG);
	}

	/// <summary>
	/// Presses the hand on the position.
	/// </summary>
	public void ShowTapHint(Vector3 position)
	{
		m_StartPosition = position;
		m_EndPosition = position;
		Begin(eHintMode.TAP);
	}

	public void StopHint()
	{
		Initialize();
		m_Mode = eHintMode.NONE;

		if (m_Hand != null)
		{
			m_Hand.localScale = m_HandScale;
			m_Hand.gameObject.SetActive(false);
		}
	}

	protected void Begin(eHintMode mode)
	{
		Initialize();
		m_Mode = mode;
		m_Time = 0.0f;

		gameObject.SetActive(true);
		m_Hand.gameObject.SetActive(true);
		m_Hand.position = m_StartPosition;
		m_Hand.localScale = m_HandScale;
	}

	protected virtual void Update()
	{
		if (m_Mode == eHintMode.NONE)
		{
			return;
		}

		float duration = m_Mode == eHintMode.DRAG ? m_DragDuration : m_TapDuration;
		m_Time += Time.deltaTime;
		if (m_Time >= duration + m_PauseDuration)
		{
			m_Time -= duration + m_PauseDuration;
		}

		// The move plays first, then the hand rests where it ended for the pause.
		float t = Mathf.Clamp01(m_Time / duration);
		if (m_Mode == eHintMode.DRAG)
		{
			m_Hand.position = Vector3.Lerp(m_StartPosition, m_EndPosition, Mathf.SmoothStep(0.0f, 1.0f, t));
		}
		else
		{
			// Down to m_TapScale and back up once.
			float press = Mathf.Sin(t * Mathf.PI);
			m_Hand.localScale = m_HandScale * Mathf.Lerp(1.0f, m_TapScale, press);
		}
	}
}
