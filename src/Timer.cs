using UnityEngine;

/// <summary>
/// Counts down from StartTime seconds. It runs only while its owner calls Update each frame;
/// when time runs out it stops, is done, and calls m_OnDone (after its flags are set, so the
/// handler may start it again).
/// </summary>
public class Timer
{
	public delegate void OnDone();

	public OnDone m_OnDone;
	/// <summary>
	/// Called on every Update that counts time, including the last one.
	/// </summary>
	public System.Action m_OnUpdate;

	protected float m_StartTime;
	protected float m_TimeLeft;
	protected bool m_IsDone;
	protected bool m_IsPaused;
	protected bool m_IsStarted;
	protected bool m_IsHandlingPauseManager;

	public Timer(float time)
	{
		m_StartTime = time;
		m_TimeLeft = time;
	}

	/// <summary>
	/// The length. Setting it leaves the time left alone; Start counts from it.
	/// </summary>
	public float StartTime
	{
		get { return m_StartTime; }
		set { m_StartTime = value; }
	}

	public float TimeLeft
	{
		get { return m_TimeLeft; }
	}

	public float TimeSpent
	{
		get { return m_StartTime - m_TimeLeft; }
	}

	/// <summary>
	/// The share of the length that has run, 0 to 1; a zero length counts as fully run.
	/// </summary>
	public float Ratio
	{
		get { return m_StartTime > 0.0f ? Mathf.Clamp01(TimeSpent / m_StartTime) : 1.0f; }
	}

	public bool IsDone
	{
		get { return m_IsDone; }
	}

	/// <summary>
	/// True from Start until the timer runs out or is stopped or reset; a paused timer is still
	/// started.
	/// </summary>
	public bool IsStarted
	{
		get { return m_IsStarted; }
	}

	/// <summary>
	/// When true, the timer does not count while the PauseManager is paused.
	/// </summary>
	public bool IsHandlingPauseManager
	{
		get { return m_IsHandlingPauseManager; }
		set { m_IsHandlingPauseManager = value; }
	}

	public void Start()
	{
		m_TimeLeft = m_StartTime;
		m_IsStarted = true;
		m_IsDone = false;
		m_IsPaused = false;
	}

	public void Start(float time)
	{
		m_StartTime = time;
		Start();
	}

	public void Restart()
	{
		Start();
	}

	/// <summary>
	/// Stops without calling m_OnDone and puts the full length back.
	/// </summary>
	public void Reset()
	{
		m_TimeLeft = m_StartTime;
		m_IsStarted = false;
		m_IsDone = false;
		m_IsPaused = false;
	}

	/// <summary>
	/// Stops without calling m_OnDone; no time counts as spent until it starts again (a cloud
	/// reads TimeSpent after each touch, whether or not that touch started the timer).
	/// </summary>
	public void Stop()
	{
		m_TimeLeft = m_StartTime;
		m_IsStarted = false;
		m_IsPaused = false;
	}

	public void Pause()
	{
		m_IsPaused = true;
	}

	/// <summary>
	/// Counts on from the time left; a timer that was never started starts here. A done timer
	/// stays done.
	/// </summary>
	public void Resume()
	{
		m_IsPaused = false;
		if (!m_IsDone)
		{
			m_IsStarted = true;
		}
	}

	public void Update()
	{
		if (!m_IsStarted || m_IsPaused)
		{
			return;
		}

		if (m_IsHandlingPauseManager && PauseManager.Instance.IsPaused)
		{
			return;
		}

		m_TimeLeft -= Time.deltaTime;
		bool hasRunOut = m_TimeLeft <= 0.0f;
		if (hasRunOut)
		{
			m_TimeLeft = 0.0f;
			m_IsStarted = false;
			m_IsDone = true;
		}

		if (m_OnUpdate != null)
		{
			m_OnUpdate();
		}

		if (hasRunOut && m_OnDone != null)
		{
			m_OnDone();
		}
	}
}
