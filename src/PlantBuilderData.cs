/*
 * Reads the plant-building XML resource and turns each Fruit and Treat element into a
 * PlantDataInfo, stored in one dictionary keyed by plant type. GetPlantData then maps a seed to
 * such a key and returns a freshly randomized display dictionary from that entry. Initialize must
 * run first, or every lookup misses and returns an empty dictionary. Fruits and treats share one
 * key space, so a type name that appears twice makes Dictionary.Add throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;

using TelraTia.Extensions;

using Mono.Xml;

using UnityEngine;

public class PlantBuilderData
{
	#region members

	/// <summary>
	/// The path has no extension, as Resources.Load expects. The asset must be a TextAsset, or the
	/// cast yields null and reading its text in Initialize throws.
	/// </summary>
	private const string XML_PATH = "XML/PlantBuilder/PlantBuilding";

	private const string SPRITE_COLLECTIONS_TAG = "SpriteCollections";

	private const string COLOR_RAMPS_TAG = "ColorRamps";

	private const string STATE_TAG = "State";

	private const string SPRITE_TAG = "Sprite";

	private const string FRUIT_TAG = "Fruit";

	private const string TREAT_TAG = "Treat";

	private const string STEM_TAG = "Stem";

	private const string LEAVES_TAG = "Leaves";

	private const string STEM_STRIPE_TAG = "StemStripe";

	private const string CANDY_STRIPE_TAG = "CandyStripe";

	private const string MIXED_TREAT_TAG = "Mixed";

	private const string HARVESTABLE_ITEM_TAG = "HarvestableItem";

	private const string FRUIT_ATTRIBUTE = "fruit";

	private const string PLANT_TYPE_ATTRIBUTE = "type";

	private const string COLOR_RAMP_ATTRIBUTE = "colorRamp";

	private const string ICON_NAME_ATTRIBUTE = "iconName";

	private const string AMOUNT_ATTRIBUTE = "amount";

	private const string NAME_ATTRIBUTE = "name";

	private const string ATLAS_ATTRIBUTE = "atlas";

	private const string SHADER_ATTRIBUTE = "shader";

	/// <summary>
	/// These public keys name entries in the dictionaries that GetPlantInfo returns. They must
	/// equal the literal strings used in PlantDataInfo, FruitDataInfo and TreatDataInfo.
	/// </summary>
	public const string LEAF_KEY = "Leaf";

	public const string STEM_KEY = "Stem";

	public const string CANDY_STRIPE_KEY = "CandyStripe";

	public const string STEM_STRIPE_KEY = "StemStripe";

	public const string HARVESTABLE_PLANT_KEY = "HarvestablePlant";

	public const string HARVESTABLE_AMOUNT_KEY = "HarvestableAmount";

	/// <summary>
	/// These two also serve as lookup keys, so the XML type attributes for grouped treats must use
	/// these exact names.
	/// </summary>
	public const string TREAT_TREE_KEY = "TreatTree";

	public const string TREAT_BUSH_KEY = "TreatBush";

	public const string SPRITE_INFO_KEY = "SpriteInfo";

	/// <summary>
	/// Keyed by the XML type attribute, or by fruit name plus treat type for mixed entries. Values
	/// are FruitDataInfo or TreatDataInfo.
	/// </summary>
	private Dictionary<string, PlantDataInfo> m_AllPlantsData = new Dictionary<string, PlantDataInfo>();

	#endregion

	#region public methods

	/// <summary>
	/// Calling this twice on one instance would add every key again and throw.
	/// </summary>
	public void Initialize()
	{
		TextAsset plantBuilderAsset = Resources.Load(XML_PATH) as TextAsset;

		SecurityParser parser = new SecurityParser();

		parser.LoadXml(plantBuilderAsset.text);

		SecurityElement root = parser.ToXml();

		LoadAllFruits(root);
		LoadAllTreats(root);
	}

	/// <summary>
	/// GetPlantInfo picks ramps at random, so two calls for the same seed can return different
	/// colors.
	/// </summary>
	public Dictionary<string, object> GetPlantData(SeedData seedData)
	{
		Dictionary<string, object> plantDict = new Dictionary<string, object>();

		string plantType = string.Empty;

		// The key is the treat type for a treat seed, the fruit type for a fruit seed, and both
		// for a mixed seed; NONE and NORMAL mean unset. A seed with neither looks up the empty
		// key, which normally finds nothing and returns an empty dictionary.
		if (seedData.m_Treat != GameEnums.eTreat.NONE && seedData.m_Treat != GameEnums.eTreat.NORMAL)
		{
			// The grouping matches the one PlantBuilder uses for prefab paths: CANDY_CANE and
			// GUMMY_BEAR share the TreatTree entry, FLOWER_CANDY, JELLY_BEAN and JELLY_HEART share
			// TreatBush, and any other treat uses its own asset name.
			string treatTypeKey = string.Empty;

			// special case for the candy tree
			if (seedData.m_Treat == GameEnums.eTreat.CANDY_CANE || seedData.m_Treat == GameEnums.eTreat.GUMMY_BEAR)
			{
				treatTypeKey = TREAT_TREE_KEY;
			}
			// special case for the bush plant
			else if (seedData.m_Treat == GameEnums.eTreat.FLOWER_CANDY || seedData.m_Treat == GameEnums.eTreat.JELLY_BEAN || seedData.m_Treat == GameEnums.eTreat.JELLY_HEART)
			{
				treatTypeKey = TREAT_BUSH_KEY;
			}
			else
			{
				treatTypeKey = EnumExtensions.EnumToAssetName(seedData.m_Treat.ToString());
			}

			plantType = treatTypeKey;
		}

		if (seedData.m_Fruit != GameEnums.eFruit.NONE && seedData.m_Fruit != GameEnums.eFruit.NORMAL)
		{
			// The fruit name goes in front, matching the fruitType + plantType keys that
			// LoadAllTreats stores for Mixed entries. For example, a seed with fruit asset name X
			// and a GUMMY_BEAR treat looks up XTreatTree.
			plantType = EnumExtensions.EnumToAssetName(seedData.m_Fruit.ToString()) + plantType;
		}

		// An unknown key returns the empty dictionary made above, not null.
		if (m_AllPlantsData.ContainsKey(plantType))
		{
			plantDict = m_AllPlantsData[plantType].GetPlantInfo();
		}

		return plantDict;
	}

	#endregion

	#region private methods

	/// <summary>
	/// Loads all harvestable (Fruit) plants.
	/// </summary>
	/// <param name="root">The root element in the XML file.</param>
	private void LoadAllFruits(SecurityElement root)
	{
		ArrayList plantArray = root.GetElementsByTagName(FRUIT_TAG);
		foreach (SecurityElement plantElement in plantArray)
		{
			// A Fruit element without a type attribute is skipped entirely.
			if (plantElement.Attributes.ContainsKey(PLANT_TYPE_ATTRIBUTE))
			{
				string plantType = plantElement.Attribute(PLANT_TYPE_ATTRIBUTE);
				FruitDataInfo fruitDataInfo = new FruitDataInfo();

				ArrayList spriteCollectionArray = plantElement.GetElementsByTagName(SPRITE_COLLECTIONS_TAG);
				foreach (SecurityElement spriteCollection in spriteCollectionArray)
				{
					ArrayList stateArray = spriteCollection.GetElementsByTagName(STATE_TAG);
					foreach (SecurityElement plantState in stateArray)
					{
						// States lacking a name or an atlas are skipped. The state's atlas becomes
						// the default for sprites that name none.
						if (plantState.Attributes.ContainsKey(NAME_ATTRIBUTE) && plantState.Attributes.ContainsKey(ATLAS_ATTRIBUTE))
						{
							string stateName = plantState.Attribute(NAME_ATTRIBUTE);
							string atlasPath = plantState.Attribute(ATLAS_ATTRIBUTE);

							ArrayList spriteArray = plantState.GetElementsByTagName(SPRITE_TAG);

							List<PlantSpriteInfo> spriteInfoList = new List<PlantSpriteInfo>();

							foreach (SecurityElement sprite in spriteArray)
							{
								// A sprite needs both name and iconName. ShaderPath stays empty
								// when no shader attribute is given.
								if (sprite.Attributes.ContainsKey(NAME_ATTRIBUTE) && sprite.Attributes.ContainsKey(ICON_NAME_ATTRIBUTE))
								{
									PlantSpriteInfo spriteInfo = new PlantSpriteInfo();
									spriteInfo.Name = sprite.Attribute(NAME_ATTRIBUTE);
									spriteInfo.IconName = sprite.Attribute(ICON_NAME_ATTRIBUTE);

									if (sprite.Attributes.ContainsKey(ATLAS_ATTRIBUTE))
									{
										spriteInfo.AtlasPath = sprite.Attribute(ATLAS_ATTRIBUTE);
									}
									else
									{
										spriteInfo.AtlasPath = atlasPath;
									}

									if (sprite.Attributes.ContainsKey(SHADER_ATTRIBUTE))
									{
										spriteInfo.ShaderPath = sprite.Attribute(SHADER_ATTRIBUTE);
									}

									spriteInfoList.Add(spriteInfo);
								}
							}

							// The key is the state name plus State, so a state named Seed is
							// stored under SeedState. A state with no valid sprites still gets an
							// empty list, and a repeated state name makes Hashtable.Add throw.
							fruitDataInfo.PlantSpriteDictionary.Add(stateName + STATE_TAG, spriteInfoList);
						}
					}
				}

				ArrayList colorRampArray = plantElement.GetElementsByTagName(COLOR_RAMPS_TAG);
				foreach (SecurityElement colorRampElement in colorRampArray)
				{
					// One scratch list serves both ramp kinds. Each result is copied into a new
					// list because the scratch list is cleared and refilled right after.
					List<string> stemColorRampPath = new List<string>();

					ArrayList stemColorRampArray = colorRampElement.GetElementsByTagName(STEM_TAG);

					foreach (SecurityElement colorRamp in stemColorRampArray)
					{
						if (colorRamp.Attributes.ContainsKey(COLOR_RAMP_ATTRIBUTE))
						{
							stemColorRampPath.Add(colorRamp.Attribute(COLOR_RAMP_ATTRIBUTE));
						}
					}

					// These lists are assigned once per ColorRamps element, so with several
					// elements the last one wins. With none, they stay empty, yet GetPlantInfo
					// needs at least one stem and one leaf ramp.
					fruitDataInfo.StemColorRampPaths = new List<string>(stemColorRampPath);

					stemColorRampPath.Clear();

					ArrayList leavesColorRampArray = colorRampElement.GetElementsByTagName(LEAVES_TAG);

					foreach (SecurityElement colorRamp in leavesColorRampArray)
					{
						if (colorRamp.Attributes.ContainsKey(COLOR_RAMP_ATTRIBUTE))
						{
							stemColorRampPath.Add(colorRamp.Attribute(COLOR_RAMP_ATTRIBUTE));
						}
					}

					fruitDataInfo.LeafColorRampPaths = new List<string>(stemColorRampPath);
				}

				// The same type under two Fruit elements throws here.
				m_AllPlantsData.Add(plantType, fruitDataInfo);
			}
		}
	}

	/// <summary>
	/// Loads all Treats.
	/// </summary>
	/// <param name="root">The root element in the XML file.</param>
	private void LoadAllTreats(SecurityElement root)
	{
		// Sprites, stems and leaves are parsed as for fruits; stripe ramps and Mixed variants are
		// added on top.
		ArrayList plantArray = root.GetElementsByTagName(TREAT_TAG);
		foreach (SecurityElement plantElement in plantArray)
		{
			if (plantElement.Attributes.ContainsKey(PLANT_TYPE_ATTRIBUTE))
			{
				string plantType = plantElement.Attribute(PLANT_TYPE_ATTRIBUTE);
				TreatDataInfo treatDataInfo = new TreatDataInfo();

				ArrayList spriteCollectionArray = plantElement.GetElementsByTagName(SPRITE_COLLECTIONS_TAG);
				foreach (SecurityElement spriteCollection in spriteCollectionArray)
				{
					ArrayList stateArray = spriteCollection.GetElementsByTagName(STATE_TAG);
					foreach (SecurityElement plantState in stateArray)
					{
						if (plantState.Attributes.ContainsKey(NAME_ATTRIBUTE) && plantState.Attributes.ContainsKey(ATLAS_ATTRIBUTE))
						{
							string stateName = plantState.Attribute(NAME_ATTRIBUTE);
							string atlasPath = plantState.Attribute(ATLAS_ATTRIBUTE);

							ArrayList spriteArray = plantState.GetElementsByTagName(SPRITE_TAG);

							List<PlantSpriteInfo> spriteInfoList = new List<PlantSpriteInfo>();

							foreach (SecurityElement sprite in spriteArray)
							{
								if (sprite.Attributes.ContainsKey(NAME_ATTRIBUTE) && sprite.Attributes.ContainsKey(ICON_NAME_ATTRIBUTE))
								{
									PlantSpriteInfo spriteInfo = new PlantSpriteInfo();
									spriteInfo.Name = sprite.Attribute(NAME_ATTRIBUTE);
									spriteInfo.IconName = sprite.Attribute(ICON_NAME_ATTRIBUTE);

									if (sprite.Attributes.ContainsKey(ATLAS_ATTRIBUTE))
									{
										spriteInfo.AtlasPath = sprite.Attribute(ATLAS_ATTRIBUTE);
									}
									else
									{
										spriteInfo.AtlasPath = atlasPath;
									}

									if (sprite.Attributes.ContainsKey(SHADER_ATTRIBUTE))
									{
										spriteInfo.ShaderPath = sprite.Attribute(SHADER_ATTRIBUTE);
									}

									spriteInfoList.Add(spriteInfo);
								}
							}

							treatDataInfo.PlantSpriteDictionary.Add(stateName + STATE_TAG, spriteInfoList);
						}
					}
				}

				ArrayList colorRampArray = plantElement.GetElementsByTagName(COLOR_RAMPS_TAG);
				foreach (SecurityElement colorRampElement in colorRampArray)
				{
					List<string> stemColorRampPaths = new List<string>();

					ArrayList stemColorRampArray = colorRampElement.GetElementsByTagName(STEM_TAG);

					foreach (SecurityElement colorRamp in stemColorRampArray)
					{
						if (colorRamp.Attributes.ContainsKey(COLOR_RAMP_ATTRIBUTE))
						{
							stemColorRampPaths.Add(colorRamp.Attribute(COLOR_RAMP_ATTRIBUTE));
						}
					}

					treatDataInfo.StemColorRampPaths = new List<string>(stemColorRampPaths);

					stemColorRampPaths.Clear();

					ArrayList leavesColorRampArray = colorRampElement.GetElementsByTagName(LEAVES_TAG);

					foreach (SecurityElement colorRamp in leavesColorRampArray)
					{
						if (colorRamp.Attributes.ContainsKey(COLOR_RAMP_ATTRIBUTE))
						{
							stemColorRampPaths.Add(colorRamp.Attribute(COLOR_RAMP_ATTRIBUTE));
						}
					}

					treatDataInfo.LeafColorRampPaths = new List<string>(stemColorRampPaths);

					stemColorRampPaths.Clear();

					// Stripe lists may end up empty; TreatDataInfo then leaves those keys out
					// instead of failing.
					ArrayList stemStripeColorRampArray = colorRampElement.GetElementsByTagName(STEM_STRIPE_TAG);

					foreach (SecurityElement colorRamp in stemStripeColorRampArray)
					{
						if (colorRamp.Attributes.ContainsKey(COLOR_RAMP_ATTRIBUTE))
						{
							stemColorRampPaths.Add(colorRamp.Attribute(COLOR_RAMP_ATTRIBUTE));
						}
					}

					treatDataInfo.StemStripeColorRampPath = new List<string>(stemColorRampPaths);

					stemColorRampPaths.Clear();

					ArrayList candyStripeColorRampArray = colorRampElement.GetElementsByTagName(CANDY_STRIPE_TAG);

					foreach (SecurityElement colorRamp in candyStripeColorRampArray)
					{
						if (colorRamp.Attributes.ContainsKey(COLOR_RAMP_ATTRIBUTE))
						{
							stemColorRampPaths.Add(colorRamp.Attribute(COLOR_RAMP_ATTRIBUTE));
						}
					}

					treatDataInfo.CandyStripeColorRampPath = new List<string>(stemColorRampPaths);

					// The base treat is registered inside the ColorRamps loop, so only a treat
					// with a ColorRamps element gets an entry. It must be stored before the Mixed
					// loop reads it back.
					m_AllPlantsData.Add(plantType, treatDataInfo);

					// Mixed elements are searched for inside the ColorRamps element, not directly
					// under the Treat element.
					ArrayList mixedTreatArray = colorRampElement.GetElementsByTagName(MIXED_TREAT_TAG);
					foreach (SecurityElement mixedTreat in mixedTreatArray)
					{
						if (mixedTreat.Attributes.ContainsKey(FRUIT_ATTRIBUTE))
						{
							string fruitType = mixedTreat.Attribute(FRUIT_ATTRIBUTE);
							// A Mixed variant copies the base treat's stem and leaf ramps but
							// takes its own stripe ramps, read from inside the Mixed element.
							TreatDataInfo mixedTreatDataInfo = new TreatDataInfo();

							mixedTreatDataInfo.StemColorRampPaths = new List<string>(treatDataInfo.StemColorRampPaths);

							mixedTreatDataInfo.LeafColorRampPaths = new List<string>(treatDataInfo.LeafColorRampPaths);

							// This clear is needed because the scratch list still holds the base
							// candy-stripe paths, which would otherwise lead the variant's
							// stem-stripe list.
							stemColorRampPaths.Clear();

							stemStripeColorRampArray = mixedTreat.GetElementsByTagName(STEM_STRIPE_TAG);

							foreach (SecurityElement colorRamp in stemStripeColorRampArray)
							{
								if (colorRamp.Attributes.ContainsKey(COLOR_RAMP_ATTRIBUTE))
								{
									stemColorRampPaths.Add(colorRamp.Attribute(COLOR_RAMP_ATTRIBUTE));
								}
							}

							mixedTreatDataInfo.StemStripeColorRampPath = new List<string>(stemColorRampPaths);

							stemColorRampPaths.Clear();

							candyStripeColorRampArray = mixedTreat.GetElementsByTagName(CANDY_STRIPE_TAG);

							foreach (SecurityElement colorRamp in candyStripeColorRampArray)
							{
								if (colorRamp.Attributes.ContainsKey(COLOR_RAMP_ATTRIBUTE))
								{
									stemColorRampPaths.Add(colorRamp.Attribute(COLOR_RAMP_ATTRIBUTE));
								}
							}

							mixedTreatDataInfo.CandyStripeColorRampPath = new List<string>(stemColorRampPaths);

							// The variant shares the base treat's sprite Hashtable by reference,
							// not a copy, so both entries draw from the same sprite table.
							mixedTreatDataInfo.PlantSpriteDictionary = m_AllPlantsData[plantType].PlantSpriteDictionary;

							// The key is the fruit attribute followed by the treat type; for
							// example, fruit X under type TreatTree gives XTreatTree.
							m_AllPlantsData.Add(fruitType + plantType, mixedTreatDataInfo);
						}
					}
				}
			}
		}
	}

	#endregion
}
