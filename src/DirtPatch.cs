using UnityEngine;
using System.Collections;

/// <summary>
/// Draggable dirt that can only move straight toward m_TargetAnchor; progress is reported to
/// observers.
/// </summary>
public class DirtPatch : Subject, ITouchable
{
	public enum eDirtPatchEvents
	{
		PLAY_SFX,
		UPDATE_DRAG,
		DRAG_INCOMPLETE,
		DRAG_COMPLETE,
	}

	// Static.
	protected const float DRAG_SFX_THRESHOLD_PERCENTAGE = 0.3f;
	protected const float DRAG_AUTOCOMPLETE_THRESHOLD_PERCENTAGE = 0.3f;
	protected const float ITWEEN_SPEED = 500.0f;

	[SerializeField]
	protected Transform m_TargetAnchor;

	protected TouchableComponent m_TouchableComponent;
	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
	[SerializeField]
	protected bool m_SwallowTouches = true;
	[SerializeField]
	protected bool m_HandleMultipleTouches = true;

	protected Vector3 m_PreviousTouchPosition;
	/// <summary>
	/// Starts at 1 to avoid dividing by zero before Init measures the real distance.
	/// </summary>
	protected float m_TotalDistance = 1.0f;
	protected bool m_HasPlayedSFX;

	/// <summary>
	/// Gets the percent complete.
	/// </summary>
	public float PercentComplete
	{
		// Example: total distance 10 with 4 left gives 0.6.
		get { return 1.0f - Vector3.Magnitude(m_TargetAnchor.position - transform.position) / m_TotalDistance; }
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected void Awake()
	{
		// set up touches
		m_TouchableComponent = new TouchableComponent(this,true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowTouches;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultipleTouches;

		// Disable until init'd.
		m_TouchableComponent.getTouchHandler().m_IsEnabled = false;
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	override protected void OnDestroy()
	{
		base.OnDestroy();

		if( m_TouchableComponent != null )
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		// Store total distance to target ancho.
		m_TotalDistance = Vector3.Magnitude(m_TargetAnchor.position - transform.position);

		// Reenable touches after state finishes loading payoff.
		m_TouchableComponent.getTouchHandler().m_IsEnabled = true;
	}

	/// <summary>
	/// Called when a touch begins on this object.
	/// </summary>
	/// <returns>
	/// True or false
	/// </returns>
	/// <param name='evt'>
	/// Touch Event.
	/// </param>
	public bool OnTouchBegan(TouchEvent evt)
	{
		m_PreviousTouchPosition = CameraManager.Instance.GUICamera.ScreenToWorldPoint(evt.position);
		m_PreviousTouchPosition.z = 0.0f;

		return true;
	}
	
	/// <summary>
	/// Ons the touch moved.
	/// </summary>
	/// <param name='evt'>
	/// Evt.
	/// </param>
	public void OnTouchMoved(TouchEvent evt)
	{
		Vector3 objectToTarget = m_TargetAnchor.position - transform.position;
		Vector3 currTouchPosition = CameraManager.Instance.GUICamera.ScreenToWorldPoint(evt.position);
		currTouchPosition.z = 0.0f;
		Vector3 distanceDragged = currTouchPosition - m_PreviousTouchPosition;
		m_PreviousTouchPosition = currTouchPosition;
		float projectionMagnitude = Vector3.Dot(distanceDragged, objectToTarget.normalized);

		// Clamp distance to not exceed target.
		projectionMagnitude = Mathf.Clamp(projectionMagnitude, 0.0f, Vector3.Magnitude(m_TargetAnchor.position - transform.position));
		// Only the component of the drag along the target direction moves the patch, never
		// backward and never past the anchor.
		transform.position += projectionMagnitude * objectToTarget.normalized;

		// Play tapping sfx once.
		if (!m_HasPlayedSFX &&
		    PercentComplete > DRAG_SFX_THRESHOLD_PERCENTAGE)
		{
			m_HasPlayedSFX = true;

			NotifyObservers(eDirtPatchEvents.PLAY_SFX);
		}

		NotifyObservers(eDirtPatchEvents.UPDATE_DRAG);
	}

	/// <summary>
	/// Called when a touch ends on this object.
	/// </summary>
	/// <param name='evt'>
	/// Evt.
	/// </param>
	public virtual void OnTouchEnded(TouchEvent evt)
	{
		// Auto-complete.
		if (PercentComplete > DRAG_AUTOCOMPLETE_THRESHOLD_PERCENTAGE)
		{
			// Remove touches from this object until is shaking.
			m_TouchableComponent.getTouchHandler().m_IsEnabled = false;

			DoAutoComplete();
		}
		else
		{
			NotifyObservers(eDirtPatchEvents.DRAG_INCOMPLETE);
		}
	}

	/// <summary>
	/// Dos the auto complete.
	/// </summary>
	protected void DoAutoComplete()
	{
		// Create detail tween animation.
		Hashtable tweenArgs = iTween.Hash(
			"position", m_TargetAnchor.position,
			"speed", ITWEEN_SPEED,
			"islocal", false,
			"onupdate", "OnAutoCompleteUpdate",
			"onupdatetarget", gameObject,
			"oncomplete", "OnAutoCompleteComplete",
			"oncompletetarget", gameObject);

		// Do tween.
		iTween.MoveTo(gameObject, tweenArgs);
	}

	/// <summary>
	/// Called when the auto complete update.
	/// </summary>
	protected void OnAutoCompleteUpdate()
	{
		// Keeps the hole scale in step while the tween moves the patch.
		NotifyObservers(eDirtPatchEvents.UPDATE_DRAG);
	}

	/// <summary>
	/// Called when the auto complete complete.
	/// </summary>
	protected void OnAutoCompleteComplete()
	{
		NotifyObservers(eDirtPatchEvents.DRAG_COMPLETE);
	}
}
