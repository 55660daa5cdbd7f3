/*
 * Rebuilds the scroll list from every child ScrollDataItem, including inactive ones, keeping only
 * seeds that ActiveItemManager does not mark inactive. Each kept item is activated, treat items
 * are initialized, and the lockable state sets both IsUnlocked and whether the item can be
 * dragged. Unlocked items come first, then locked ones, each group in child order.
 */
using System.Collections.Generic;
using LandanoStudios.Extensions;

public class SeedScrollData : ScrollData 
{
    #region Public methods

    public override void RefreshComponentList()
    {
        m_ComponentList.Clear();

        List<ScrollDataItem> lockedItems = new List<ScrollDataItem>();
        List<ScrollDataItem> unlockedItems = new List<ScrollDataItem>();

        ScrollDataItem[] items = GetComponentsInChildren<ScrollDataItem>(true);

        for(int i = 0; i < items.Length; ++i)
        {
            SeedDraggableScrollDataItem item = items[i] as SeedDraggableScrollDataItem;

            string seedName = string.Empty;
            switch (item.SeedData.m_SeedType)
            {
                case GameEnums.eSeedType.FRUIT:
                    // The key is the asset-style enum name plus a type suffix, and the same key
                    // drives both the inactive check and the unlock check.
                    seedName += item.SeedData.m_Fruit.ToString().EnumToAssetName() + "Fruit";
                    break;
                case GameEnums.eSeedType.TREAT:
                    seedName += item.SeedData.m_Treat.ToString().EnumToAssetName() + "Treat";
                    break;
            }
            if(!ActiveItemManager.Instance.IsInactive(seedName))
            {
                items[i].gameObject.SetActive(true);

                TreatDraggableScrollDataItem treatItem = items[i] as TreatDraggableScrollDataItem;

                if(treatItem != null)
                {
                    treatItem.Initialize();
                }

                // Locked items stay in the list but cannot be dragged.
                item.IsUnlocked = CandyGardenLockableItem.IsItemUnlocked(seedName);
                if (item.IsUnlocked)
                {
                    unlockedItems.Add(items[i]);
                }
                else
                {
                    lockedItems.Add(items[i]);
                }
                //override the item's draggable status
                item.m_IsDraggable = item.IsUnlocked;
            }
        }

        // Adding the two groups one after the other keeps unlocked entries ahead of locked ones
        // without sorting.
        m_ComponentList.AddRange(unlockedItems);
        m_ComponentList.AddRange(lockedItems);
    }

    public override void FeedComponentList()
    {
        RefreshComponentList();
    }

    #endregion
}
