/// <summary>
/// Holds a catalogue of voice-over entries, each a shared static VOController.sVOInfo built from
/// one of two name prefixes plus a clip name, with some entries passing an extra flag to the
/// constructor and others using the one-argument form. Related entries are mostly kept private and
/// handed out through public lists, so callers receive a whole group of alternatives rather than
/// single lines. The static lookup methods turn GameEnums values or SeedData fields into field
/// names and read the matching public field by reflection, so the exact spelling of those field
/// names is part of the contract. GetPlantVOs also checks the current localization language to
/// decide the order of the two lines it returns. Nothing here reads instance state.
/// </summary>
public class VOData : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Both prefixes are compile-time constants, so every name built from them is fixed when the
	/// class is compiled. Each entry chooses its prefix explicitly, and the two differ only by one
	/// letter, so changing either one renames every entry that uses it.
	/// </summary>
	public const string VO_PREFIX = "SSCCG_";
	public const string VO_PREFIX_SHORT = "SSCG_";

	/// <summary>
	/// Some entries are public on their own rather than grouped, for callers that need exactly one
	/// specific line.
	/// </summary>
	public static readonly VOController.sVOInfo GARDEN_WELCOME_NO_INTRO = new VOController.sVOInfo(VO_PREFIX_SHORT + "Garden_Welcome_NoIntro", true);
	public static readonly VOController.sVOInfo GARDEN_WELCOME_GENERAL_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Welcome_General_02");

	/// <summary>
	/// Static field initializers run in textual order, so each private entry must be declared above
	/// the list that contains it. If a list came first, it would capture the field's default value
	/// instead of the constructed entry.
	/// </summary>
	private static readonly VOController.sVOInfo GARDEN_DIG_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_Dig_01", false);
	private static readonly VOController.sVOInfo GARDEN_DIG_INACTIVITY_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Dig_Inactivity_02", false);
	/// <summary>
	/// A static readonly list fixes only the reference; its contents can still change. Every caller
	/// gets the same instance, so adding to or removing from it would affect all later users of the
	/// group.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GARDEN_DIG_WITHOUT_HOLES = new System.Collections.Generic.List<VOController.sVOInfo> { GARDEN_DIG_01, GARDEN_DIG_INACTIVITY_02 };

	private static readonly VOController.sVOInfo GARDEN_DIG_INACTIVITY_03 = new VOController.sVOInfo(VO_PREFIX + "Garden_Dig_Inactivity_03", false);
	private static readonly VOController.sVOInfo GARDEN_DIG_INACTIVITY_04 = new VOController.sVOInfo(VO_PREFIX + "Garden_Dig_Inactivity_04", false);
	/// <summary>
	/// Pairs with GARDEN_DIG_WITHOUT_HOLES. Both groups are built from dig and inactivity entries,
	/// and the two lists share no member.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GARDEN_DIG_WITH_HOLES = new System.Collections.Generic.List<VOController.sVOInfo> {	GARDEN_DIG_INACTIVITY_03, GARDEN_DIG_INACTIVITY_04 };

    private static readonly VOController.sVOInfo GARDEN_RETURN_TO_GARDEN_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_ReturnToGarden_01");
	private static readonly VOController.sVOInfo GARDEN_RETURN_TO_GARDEN_02 = new VOController.sVOInfo(VO_PREFIX_SHORT + "Garden_ReturnToGarden_02");
	private static readonly VOController.sVOInfo GARDEN_RETURN_TO_GARDEN_03 = new VOController.sVOInfo(VO_PREFIX_SHORT + "Garden_ReturnToGarden_03");
	/// <summary>
	/// The first entry uses the long prefix and the other two the short one, so the three clip
	/// names do not share one stem.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GARDEN_RETURN_TO_GARDEN_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { GARDEN_RETURN_TO_GARDEN_01, GARDEN_RETURN_TO_GARDEN_02, GARDEN_RETURN_TO_GARDEN_03 };

	private static readonly VOController.sVOInfo GARDEN_WATERING_DRAG_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_Watering_Drag_01", true);
	private static readonly VOController.sVOInfo GARDEN_WATERING_DRAG_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Watering_Drag_02", true);
	private static readonly VOController.sVOInfo GARDEN_WATERING_INACTIVITY_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_Watering_Inactivity_01", true);
	private static readonly VOController.sVOInfo GARDEN_WATERING_INACTIVITY_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Watering_Inactivity_02", true);
	/// <summary>
	/// Drag and inactivity prompts sit in one list, while the single feedback line below is kept
	/// separate from that group.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GARDEN_WATERING_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { GARDEN_WATERING_DRAG_01, GARDEN_WATERING_DRAG_02, GARDEN_WATERING_INACTIVITY_01, GARDEN_WATERING_INACTIVITY_02 };
	public static readonly VOController.sVOInfo GARDEN_WATERING_FEEDBACK_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Watering_Feedback_02");

	private static readonly VOController.sVOInfo GARDEN_SUN_DRAG_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_Sun_Drag_01", true);
	private static readonly VOController.sVOInfo GARDEN_SUN_INACTIVITY_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_Sun_Inactivity_01", true);
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GARDEN_SUN_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { GARDEN_SUN_DRAG_01, GARDEN_SUN_INACTIVITY_01 };
	/// <summary>
	/// Kept apart from GARDEN_SUN_ALL, the same way the watering feedback line is kept apart from
	/// its list.
	/// </summary>
	public static readonly VOController.sVOInfo GARDEN_SUN_FEEDBACK_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_Sun_Feedback_01");

	public static readonly VOController.sVOInfo GARDEN_WEED_UPROOT_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_WeedUproot_01", false);
	public static readonly VOController.sVOInfo GARDEN_WEED_UPROOT_INACTIVITY_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_WeedUproot_Inactivity_01", false);

	public static readonly VOController.sVOInfo GARDEN_MOLE_UPROOT_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_MoleUproot_01", false);
	/// <summary>
	/// The clip names for these two feedback entries end in "Feedback01" and "Feedback02", with no
	/// underscore before the number, unlike most other names in this class.
	/// </summary>
	private static readonly VOController.sVOInfo GARDEN_WEED_MOLE_UPROOT_FEEDBACK_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_WeedMoleUproot_Feedback01");
	private static readonly VOController.sVOInfo GARDEN_WEED_MOLE_UPROOT_FEEDBACK_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_WeedMoleUproot_Feedback02");
	/// <summary>
	/// One feedback group serves both the weed and the mole uproot entries above, which are public
	/// on their own.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GARDEN_WEED_MOLE_UPROOT_FEEDBACK_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { GARDEN_WEED_MOLE_UPROOT_FEEDBACK_01, GARDEN_WEED_MOLE_UPROOT_FEEDBACK_02 };

	public static readonly VOController.sVOInfo GARDEN_WISH_ID_INACTIVITY_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_WishID_Inactivity_01", false);
	private static readonly VOController.sVOInfo GARDEN_WISH_FULFILL_01 = new VOController.sVOInfo(VO_PREFIX + "Garden_WishFulfill_01", true);
	private static readonly VOController.sVOInfo GARDEN_WISH_FULFILL_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_WishFulfill_02", true);
	/// <summary>
	/// The identification inactivity prompt stays a single public entry, while the two fulfil lines
	/// form this list.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GARDEN_WISH_FULFILL_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { GARDEN_WISH_FULFILL_01, GARDEN_WISH_FULFILL_02 };

	private static readonly VOController.sVOInfo DECORATE_SLIDE_01 = new VOController.sVOInfo(VO_PREFIX + "Decorate_Slide_01", true);
	private static readonly VOController.sVOInfo DECORATE_SLIDE_03 = new VOController.sVOInfo(VO_PREFIX + "Decorate_Slide_03", true);
	private static readonly VOController.sVOInfo DECORATE_SLIDE_INACTIVITY_01 = new VOController.sVOInfo(VO_PREFIX + "Decorate_Slide_Inactivity_01", true);
	/// <summary>
	/// Holds slide entries 01 and 03 plus an inactivity prompt. No entry 02 is declared.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> DECORATE_SLIDE_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { DECORATE_SLIDE_01, DECORATE_SLIDE_03, DECORATE_SLIDE_INACTIVITY_01 };

	/// <summary>
	/// All three praise entries use the one-argument constructor, so whatever the second argument
	/// controls takes its default for them.
	/// </summary>
	private static readonly VOController.sVOInfo DECORATE_PRAISE_01 = new VOController.sVOInfo(VO_PREFIX + "Decorate_Praise_01");
	private static readonly VOController.sVOInfo DECORATE_PRAISE_02 = new VOController.sVOInfo(VO_PREFIX + "Decorate_Praise_02");
	private static readonly VOController.sVOInfo DECORATE_PRAISE_03 = new VOController.sVOInfo(VO_PREFIX + "Decorate_Praise_03");
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> DECORATE_PRAISE_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { DECORATE_PRAISE_01, DECORATE_PRAISE_02, DECORATE_PRAISE_03 };

	public static readonly VOController.sVOInfo DECORATE_UNOWNED_GIFT_01 = new VOController.sVOInfo(VO_PREFIX + "Decorate_UnownedGift_01", true);

	/// <summary>
	/// These two are gathered in ZOOMED_OUT_VIEW_FEW_PLANTS, whose clip names carry the 1to5 range.
	/// </summary>
	private static readonly VOController.sVOInfo ZOOMED_OUT_VIEW_1_TO_5_PLANTS_01 = new VOController.sVOInfo(VO_PREFIX_SHORT + "ZoomedOutView_1to5Plants_01", true);
	private static readonly VOController.sVOInfo ZOOMED_OUT_VIEW_1_TO_5_PLANTS_02 = new VOController.sVOInfo(VO_PREFIX_SHORT + "ZoomedOutView_1to5Plants_02", true);
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> ZOOMED_OUT_VIEW_FEW_PLANTS = new System.Collections.Generic.List<VOController.sVOInfo> { ZOOMED_OUT_VIEW_1_TO_5_PLANTS_01, ZOOMED_OUT_VIEW_1_TO_5_PLANTS_02 };
	private static readonly VOController.sVOInfo ZOOMED_OUT_VIEW_6_TO_13_PLANTS_01 = new VOController.sVOInfo(VO_PREFIX_SHORT + "ZoomedOutView_6to13Plants_01", true);
	private static readonly VOController.sVOInfo ZOOMED_OUT_VIEW_6_TO_13_PLANTS_02 = new VOController.sVOInfo(VO_PREFIX_SHORT + "ZoomedOutView_6to13Plants_02", true);
	private static readonly VOController.sVOInfo ZOOMED_OUT_VIEW_14_TO_30_PLANTS_01 = new VOController.sVOInfo(VO_PREFIX_SHORT + "ZoomedOutView_14to30Plants_01", true);
	/// <summary>
	/// Merges the 6to13 and 14to30 entries into one group. No 14to30 entry outside this list is
	/// declared.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> ZOOMED_OUT_VIEW_MORE_PLANTS = new System.Collections.Generic.List<VOController.sVOInfo> { ZOOMED_OUT_VIEW_6_TO_13_PLANTS_01, ZOOMED_OUT_VIEW_6_TO_13_PLANTS_02, ZOOMED_OUT_VIEW_14_TO_30_PLANTS_01 };
	private static readonly VOController.sVOInfo ZOOMED_OUT_VIEW_31_PLANTS_01 = new VOController.sVOInfo(VO_PREFIX_SHORT + "ZoomedOutView_31Plants_01", true);
	private static readonly VOController.sVOInfo ZOOMED_OUT_VIEW_31_PLANTS_02 = new VOController.sVOInfo(VO_PREFIX_SHORT + "ZoomedOutView_31Plants_02", true);
	private static readonly VOController.sVOInfo ZOOMED_OUT_VIEW_31_PLANTS_03 = new VOController.sVOInfo(VO_PREFIX_SHORT + "ZoomedOutView_31Plants_03", true);
	/// <summary>
	/// Holds the three clips whose names carry 31Plants.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> ZOOMED_OUT_VIEW_MOST_PLANTS = new System.Collections.Generic.List<VOController.sVOInfo> { ZOOMED_OUT_VIEW_31_PLANTS_01, ZOOMED_OUT_VIEW_31_PLANTS_02, ZOOMED_OUT_VIEW_31_PLANTS_03 };

	private static readonly VOController.sVOInfo BABY_PLANT_01 = new VOController.sVOInfo(VO_PREFIX_SHORT + "BabyPlant_01");
	private static readonly VOController.sVOInfo BABY_PLANT_02 = new VOController.sVOInfo(VO_PREFIX_SHORT + "BabyPlant_02");
	private static readonly VOController.sVOInfo BABY_PLANT_03 = new VOController.sVOInfo(VO_PREFIX_SHORT + "BabyPlant_03");
	/// <summary>
	/// Like the zoomed-out entries, these use the short prefix.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> BABY_PLANT_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { BABY_PLANT_01, BABY_PLANT_02, BABY_PLANT_03 };

	private static readonly VOController.sVOInfo GROW_01 = new VOController.sVOInfo(VO_PREFIX_SHORT + "Grow_01");
	/// <summary>
	/// Each grow entry is wrapped in a one-element list of its own, so it can be passed wherever a
	/// list of entries is expected.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GROW_01_LIST = new System.Collections.Generic.List<VOController.sVOInfo> { GROW_01 };
	private static readonly VOController.sVOInfo GROW_02 = new VOController.sVOInfo(VO_PREFIX_SHORT + "Grow_02");
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GROW_02_LIST = new System.Collections.Generic.List<VOController.sVOInfo> { GROW_02 };
	private static readonly VOController.sVOInfo GROW_03 = new VOController.sVOInfo(VO_PREFIX_SHORT + "Grow_03");
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> GROW_03_LIST = new System.Collections.Generic.List<VOController.sVOInfo> { GROW_03 };

	/// <summary>
	/// Each fruit has a HOLE_ entry, read by GetFruitVO, and a GARDEN_..._02 entry, read by
	/// GetPlantVOs. Both are found by name through reflection, so they must stay public and keep
	/// this exact naming: an uppercase fruit name between the prefix and the suffix.
	/// </summary>
	public static readonly VOController.sVOInfo HOLE_STRAWBERRY = new VOController.sVOInfo(VO_PREFIX + "Hole_Strawberry");
	public static readonly VOController.sVOInfo GARDEN_STRAWBERRY_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Strawberry_02", true);
	public static readonly VOController.sVOInfo HOLE_LEMON = new VOController.sVOInfo(VO_PREFIX + "Hole_Lemon");
	public static readonly VOController.sVOInfo GARDEN_LEMON_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Lemon_02", true);
	public static readonly VOController.sVOInfo HOLE_ORANGE = new VOController.sVOInfo(VO_PREFIX + "Hole_Orange");
	public static readonly VOController.sVOInfo GARDEN_ORANGE_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Orange_02", true);
	public static readonly VOController.sVOInfo HOLE_BLUEBERRY = new VOController.sVOInfo(VO_PREFIX + "Hole_Blueberry");
	public static readonly VOController.sVOInfo GARDEN_BLUEBERRY_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Blueberry_02", true);
	public static readonly VOController.sVOInfo HOLE_PLUM = new VOController.sVOInfo(VO_PREFIX + "Hole_Plum");
	public static readonly VOController.sVOInfo GARDEN_PLUM_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plum_02", true);
	public static readonly VOController.sVOInfo HOLE_RASPBERRY = new VOController.sVOInfo(VO_PREFIX + "Hole_Raspberry");
	public static readonly VOController.sVOInfo GARDEN_RASPBERRY_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Raspberry_02", true);
	public static readonly VOController.sVOInfo HOLE_CHERRY = new VOController.sVOInfo(VO_PREFIX + "Hole_Cherry");
	public static readonly VOController.sVOInfo GARDEN_CHERRY_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Cherry_02", true);

	/// <summary>
	/// GetWishVOs reads these as "WISH_" followed by the fruit name. The lower-case "wish_" inside
	/// the clip string plays no part in that lookup; only the field name matters.
	/// </summary>
	public static readonly VOController.sVOInfo WISH_STRAWBERRY = new VOController.sVOInfo(VO_PREFIX + "wish_Strawberry");
	public static readonly VOController.sVOInfo WISH_PLUM = new VOController.sVOInfo(VO_PREFIX + "wish_Plum");
	public static readonly VOController.sVOInfo WISH_LEMON = new VOController.sVOInfo(VO_PREFIX + "wish_Lemon");
	public static readonly VOController.sVOInfo WISH_ORANGE = new VOController.sVOInfo(VO_PREFIX + "wish_Orange");
	public static readonly VOController.sVOInfo WISH_RASPBERRY = new VOController.sVOInfo(VO_PREFIX + "wish_Raspberry");
	public static readonly VOController.sVOInfo WISH_CHERRY = new VOController.sVOInfo(VO_PREFIX + "wish_Cherry");
	public static readonly VOController.sVOInfo WISH_BLUEBERRY = new VOController.sVOInfo(VO_PREFIX + "wish_Blueberry");

	/// <summary>
	/// Each treat has an _01 entry, read by GetTreatVO and GetWishVOs, and an _02 entry, read by
	/// GetPlantVOs. The clip strings do not follow the field names: the _01 clips are CandyTray
	/// names and the _02 clips are Garden_Plant_15 to Garden_Plant_26. The field name is therefore
	/// the only link from an eTreat value to its clip.
	/// </summary>
	public static readonly VOController.sVOInfo GARDEN_DONUT_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_Donut", true);
	public static readonly VOController.sVOInfo GARDEN_DONUT_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_15", true);
	public static readonly VOController.sVOInfo GARDEN_CANDY_CORN_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_CandyCorn", true);
	public static readonly VOController.sVOInfo GARDEN_CANDY_CORN_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_16", true);
	public static readonly VOController.sVOInfo GARDEN_MUFFIN_CUPCAKE_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_Cupcake", true);
	public static readonly VOController.sVOInfo GARDEN_MUFFIN_CUPCAKE_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_17", true);
	public static readonly VOController.sVOInfo GARDEN_MARSHMALLOWS_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_Marshmallow", true);
	public static readonly VOController.sVOInfo GARDEN_MARSHMALLOWS_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_18", true);
	public static readonly VOController.sVOInfo GARDEN_GUMMY_BEAR_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_Gummybear", true);
	public static readonly VOController.sVOInfo GARDEN_GUMMY_BEAR_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_19", true);
	public static readonly VOController.sVOInfo GARDEN_LOLLYPOP_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_Lollipop", true);
	public static readonly VOController.sVOInfo GARDEN_LOLLYPOP_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_20", true);
	public static readonly VOController.sVOInfo GARDEN_MACARON_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_Macaron", true);
	public static readonly VOController.sVOInfo GARDEN_MACARON_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_21", true);
	public static readonly VOController.sVOInfo GARDEN_FLOWER_CANDY_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_FlowerCandy", true);
	public static readonly VOController.sVOInfo GARDEN_FLOWER_CANDY_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_22", true);
	public static readonly VOController.sVOInfo GARDEN_CANDY_CANE_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_Cane", true);
	public static readonly VOController.sVOInfo GARDEN_CANDY_CANE_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_23", true);
	public static readonly VOController.sVOInfo GARDEN_JELLY_BEAN_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_JellyBean", true);
	public static readonly VOController.sVOInfo GARDEN_JELLY_BEAN_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_24", true);
	public static readonly VOController.sVOInfo GARDEN_JELLY_HEART_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_JellyHeart", true);
	public static readonly VOController.sVOInfo GARDEN_JELLY_HEART_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_25", true);
	public static readonly VOController.sVOInfo GARDEN_EGG_CANDY_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_CandyEgg", true);
	public static readonly VOController.sVOInfo GARDEN_EGG_CANDY_02 = new VOController.sVOInfo(VO_PREFIX + "Garden_Plant_26", true);

	/// <summary>
	/// Each intro pair is exposed only through its list.
	/// </summary>
	private static readonly VOController.sVOInfo CANDY_TRAY_INTRO_01 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_Intro_01");
	private static readonly VOController.sVOInfo CANDY_TRAY_INTRO_02 = new VOController.sVOInfo(VO_PREFIX + "CandyTray_Intro_02");
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> CANDY_TRAY_INTRO_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { CANDY_TRAY_INTRO_01, CANDY_TRAY_INTRO_02 };

	private static readonly VOController.sVOInfo HOLE_FRUIT_TRAY_INTRO_01 = new VOController.sVOInfo(VO_PREFIX + "Hole_FruitTray_Intro01");
	private static readonly VOController.sVOInfo HOLE_FRUIT_TRAY_INTRO_02 = new VOController.sVOInfo(VO_PREFIX + "Hole_FruitTray_Intro02");
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> FRUIT_TRAY_INTRO_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { HOLE_FRUIT_TRAY_INTRO_01, HOLE_FRUIT_TRAY_INTRO_02 };

	/// <summary>
	/// Public on its own rather than part of a group.
	/// </summary>
	public static readonly VOController.sVOInfo PLANTING_DRAG_01 = new VOController.sVOInfo(VO_PREFIX + "Planting_Drag_01", false);

	private static readonly VOController.sVOInfo HOLE_FINISH_PLANTING_DRAG_EARTH_01 = new VOController.sVOInfo(VO_PREFIX + "Hole_FinishPlanting_DragEarth_01");
	private static readonly VOController.sVOInfo HOLE_FINISH_PLANTING_DRAG_EARTH_02 = new VOController.sVOInfo(VO_PREFIX + "Hole_FinishPlanting_DragEarth_02");
	/// <summary>
	/// The drag-earth prompts are grouped here, while the praise line that follows stays a single
	/// public entry.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> HOLE_FINISH_PLANTING_DRAG_EARTH_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { HOLE_FINISH_PLANTING_DRAG_EARTH_01, HOLE_FINISH_PLANTING_DRAG_EARTH_02 };

	public static readonly VOController.sVOInfo HOLE_FINISH_PLANTING_PRAISE_01 = new VOController.sVOInfo(VO_PREFIX + "Hole_FinishPlanting_Praise_01", true);

	private static readonly VOController.sVOInfo SPRINKLES_INTRO_02 = new VOController.sVOInfo(VO_PREFIX + "Sprinkles_Intro_02");
	private static readonly VOController.sVOInfo SPRINKLES_INTRO_03 = new VOController.sVOInfo(VO_PREFIX + "Sprinkles_Intro_03");
	private static readonly VOController.sVOInfo SPRINKLES_DRAG_01 = new VOController.sVOInfo(VO_PREFIX + "Sprinkles_Drag_01");
	private static readonly VOController.sVOInfo SPRINKLES_DRAG_02 = new VOController.sVOInfo(VO_PREFIX + "Sprinkles_Drag_02");
	/// <summary>
	/// Besides the two intro entries, the list also holds both drag entries, so a caller picking
	/// from it may get either kind of line.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> SPRINKLES_INTRO_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { SPRINKLES_INTRO_02, SPRINKLES_INTRO_03, SPRINKLES_DRAG_01, SPRINKLES_DRAG_02 };

	public static readonly VOController.sVOInfo SPRINKLES_PRAISE_01 = new VOController.sVOInfo(VO_PREFIX + "Sprinkles_Praise_01", false);
	public static readonly VOController.sVOInfo SPRINKLES_PRAISE_03 = new VOController.sVOInfo(VO_PREFIX + "Sprinkles_Praise_03", false);
	/// <summary>
	/// Both praise entries are public and also appear in this list, so they can be used singly or
	/// as a group.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> SPRINKLES_PRAISE_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { SPRINKLES_PRAISE_01, SPRINKLES_PRAISE_03 };

	public static readonly VOController.sVOInfo WISH_HARVEST_TAP_02 = new VOController.sVOInfo(VO_PREFIX + "WishHarvest_Tap_02", false);
	private static readonly VOController.sVOInfo WISH_HARVEST_PRAISE_01 = new VOController.sVOInfo(VO_PREFIX + "WishHarvest_Praise_01", false);
	private static readonly VOController.sVOInfo WISH_HARVEST_PRAISE_02 = new VOController.sVOInfo(VO_PREFIX + "WishHarvest_Praise_02", false);
	/// <summary>
	/// The tap prompt and the congratulations line stay single public entries, and only the two
	/// praise lines are grouped.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> WISH_HARVEST_PRAISE_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { WISH_HARVEST_PRAISE_01, WISH_HARVEST_PRAISE_02 };
	public static readonly VOController.sVOInfo WISH_HARVEST_CONGRATS_01 = new VOController.sVOInfo(VO_PREFIX + "WishHarvest_Congrats_01");

	private static readonly VOController.sVOInfo EATING_TAP_01 = new VOController.sVOInfo(VO_PREFIX + "Eating_Tap_01", true);
	private static readonly VOController.sVOInfo EATING_TAP_02 = new VOController.sVOInfo(VO_PREFIX + "Eating_Tap_02", true);
	/// <summary>
	/// Tap entries and feedback entries form two separate groups, with the action prompt left as a
	/// single public entry between them.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> EATING_TAP_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { EATING_TAP_01, EATING_TAP_02 };
	public static readonly VOController.sVOInfo EATING_ACTION_PROMPT_01 = new VOController.sVOInfo(VO_PREFIX + "Eating_ActionPrompt_01", false);
	private static readonly VOController.sVOInfo EATING_FEEDBACK_01 = new VOController.sVOInfo(VO_PREFIX + "Eating_Feedback_01", false);
	private static readonly VOController.sVOInfo EATING_FEEDBACK_02 = new VOController.sVOInfo(VO_PREFIX + "Eating_Feedback_02", false);
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> EATING_FEEDBACK_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { EATING_FEEDBACK_01, EATING_FEEDBACK_02 };

	private static readonly VOController.sVOInfo PAYOFF_PRESENT_REVEAL_01 = new VOController.sVOInfo(VO_PREFIX + "Payoff_Present_Reveal_01", true);
	private static readonly VOController.sVOInfo PAYOFF_PRESENT_REVEAL_02 = new VOController.sVOInfo(VO_PREFIX + "Payoff_Present_Reveal_02", true);
	private static readonly VOController.sVOInfo PAYOFF_PRESENT_REVEAL_03 = new VOController.sVOInfo(VO_PREFIX + "Payoff_Present_Reveal_03", true);
	/// <summary>
	/// All three reveal entries are private, so this list is the only way to reach them.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> PAYOFF_PRESENT_REVEAL_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { PAYOFF_PRESENT_REVEAL_01, PAYOFF_PRESENT_REVEAL_02, PAYOFF_PRESENT_REVEAL_03 };

	private static readonly VOController.sVOInfo STORE_FIRST_ENTERING = new VOController.sVOInfo(VO_PREFIX + "Store_FirstEntering");
	private static readonly VOController.sVOInfo STORE_NO_ACTIVITY_PROMPT_01 = new VOController.sVOInfo(VO_PREFIX + "Store_NoActivityPrompt_01");
	private static readonly VOController.sVOInfo STORE_NO_ACTIVITY_PROMPT_02 = new VOController.sVOInfo(VO_PREFIX + "Store_NoActivityPrompt_02");
	private static readonly VOController.sVOInfo BANNER_01 = new VOController.sVOInfo(VO_PREFIX + "Banner_01");
	/// <summary>
	/// The banner line is grouped with the three store entries, so any of the four can come from
	/// this list.
	/// </summary>
	public static readonly System.Collections.Generic.List<VOController.sVOInfo> STORE_ALL = new System.Collections.Generic.List<VOController.sVOInfo> { STORE_FIRST_ENTERING, STORE_NO_ACTIVITY_PROMPT_01, STORE_NO_ACTIVITY_PROMPT_02, BANNER_01 };
	/// <summary>
	/// These two and the reset pop-up entry below use the short prefix and stand alone.
	/// </summary>
	public static readonly VOController.sVOInfo STORE_UNLOCK_ALL_FEEDBACK = new VOController.sVOInfo(VO_PREFIX_SHORT + "Store_UnlockAllFedback");
	public static readonly VOController.sVOInfo STORE_AGEGATE = new VOController.sVOInfo(VO_PREFIX_SHORT + "Store_Store_AgeGate");

    public static readonly VOController.sVOInfo INFO_SECTION_SETTINGS_RESET_POPUP = new VOController.sVOInfo(VO_PREFIX_SHORT + "InfoSection_Settings_ResetPopUp");


	/// <summary>
	/// Resolves a fruit's HOLE_ entry by name. Type.GetField(string) matches only public fields and
	/// is case-sensitive, so the enum member's ToString() must equal the text after "HOLE_"
	/// exactly, and the target field must stay public.
	/// </summary>
	public static VOController.sVOInfo GetFruitVO(GameEnums.eFruit fruit)
	{
		// If no field matches, GetField returns null and the GetValue call throws, so a new or
		// renamed eFruit member needs a matching field. GetValue receives null because the field
		// is static.
		return (VOController.sVOInfo)typeof(VOData).GetField("HOLE_" + fruit.ToString()).GetValue(null);
	}

	/// <summary>
	/// Works like GetFruitVO, but builds "GARDEN_" + treat + "_01". For example, a treat whose name
	/// is DONUT resolves to GARDEN_DONUT_01, whose clip is VO_PREFIX + "CandyTray_Donut".
	/// </summary>
	public static VOController.sVOInfo GetTreatVO(GameEnums.eTreat treat)
	{
		// Fruits have only _02 GARDEN_ fields, so passing a name that is not a treat finds no
		// field and throws here.
		return (VOController.sVOInfo)typeof(VOData).GetField("GARDEN_" + treat.ToString() + "_01").GetValue(null);
	}

	/// <summary>
	/// Returns a new two-element list holding the _02 entries for the seed's fruit and treat. Their
	/// order depends on the language active at the time of the call.
	/// </summary>
	public static System.Collections.Generic.List<VOController.sVOInfo> GetPlantVOs(SeedData seedData)
	{
		System.Collections.Generic.List<VOController.sVOInfo> voInfos = new System.Collections.Generic.List<VOController.sVOInfo>();

		// The language is read from LocalizationManager.Instance on every call, so the same seed
		// can give a different order after the language changes.
		if (GameConstants.REVERSED_PLANT_VO_LANGUAGES.Contains(LocalizationManager.Instance.Language)) // the exceptions
		{
			// For languages in the list, the treat line comes first. A seed with fruit LEMON and
			// treat MACARON would give GARDEN_MACARON_02 followed by GARDEN_LEMON_02.
			voInfos.Add((VOController.sVOInfo)typeof(VOData).GetField("GARDEN_" + seedData.m_Treat.ToString() + "_02").GetValue(null));
			voInfos.Add((VOController.sVOInfo)typeof(VOData).GetField("GARDEN_" + seedData.m_Fruit.ToString() + "_02").GetValue(null));
		}
		else // default behaviour
		{
			// In every other language, the fruit line comes first: the same seed gives
			// GARDEN_LEMON_02 followed by GARDEN_MACARON_02.
			voInfos.Add((VOController.sVOInfo)typeof(VOData).GetField("GARDEN_" + seedData.m_Fruit.ToString() + "_02").GetValue(null));
			voInfos.Add((VOController.sVOInfo)typeof(VOData).GetField("GARDEN_" + seedData.m_Treat.ToString() + "_02").GetValue(null));
		}

		// The result is always a new list, so callers may change it without touching the shared
		// static groups.
		return voInfos;
	}

	/// <summary>
	/// Returns the fruit's WISH_ entry followed by the treat's GARDEN_..._01 entry, always in that
	/// order, with no check of the language.
	/// </summary>
	public static System.Collections.Generic.List<VOController.sVOInfo> GetWishVOs(SeedData seedData)
	{
		System.Collections.Generic.List<VOController.sVOInfo> voInfos = new System.Collections.Generic.List<VOController.sVOInfo>();
		// Uses the same name-matching rule as GetFruitVO, with the WISH_ prefix. A fruit with no
		// WISH_ field throws here.
		voInfos.Add((VOController.sVOInfo)typeof(VOData).GetField("WISH_" + seedData.m_Fruit.ToString()).GetValue(null));
		// This is the same treat entry that GetTreatVO returns for the seed's treat.
		voInfos.Add((VOController.sVOInfo)typeof(VOData).GetField("GARDEN_" + seedData.m_Treat.ToString() + "_01").GetValue(null));

		return voInfos;
	}
}
