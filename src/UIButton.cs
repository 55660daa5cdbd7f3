using System;
using UnityEngine;

/// <summary>
/// A button pressed by touch. It needs a collider on its object: the TouchManager offers it the
/// touches that land on that collider, as seen by a camera that draws the button's layer. Its
/// observers are told DOWN when a touch lands on it, UP when the touch leaves or ends, and FIRED
/// when a touch that landed on it ends on it; a fire also calls ButtonFiredResponse. A button
/// with a flow action key also makes its view trigger that action when fired.
/// </summary>
public class UIButton : Subject, ITouchable
{
	public enum eButtonState
	{
		DOWN,
		UP,
		FIRED
	}

	#region Editor Fields
	public bool m_IsEnabled = true;

	/// <summary>
	/// Flow action the button's view triggers when it fires ("CLOSE", "OK", ...); empty for none.
	/// </summary>
	public string m_FlowActionKey;

	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
	/// <summary>
	/// When false the touch also goes on to what lies below the button.
	/// </summary>
	[SerializeField]
	protected bool m_SwallowTouches = true;
	[SerializeField]
	protected string m_SFXPressed;
	#endregion

	public event Action ButtonFiredResponse;

	protected TouchableComponent m_TouchableComponent;
	protected TouchEvent m_CurrentTouch;
	protected bool m_IsPressed;

	#region Unity Methods
	protected virtual void Start()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowTouches;
	}

	protected override void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}

		base.OnDestroy();
	}

	protected virtual void OnDisable()
	{
		// A button that goes away mid-press lets go of its touch without firing.
		if (m_CurrentTouch != null)
		{
			Release(false);
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// A disabled button refuses touches and lets go of the one it holds.
	/// </summary>
	public void SetEnabled(bool isEnabled)
	{
		m_IsEnabled = isEnabled;

		if (!isEnabled && m_CurrentTouch != null)
		{
			Release(false);
		}
	}

	/// <summary>
	/// True when the notification is this button telling that a touch landed on it.
	/// </summary>
	public bool IsDown(ISubject subject, object args)
	{
		return IsState(subject, args, eButtonState.DOWN);
	}

	/// <summary>
	/// True when the notification is this button telling that it was pressed and released.
	/// </summary>
	public bool IsFired(ISubject subject, object args)
	{
		return IsState(subject, args, eButtonState.FIRED);
	}
	#endregion

	#region ITouchable
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if (!m_IsEnabled || !isActiveAndEnabled || m_CurrentTouch != null)
		{
			return false;
		}

		m_CurrentTouch = evt;
		m_IsPressed = true;

		if (!string.IsNullOrEmpty(m_SFXPressed) && !AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.PlaySFX(m_SFXPressed);
		}

		NotifyObservers(eButtonState.DOWN);
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (evt != m_CurrentTouch)
		{
			return;
		}

		// Sliding off the button lifts it; sliding back on presses it again.
		bool isOver = IsOver(evt.position);
		if (isOver != m_IsPressed)
		{
			m_IsPressed = isOver;
			NotifyObservers(isOver ? eButtonState.DOWN : eButtonState.UP);
		}
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		if (evt != m_CurrentTouch)
		{
			return;
		}

		Release(m_IsEnabled && IsOver(evt.position));
	}
	#endregion

	#region Protected Methods
	protected bool IsState(ISubject subject, object args, eButtonState state)
	{
		return ReferenceEquals(subject, this) && args is eButtonState && (eButtonState)args == state;
	}

	/// <summary>
	/// With no collider the button covers the whole screen.
	/// </summary>
	protected bool IsOver(Vector2 screenPosition)
	{
		Component collider = GetComponent<Collider>();
		if (collider == null)
		{
			collider = GetComponent<Collider2D>();
		}

		return collider == null || Utils.IsUnderScreenPoint(collider, screenPosition);
	}

	protected void Release(bool fire)
	{
		bool wasPressed = m_IsPressed;
		m_CurrentTouch = null;
		m_IsPressed = false;

		if (wasPressed)
		{
			NotifyObservers(eButtonState.UP);
		}

		if (fire)
		{
			NotifyObservers(eButtonState.FIRED);

			if (ButtonFiredResponse != null)
			{
				ButtonFiredResponse();
			}
		}
	}
	#endregion
}
