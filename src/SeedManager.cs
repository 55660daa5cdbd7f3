using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using Iaphs.Support;
using System.Linq;

/// <summary>
/// Holds one SeedData per fruit/treat pair, keyed "Fruit/Treat", and persists them as JSON.
/// </summary>
public class SeedManager : SingletonComponent<SeedManager>
{
	// Delimiter for seedKey.
	protected const char DELIMITER = '/';

	// Keys.
	protected const string KEY_SEED_DATA = "SEED_DATA";
	protected const string KEY_CURRENT_MIXED_SEED = "CURRENT_MIXED_SEED";

	// Member variables.
	protected Dictionary<string, SeedData> m_SeedDatas;

	// Accessor.
	public List<SeedData> SeedDatas
	{
		get{ return m_SeedDatas.Values.ToList(); }
	}
	public List<SeedData> MixedSeedDatas
	{
		get{ return m_SeedDatas.Values.Where(delegate(SeedData seedData) {
				return seedData.m_SeedType == GameEnums.eSeedType.MIXED;
			}).ToList(); }
	}

	private SeedData m_CurrentMixedSeedData;
	public SeedData CurrentMixedSeedData
	{
		get{ return m_CurrentMixedSeedData; }
		set{ m_CurrentMixedSeedData = value; }
	}

	/************************************************************************
	* Awake
	*
	* @param none
	*
	* @return void
	************************************************************************/
	override protected void Awake()
	{
		base.Awake();

		LoadSeedDatas();
	}

	/************************************************************************
	* GetSeedData
	*
	* Gets the seed data for a fruit and treat combination
	*
	* @param fruit - combination to get seedData for
	* @param treat - combination to get seedData for
	*
	* @return SeedData
	************************************************************************/
	public SeedData GetSeedData(GameEnums.eFruit fruit, GameEnums.eTreat treat)
	{
		return GetSeedData(GetSeedKey(fruit, treat));
	}

	public SeedData GetSeedData(string seedKey)
	{
		// Throws KeyNotFoundException for a key that ResetSeedDatas did not create.
		return m_SeedDatas[seedKey];
	}

	/************************************************************************
	* SaveSeedDatas
	*
	* Saves data to a string for persistence
	*
	* @param none
	*
	* @return void
	************************************************************************/
	public void SaveSeedDatas()
	{
		Hashtable hashtable = new Hashtable();


		// Stored alongside the seed entries under a reserved key; LoadSeedDatas removes it before
		// reading the rest.
		if (m_CurrentMixedSeedData != null) {
			hashtable.Add(KEY_CURRENT_MIXED_SEED, m_CurrentMixedSeedData.Serialize()); 
		}


		foreach (SeedData seedData in m_SeedDatas.Values)
		{
			// Keys are unique because m_SeedDatas is keyed by this same string, so Add does not
			// throw.
			hashtable.Add(GetSeedKey(seedData.m_Fruit, seedData.m_Treat), seedData.Serialize());
		}

		string serialized = MiniJSON.jsonEncode(hashtable);
		SaveManager.Instance.Save(KEY_SEED_DATA, serialized);
		SaveManager.Instance.Save();
	}

	/************************************************************************
	* LoadSeedDatas
	*
	* Reads strings that contain persisted data and pushes it to objects
	*
	* @param none
	*
	* @return void
	************************************************************************/
	public void LoadSeedDatas()
	{
		// Resetting first means every combination exists even when nothing is saved or the save
		// lacks some entries.
		ResetSeedDatas();
		string seedDataString = SaveManager.Instance.Load(KEY_SEED_DATA, string.Empty);
		if (!string.IsNullOrEmpty(seedDataString))
		{
			// first parse the object into a hashtable.
			Hashtable seedDataObjectTable = seedDataString.hashtableFromJson();

			if (seedDataObjectTable.ContainsKey(KEY_CURRENT_MIXED_SEED)) {
				m_CurrentMixedSeedData = SeedData.Deserialize((string)seedDataObjectTable[KEY_CURRENT_MIXED_SEED]);
				// Removed so the loop below reads only per-seed entries.
				seedDataObjectTable.Remove(KEY_CURRENT_MIXED_SEED);
			}

			// then turn each of these serialized objects into a list of sd items.
			foreach (string seedDataValue in seedDataObjectTable.Values)
			{
				SeedData seedData = SeedData.Deserialize(seedDataValue);
				// Overwrites the default entry; a saved combination that no longer exists is added
				// as a new key.
				m_SeedDatas[GetSeedKey(seedData.m_Fruit, seedData.m_Treat)] = seedData;
			}
		}
	}

