using System.Security;

/// <summary>
/// What an achievement gives: an item named by its asset name (a decoration, e.g. "GumdropBench").
/// </summary>
public class AchievementReward
{
	protected const string NAME_ATTRIBUTE = "name";

	public string m_RewardName = string.Empty;

	public AchievementReward(SecurityElement rewardElement)
	{
		if (rewardElement != null && rewardElement.Attribute(NAME_ATTRIBUTE) != null)
		{
			m_RewardName = rewardElement.Attribute(NAME_ATTRIBUTE);
		}
	}
}
