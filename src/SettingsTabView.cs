using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The settings tab of the info menu. It observes the UIButtons under it; its rate button sends
/// the player to rate the app. Its InfoView tells it when the menu gets the focus back.
/// </summary>
public class SettingsTabView : MonoBehaviour, IObserver
{
	[SerializeField]
	protected UIButton m_RateThisAppButton;

	protected List<UIButton> m_Buttons = new List<UIButton>();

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

	/// <summary>
	/// The info menu got the focus back while this tab is shown (FlowManager.FromViewKey tells
	/// from where).
	/// </summary>
	public virtual void OnFocusGain()
	{
	}

	public virtual void OnNotify(ISubject subject, object args)
	{
		if (m_RateThisAppButton != null && m_RateThisAppButton.IsFired(subject, args))
		{
			HandleRateThisAppPressed();
		}
	}

	protected virtual void HandleRateThisAppPressed()
	{
		RateThisAppManager.Instance.HandleRateItPressed();
	}
}
