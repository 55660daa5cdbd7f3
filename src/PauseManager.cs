using System.Collections.Generic;

/// <summary>
/// Holds the game's pause state. Timers that handle the pause manager and the objects that check
/// IsPaused stop while it is paused; registered pausables are told when it changes.
/// </summary>
public class PauseManager
{
	private static PauseManager m_Instance;

	protected bool m_IsPaused;
	protected List<PausableComponent> m_Pausables = new List<PausableComponent>();

	/// <summary>
	/// Made on first use, so it is always there.
	/// </summary>
	public static PauseManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new PauseManager();
			}
			return m_Instance;
		}
	}

	public bool IsPaused
	{
		get { return m_IsPaused; }
	}

	/// <summary>
	/// Pausing twice tells the pausables once.
	/// </summary>
	public void Pause()
	{
		if (!m_IsPaused)
		{
			m_IsPaused = true;
			foreach (PausableComponent pausable in m_Pausables.ToArray())
			{
				pausable.Owner.OnPause();
			}
		}
	}

	public void Resume()
	{
		if (m_IsPaused)
		{
			m_IsPaused = false;
			foreach (PausableComponent pausable in m_Pausables.ToArray())
			{
				pausable.Owner.OnResume();
			}
		}
	}

	public void Register(PausableComponent pausable)
	{
		if (!m_Pausables.Contains(pausable))
		{
			m_Pausables.Add(pausable);
		}
	}

	public void Unregister(PausableComponent pausable)
	{
		m_Pausables.Remove(pausable);
	}
}
