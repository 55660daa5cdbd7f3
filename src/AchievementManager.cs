using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security;
using UnityEngine;

/// <summary>
/// The characters' wishes. Each achievement of the achievements data file holds a wish (a
/// GiftAchievementRequirement: a character and the seed they want) and the decoration it rewards.
/// The wish list is the wishes not yet fulfilled whose reward can be earned (unlocked and active).
/// Harvesting a wished seed completes the wish; its payoff stays pending until the gift payoff has
/// been shown. Completion and pending payoffs are saved under one key.
/// </summary>
public class AchievementManager
{
	#region Constants
	private const string ACHIEVEMENTS_PATH = "XML/Achievements/Achievements";
	private const string ACHIEVEMENT_TAG = "Achievement";
	private const string REQUIREMENT_TAG = "Requirement";
	private const string REWARD_TAG = "Reward";
	private const string ID_ATTRIBUTE = "id";
	private const string TYPE_ATTRIBUTE = "type";

	private const string KEY_WISHES = "WISHES";
	private const string KEY_PENDING_PAYOFFS = "PENDING_PAYOFFS";
	private const char PENDING_PAYOFFS_DELIMITER = ',';
	#endregion

	#region Static
	private static AchievementManager m_Instance;

	/// <summary>
	/// Created on first use, which reads the achievements and the saved wishes.
	/// </summary>
	public static AchievementManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new AchievementManager();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Members
	private List<Achievement> m_Achievements = new List<Achievement>();

	/// <summary>
	/// Ids of the achievements completed and not yet paid off, oldest first.
	/// </summary>
	private List<string> m_PendingPayoffs = new List<string>();
	#endregion

	#region Properties
	/// <summary>
	/// The completed wish whose payoff is still to be shown, or null.
	/// </summary>
	public Wish LastCompletedWish
	{
		get { return GetWish(GetLastCompletedAchievement()); }
	}
	#endregion

