/// <summary>
/// Connects a touchable to the TouchManager through its TouchHandler.
/// </summary>
public class TouchableComponent
{
	/// <summary>
	/// The touch phases, as touchables pass them on to their observers.
	/// </summary>
	public enum TouchableComponentState
	{
		TouchBegan,
		TouchMoved,
		TouchEnded,
	}

	protected ITouchable m_Owner;
	protected TouchHandler m_TouchHandler;

	/// <summary>
	/// With hasTouchHandler the component gets the TouchHandler that the manager works with.
	/// </summary>
	public TouchableComponent(ITouchable owner, bool hasTouchHandler)
	{
		m_Owner = owner;
		if (hasTouchHandler)
		{
			m_TouchHandler = new TouchHandler(owner);
		}
	}

	public ITouchable Owner
	{
		get { return m_Owner; }
	}

	public TouchHandler getTouchHandler()
	{
		return m_TouchHandler;
	}

	public void RegisterTouchComponent(TouchHandler.Priority priority)
	{
		if (m_TouchHandler != null)
		{
			TouchManager.Instance.RegisterTouchHandler(m_TouchHandler, priority);
		}
	}

	public void UnregisterTouchComponent()
	{
		if (m_TouchHandler != null && !TouchManager.IsInstanceNull)
		{
			TouchManager.Instance.UnregisterTouchHandler(m_TouchHandler);
		}
	}
}
