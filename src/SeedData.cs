/*
 * Holds one seed's type, fruit, treat and mix state. It turns them into a flat JSON object of enum
 * names and back, and builds a display name from fruit and treat. Equality and hashing use only
 * fruit and treat.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

[System.Serializable]
public class SeedData
{
    // JSON keys
    protected const string KEY_SEED_TYPE    = "SEED_TYPE";
    protected const string KEY_FRUIT        = "FRUIT";
    protected const string KEY_TREAT        = "TREAT";
    protected const string KEY_MIX_STATE    = "MIX_STATE";

	public GameEnums.eSeedType m_SeedType;
	public GameEnums.eFruit	m_Fruit;
	public GameEnums.eTreat m_Treat;
	public GameEnums.eMixState m_MixState;

    public string Serialize()
    {
        Hashtable args = new Hashtable();
        args.Add(KEY_SEED_TYPE, m_SeedType.ToString());
        args.Add(KEY_FRUIT, m_Fruit.ToString());
        args.Add(KEY_TREAT, m_Treat.ToString());
        args.Add(KEY_MIX_STATE, m_MixState.ToString());

        // Enums are stored by name, so renaming an enum member breaks reading stored strings,
        // while reordering members does not.
        return MiniJSON.jsonEncode(args, false);
    }

    // Note the static instance method.
    public static SeedData Deserialize(string json)
    {
        Hashtable args = json.hashtableFromJson();

        SeedData data       = new SeedData();
        // Enum.Parse throws if a key is missing or a stored name no longer matches an enum member.
        data.m_SeedType     = (GameEnums.eSeedType)System.Enum.Parse(typeof(GameEnums.eSeedType), (string)args[KEY_SEED_TYPE]);
        data.m_Fruit        = (GameEnums.eFruit)System.Enum.Parse(typeof(GameEnums.eFruit), (string)args[KEY_FRUIT]);
        data.m_Treat        = (GameEnums.eTreat)System.Enum.Parse(typeof(GameEnums.eTreat), (string)args[KEY_TREAT]);
        data.m_MixState     = (GameEnums.eMixState)System.Enum.Parse(typeof(GameEnums.eMixState), (string)args[KEY_MIX_STATE]);

        return data;
    }

    public override string ToString()
    {
        string seedStr = string.Empty;

        if (m_Fruit != GameEnums.eFruit.NONE) seedStr += m_Fruit.ToString().EnumToAssetName();
        // The underscore depends only on MIXED, so a mixed seed with fruit NONE yields a string
        // starting with the separator.
        if (m_SeedType == GameEnums.eSeedType.MIXED) seedStr += "_";
        if (m_Treat != GameEnums.eTreat.NONE) seedStr += m_Treat.ToString().EnumToAssetName();

        return seedStr;
    }

    // Note, m_MixState is deprecated, should not be used in comparisons
    public override bool Equals(object obj)
    {
        if (obj is SeedData)
        {
            SeedData comp = obj as SeedData;
            // Seed type is ignored as well, so a MIXED seed and a non-mixed seed with the same
            // fruit and treat compare equal.
            return comp.m_Fruit == this.m_Fruit && comp.m_Treat == this.m_Treat;
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Uses the same two fields as Equals; for example, fruit 2 and treat 3 give 794 ^ 3 = 793.
        return ((int)m_Fruit * 397) ^ (int)m_Treat;
    }

    // In cases where we want comparisons to work like value types
    public SeedData Copy()
	{
		SeedData newCopy = new SeedData();
		newCopy.m_Fruit = this.m_Fruit;
		newCopy.m_MixState = this.m_MixState;
		newCopy.m_SeedType = this.m_SeedType;
		newCopy.m_Treat = this.m_Treat;

		return newCopy;
	}
}