	#region Constructor
	private AchievementManager()
	{
		LoadAchievements();
		LoadWishes();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The first achievement rewarding the item (asset name), or null.
	/// </summary>
	public Achievement GetAchievementByReward(string rewardName)
	{
		foreach (Achievement achievement in m_Achievements)
		{
			foreach (AchievementReward reward in achievement.Rewards)
			{
				if (reward.m_RewardName == rewardName)
				{
					return achievement;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The achievement whose payoff is still to be shown, or null.
	/// </summary>
	public Achievement GetLastCompletedAchievement()
	{
		return m_PendingPayoffs.Count > 0 ? GetAchievementById(m_PendingPayoffs[0]) : null;
	}

	/// <summary>
	/// Whether a wish on the list wants this seed (fruit and treat).
	/// </summary>
	public bool IsOnWishList(SeedData seedData)
	{
		return GetFirstWishContainingSeed(seedData) != null;
	}

	/// <summary>
	/// The first wish on the list that wants this seed, or null.
	/// </summary>
	public Wish GetFirstWishContainingSeed(SeedData seedData)
	{
		if (seedData == null)
		{
			return null;
		}
		foreach (Achievement achievement in m_Achievements)
		{
			Wish wish = GetWish(achievement);
			if (wish != null && wish.m_SeedData != null && wish.m_SeedData.Equals(seedData) && IsWishOpen(achievement))
			{
				return wish;
			}
		}
		return null;
	}

	/// <summary>
	/// A seed was harvested for its wish: the first wish on the list that wants it is fulfilled,
	/// its achievement completed and its payoff queued, and the wishes are saved. Returns the
	/// fulfilled wish, or null when no wish wants the seed.
	/// </summary>
	public Wish AddHarvestedSeed(SeedData seedData)
	{
		Wish wish = GetFirstWishContainingSeed(seedData);
		if (wish == null)
		{
			return null;
		}

		wish.AddHarvestedSeed(seedData);
		Achievement achievement = GetAchievementByWish(wish);
		achievement.IsCompleted = wish.m_IsComplete;
		if (achievement.IsCompleted && !m_PendingPayoffs.Contains(achievement.ID))
		{
			m_PendingPayoffs.Add(achievement.ID);
		}

		SaveWishes();
		return wish;
	}

	/// <summary>
	/// The payoff of the last completed wish has been shown: it leaves the pending payoffs.
	/// </summary>
	public void OnWishPayoffComplete()
	{
		if (m_PendingPayoffs.Count > 0)
		{
			m_PendingPayoffs.RemoveAt(0);
			SaveWishes();
		}
	}

	/// <summary>
	/// Every wish back to unfulfilled, no payoff pending; saved at once.
	/// </summary>
	public void ResetWishes()
	{
		foreach (Achievement achievement in m_Achievements)
		{
			Wish wish = GetWish(achievement);
			if (wish != null)
			{
				wish.InitCompletionState();
			}
			achievement.IsCompleted = false;
		}
		m_PendingPayoffs.Clear();
		SaveWishes();
	}

	/// <summary>
	/// Writes each wish (by achievement id) and the pending payoffs to the save.
	/// </summary>
	public void SaveWishes()
	{
		Hashtable wishesTable = new Hashtable();
		foreach (Achievement achievement in m_Achievements)
		{
			Wish wish = GetWish(achievement);
			// A wish without a seed has nothing to fulfil and is not saved.
			if (wish != null && wish.m_SeedData != null)
			{
				wishesTable[achievement.ID] = wish.Serialize();
			}
		}
		wishesTable[KEY_PENDING_PAYOFFS] = string.Join(PENDING_PAYOFFS_DELIMITER.ToString(), m_PendingPayoffs.ToArray());

		SaveManager.Instance.Save(KEY_WISHES, MiniJSON.jsonEncode(wishesTable));
		SaveManager.Instance.Save();
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// A wish is on the list while it is not fulfilled and its reward can be earned: every reward
	/// is active and unlocked.
	/// </summary>
	private bool IsWishOpen(Achievement achievement)
	{
		Wish wish = GetWish(achievement);
		if (wish == null || wish.m_IsComplete || achievement.IsCompleted)
		{
			return false;
		}
		foreach (AchievementReward reward in achievement.Rewards)
		{
			if (ActiveItemManager.Instance.IsInactive(reward.m_RewardName) || !CandyGardenLockableItem.IsItemUnlocked(reward.m_RewardName))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The wish of an achievement's first requirement, when that is a gift requirement.
	/// </summary>
	private Wish GetWish(Achievement achievement)
	{
		if (achievement == null || achievement.Requirements.Count == 0)
		{
			return null;
		}
		GiftAchievementRequirement requirement = achievement.Requirements[0] as GiftAchievementRequirement;
		return requirement != null ? requirement.Wish : null;
	}

	private Achievement GetAchievementByWish(Wish wish)
	{
		foreach (Achievement achievement in m_Achievements)
		{
			if (GetWish(achievement) == wish)
			{
				return achievement;
			}
		}
		return null;
	}

	private Achievement GetAchievementById(string id)
	{
		foreach (Achievement achievement in m_Achievements)
		{
			if (achievement.ID == id)
			{
				return achievement;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads &lt;Achievement id="..."&gt; elements holding &lt;Requirement type="..." .../&gt; and
	/// &lt;Reward name="..."/&gt; children. A requirement's type names an AchievementRequirement
	/// class (built with its SecurityElement constructor); without a type it is a plain one.
	/// </summary>
	private void LoadAchievements()
	{
		TextAsset file = Resources.Load(ACHIEVEMENTS_PATH) as TextAsset;
		if (file == null)
		{
			Debug.LogError("AchievementManager: no achievements at " + ACHIEVEMENTS_PATH);
			return;
		}

		foreach (SecurityElement achievementElement in TelraTia.Extensions.SecurityElementExtensions.RootChildren(file.text))
		{
			string id = achievementElement.Attribute(ID_ATTRIBUTE);
			if (achievementElement.Tag != ACHIEVEMENT_TAG || id == null || achievementElement.Children == null)
			{
				continue;
			}

			Achievement achievement = new Achievement(id);
			foreach (SecurityElement child in achievementElement.Children)
			{
				if (child.Tag == REQUIREMENT_TAG)
				{
					AchievementRequirement requirement = CreateRequirement(child);
					if (requirement != null)
					{
						achievement.Requirements.Add(requirement);
					}
				}
				else if (child.Tag == REWARD_TAG)
				{
					achievement.Rewards.Add(new AchievementReward(child));
				}
			}
			m_Achievements.Add(achievement);
		}
	}

	private AchievementRequirement CreateRequirement(SecurityElement requirementElement)
	{
		string typeName = requirementElement.Attribute(TYPE_ATTRIBUTE);
		if (string.IsNullOrEmpty(typeName))
		{
			return new AchievementRequirement(requirementElement);
		}

		Type type = Type.GetType(typeName);
		if (type == null || !typeof(AchievementRequirement).IsAssignableFrom(type))
		{
			Debug.LogError("AchievementManager: unknown requirement type " + typeName);
			return null;
		}

		try
		{
			return (AchievementRequirement)Activator.CreateInstance(type, new object[] { requirementElement });
		}
		catch (TargetInvocationException exception)
		{
			Debug.LogError("AchievementManager: bad requirement " + requirementElement + ": " + exception.InnerException.Message);
			return null;
		}
	}

	/// <summary>
	/// Restores each saved wish's completion onto the wish of the same achievement (when it still
	/// names the same character and seed), then the pending payoffs.
	/// </summary>
	private void LoadWishes()
	{
		string json = SaveManager.Instance.Load(KEY_WISHES, string.Empty);
		if (string.IsNullOrEmpty(json))
		{
			return;
		}

		Hashtable wishesTable = MiniJsonExtensions.hashtableFromJson(json);
		if (wishesTable == null)
		{
			return;
		}

		foreach (Achievement achievement in m_Achievements)
		{
			Wish wish = GetWish(achievement);
			string savedWishJson = wishesTable[achievement.ID] as string;
			if (wish == null || string.IsNullOrEmpty(savedWishJson))
			{
				continue;
			}

			Wish savedWish = Wish.Deserialize(savedWishJson);
			if (savedWish.m_Character == wish.m_Character && wish.m_SeedData != null && wish.m_SeedData.Equals(savedWish.m_SeedData))
			{
				wish.m_IsComplete = savedWish.m_IsComplete;
				achievement.IsCompleted = savedWish.m_IsComplete;
			}
		}

		string pendingPayoffs = wishesTable[KEY_PENDING_PAYOFFS] as string;
		if (!string.IsNullOrEmpty(pendingPayoffs))
		{
			foreach (string id in pendingPayoffs.Split(PENDING_PAYOFFS_DELIMITER))
			{
				Achievement achievement = GetAchievementById(id);
				if (achievement != null && achievement.IsCompleted && !m_PendingPayoffs.Contains(id))
				{
					m_PendingPayoffs.Add(id);
				}
			}
		}
	}
	#endregion
}
