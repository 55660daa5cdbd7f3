using System;
using System.Collections;
using DataDefinitions;
using GameEnums;

public class Wish
{
  /// <summary>
  /// Not used anywhere in this class.
  /// </summary>
  public const int MAX_NB_SEEDS = 2;

  protected const string KEY_WISH_TYPE = "WISH_TYPE";
  protected const string KEY_CHARACTER = "CHARACTER";
  protected const string KEY_COMPLETION_STATE = "COMPLETION_STATE";

  #region Runtime members

  /// <summary>
  /// The "owner" character that wants a particular seed.
  /// </summary>
  public eCharacter m_Character;

  /// <summary>
  /// The seeds required to fulfill this wish.
  /// </summary>
  public SeedData m_SeedData;
  
  /// <summary>
  /// Tells whether this wish has been completed.
  /// This flag can only ever get set to true, for the lifetime of the wish.
  /// Once the wish has been fulfilled, m_IsComplete == true for the lifetime
  /// of that very wish instance.
  /// If a new wish is generated for that character, a new wish instance
  /// is generated as well, and m_IsComplete starts as false.
  /// </summary>
  public bool m_IsComplete;
  #endregion

  #region Serialization

  /// <summary>
  /// Serializes this wish into a string.
  /// </summary>
  public string Serialize()
  {
    Hashtable jsonTable = new Hashtable();
    jsonTable.Add(KEY_CHARACTER, m_Character.ToString());
    // The SEED_DATA key is a literal string, not a constant; Deserialize must use the same string.
    // A wish from an older save has no seed data, and is written without it as it was read.
    if (m_SeedData != null)
    {
      jsonTable.Add("SEED_DATA", m_SeedData.Serialize());
    }
    jsonTable.Add(KEY_COMPLETION_STATE, m_IsComplete);

    return MiniJSON.jsonEncode(jsonTable);
  }

  /// <summary>
  /// Deserializes and creates a wish from a previously serialized string.
  /// </summary>
  public static Wish Deserialize(string json)
  {
    Hashtable table = MiniJsonExtensions.hashtableFromJson(json);

    Wish wish = new Wish();
    // Throws if the character key is missing or does not name an eCharacter.
    wish.m_Character = (eCharacter)Enum.Parse(typeof(eCharacter), (string)table[KEY_CHARACTER]);

    // Because there are transitions from one version to another, some of those properties can be absent or present...
    // At the end of the day, we want to be safe about these eventual inconsistencies. 
    if (table.ContainsKey("SEED_DATA"))
    {
      wish.m_SeedData = SeedData.Deserialize((string)table["SEED_DATA"]);
      if (table.ContainsKey(KEY_COMPLETION_STATE))
      {
        wish.m_IsComplete = (bool)table[KEY_COMPLETION_STATE];
      }
      // If we have a seed date, but no completion state, we're in a from-wishlist transition.
      // => the wish is not considered complete.
      else
      {
        // A save with seed data but no completion state counts as not complete.
        wish.m_IsComplete = false;
      }
    }
    return wish;
  }
  #endregion

  #region Wish completion
  public void InitCompletionState()
  {
    m_IsComplete = false;
  }

  /// <summary>
  /// Points the wish towards a seed is given by a character.
  /// It will be successful if the seed matches the wish,
  /// otherwise it will do nothing (as there is nothing to do).
  /// </summary>
  public void AddHarvestedSeed(SeedData seedData)
  {
    // A seed that does not match, or a wish without seed data, only logs an error.
    if (m_SeedData != null && m_SeedData.Equals(seedData))
    {
      m_IsComplete = true;
    }
    else
    {
      UnityEngine.Debug.LogError("Harvested seed is not a part of this wish!");
    }
  }
  #endregion
}
