/// <summary>
/// Store lock of an item: an item of the free pack is always unlocked; any other item is unlocked
/// only when the store says its pack's product has been bought.
/// </summary>
public class LockableItem
{
	/// <summary>
	/// True for free items and for items whose pack (product id = pack name) is bought.
	/// </summary>
	public static bool IsItemUnlocked(string itemId)
	{
		PackDefinitionData pack = PackDefinition.Instance.GetPackForItem(itemId);
		if (pack == PackDefinitionData.DEFAULT_PACK)
		{
			return true;
		}
		return IsProductBought(pack.ToString());
	}

	/// <summary>
	/// Asks the store whether the product is bought.
	/// </summary>
	protected static bool IsProductBought(string productId)
	{
		return InAppStore.Instance.IsProductUnlocked(productId);
	}
}
