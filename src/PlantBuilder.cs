using System.Collections.Generic;
using System.Security;

using TelraTia.Extensions;

using PersistentData;

using UnityEngine;

using WorldMap.Entities;

/// <summary>
/// Plant builder.
/// </summary>
public class PlantBuilder : MonoBehaviour
{
	#region members

	/// <summary>
	/// Resource paths are built by appending to this prefix, so it must keep its trailing slash.
	/// For example, a big candy cane plant loads
	/// "Prefabs/InGame/Garden/Plant/Plants/Big/TreatTree".
	/// </summary>
	private const string PLANT_PATH_PREFIX = "Prefabs/InGame/Garden/Plant/Plants/";

	private const string BIG_PLANT_PATH = "Big/";

	private const string TREAT_TREE_PLANT_PATH = "TreatTree";

	private const string TREAT_BUSH_PLANT_PATH = "TreatBush";

	/// <summary>
	/// This only holds the prefab most recently loaded by GetPlantPrefab. Each Build method clears
	/// it once it has instantiated the prefab, so it carries nothing between builds.
	/// </summary>
	protected static GameObject m_PlantPrefab = null;

	protected GameObject m_DecorationPlantPrefab = null;

	protected PlantBuilderData m_PlantBuilderData = new PlantBuilderData();

	protected List<PlantEntity> m_PlantsBuilt = new List<PlantEntity>();

	private static PlantBuilder m_Instance = null;

	#endregion

	#region properties

