///-------------------------------------------------
/// Seed Builder
/// this singleton but its more of a unity object, cause
/// it had some parsing stuff so we want to preload
/// that think during the intro
///-------------------------------------------------

using System.Collections.Generic;
using System.Xml;
using System.Security;
using UnityEngine;
using LandanoStudios.Extensions;

/// <summary>
/// Builds a lookup from a treat key, or a fruit name plus treat key, to a map of sprite name to
/// color ramp path, read once from the seed bag XML.
/// </summary>
public class SeedBuilder : MonoBehaviour
{
	#region Private Constants
	private const string XML_PATH = "XML/Seeds/SeedBags";

	private const string TREAT_TAG = "Treat";
	private const string SPRITE_TAG = "Sprite";
	private const string MIXED_TAG = "Mixed";
	private const string BAG_TAG = "Bag";
	private const string BAG_UNDERLAY = "BagUL";
	private const string BAG_OVERLAY = "BagOL";

	private const string FRUIT_ATTRIBUTE = "fruit";
	private const string ICON_NAME_ATTRIBUTE = "iconName";
	private const string TYPE_ATTRIBUTE = "type";
	private const string NAME_ATTRIBUTE = "name";
	private const string COLOR_RAMP_PATH_ATTRIBUTE = "colorRampPath";
	#endregion

	#region Private Static Variables
	private static SeedBuilder m_Instance;
	#endregion

	#region Private Variables
	private Dictionary<string, Dictionary<string, string>> m_TreatDictionary = new Dictionary<string, Dictionary<string, string>>();
	#endregion

	#region Properties
	/// <summary>
	/// Creates a new GameObject carrying this component on first use, and Awake then runs the XML
	/// parse, so the first call can be slow.
	/// </summary>
	public static SeedBuilder Instance
	{
		get
		{
			if (m_Instance == null)
			{
				//new up GameObject if it is null
				m_Instance = new GameObject("SeedBuilder", typeof(SeedBuilder)).GetComponent<SeedBuilder>();
			}
			return m_Instance;
		}
	}
	
	/// <summary>
	/// Lets callers check for an instance without the getter creating one.
	/// </summary>
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}
	#endregion

	#region Unity Callback Methods

	public void Awake()
	{
		Initialize();
	}

	#endregion

	#region Public Methods

	/// <summary>
	///  for xml parsing
	/// </summary>
	public void Initialize()
	{
		TextAsset textAsset = Resources.Load(XML_PATH) as TextAsset;
		Mono.Xml.SecurityParser sp = new Mono.Xml.SecurityParser();

		// Throws if the resource at XML_PATH is missing, because Resources.Load then yields null.
		sp.LoadXml(textAsset.text);

		SecurityElement secElm = sp.ToXml();

		//grabbing the container element's children.
		var childrenElements = secElm.GetElementsByTagName(TREAT_TAG);

		foreach (SecurityElement seTreat in childrenElements)
		{
			// Treat elements without a type attribute are skipped entirely, along with their Mixed
			// children.
			if (seTreat.Attributes.ContainsKey(TYPE_ATTRIBUTE))
			{
				string treatKey = seTreat.Attribute(TYPE_ATTRIBUTE);
				var spriteElements = seTreat.GetElementsByTagName(SPRITE_TAG);
				Dictionary<string, string> dictTemp = new Dictionary<string, string>();
				foreach (SecurityElement seSprite in spriteElements)
				{
					if (seSprite.Attributes.ContainsKey(NAME_ATTRIBUTE) && 
						seSprite.Attributes.ContainsKey(COLOR_RAMP_PATH_ATTRIBUTE))
					{
                        // Dictionary.Add throws on a duplicate sprite name inside one Treat.
                        dictTemp.Add(seSprite.Attribute(NAME_ATTRIBUTE), seSprite.Attribute(COLOR_RAMP_PATH_ATTRIBUTE));
					}
				} //end foreach

				// Stores a copy because dictTemp is cleared and reused for every Mixed entry
				// below.
				m_TreatDictionary.Add(treatKey, new Dictionary<string, string>(dictTemp));
				var mixedTreatElements = seTreat.GetElementsByTagName(MIXED_TAG);
				foreach (SecurityElement seMixed in mixedTreatElements)
				{
					// Cleared here and not before the plain treat entry, so each Mixed entry
					// starts empty.
					dictTemp.Clear();
					//foreach mixed fruit+treat combination
					if (seMixed.Attributes.Contains(FRUIT_ATTRIBUTE))
					{
						var fruitKey = seMixed.Attribute(FRUIT_ATTRIBUTE);

                        var combinedSpriteElements = seMixed.GetElementsByTagName(SPRITE_TAG);
						foreach (SecurityElement seSprite in combinedSpriteElements)
						{
							if (seSprite.Attributes.ContainsKey(NAME_ATTRIBUTE) && 
								seSprite.Attributes.ContainsKey(COLOR_RAMP_PATH_ATTRIBUTE))
							{
                                dictTemp.Add(seSprite.Attribute(NAME_ATTRIBUTE), seSprite.Attribute(COLOR_RAMP_PATH_ATTRIBUTE));
							}
						}
						// The key is the fruit name followed by the treat type, with no separator.
						// Add throws if two entries produce the same key, and Initialize adds
						// again if it runs twice on the same instance.
						m_TreatDictionary.Add(fruitKey + treatKey, new Dictionary<string, string>(dictTemp));
					}
				}
			}
		}
		//done parsing.
	}

	/// <summary>
	/// Creates key based off the enums passed in.  
	/// the enums are converted into Enum Names and 
	/// passed to through PascalCase algorithm to convert into assetnames
	/// this key is then used to index the dictionary.
	/// 
	/// this will create keys based off people's interpretation of the 
	/// xml document.
	/// 
	/// or will give you a dictionary that will have no elements
	/// which the SeedContainer will then handle accordingly.
	/// </summary>
	/// <returns>The treat info.</returns>
	/// <param name="seedData">Seed data.</param>
	public Dictionary<string, string> GetTreatInfo(SeedData seedData)
	{

		// Unknown keys give an empty dictionary rather than null, so callers can test ContainsKey
		// without a null check.
		string key = string.Empty;
		//single treats have no fruit combination
		if (seedData.m_Fruit == GameEnums.eFruit.NONE)
		{
            key = seedData.m_Treat.ToString().EnumToAssetName();
        }
		//mixed treats have fruit overlay and handled here.
		else
		{
			string treat = string.Empty;

            // Handling Tree behavior
            if (seedData.m_Treat == GameEnums.eTreat.CANDY_CANE ||
               seedData.m_Treat == GameEnums.eTreat.GUMMY_BEAR)
            {
                treat = "TreatTree";
            }
            // Handling Bush behavior
            else if (seedData.m_Treat == GameEnums.eTreat.FLOWER_CANDY ||
                     seedData.m_Treat == GameEnums.eTreat.JELLY_BEAN ||
                     seedData.m_Treat == GameEnums.eTreat.JELLY_HEART)
            {
                treat = "TreatBush";
            }
            else
            {
                treat = seedData.m_Treat.ToString().EnumToAssetName();
            }

            key = seedData.m_Fruit.ToString().EnumToAssetName() + treat;
		}
			
		Dictionary<string,string> retVal = new Dictionary<string, string>();

		if(m_TreatDictionary.ContainsKey(key))
		{
			// Returns the stored dictionary itself, so a caller that edits it changes the cache.
			retVal = m_TreatDictionary[key];
		}

		return retVal;
	}

	#endregion

}
