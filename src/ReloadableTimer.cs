/// <summary>
/// A type of Timer that can have its time left set so that it can resume operations at a certain point.
/// Consider using a plain timer unless in this special circumstance.
/// </summary>
public class ReloadableTimer : Timer
{
    /// <summary>
    /// A length of zero is allowed; time left can be set later through TimeLeft.
    /// </summary>
    public ReloadableTimer(float time = 0.0f) : base(time)
    {

    }

	public float TimeLeft
	{
		get
		{
			return m_TimeLeft;
		}
		set
		{
			m_TimeLeft = value;
		}
	}

	/// <summary>
	/// This sets the flags for a running timer but leaves m_TimeLeft alone, so set TimeLeft first
	/// to choose where it resumes.
	/// </summary>
	public void ResumeTimeLeft()
	{
		m_IsDone = false;
		m_IsPaused = false; 
		m_IsStarted = true;
	}
}
