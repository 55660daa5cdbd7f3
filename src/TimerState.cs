using UnityEngine;

/// <summary>
/// Shared base class for timer-based states (those waiting for the water or sun gauges).
/// Is part of the state model, sees the model and contexts, and uses the state UI.
/// </summary>
public class TimerState : GrowableState 
{

	#region local var

	/// <summary>
	/// Progress timer for the stage. Its length comes from the config key, or from
	/// m_TimerDefaultValue when the key is empty or there is no config manager.
	/// </summary>
	protected ReloadableTimer m_Timer;

	#endregion
	
	#region Exposed Inspector Variables
	[SerializeField] protected string m_TimerConfigKey = string.Empty;
	[SerializeField] protected float m_TimerDefaultValue = 0.0f;
	[SerializeField] protected CircularUITimer m_TimerUI = null;
	[SerializeField] protected bool m_RestartTimerOnInit = false;
	/// <summary>
	/// Awake replaces this object, so the 3-second value given here is what counts, not the
	/// inspector value.
	/// </summary>
	[SerializeField] protected Timer m_AutoHideTimer = new Timer(3f);
	[SerializeField] protected bool m_ShowUIOnBegin = true;
	#endregion


	#region Properties
	/// <summary>
	/// Gets or sets the elapsed ratio of the timer.
	/// </summary>
	/// <value>The current ratio.</value>
	public float CurrentRatio
	{
		get
		{
			return m_Timer.Ratio; 
		}
		set
		{
			// Sets progress as a ratio: with a 20 s duration and a value of 0.25, TimeLeft becomes
			// 15 and StartTime 20.
			float time = string.IsNullOrEmpty(m_TimerConfigKey) || ConfigurationManager.IsInstanceNull == true ? m_TimerDefaultValue : ConfigurationManager.Instance.GetFloatValue(m_TimerConfigKey, m_TimerDefaultValue);
			m_Timer.TimeLeft = time - (time * value);
			m_Timer.StartTime = time;
		}
	}
	
	#endregion
	
	#region MonoBehaviour
	/// <summary>
	/// Gets the string timer constants and instantiate the timers.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_Timer = new ReloadableTimer(string.IsNullOrEmpty(m_TimerConfigKey) || ConfigurationManager.IsInstanceNull == true ? m_TimerDefaultValue : ConfigurationManager.Instance.GetFloatValue(m_TimerConfigKey, m_TimerDefaultValue));
		// Timer completion ends the stage through OnTimerDone, and the auto-hide timer hides the
		// HUD timer when it fires.
		m_Timer.m_OnDone += OnTimerDone;
		m_AutoHideTimer = new Timer(3f);
		m_AutoHideTimer.m_OnDone += HideStateUI;
	}
	#endregion
	
	
	#region State
	/// <summary>
	/// Starts the timer.
	/// </summary>
	public override void OnBegin()
	{
		base.OnBegin();
		if(m_ShowUIOnBegin == true)
		{
			ShowStateUI();
		}

		
		// Init runs after the UI is shown, so subclasses that override it can activate their
		// interactive elements with the UI already up.
		Init();
	}
	
	/// <summary>
	/// Overrided to hide UI.
	/// </summary>
	public override void OnEnd()
	{
		base.OnEnd();
		
		HideStateUI();
	}
	
	/// <summary>
	/// Inheriting states can (and should) override this to implement their specific behaviour.
	/// </summary>
	public override void UpdateState()
	{
		base.UpdateState();
		
		if(m_Timer != null)
			m_Timer.Update();
		
		UpdateTimerUI();

		if(m_AutoHideTimer != null)
			m_AutoHideTimer.Update();

	}
	
	/// <summary>
	/// Updates the timer UI.
	/// </summary>
	public void UpdateTimerUI()
	{
		if(m_TimerUI != null)
		{
			m_TimerUI.UpdateUI(m_Timer);
		}
	}

	#endregion
	
	#region TimerState

	protected virtual void Init()
	{
		// Keeps saved progress: a partly run timer resumes its remaining time unless
		// m_RestartTimerOnInit forces a fresh start.
		if(m_RestartTimerOnInit == false && m_Timer.TimeLeft != m_Timer.StartTime)
		{
			m_Timer.ResumeTimeLeft();

		}
		else
		{
			m_Timer.Start();
			
		}
		
	}
	
	/// <summary>
	/// When the timer is done, finish the state.
	/// </summary>
	protected virtual void OnTimerDone()
	{
		m_IsDone = true;
	}
	#endregion
	
	#region UIState
	
	/// <summary>
	/// Shows its timer UI in the HUD.
	/// </summary>
	protected virtual void ShowStateUI()
	{
		if(m_TimerUI != null)
		{
			m_TimerUI.gameObject.SetActive(true);
		}
		// Every show restarts the 3-second auto-hide countdown.
		m_AutoHideTimer.Restart();
	}
	
	/// <summary>
	/// Hides its timer UI in the HUD.
	/// </summary>
	protected virtual void HideStateUI()
	{
		if(m_TimerUI != null)
		{
			m_TimerUI.gameObject.SetActive(false);
		}
	}
	#endregion
	
	#region IEvtStateManagerListener

	public override void OnTouchBegan(TouchEvent evt)
	{
		base.OnTouchBegan(evt);
		ShowStateUI();
	}
	

	
	/// <summary>
	/// Gets called when the state is tapped.
	/// </summary>
	public override void OnEntityTouched()
	{
		// Tapping the plant jumps straight to m_NextState, skipping the timer and the transition
		// state.
		m_CurrentContext.SetCurrentState(m_NextState);
		SingletonComponent<ThoughtBubbleManager>.Instance.OnPlantEntityForceShowThoughtBubble((m_CurrentContext as PlantContext).PlantEntity);
	}
	
	#endregion
}
