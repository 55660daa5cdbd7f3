using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An info class that contains all the necessary data for a treasure chest in treasure chest.
/// </summary>
[Serializable]
public class TreasureChestData
{
	public TreasureChestData() {}

    /// <summary>
    /// Writes a list of items as one JSON object.
    /// </summary>
    public static string Serialize(List<DecorativeItemData> treasureChestData)
    {
        Hashtable hashtable = new Hashtable();
        for (int i = 0; i < treasureChestData.Count; i++)
        {
            // use index as a key because there is no other mechanism to guarantee the item to be sorted in given order
            hashtable.Add("DecorativeItem" + i, treasureChestData[i].Serialize());
        }

        return MiniJSON.jsonEncode(hashtable, false);
    }

    public static List<DecorativeItemData> Deserialize(string json)
    {
        Hashtable hashtable = MiniJsonExtensions.hashtableFromJson(json);
        List<DecorativeItemData> itemList = new List<DecorativeItemData>();
        // Reads until the first missing index, so a gap in the keys drops every later item; empty
        // JSON gives an empty list.
        for (int i = 0; hashtable.ContainsKey("DecorativeItem" + i); i++)
        {
            itemList.Add(DecorativeItemData.Deserialize((string)hashtable["DecorativeItem" + i]));
        }

        return itemList;
    }
}
