using UnityEngine;

/// <summary>
/// Shared base type for input based states (those expecting user to press the plant).
/// </summary>
public class InputState : TimerState 
{
	#region Exposed Inspector Variables

	/// <summary>
	/// When true, releasing the plant stops the timer and the next press restarts it from full, so
	/// progress needs an unbroken press; otherwise a release only pauses it.
	/// </summary>
	[SerializeField] protected bool m_RequireConstantInput = false;
	[SerializeField] private bool m_IsReceivingInput = false;
	[SerializeField] protected InteractiveEntityComponent m_InteractiveEntityComponent = null;

	#endregion

	#region Properties

	public bool IsReceivingInput
	{
		get {return m_IsReceivingInput;}
		set 
		{	
			// OnInputStarted and OnInputStopped fire only when the value changes; setting the same
			// value twice does nothing.
			if(m_IsReceivingInput == true && value == false)
			{
				OnInputStopped();
			}
			else if(value == true && m_IsReceivingInput == false)
			{
				OnInputStarted();
			}

			// The field is written after the callbacks, so they still see the previous value while
			// they run.
			m_IsReceivingInput = value; 
		}
	}

	#endregion

	#region MonoBehaviour
	protected override void Awake()
	{
		base.Awake();

		// Interaction stays off until Init activates it when the state begins.
		DeactivateInteractiveElement();
	}
	#endregion

	public virtual void DeactivateInteractiveElement()
	{
		if(m_InteractiveEntityComponent != null)
		{
			m_InteractiveEntityComponent.Deactivate();
		}
	}
	
	#region State
	/// <summary>
	/// Overrided to end processing gestures and usage areas.
	/// </summary>
	public override void OnEnd()
	{
		base.OnEnd();
		DeactivateInteractiveElement();
	}
	
	/// <summary>
	/// Gets called when the input starts being received. Resumes the timer.
	/// </summary>
	protected virtual void OnInputStarted()
	{
		if(m_RequireConstantInput == true)
		{
			m_Timer.Restart();
		}
		else if(m_Timer.TimeLeft != m_Timer.StartTime)
		{
			m_Timer.ResumeTimeLeft();
		}
		else
		{
			m_Timer.Resume();
		}
		
	} 
	
	/// <summary>
	/// Gets called when the input is no longer received. Pauses the timer.
	/// </summary>
	protected virtual void OnInputStopped()
	{
		if(m_RequireConstantInput == true)
		{
			m_Timer.Stop();	
		}
		else
		{
			m_Timer.Pause();
		}
	}
	#endregion

	#region TimerState
	protected override void Init()
	{
		if(m_InteractiveEntityComponent != null)
		{
			m_InteractiveEntityComponent.Activate();
		}
	}
	#endregion
}
