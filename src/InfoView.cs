using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The info menu: a view with tabs. Each tab has a button and a content object, listed in eTabType
/// order; tapping a tab's button shows its content and hides the others. When the view gets the
/// focus back, the settings tabs being shown are told.
/// </summary>
public class InfoView : View
{
	[SerializeField]
	protected UIButton[] m_TabButtons;
	[SerializeField]
	protected GameObject[] m_TabContents;
	[SerializeField]
	protected eTabType m_DefaultTab = eTabType.SETTINGS_TAB;

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		ToggleTabButtons(m_DefaultTab);
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_TabButtons == null)
		{
			return;
		}

		for (int i = 0; i < m_TabButtons.Length; ++i)
		{
			if (m_TabButtons[i] != null && m_TabButtons[i].IsFired(subject, args))
			{
				ToggleTabButtons((eTabType)i);
				break;
			}
		}
	}

	/// <summary>
	/// Shows the selected tab's content and hides the others; the selected tab's button is
	/// disabled while its tab is shown.
	/// </summary>
	protected virtual void ToggleTabButtons(eTabType selectedTab)
	{
		int selected = (int)selectedTab;

		if (m_TabContents != null)
		{
			for (int i = 0; i < m_TabContents.Length; ++i)
			{
				if (m_TabContents[i] != null)
				{
					m_TabContents[i].SetActive(i == selected);
				}
			}
		}

		if (m_TabButtons != null)
		{
			for (int i = 0; i < m_TabButtons.Length; ++i)
			{
				if (m_TabButtons[i] != null)
				{
					m_TabButtons[i].SetEnabled(i != selected);
				}
			}
		}
	}

	/// <summary>
	/// The flow gets the focus back first, so a tab may trigger the next action at once.
	/// </summary>
	protected override void OnFocusGain()
	{
		base.OnFocusGain();

		foreach (SettingsTabView tab in GetComponentsInChildren<SettingsTabView>())
		{
			tab.OnFocusGain();
		}
	}
}
