/*
 * Drives a looping fade hint on this object's renderer. After StartHint, a wait timer runs, then
 * the material alpha fades from m_StartAlpha to m_EndAlpha and back again, and then the wait runs
 * once more, repeating until StopHint. The three timers are ticked by hand in Update and start
 * each other through their done callbacks, so only one runs at a time. StopHint halts all three,
 * zeroes the alpha and hides the renderer; Awake calls it so the hint starts hidden.
 */
using UnityEngine;
using LandanoStudios.Timing;

public class RevealCanvasHint : MonoBehaviour
{
	protected const float DEFAULT_FADE_IN_TIME = 1f;
	protected const float DEFAULT_FADE_OUT_TIME = 1f;
	protected const float DEFAULT_HINT_WAITING_TIME = 0f;

	[SerializeField] protected float m_HintWaitingTime;
	[SerializeField] protected float m_StartAlpha;
	[SerializeField] protected float m_FadeInDuration = DEFAULT_FADE_IN_TIME;
	[SerializeField] protected float m_FadeOutDuration = DEFAULT_FADE_OUT_TIME;
	[SerializeField] protected float m_EndAlpha = 1f;
	[SerializeField] protected bool m_IsMainTextureDynamic = false; //is there a main texture that we cane change dynamically ? ie: different treats

	[SerializeField]
	protected string m_DynamicTextureName = "_MainTex";

	protected Timer m_HintFadeInTimer;
	protected Timer m_HintFadeOutTimer;
	protected Timer m_MaskHintWait;

	protected bool m_IsActive;
	/// <summary>
	/// Guards InitializeTimers so the timers are built and their callbacks subscribed once; the
	/// durations are read only at that first call.
	/// </summary>
	protected bool m_AreTimersInitialized;

	#region Properties

	public bool IsActive
	{
		get
		{
			return m_IsActive;
		}

		set
		{
			// Setting true starts the hint only when it was inactive; setting false always runs
			// StopHint, even when the hint is already stopped.
			if(value && value != m_IsActive)
			{
				StartHint();
			}
			else if(!value)
			{
				StopHint();
			}

			m_IsActive = value;
		}
	}

	#endregion

	#region Unity Functions

	protected virtual void Awake()
	{
		InitializeTimers();
		StopHint();
	}
	
	protected virtual void Update()
	{
		if(m_AreTimersInitialized)
		{
			if(m_MaskHintWait != null)
			{
				m_MaskHintWait.Update();
			}
			
			if(m_HintFadeInTimer != null)
			{
				m_HintFadeInTimer.Update();
			}
			
			if(m_HintFadeOutTimer != null)
			{
				m_HintFadeOutTimer.Update();
			}
		}
	}

	#endregion
	
	#region Public Methods

	public virtual void StartHint()
	{
		m_IsActive = true;
		// After the first call this does nothing, so repeated starts never add duplicate timer
		// handlers.
		InitializeTimers();

		if(GetComponent<Renderer>() != null)
		{
			GetComponent<Renderer>().enabled = true;
		}

		if (m_MaskHintWait != null)
		{
			// Only the wait timer starts here; the fade-in begins from WaitingDone once the wait
			// finishes.
			m_MaskHintWait.Start();
		}
	}
	
	public virtual void StopHint()
	{
		if(m_HintFadeInTimer != null)
		{
			m_HintFadeInTimer.Stop();
		}
		
		if(m_HintFadeOutTimer != null)
		{
			m_HintFadeOutTimer.Stop();
		}

		if(m_MaskHintWait != null)
		{
			m_MaskHintWait.Stop();
		}

		m_IsActive = false;
		// Alpha goes to 0, not m_StartAlpha, so after a restart it stays 0 through the wait and
		// jumps to about m_StartAlpha on the first fade-in update.
		UpdateMaskAlpha(0);

		if(GetComponent<Renderer>() != null)
		{
			GetComponent<Renderer>().enabled = false;
		}
	}

	public virtual void SetTexture(Texture mainTexture, Vector2 tiling)
	{
		// Does nothing unless m_IsMainTextureDynamic is set and the material exposes the
		// m_DynamicTextureName property.
		if(m_IsMainTextureDynamic && GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null && GetComponent<Renderer>().material.HasProperty(m_DynamicTextureName))
		{
			GetComponent<Renderer>().material.SetTexture(m_DynamicTextureName, mainTexture);
			GetComponent<Renderer>().material.SetTextureScale(m_DynamicTextureName, tiling);
		}
	}

	#endregion
	
	#region Protected Methods

	protected virtual void InitializeTimers()
	{
		if(!m_AreTimersInitialized)
		{
			m_HintFadeInTimer = new Timer(m_FadeInDuration);
			m_HintFadeOutTimer = new Timer(m_FadeOutDuration);
			m_MaskHintWait = new Timer(m_HintWaitingTime);
			
			m_HintFadeInTimer.IsHandlingPauseManager = false;
			m_HintFadeOutTimer.IsHandlingPauseManager = false;
			m_MaskHintWait.IsHandlingPauseManager = false;
			
			m_MaskHintWait.m_OnDone += WaitingDone;
			m_HintFadeInTimer.m_OnDone += FadeInDone;
			m_HintFadeOutTimer.m_OnDone += FadeOutDone;
			
			m_HintFadeInTimer.m_OnUpdate += FadeInHint;
			m_HintFadeOutTimer.m_OnUpdate += FadeOutHint;
			
			m_AreTimersInitialized = true;
		}
	}

	protected virtual void UpdateMaskAlpha(float alphaValue)
	{
		if(GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null)
		{
			GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, 
			                                                    GetComponent<Renderer>().material.color.g, 
			                                                    GetComponent<Renderer>().material.color.b, 
			                                                    alphaValue);
		}
	}

	protected virtual void FadeInHint()
	{
		// Progress is 1 - TimeLeft/duration: with a 1 s fade, start 0 and end 1, a TimeLeft of
		// 0.25 gives alpha 0.75. Mathf.Lerp clamps the fraction to 0..1.
		float alpha = Mathf.Lerp(m_StartAlpha, m_EndAlpha, 1 - m_HintFadeInTimer.TimeLeft / m_FadeInDuration);
		UpdateMaskAlpha(alpha);
	}
	
	protected virtual void FadeOutHint()
	{
		// Uses the same progress formula with the ends swapped, fading from m_EndAlpha back to
		// m_StartAlpha.
		float alpha = Mathf.Lerp(m_EndAlpha, m_StartAlpha, 1 - m_HintFadeOutTimer.TimeLeft / m_FadeOutDuration);
		UpdateMaskAlpha(alpha);
	}
	
	protected virtual void WaitingDone()
	{
		m_MaskHintWait.Stop();
		
		m_HintFadeInTimer.Start();
	}
	
	protected virtual void FadeInDone()
	{
		m_HintFadeOutTimer.Start();
	}
	
	protected virtual void FadeOutDone()
	{
		// Closes the loop, so wait, fade in and fade out keep cycling until StopHint stops the
		// timers.
		m_MaskHintWait.Start();
	}

	#endregion
}
