using System.Collections.Generic;

/// <summary>
/// An achievement: its requirements, its rewards and whether it has been completed.
/// </summary>
public class Achievement
{
	protected string m_ID;
	protected List<AchievementRequirement> m_Requirements = new List<AchievementRequirement>();
	protected List<AchievementReward> m_Rewards = new List<AchievementReward>();
	protected bool m_IsCompleted;

	public Achievement(string id)
	{
		m_ID = id;
	}

	public string ID { get { return m_ID; } }

	public List<AchievementRequirement> Requirements { get { return m_Requirements; } }

	public List<AchievementReward> Rewards { get { return m_Rewards; } }

	public bool IsCompleted
	{
		get { return m_IsCompleted; }
		set { m_IsCompleted = value; }
	}
}
