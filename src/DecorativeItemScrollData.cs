using System.Collections.Generic;
using System.Linq;
using TelraTia.Extensions;
using UnityEngine;
using WorldMap.Grid;
using WorldMap.Entities;

/// <summary>
/// Builds the treasure chest list in order: earned, then unlocked but not earned, then locked.
/// </summary>
public class DecorativeItemScrollData : ScrollData
{
	public const float LOCKED_GIFT_ALPHA = 0.5f;

	[SerializeField]
	protected string[] m_FreeItems;
	#region Public Methods
	public override void RefreshComponentList()
	{
		
		// Saved chest contents are loaded before the ownership checks below.
		SingletonComponent<TreasureChestManager>.Instance.LoadTreasureChestData();
		m_ComponentList.Clear();
		
		// Add the data items in the correct order
		// IsEarned, IsUnlocked but not earned, Locked item
		List<ScrollDataItem> earnedItems = new List<ScrollDataItem>();
		List<ScrollDataItem> unlockedItems = new List<ScrollDataItem>();
		List<ScrollDataItem> lockedItems = new List<ScrollDataItem>();
		
		// Includes inactive children so hidden items can be listed and shown again.
		ScrollDataItem[] scrollDataItems = GetComponentsInChildren<ScrollDataItem>(true);

		for (int i = 0; i < scrollDataItems.Length; i++)
		{
		    if (ActiveItemManager.Instance.IsInactive(scrollDataItems[i].m_ItemId))
		        continue;

            // Used without a null check, so every child item must be a
            // DecorativeItemScrollDataItem.
            DecorativeItemScrollDataItem scrollItem = scrollDataItems[i] as DecorativeItemScrollDataItem;

			scrollDataItems[i].gameObject.SetActive(true);

            SeedData wishSeedData = null;
            GameEnums.eCharacter? wishCharacter = null;
			// Get the wish requirements
            Achievement achievement = AchievementManager.Instance.GetAchievementByReward(scrollDataItems[i].m_ItemId);
            if (achievement != null)
			{
				// Only the first requirement is used, and it must be a GiftAchievementRequirement.
				Wish wish = (achievement.Requirements[0] as GiftAchievementRequirement).Wish;

                if (wish != null)
				{
                    wishCharacter = wish.m_Character;
                    wishSeedData = wish.m_SeedData;
                    scrollItem.SetWishIcons(wishSeedData, wishCharacter.Value);
				}
			}

			// Check is the item is unlocked
            scrollItem.IsUnlocked = CandyGardenLockableItem.IsItemUnlocked(scrollItem.DecorativeType.ToString().EnumToAssetName());
			if (scrollItem.IsUnlocked)
			{
                // Only add the unlocked item if it is still not in garden and is not being dragged in the gift tray
                if (IsItemPlacedInGarden(scrollItem.DecorativeType) == false && scrollItem.IsBeingDragged == false)
                {
                    if (m_FreeItems != null)
                    {
                        for (int freeItemIndex = 0; freeItemIndex < m_FreeItems.Count(); freeItemIndex++)
                        {
                            // No need to have a finite status on the decorative as they are not to be permanently removed
                            if (scrollItem.ItemId == m_FreeItems[freeItemIndex] &&
                                SingletonComponent<TreasureChestManager>.Instance.ContainsDecorativeItem(scrollItem.DecorativeType) == false)
                            {
                                // Free items enter the chest only once, through the
                                // ContainsDecorativeItem check.
                                SingletonComponent<TreasureChestManager>.Instance.AddDecorativeItemData(scrollItem.DecorativeType);
                            }
                        }
                    }

                    // Check if the item has earned
                    scrollItem.IsEarned = SingletonComponent<TreasureChestManager>.Instance.ContainsDecorativeItem(scrollItem.DecorativeType);
                    if (scrollItem.IsEarned)
                    {
                        scrollItem.m_IsDraggable = true;
                        earnedItems.Add(scrollItem);
                    }
				    else
				    {
                        scrollItem.m_IsDraggable = false;
                        unlockedItems.Add(scrollItem);
				    }
                }
			}
			else
			{
                // Locked items are always listed and can never be dragged.
                scrollItem.m_IsDraggable = false;
				lockedItems.Add(scrollItem);
			}
		}
		
		m_ComponentList.AddRange(earnedItems);
		m_ComponentList.AddRange(unlockedItems);
		m_ComponentList.AddRange(lockedItems);
	}
	
	public override void FeedComponentList()
	{
		RefreshComponentList();
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Determines whether the specified gift item is placed in the garden.
	/// </summary>
	/// <returns>True if the item is already placed in the garden, false otherwise.</returns>
	/// <param name="decorativeType">The type of decorative item in question.</param>
	protected bool IsItemPlacedInGarden(GameEnums.DecorativeItemType decorativeType)
	{
        List<DecorativeItemEntity> decors = null;
        // When there is no entity manager, nothing counts as placed in the garden.
        if (!EntityManager.IsInstanceNull)
        {
            decors = EntityManager.Instance.GetEntitiesOfType<DecorativeItemEntity>();
        }

		if (decors != null)
		{
		    foreach (DecorativeItemEntity decorativeEntity in decors)
		    {
		        if (decorativeEntity.DecorationType == decorativeType)
		        {
		            return true;
		        }
		    }
		}

	    return false;
	}
    #endregion
}