	/// <summary>
	/// Instance
	/// </summary>
	public static PlantBuilder Instance
	{
		get
		{
			// This is a lazy singleton. It reuses a PlantBuilder already in the scene, or else
			// creates a new GameObject that carries one.
			if (m_Instance == null)
			{
				if (FindObjectOfType<PlantBuilder>() != null)
				{
					m_Instance = FindObjectOfType<PlantBuilder>();
				}
				else
				{
					m_Instance = new GameObject("PlantBuilder", typeof(PlantBuilder)).GetComponent<PlantBuilder>();
				}
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// Gets a value indicating whether the instance is null.
	/// </summary>
	/// <value><c>true</c> if the instance is null; otherwise, <c>false</c>.</value>
	public static bool IsInstanceNull
	{
		get
		{
			return m_Instance == null;
		}
	}

	#endregion
	#region public methods

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected virtual void Awake()
	{
		m_PlantBuilderData.Initialize();
	}

	/// <summary>
	/// Builds a fruit plant or treat plant based on seed data.
	/// </summary>
	/// <returns>The plant.</returns>
	/// <param name="seedData">Seed data.</param>
	public PlantEntity BuildPlant(SeedData seedData)
	{
		// GetPlantPrefab returns null when Resources.Load finds nothing at the built path.
		// Instantiate then fails, so every seed needs a prefab at its path.
		PlantEntity plantEntity = Instantiate(GetPlantPrefab(seedData)).GetComponent<PlantEntity>();

		// The entity gets a copy of the seed, so later changes to the caller's seedData do not
		// reach the plant.
		plantEntity.SeedData = seedData.Copy();

		// The coloring is picked at random each time this is called, so two plants built from the
		// same seed can look different.
		plantEntity.SetPlantBuilderData(m_PlantBuilderData.GetPlantData(seedData));

		m_PlantPrefab = null;

		m_PlantsBuilt.Add(plantEntity);

		return plantEntity;
	}

	/// <summary>
	/// Builds the big plant.
	/// </summary>
	/// <returns>The big plant.</returns>
	/// <param name="smallPlant">Small plant.</param>
	public PlantEntity BuildBigPlant(PlantEntity smallPlant)
	{
		// The big plant loads its prefab from the Big/ folder but keeps the small plant's ID, seed
		// and builder data. This keeps its coloring the same as the small plant's rather than
		// picking new colors.
		PlantEntity plantEntity = Instantiate(GetPlantPrefab(smallPlant.SeedData, true)).GetComponent<PlantEntity>();

		plantEntity.EntityID = smallPlant.EntityID;

		plantEntity.SeedData = smallPlant.SeedData.Copy();

		plantEntity.SetPlantBuilderData(smallPlant.PlantBuilderData);

		plantEntity.SetPlantCanvasGroup();

		plantEntity.SetCanvasRenderer();

		m_PlantPrefab = null;

		// Unlike the other builders, this one does not add the plant to m_PlantsBuilt.
		return plantEntity;
	}

	/// <summary>
	/// Builds the plant.
	/// </summary>
	/// <returns>The plant.</returns>
	/// <param name="savedEntityId">Saved entity identifier.</param>
	public PlantEntity BuildPlant(string savedEntityId)
	{
		// The seed must be read from saved data before loading, because it decides which prefab is
		// used. Load then restores the rest of the entity from the saved ID, which is why EntityID
		// is set before Load is called.
		PlantEntity plantEntity = Instantiate(GetPlantPrefab(GetSeedDataFromId(savedEntityId))).GetComponent<PlantEntity>();

		plantEntity.EntityID = savedEntityId;

		plantEntity.Load();

		plantEntity.SetPlantCanvasGroup();

		m_PlantPrefab = null;

		m_PlantsBuilt.Add(plantEntity);

		return plantEntity;
	}

	/// <summary>
	/// Gets display info about the plant. This included plant coloring and sprites.
	/// </summary>
	/// <returns>The plant builder data.</returns>
	/// <param name="seedData">The SeedData for the given plant.</param>
	public Dictionary<string, object> GetPlantBuilderData(SeedData seedData)
	{
		return m_PlantBuilderData.GetPlantData(seedData);
	}

	#endregion
	#region private/protected methods

	/// <summary>
	/// Gets the seed data from persistent data using a given saved entityId.
	/// </summary>
	/// <returns>The seed data from identifier.</returns>
	/// <param name="savedEntityId">The saved entity ID.</param>
	private SeedData GetSeedDataFromId(string savedEntityId)
	{
		PlantEntityData plantData = DataManager.Instance.GetPersistentData<PlantEntityData>(savedEntityId);

		return plantData.SeedData;
	}

	/// <summary>
	/// Gets the plant prefab.
	/// </summary>
	/// <returns>The plant prefab.</returns>
	/// <param name="seedData">Seed data.</param>
	private GameObject GetPlantPrefab(SeedData seedData, bool isBig = false)
	{
		string plantPath = PLANT_PATH_PREFIX;

		if (isBig)
		{
			plantPath += BIG_PLANT_PATH;
		}

		// Prefabs exist only for treat plants. A NORMAL treat logs an error and loads from the
		// bare folder path.
		if (seedData.m_Treat != GameEnums.eTreat.NORMAL)
		{
			// special case for candy tree
			if (seedData.m_Treat == GameEnums.eTreat.CANDY_CANE || seedData.m_Treat == GameEnums.eTreat.GUMMY_BEAR)
			{
				plantPath += TREAT_TREE_PLANT_PATH;
			}
			// special case for the bush plant
			else if (seedData.m_Treat == GameEnums.eTreat.FLOWER_CANDY || seedData.m_Treat == GameEnums.eTreat.JELLY_BEAN || seedData.m_Treat == GameEnums.eTreat.JELLY_HEART)
			{
				plantPath += TREAT_BUSH_PLANT_PATH;
			}
			else
			{
				plantPath += EnumExtensions.EnumToAssetName(seedData.m_Treat.ToString());
			}
		}
		else
		{
			// The load below still runs after this error, using the prefix alone as the path.
			Debug.LogError("This is the default plant prefab. You should not be getting here.");
		}

		m_PlantPrefab = Resources.Load(plantPath) as GameObject;

		return m_PlantPrefab;
	}

	#endregion
} // PlantBuilder