	/************************************************************************
	* ResetSeedDatas
	*
	* Resets data
	*
	* @param none
	*
	* @return void
	************************************************************************/
	public void ResetSeedDatas()
	{
		if( m_SeedDatas == null )
		{
			m_SeedDatas = new Dictionary<string, SeedData>();
		}
		
		m_SeedDatas.Clear();
		
		foreach( GameEnums.eFruit fruit in System.Enum.GetValues(typeof(GameEnums.eFruit)))
		{
			foreach (GameEnums.eTreat treat in System.Enum.GetValues(typeof(GameEnums.eTreat))) {
				// Skips only NONE/NONE; a NONE fruit makes a treat seed and a NONE treat makes a
				// fruit seed.
				if (fruit != GameEnums.eFruit.NONE || treat != GameEnums.eTreat.NONE) {
					SeedData seedData = new SeedData();
					seedData.m_MixState = GameEnums.eMixState.NEVER;
					if (fruit == GameEnums.eFruit.NONE) {
						seedData.m_SeedType = GameEnums.eSeedType.TREAT;
					} else if (treat == GameEnums.eTreat.NONE) {
						seedData.m_SeedType = GameEnums.eSeedType.FRUIT;
					} else {
						seedData.m_SeedType = GameEnums.eSeedType.MIXED;
					}
					seedData.m_Fruit = fruit;
					seedData.m_Treat = treat;
					m_SeedDatas.Add(GetSeedKey(fruit, treat), seedData);
				}
			}
		}
	}

	/************************************************************************
	* GetUnlockedSeeds
	*
	* Gets a list of unlocked seeds, passing no parameters returns all unlocked seeds
	*
	* @params seedTypes - typse of seeds that need to be returned
	*
	* @return List<SeedData>
	************************************************************************/
	public List<SeedData> GetUnlockedSeeds(params GameEnums.eSeedType[] seedTypes)
	{
		List<SeedData> unlockedSeedDatas = new List<SeedData>();

		// An empty or null filter means every seed type.
		if (seedTypes == null || seedTypes.Length <= 0) {
			seedTypes = new GameEnums.eSeedType[System.Enum.GetValues(typeof (GameEnums.eSeedType)).Length];

			for (int i = 0; i < System.Enum.GetValues(typeof(GameEnums.eSeedType)).Length; i++) {
				seedTypes[i] = (GameEnums.eSeedType)System.Enum.GetValues(typeof(GameEnums.eSeedType)).GetValue(i);
			}
		}

		if (seedTypes != null && seedTypes.Length > 0) {
			foreach (SeedData seedData in SeedDatas)
			{ 
				bool isDataUnlocked = false;
				switch(seedData.m_SeedType) {
					case GameEnums.eSeedType.MIXED:
						isDataUnlocked = CandyGardenLockableItem.IsItemUnlocked(seedData.m_Fruit.ToString().EnumToAssetName() + "Fruit") && 
										 CandyGardenLockableItem.IsItemUnlocked(seedData.m_Treat.ToString().EnumToAssetName() + "Treat");
						break;
					case GameEnums.eSeedType.FRUIT:
						// Fruit and treat seeds build their unlock name from SeedData.ToString(),
						// unlike mixed seeds.
						isDataUnlocked = CandyGardenLockableItem.IsItemUnlocked(seedData.ToString() + "Fruit");
						break;
					case GameEnums.eSeedType.TREAT:
						isDataUnlocked = CandyGardenLockableItem.IsItemUnlocked(seedData.ToString() + "Treat");
						break;
				}

				if (isDataUnlocked) {
					foreach(GameEnums.eSeedType seedType in seedTypes) {
						if (seedData.m_SeedType == seedType) {
							unlockedSeedDatas.Add(seedData);
							break;
						}
					}
				}
			}
		}

		return unlockedSeedDatas;
	}

	public SeedData GetRandomUnlockedSeed(params GameEnums.eSeedType[] seedTypes) {
		List<SeedData> unlockedSeedDatas = new List<SeedData>();

		unlockedSeedDatas.AddRange(GetUnlockedSeeds(seedTypes));

		// No seed when none of the requested types is unlocked.
		if (unlockedSeedDatas.Count == 0) {
			return null;
		}

		return unlockedSeedDatas[Random.Range(0, unlockedSeedDatas.Count)];
	}

	/************************************************************************
	* GetSeedKey
	*
	* Creates a key based on two enums to use in dictionaries
	*
	* @parma seedData - the data used to create the key
	*
	* @return string
	************************************************************************/
	protected string GetSeedKey(SeedData seedData)
	{
		return GetSeedKey(seedData.m_Fruit, seedData.m_Treat);
	}

	protected string GetSeedKey(GameEnums.eFruit fruit, GameEnums.eTreat treat) 
	{
		// Example: fruit Apple and treat NONE give "<asset name of Apple>/<asset name of NONE>".
		return fruit.ToString().EnumToAssetName() + DELIMITER + treat.ToString().EnumToAssetName();
	}
}
