using UnityEngine;


using TelraTia.Managers;
using TelraTia.Cameras;
using TelraTia.Extensions;

/// <summary>
/// Gauge-driven growth stage: fills the gauge from the timer ratio, shows the thought bubble and
/// plays the instruction and feedback voice lines for the stage it runs as.
/// </summary>
public class GaugeState : InputState {


	#region Exposed Inspector Variables

	[SerializeField] protected Gauge m_Gauge = null;
	[SerializeField] protected ThoughtBubble m_ThoughtBubble = null;
	#endregion

	#region property

	protected bool m_IsGaugeVisible = false;

	#endregion

	protected override void Awake()
	{
		base.Awake();

		// Requires m_ThoughtBubble to be assigned in the inspector; Awake dereferences it without
		// a null check.
		m_ThoughtBubble.OnButtonFired = OnThoughtBubbleTapped;
	}

	protected void Update()
	{
		if (m_IsRunning == true && (null != m_ThoughtBubble) && m_ThoughtBubble.IsShowing)
		{
			// A small plant scales the bubble by the world-to-GUI orthographic size ratio so it
			// keeps its on-screen size as the world camera zooms; e.g. 10 / 5 gives a scale of 2.
			if(((PlantContext)m_CurrentContext).IsBig == false)
			{
				float scale = WorldMap.Camera.CameraManager.Instance.Camera.orthographicSize / CameraManager.Instance.GUICamera.orthographicSize;
				m_ThoughtBubble.transform.localScale = Vector3.one * scale;
			}
			else
			{
				// A big plant pins the bubble's world scale to one, whatever its parents' scale
				// is.
				m_ThoughtBubble.transform.SetLossyScale(Vector3.one);
			}

		}
	}

	protected virtual void OnEnable()
	{
		// Applies the bubble scale as soon as the object is enabled, so it is correct before the
		// next frame's Update.
		Update();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(!HintController.IsInstanceNull)
		{
			// Clears the hint callback so the hint controller holds no handler once this state is
			// destroyed.
			HintController.Instance.OnHintStopped = null;
		}


	}
	
	#region EntityState
	
	/// <summary>
	/// Gets called when the state begins. Resets the timer and the gauge.
	/// </summary>
	public override void OnBegin()
	{
		base.OnBegin();
		m_Timer.Reset();
	
		if(m_Gauge != null)
		{
			m_Gauge.SetRatio(0.0f);
		}

	}

	/// <summary>
	/// Gets called at the end of the state.
	/// </summary>
	public override void OnEnd()
	{
		// The feedback line plays before the base end runs, while m_EntityStateId still names the
		// stage being finished.
		PlayFeedbackVO();
		base.OnEnd();
		// Going through the property fires OnInputStopped when input was active, which pauses or
		// stops the timer and removes the highlight.
		IsReceivingInput = false;
	}
	
	/// <summary>
	/// Inheriting states can (and should) override this to implement their specific behaviour.
	/// </summary>
	public override void UpdateState()
	{
		base.UpdateState();
		
		if(m_Gauge != null)
		{
			m_Gauge.SetRatio(CurrentRatio);
		}


		// TimerState.UpdateState already updates m_AutoHideTimer once per frame. While the plant
		// is pressed the auto-hide countdown is stopped; once released it restarts, so the UI
		// hides 3 seconds after the last input.
		if(IsReceivingInput && m_AutoHideTimer.IsStarted)
		{
			m_AutoHideTimer.Stop();
		}
		else if(!IsReceivingInput && !m_AutoHideTimer.IsStarted)
		{
			m_AutoHideTimer.Restart();
		}

	}

	public override void ShowThoughtBubble(bool immediate = false)
	{
		base.ShowThoughtBubble(immediate);
		m_ThoughtBubble.Show(immediate);
		PlayInstructionVO();
	}

	public override void HideThoughtBubble(System.Action callBack = null)
	{
		base.HideThoughtBubble(callBack);
		m_ThoughtBubble.Hide(callBack);
	}
	
	/// <summary>
	/// Gets called when the state is tapped.
	/// </summary>
	public override void OnEntityTouched()
	{
		SingletonComponent<ThoughtBubbleManager>.Instance.OnPlantEntityForceShowThoughtBubble((m_CurrentContext as PlantContext).PlantEntity);
	}
	
	/// <summary>
	/// Gets called when the timer expires.
	/// </summary>
	protected override void OnTimerDone()
	{
		if (m_EntityStateId.Equals(eEntityStateId.NEED_WATER_STATE)) {
			Telemetry.CandyTree_Phase1_Complete ();
		}

		if(m_ThoughtBubble != null)
		{
			// With a bubble, the state finishes only after the hide animation calls back; without
			// one it finishes at once.
			HideThoughtBubble(OnThoughtBubbleHideCompleted);
		}
		else
		{	
			base.OnTimerDone();
		}
	}


