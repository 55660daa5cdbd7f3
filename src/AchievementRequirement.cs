using System.Security;

/// <summary>
/// One condition of an achievement, read from its &lt;Requirement&gt; element in the achievements data
/// file. Subclasses read their own attributes in LoadRequirementAttributes, which the constructor
/// calls.
/// </summary>
public class AchievementRequirement
{
	protected const string TYPE_ATTRIBUTE = "type";

	/// <summary>
	/// The requirement's type name as written in the data file.
	/// </summary>
	protected string m_Type = string.Empty;

	public string Type { get { return m_Type; } }

	public AchievementRequirement(SecurityElement requirementElement)
	{
		LoadRequirementAttributes(requirementElement);
	}

	protected virtual void LoadRequirementAttributes(SecurityElement requirementElement)
	{
		if (requirementElement != null && requirementElement.Attribute(TYPE_ATTRIBUTE) != null)
		{
			m_Type = requirementElement.Attribute(TYPE_ATTRIBUTE);
		}
	}
}
