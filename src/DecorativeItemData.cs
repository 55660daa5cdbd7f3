/*
 * Holds the type of one decorative item in the treasure chest and converts it to and from a JSON
 * object, storing the enum as its name string under KEY_DECORATIVE_TYPE. Equality compares only
 * the type, so two instances of the same type match in list lookups.
 */
using System;
using System.Collections;
using TelraTia.Extensions;
using WorldMap.Entities;
using WorldMap.Grid;

/// <summary>
/// An info class that contains all the necessary data related to an decorative item in treasure chest.
/// </summary>
[Serializable]
public class DecorativeItemData : IEquatable<DecorativeItemData>
{
	#region String Constants
	protected const string KEY_DECORATIVE_TYPE = "DECORATIVE";
	protected const string KEY_IS_NEW = "IS_NEW";
	#endregion

	public GameEnums.DecorativeItemType m_DecorativeType;
    public DecorativeItemData()
    {
    }

    public string Serialize()
    {
        Hashtable decorativeItemDataTable = new Hashtable();
        decorativeItemDataTable.Add(KEY_DECORATIVE_TYPE, m_DecorativeType.ToString());

        return MiniJSON.jsonEncode(decorativeItemDataTable, false);
    }

    public static DecorativeItemData Deserialize(string json)
    {
        Hashtable hashtable = MiniJsonExtensions.hashtableFromJson(json);
        DecorativeItemData decorativeItemData = new DecorativeItemData();
        // Enum.Parse throws if the stored name is not a member of DecorativeItemType. A missing
        // key gives a null string, which also throws.
        decorativeItemData.m_DecorativeType = (GameEnums.DecorativeItemType)Enum.Parse(typeof(GameEnums.DecorativeItemType), (string)hashtable[KEY_DECORATIVE_TYPE]);
        
        return decorativeItemData;
    }

    public override bool Equals(object obj)
    {
        if (obj != null)
        {
            DecorativeItemData decorativeItemObj = obj as DecorativeItemData;
            if (decorativeItemObj != null)
            {
                return Equals(decorativeItemObj);
            }
        }
        return false;
    }

	public bool Equals(DecorativeItemData obj)
	{
		// Expects a non-null argument. The object overload filters out null and other types before
		// calling this.
		return obj.m_DecorativeType == m_DecorativeType;
	}
}