	#region UIState
	
	/// <summary>
	/// Shows gauge and its canvas.
	/// </summary>
	protected override void ShowStateUI()
	{
		base.ShowStateUI();
		
		if(m_Gauge != null)
		{
			m_Gauge.Show();
			m_IsGaugeVisible = true;
		}
	}
	
	/// <summary>
	/// Hides gauge and its canvas.
	/// </summary>
	protected override void HideStateUI()
	{
		base.HideStateUI();
		
		if(m_Gauge != null)
		{
			m_Gauge.Hide();
			m_IsGaugeVisible = false;
		}	
	}
	#endregion
	
	/// <summary>
	/// Highlights the plant's thought bubble.
	/// </summary>
	protected override void OnInputStarted()
	{
		base.OnInputStarted();

		// Only these four stages highlight the bubble, and the same list must be kept in
		// OnInputStopped so that every highlight is removed.
		if (m_EntityStateId.Equals(eEntityStateId.SEED_STATE) || 
		    m_EntityStateId.Equals(eEntityStateId.NEED_SUN_STATE) || 
		    m_EntityStateId.Equals(eEntityStateId.NEED_WATER_STATE) ||
		    m_EntityStateId.Equals(eEntityStateId.NEED_WATER_2_STATE))
		{
			SingletonComponent<ThoughtBubbleManager>.Instance.OnPlantEntityHighlighted((m_CurrentContext as PlantContext).PlantEntity);
		}
	}

	/// <summary>
	/// Removes the highlight from the plant's thought bubble.
	/// </summary>
	protected override void OnInputStopped()
	{
		base.OnInputStopped();

		if (m_EntityStateId.Equals(eEntityStateId.SEED_STATE) || 
		    m_EntityStateId.Equals(eEntityStateId.NEED_SUN_STATE) || 
		    m_EntityStateId.Equals(eEntityStateId.NEED_WATER_STATE) ||
		    m_EntityStateId.Equals(eEntityStateId.NEED_WATER_2_STATE))
		{
			SingletonComponent<ThoughtBubbleManager>.Instance.OnPlantEntityUnhighlighted((m_CurrentContext as PlantContext).PlantEntity);
		}
	}

	#endregion
	
	/// <summary>
	/// The seed, water and harvested-fruit stages ask for water, and the sun stage asks for sun
	/// (as PlayFeedbackVO thanks them). Each hint appears only once per save, because its flag is
	/// cleared before the hint is shown.
	/// </summary>
	protected void PlayInstructionVO () {
		if (m_EntityStateId.Equals (eEntityStateId.NEED_WATER_STATE.Value) 
			|| m_EntityStateId.Equals (eEntityStateId.NEED_WATER_2_STATE.Value) 
			|| m_EntityStateId.Equals (eEntityStateId.FRUIT_HARVESTED_STATE.Value) 
			|| m_EntityStateId.Equals (eEntityStateId.SEED_STATE.Value)) {

			if(SaveManager.Instance.IsFirstWaterRequest){
				SaveManager.Instance.IsFirstWaterRequest = false;
				SingletonComponent<HintController>.Instance.ShowCloudHint((m_CurrentContext as PlantContext).PlantEntity.transform,0f );
			}

			//Raindrop VO
			SingletonComponent<InactivityVOController>.Instance.PlayVO (VOData.GARDEN_WATERING_ALL);
		} else if (m_EntityStateId.Equals (eEntityStateId.NEED_SUN_STATE.Value)) {

			if(SaveManager.Instance.IsFirstSunRequest){
				SaveManager.Instance.IsFirstSunRequest = false;
				SingletonComponent<HintController>.Instance.ShowSunHint((m_CurrentContext as PlantContext).PlantEntity.transform,0f );
			}

			//Sun VO
			SingletonComponent<InactivityVOController>.Instance.PlayVO (VOData.GARDEN_SUN_ALL);
		} 
	}
	
	protected void PlayFeedbackVO () {
		if(m_EntityStateId.Equals (eEntityStateId.NEED_WATER_STATE.Value) 
			|| m_EntityStateId.Equals (eEntityStateId.NEED_WATER_2_STATE.Value)) {
			SingletonComponent<InactivityVOController>.Instance.PlayVO (VOData.GARDEN_WATERING_FEEDBACK_02);
		} else if (m_EntityStateId.Equals (eEntityStateId.NEED_SUN_STATE.Value)) {
			SingletonComponent<InactivityVOController>.Instance.PlayVO (VOData.GARDEN_SUN_FEEDBACK_01);
		}
	}

	/// <summary>
	/// Runs TimerState's completion and skips GaugeState's own override, so the bubble is not
	/// hidden a second time.
	/// </summary>
	private void OnThoughtBubbleHideCompleted()
	{
		base.OnTimerDone();
	}
}
