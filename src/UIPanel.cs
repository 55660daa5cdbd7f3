using System;
using UnityEngine;

/// <summary>
/// A panel that slides between its displayed position (where it sits in the scene) and its hidden
/// position (displayed position plus m_HiddenPositionDiff), in local space, over
/// m_AnimationDuration. Each Show or Hide calls PanelAnimationComplete once it ends, even when the
/// panel already was in that state, and at once when the panel is inactive.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public delegate void PanelAnimationCompleteDelegate(bool isHidden);

	/// <summary>
	/// One slide of the panel's transform towards a local position. The panel steps it every
	/// frame; with canPause it follows the scaled game time, otherwise real time.
	/// </summary>
	public class PanelAnimation
	{
		protected Transform m_Target;
		protected Vector3 m_From;
		protected Vector3 m_To;
		protected float m_Duration;
		protected float m_Elapsed;
		protected bool m_CanPause;
		protected Action m_OnComplete;
		protected bool m_IsDone;

		public PanelAnimation(Transform target, Vector3 to, float duration, bool canPause, Action onComplete)
		{
			m_Target = target;
			m_From = target.localPosition;
			m_To = to;
			m_Duration = duration;
			m_CanPause = canPause;
			m_OnComplete = onComplete;
		}

		public bool IsDone
		{
			get { return m_IsDone; }
		}

		public void Update()
		{
			if (m_IsDone)
			{
				return;
			}

			m_Elapsed += m_CanPause ? Time.deltaTime : Time.unscaledDeltaTime;
			float t = m_Duration > 0.0f ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1.0f;
			// Ease out: fast at first, settling at the end.
			float eased = 1.0f - (1.0f - t) * (1.0f - t);
			m_Target.localPosition = Vector3.Lerp(m_From, m_To, eased);

			if (t >= 1.0f)
			{
				Finish(true);
			}
		}

		/// <summary>
		/// Ends the slide where the panel is now; the completion delegate runs only when asked.
		/// </summary>
		public void StopAnimation(bool callCompleteDelegate)
		{
			Finish(callCompleteDelegate);
		}

		protected void Finish(bool callCompleteDelegate)
		{
			if (m_IsDone)
			{
				return;
			}

			m_IsDone = true;
			if (callCompleteDelegate && m_OnComplete != null)
			{
				m_OnComplete();
			}
		}
	}

	#region Editor Fields
	/// <summary>
	/// Offset from the displayed position to the hidden one.
	/// </summary>
	public Vector3 m_HiddenPositionDiff;
	public float m_AnimationDuration = 0.5f;
	/// <summary>
	/// The panel starts at its hidden position.
	/// </summary>
	public bool m_HideOnStart;

	[SerializeField]
	protected string m_SFXShow;
	[SerializeField]
	protected string m_SFXHide;
	#endregion

	protected bool m_IsInitialized;
	protected bool m_IsHidden;
	protected Vector3 m_DisplayedPosition;
	protected PanelAnimationCompleteDelegate m_PanelAnimationCompleteDelegate;
	protected PanelAnimation m_CurrentAnimation;

	/// <summary>
	/// The state the panel is in or moving to.
	/// </summary>
	public bool IsHidden
	{
		get { return m_IsInitialized ? m_IsHidden : m_HideOnStart; }
	}

	/// <summary>
	/// Called with the hidden state each time a show or hide ends.
	/// </summary>
	public PanelAnimationCompleteDelegate PanelAnimationComplete
	{
		get { return m_PanelAnimationCompleteDelegate; }
		set { m_PanelAnimationCompleteDelegate = value; }
	}

	#region Unity Methods
	/// <summary>
	/// The displayed position is where the panel sits when the scene starts.
	/// </summary>
	protected virtual void Start()
	{
		Initialize();
	}

	protected virtual void Update()
	{
		if (m_CurrentAnimation != null)
		{
			m_CurrentAnimation.Update();
		}
	}
	#endregion

	#region Public Methods
	public virtual void Show(bool playSFX = true, bool canPause = true)
	{
		Initialize();

		if (playSFX)
		{
			PlaySFX(m_SFXShow);
		}

		m_IsHidden = false;
		Animate(m_DisplayedPosition, m_AnimationDuration, canPause);
	}

	public virtual void Hide(bool playSFX = true, bool canPause = true)
	{
		Hide(m_AnimationDuration, playSFX, canPause);
	}

	/// <summary>
	/// A duration of zero or less puts the panel at its hidden position at once.
	/// </summary>
	public virtual void Hide(float duration, bool playSFX = true, bool canPause = true)
	{
		Initialize();

		if (playSFX)
		{
			PlaySFX(m_SFXHide);
		}

		m_IsHidden = true;
		Animate(m_DisplayedPosition + m_HiddenPositionDiff, duration, canPause);
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Takes the displayed position from where the panel sits the first time, and moves it to its
	/// hidden position when it hides on start.
	/// </summary>
	protected void Initialize()
	{
		if (m_IsInitialized)
		{
			return;
		}

		m_IsInitialized = true;
		m_DisplayedPosition = transform.localPosition;

		if (m_HideOnStart)
		{
			m_IsHidden = true;
			transform.localPosition = m_DisplayedPosition + m_HiddenPositionDiff;
		}
	}

	/// <summary>
	/// Slides the panel to the local position; the running slide is dropped without its delegate.
	/// When the slide ends the completion delegate gets m_IsHidden.
	/// </summary>
	protected void Animate(Vector3 targetPosition, float duration, bool canPause)
	{
		if (m_CurrentAnimation != null)
		{
			m_CurrentAnimation.StopAnimation(false);
		}

		PanelAnimation animation = null;
		animation = new PanelAnimation(transform, targetPosition, duration, canPause, delegate
		{
			if (m_CurrentAnimation == animation)
			{
				m_CurrentAnimation = null;
			}
			OnAnimationComplete();
		});
		m_CurrentAnimation = animation;

		// An inactive panel gets no Update, so it is placed at once; so is a slide of no length.
		if (duration <= 0.0f || !gameObject.activeInHierarchy)
		{
			transform.localPosition = targetPosition;
			animation.StopAnimation(true);
		}
	}

	protected virtual void OnAnimationComplete()
	{
		if (m_PanelAnimationCompleteDelegate != null)
		{
			m_PanelAnimationCompleteDelegate(m_IsHidden);
		}
	}

	protected void PlaySFX(string sfxName)
	{
		if (!string.IsNullOrEmpty(sfxName) && !AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.PlaySFX(sfxName);
		}
	}
	#endregion
}
