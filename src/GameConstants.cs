using System.Collections.Generic;
using System.IO;
using UnityEngine;
using GameEnums;
using TelraTia.Extensions;

/// <summary>
/// Game-wide constants: the reference screen, cloud sizes, sprite names and ramp paths per character,
/// the dragged seed visuals and the sprinkle image folder.
/// </summary>
public class GameConstants
{
	#region Nested Types
	/// <summary>
	/// Key of a seed visual: the fruit and treat of a seed bag (NONE for the missing half).
	/// </summary>
	public struct sSeedIcon
	{
		public eFruit m_Fruit;
		public eTreat m_Treat;

		public sSeedIcon(eFruit fruit, eTreat treat)
		{
			m_Fruit = fruit;
			m_Treat = treat;
		}

		public override bool Equals(object obj)
		{
			if (obj is sSeedIcon)
			{
				sSeedIcon other = (sSeedIcon)obj;
				return other.m_Fruit == m_Fruit && other.m_Treat == m_Treat;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return ((int)m_Fruit * 397) ^ (int)m_Treat;
		}
	}

	/// <summary>
	/// A sprite of a sprite collection. An empty collection name means the sprite is taken from the
	/// collection the AlriLix already shows.
	/// </summary>
	public struct sSpriteInfo
	{
		public string m_CollectionName;
		public string m_SpriteName;

		public sSpriteInfo(string collectionName, string spriteName)
		{
			m_CollectionName = collectionName;
			m_SpriteName = spriteName;
		}
	}
	#endregion

	#region Screen and World
	/// <summary>
	/// The reference screen in world units: one garden screen is one iPad (in points) wide, and the
	/// orthographic size of the garden camera on a 4:3 screen is half its height (384).
	/// </summary>
	public static readonly Vector2 IPAD_RESOLUTION = new Vector2(1024.0f, 768.0f);

	public static readonly Vector3 SMALL_CLOUD_SIZE = new Vector3(0.6f, 0.6f, 1.0f);
	public static readonly Vector3 LARGE_CLOUD_SIZE = new Vector3(1.0f, 1.0f, 1.0f);
	#endregion

	#region Paths
	/// <summary>
	/// Folder on disk where the sprinkle canvases of each plant are saved. Follows
	/// Application.persistentDataPath, so it is read each time.
	/// </summary>
	public static string SPRINKLES_IMAGES_PATH
	{
		get { return Path.Combine(Application.persistentDataPath, "Sprinkles"); }
	}

	private const string GIFT_BOX_COLOR_RAMP_PATH = "Textures/ColorRamps/GiftBox/";
	private const string GIFT_BOW_COLOR_RAMP_PATH = "Textures/ColorRamps/GiftBow/";
	#endregion

	#region Languages
	/// <summary>
	/// Languages that name the treat before the fruit, so the planting VO lines are played in the
	/// reverse order (names as LocalizationManager.Language gives them).
	/// </summary>
	public static readonly List<string> REVERSED_PLANT_VO_LANGUAGES = new List<string> { "French", "Spanish", "Italian", "Portuguese" };
	#endregion

	#region Characters
	/// <summary>
	/// The fruit of each character, as a sprite name; with "Character" appended it names the
	/// character's portrait.
	/// </summary>
	public static readonly Dictionary<eCharacter, string> FRUITS = new Dictionary<eCharacter, string>
	{
		{ eCharacter.STRAWBERRY_SHORTCAKE, "Strawberry" },
		{ eCharacter.LEMON_MERINGUE, "Lemon" },
		{ eCharacter.ORANGE_BLOSSOM, "Orange" },
		{ eCharacter.BLUEBERRY_MUFFIN, "Blueberry" },
		{ eCharacter.PLUM_PUDDING, "Plum" },
		{ eCharacter.RASPBERRY_TORTE, "Raspberry" },
		{ eCharacter.CHERRY_JAM, "Cherry" }
	};

	/// <summary>
	/// Small character icon shown on a wish icon.
	/// </summary>
	public static readonly Dictionary<eCharacter, string> SMALL_CHARACTER_ICONS = BuildCharacterNames("", "SmallIcon");

	/// <summary>
	/// Character bow shown on the harvest basket thought bubble.
	/// </summary>
	public static readonly Dictionary<eCharacter, string> BOW_CHARACTER_ICONS = BuildCharacterNames("", "Bow");

	/// <summary>
	/// Resources path of the colour ramp texture of a character's gift box.
	/// </summary>
	public static readonly Dictionary<eCharacter, string> GIFT_BOX_COLOR_RAMP = BuildCharacterNames(GIFT_BOX_COLOR_RAMP_PATH, "");

	/// <summary>
	/// Resources path of the colour ramp texture of a character's gift bow.
	/// </summary>
	public static readonly Dictionary<eCharacter, string> GIFT_BOW_COLOR_RAMP = BuildCharacterNames(GIFT_BOW_COLOR_RAMP_PATH, "");
	#endregion

	#region Seeds
	/// <summary>
	/// Sprite of a seed while it is dragged or dropped into a hole: one per fruit (treat NONE) and
	/// one per treat (fruit NONE), named like the unlock ids ("StrawberryFruit", "CandyCaneTreat").
	/// </summary>
	public static readonly Dictionary<sSeedIcon, sSpriteInfo> DRAGGABLE_ENTITY_VISUAL = BuildDraggableEntityVisuals();
	#endregion

	#region Builders
	private static Dictionary<eCharacter, string> BuildCharacterNames(string prefix, string suffix)
	{
		Dictionary<eCharacter, string> names = new Dictionary<eCharacter, string>();
		foreach (eCharacter character in System.Enum.GetValues(typeof(eCharacter)))
		{
			names.Add(character, prefix + character.ToString().EnumToAssetName() + suffix);
		}
		return names;
	}

	private static Dictionary<sSeedIcon, sSpriteInfo> BuildDraggableEntityVisuals()
	{
		Dictionary<sSeedIcon, sSpriteInfo> visuals = new Dictionary<sSeedIcon, sSpriteInfo>();
		foreach (eFruit fruit in System.Enum.GetValues(typeof(eFruit)))
		{
			if (fruit != eFruit.NONE && fruit != eFruit.NORMAL)
			{
				visuals.Add(new sSeedIcon(fruit, eTreat.NONE), new sSpriteInfo(string.Empty, fruit.ToString().EnumToAssetName() + "Fruit"));
			}
		}
		foreach (eTreat treat in System.Enum.GetValues(typeof(eTreat)))
		{
			if (treat != eTreat.NONE && treat != eTreat.NORMAL)
			{
				visuals.Add(new sSeedIcon(eFruit.NONE, treat), new sSpriteInfo(string.Empty, treat.ToString().EnumToAssetName() + "Treat"));
			}
		}
		return visuals;
	}
	#endregion
}
