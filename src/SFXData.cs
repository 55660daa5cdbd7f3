/*
 * Holds sound effect identifiers as string constants, groups variants of the same sound into
 * static arrays, and exposes a property that hands out the treat harvest variants in turn. Callers
 * read these values directly, so the class keeps one shared piece of state: the index used by the
 * cycling property.
 */
using UnityEngine;

/// <summary>
/// Sound effect data defenitions.
/// </summary>
public class SFXData : MonoBehaviour
{
    public const string SFX_PREFIX = "SSCCG_";

    public const string SFX_PLANT_GROWS_1 = "SSCCG_IG_PlantGrows_1";
    public const string SFX_PLANT_GROWS_2 = "SSCCG_IG_PlantGrows_2";
    public const string SFX_PLANT_GROWS_3 = "SSCCG_IG_PlantGrows_3";
    public const string SFX_PLANT_MAX_GROWTH = "SSCCG_IG_PlantMaxGrowth";
    public const string SFX_TREAT_HARVEST = "SSCCG_IG_TreatHarvest";
    public const string SFX_TREAT_HARVEST_2 = "SSCCG_IG_TreatHarvest_2";
    public const string SFX_TREAT_HARVEST_3 = "SSCCG_IG_TreatHarvest_3";

    /// <summary>
    /// The readonly modifier fixes which array this field refers to, not the entries inside it, and
    /// the cycling property below indexes into this array by position.
    /// </summary>
    public static readonly string[] SFX_TREAT_HARVEST_ALL = new string[] {
        SFX_TREAT_HARVEST,
        SFX_TREAT_HARVEST_2,
        SFX_TREAT_HARVEST_3
    };
    /// <summary>
    /// Starts at the array length rather than zero, so the first read advances it to 4, and 4 % 3
    /// gives 1, making the first returned name SFX_TREAT_HARVEST_2, then SFX_TREAT_HARVEST_3, then
    /// SFX_TREAT_HARVEST.
    /// </summary>
    protected static int m_CurrentTreatHarvestIndex = SFX_TREAT_HARVEST_ALL.Length;
	public static string SFX_TREAT_HARVEST_CYCLE
	{
		// Every read advances the shared static index, so reading the property only to inspect it
		// also changes what the next caller receives.
		get
		{
            m_CurrentTreatHarvestIndex++;
            // The modulo wraps the index back into range, so reads cycle through the array
            // indefinitely without going out of bounds.
            m_CurrentTreatHarvestIndex %= SFX_TREAT_HARVEST_ALL.Length;
			return  SFX_TREAT_HARVEST_ALL[m_CurrentTreatHarvestIndex];
		}
	} 

    public const string SFX_SPRINKLES_START = "SSCCG_PO_Sprinkles_START";
    public const string SFX_SPRINKLES_LOOP = "SSCCG_PO_Sprinkles_LOOP";
    public const string SFX_SPRINKLES_END = "SSCCG_PO_Sprinkles_END";

    public const string SFX_SEED_BAG_TILT = "SSCCG_IG_SeedBagTilt";
    public const string SFX_SEED_FALL = "SSCCG_IG_SeedFall";

    public const string SFX_ZOOM_IN = "SSCCG_IG_ZoomIn";
    public const string SFX_ZOOM_OUT = "SSCCG_IG_ZoomOut";

    public const string SFX_BITES_1 = "SSCCG_PO_Bites_1";
    public const string SFX_BITES_2 = "SSCCG_PO_Bites_2";
    public const string SFX_BITES_3 = "SSCCG_PO_Bites_3";
    public const string SFX_BITES_4 = "SSCCG_PO_Bites_4";

	/// <summary>
	/// Groups the four bite variants so a caller can pick among them by index.
	/// </summary>
	public static readonly string[] SFX_BITES_ALL = new string[]{
		SFX_BITES_1,
		SFX_BITES_2,
		SFX_BITES_3,
		SFX_BITES_4
	};

	public const string SFX_PURCHASE_SUCCESS = "SSCCG_Store_PurchaseSuccess";

    public const string SFX_TRAY_CYCLE_1 = "SSCCG_IG_TrayCycle_1";
    public const string SFX_TRAY_CYCLE_2 = "SSCCG_IG_TrayCycle_2";
    public const string SFX_TRAY_CYCLE_3 = "SSCCG_IG_TrayCycle_3";
    public const string SFX_TRAY_CYCLE_4 = "SSCCG_IG_TrayCycle_4";
    public const string SFX_TRAY_CYCLE_5 = "SSCCG_IG_TrayCycle_5";

	/// <summary>
	/// Groups the five tray cycle variants in numeric order; unlike the harvest group, no property
	/// walks through them here.
	/// </summary>
	public static readonly string[] SFX_TRAY_CYCLE_ALL = new string[]{
		SFX_TRAY_CYCLE_1,
		SFX_TRAY_CYCLE_2,
		SFX_TRAY_CYCLE_3,
		SFX_TRAY_CYCLE_4,
		SFX_TRAY_CYCLE_5
	};

    public const string SFX_TREASURE_ITEM_REMOVED = "SSCCG_IG_SeedBagRelease";
    public const string SFX_TREASURE_ITEM_DROP = "SSCCG_PO_TreasureItemDrop";
    public const string SFX_TREASURE_ITEM_SNAP = "SSCCG_PO_TreasureItemSnap";
	public const string SFX_REWARD_REQUIREMENT_IN = "SSCCG_IG_RewardRequirementIn";
	public const string SFX_REWARD_REQUIREMENT_OUT = "SSCCG_IG_RewardRequirementOut";

    public const string SFX_SUNNY = "SSCCG_AMB_Sunny";
}
