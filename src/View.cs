using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// A screen of the app, opened and closed by the FlowManager. The flow calls OnViewLoaded then
/// OpenView when the view comes up, CloseView when it goes, LoseFocus when another view opens on
/// top of it and GainFocus when that view has closed. Each step ends when the base method of its
/// sequence runs (OnViewOpened, OnViewClosed, OnFocusLost, OnFocusGain), so a subclass that
/// animates calls the base method once its animation is done; the flow takes no other action
/// until then. The view observes the UIButtons under it; a fired button with a flow action key
/// triggers that action.
/// </summary>
public class View : MonoBehaviour, IObserver
{
	/// <summary>
	/// The parameters the view was opened with; on regaining focus, the parameters of the action
	/// that closed the view above. The flow adds "FROM" (the key of the view the flow came from)
	/// and, on losing focus, "ACTION" (the action that took the focus away).
	/// </summary>
	protected Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
	protected List<UIButton> m_Buttons = new List<UIButton>();
	protected string m_ViewKey;
	protected bool m_HasFocus;

	/// <summary>
	/// The key the flow data gives this view.
	/// </summary>
	public string ViewKey
	{
		get { return m_ViewKey; }
		set { m_ViewKey = value; }
	}

	public Dictionary<string, object> Parameters
	{
		get { return m_Parameters; }
		set { m_Parameters = value != null ? value : new Dictionary<string, object>(); }
	}

	#region Unity Methods
	protected virtual void Awake()
	{
		foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
		{
			button.RegisterObserver(this);
			m_Buttons.Add(button);
		}
	}

	protected virtual void OnDestroy()
	{
		foreach (UIButton button in m_Buttons)
		{
			if (button != null)
			{
				button.UnregisterObserver(this);
			}
		}
		m_Buttons.Clear();
	}
	#endregion

	#region Flow Entry Points
	/// <summary>
	/// Called by the flow once the view is in the scene, before it opens.
	/// </summary>
	public virtual void OnViewLoaded(Dictionary<string, object> parameters)
	{
		Parameters = parameters;
	}

	/// <summary>
	/// Called by the flow to bring the view up: it starts the opening sequence.
	/// </summary>
	public virtual void OpenView(Dictionary<string, object> parameters)
	{
		if (parameters != null)
		{
			m_Parameters = parameters;
		}

		StartOpeningSequence();
	}

	/// <summary>
	/// Called by the flow to take the view down: it starts the closing sequence.
	/// </summary>
	public void CloseView()
	{
		m_HasFocus = false;
		StartClosingSequence();
	}

	/// <summary>
	/// Called by the flow when a view opens on top of this one.
	/// </summary>
	public void LoseFocus()
	{
		OnFocusLost();
	}

	/// <summary>
	/// Called by the flow when the view above this one has closed.
	/// </summary>
	public void GainFocus()
	{
		OnFocusGain();
	}
	#endregion

	#region Sequences
	/// <summary>
	/// Without an animation the view is open at once.
	/// </summary>
	protected virtual void StartOpeningSequence()
	{
		OnViewOpened();
	}

	/// <summary>
	/// Without an animation the view is closed at once.
	/// </summary>
	protected virtual void StartClosingSequence()
	{
		OnViewClosed();
	}

	/// <summary>
	/// The opening is done: the view has the focus and the flow moves on.
	/// </summary>
	protected virtual void OnViewOpened()
	{
		m_HasFocus = true;

		if (!FlowManager.IsInstanceNull)
		{
			FlowManager.Instance.OnViewOpened(this);
		}
	}

	/// <summary>
	/// The closing is done: the flow removes the view.
	/// </summary>
	protected virtual void OnViewClosed()
	{
		m_HasFocus = false;

		if (!FlowManager.IsInstanceNull)
		{
			FlowManager.Instance.OnViewClosed(this);
		}
	}

	/// <summary>
	/// The view has let go of the focus: the flow opens the next view.
	/// </summary>
	protected virtual void OnFocusLost()
	{
		m_HasFocus = false;

		if (!FlowManager.IsInstanceNull)
		{
			FlowManager.Instance.OnViewFocusLost(this);
		}
	}

	/// <summary>
	/// The view has the focus again: the flow takes new actions.
	/// </summary>
	protected virtual void OnFocusGain()
	{
		m_HasFocus = true;

		if (!FlowManager.IsInstanceNull)
		{
			FlowManager.Instance.OnViewFocusGained(this);
		}
	}
	#endregion

	#region IObserver
	public virtual void OnNotify(ISubject subject, object args)
	{
		UIButton button = subject as UIButton;
		if (button != null && m_HasFocus && !string.IsNullOrEmpty(button.m_FlowActionKey) && button.IsFired(subject, args)
			&& !FlowManager.IsInstanceNull)
		{
			FlowManager.Instance.TriggerAction(button.m_FlowActionKey);
		}
	}
	#endregion

	/// <summary>
	/// Runs the routine on this view; the returned handle stops it.
	/// </summary>
	public StoppableCoroutine StartStoppableCoroutine(IEnumerator routine)
	{
		StoppableCoroutine coroutine = new StoppableCoroutine(routine);
		StartCoroutine(coroutine.Run());
		return coroutine;
	}
}
