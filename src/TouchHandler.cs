using System.Collections.Generic;

/// <summary>
/// A touchable's entry in the TouchManager: its priority, its settings and the touches it is
/// following.
/// </summary>
public class TouchHandler
{
	/// <summary>
	/// Higher values get touches first.
	/// </summary>
	public enum Priority
	{
		Medium,
		Interface6,
	}

	/// <summary>
	/// A touch this handler accepts reaches no handler below it.
	/// </summary>
	public bool m_swallowsTouches = true;
	/// <summary>
	/// When false, a new touch is refused while this handler follows another.
	/// </summary>
	public bool m_HandleMultipleTouch = false;
	/// <summary>
	/// When true, CancelPreviousTouches drops the touches that began before the given one.
	/// </summary>
	public bool m_CancelPreviousTouches = false;
	/// <summary>
	/// A disabled handler gets no touches.
	/// </summary>
	public bool m_IsEnabled = true;

	protected ITouchable m_Touchable;
	protected Priority m_Priority;
	protected List<TouchEvent> m_Touches = new List<TouchEvent>();

	public TouchHandler(ITouchable touchable)
	{
		m_Touchable = touchable;
	}

	public ITouchable Touchable
	{
		get { return m_Touchable; }
	}

	public Priority TouchPriority
	{
		get { return m_Priority; }
		set { m_Priority = value; }
	}

	/// <summary>
	/// Offers the touch to the touchable; true when it took it.
	/// </summary>
	public bool TouchBegan(TouchEvent evt)
	{
		if (!m_IsEnabled || (!m_HandleMultipleTouch && m_Touches.Count > 0))
		{
			return false;
		}

		if (m_Touchable.OnTouchBegan(evt))
		{
			m_Touches.Add(evt);
			return true;
		}
		return false;
	}

	public void TouchMoved(TouchEvent evt)
	{
		if (m_IsEnabled && m_Touches.Contains(evt))
		{
			m_Touchable.OnTouchMoved(evt);
		}
	}

	public void TouchEnded(TouchEvent evt)
	{
		if (m_Touches.Remove(evt) && m_IsEnabled)
		{
			m_Touchable.OnTouchEnded(evt);
		}
	}

	/// <summary>
	/// With m_CancelPreviousTouches set, stops following every touch but the given one.
	/// </summary>
	public void CancelPreviousTouches(TouchEvent evt)
	{
		if (m_CancelPreviousTouches)
		{
			m_Touches.RemoveAll(x => x != evt);
		}
	}

	/// <summary>
	/// Stops following every touch: their moves and ends no longer reach the touchable.
	/// </summary>
	public void CancelAllTouches()
	{
		m_Touches.Clear();
	}
}
