/// <summary>
/// The game's lock rule: buying "UnlockAll" unlocks every item; otherwise an item is unlocked as
/// LockableItem decides (free pack, or its own pack bought).
/// </summary>
public class CandyGardenLockableItem : LockableItem
{
	public const string UNLOCK_ALL_PRODUCT_ID = "UnlockAll";

	public static new bool IsItemUnlocked(string itemId)
	{
		if (IsProductBought(UNLOCK_ALL_PRODUCT_ID))
		{
			return true;
		}
		return LockableItem.IsItemUnlocked(itemId);
	}
}
