/*
 * Builds the garden's diggable soil and a set of prefab objects that the customization flow loads
 * by path: the garden hole, the dragged seed and mixer entities, the seed container, the planting
 * machine, its payoff, the sprinkle game and the customization view. Build runs each builder once,
 * in a fixed order. Every prefab root comes from Prefab, which registers it under its path and
 * puts it on the GUI layer. Child gives each descendant its parent's layer, so the GUI camera's
 * culling mask takes in whole prefab trees and the garden camera's leaves them out. The builders
 * link the parts they make through the Wiring helpers' named fields, and the two loaders here
 * refer to other prefabs only by these path constants.
 */
using System;
using System.Collections.Generic;
using GameEnums;
using TelraTia.Extensions;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Entities.Components;
using static Host.Wiring;

namespace Host
{
	/// <summary>
	/// The garden scene's soil and the holes dug in it, and the customization view where seeds are
	/// planted and sprinkles painted, with the prefabs it loads.
	/// </summary>
	public static class GardenCustomization
	{
		/// <summary>
		/// Each path is both the key Prefab registers its object under and the text the loaders
		/// list. Its last segment becomes the root object's name, so VIEW_PREFAB gives a root named
		/// CustomizationView.
		/// </summary>
		public const string HOLE_PREFAB = "Prefabs/InGame/Garden/Entities/PlantableLocationEntity";
		public const string VIEW_PREFAB = "Prefabs/Views/CustomizationView";
		public const string PLANTING_CONTEXT_PREFAB = "Prefabs/Customization/PlantingContext";
		public const string PLANTING_PAYOFF_PREFAB = "Prefabs/Customization/PlantingPayoff";
		public const string HARVEST_BASKET_PREFAB = "Prefabs/Customization/HarvestBasket";
		public const string SPRINKLE_GAME_PREFAB = "Prefabs/Customization/SprinkleGame";
		public const string SEED_ENTITY_PREFAB = "Prefabs/InGame/Garden/Plant/SeedEntity";
		public const string MIXER_ENTITY_PREFAB = "Prefabs/InGame/Garden/Mixer/MixerEntity";
		public const string MIXER_ICON_PREFAB = "Prefabs/InGame/Seed/MixerIcon";
		public const string SEED_CONTAINER_PREFAB = "Prefabs/InGame/Seed/SeedContainer";

		/// <summary>
		/// The soil, in the garden's lower band: a tap on it digs a hole.
		/// </summary>
		public static readonly Rect SOIL = new Rect(-1024, -384, 4096, 150);

		/// <summary>
		/// BuildSoil sets this. GardenScene.Build then hands it to the scripted events manager as
		/// m_PlantableColliderEntity, on the line right after GardenCustomization.Build returns.
		/// </summary>
		public static PlantableColliderEntity Soil;

		/// <summary>
		/// Each name becomes a child of the seed container and also the field m_ plus that name, so
		/// Donut gives a child Donut wired to m_Donut.
		/// </summary>
		private static readonly string[] TREAT_CONTAINERS = { "ClassicCandy", "CandyCorn", "Donut", "Lollypop", "Marshmallows", "MuffinCupcake", "Macaron" };

		public static void Build()
		{
			Add<SeedManager>(Object("SeedManager"));
			BuildSoil();
			BuildHole();
			BuildSeedEntities();
			BuildPlantingContext();
			BuildPlantingPayoff();
			BuildSprinkleGame();
			// The view comes last because its loader lists the planting context and sprinkle game
			// paths, which the builders above register.
			BuildView();
		}

		#region Garden
		private static void BuildSoil()
		{
			// The garden hands a touch to the touchable whose transform is nearest: the soil's stands
			// one soil width below its band, so what stands on the soil is always nearer.
			GameObject soil = Object("Soil", GardenScene.Garden.transform);
			soil.transform.position = new Vector3(SOIL.center.x, SOIL.yMin - SOIL.width, 0);
			PolygonCollider2D collider = Add<PolygonCollider2D>(soil);
			// With SOIL at x -1024, y -384, 4096 wide and 150 high, the transform lands at (1024,
			// -4480). The polygon's local corners run from (-2048, 4096) to (2048, 4246), so in
			// the world the collider covers x -1024 to 3072 and y -384 to -234, exactly the SOIL
			// rect.
			float hx = SOIL.width * 0.5f, bottom = SOIL.width, top = SOIL.width + SOIL.height;
			collider.points = new Vector2[] { new Vector2(-hx, bottom), new Vector2(hx, bottom), new Vector2(hx, top), new Vector2(-hx, top) };
			Add<Touchable>(soil);
			// The dig sound is loaded by its full path from the same Audio/SFX folder that the
			// Clip helper below uses.
			Soil = Add<PlantableColliderEntity>(soil, ("m_PlantHoleSFX", Resources.Load<AudioClip>("Audio/SFX/SSCCG_IG_DigHole")));
			// The garden is given the polygon collider itself, while Soil holds the entity on the
			// same object.
			Set(GardenScene.Garden, ("m_PlantableCollider", collider));
		}

		/// <summary>
		/// The hole a tap on the soil digs: it plays its appear clip, then takes taps.
		/// </summary>
		private static void BuildHole()
		{
			// The 120 by 80 collider is centred on the root, and Center is an empty child at the
			// root's origin that the entity gets as m_Center.
			GameObject hole = Prefab(HOLE_PREFAB);
			Add<BoxCollider2D>(hole).size = new Vector2(120, 80);
			Add<Touchable>(hole);
			Transform center = Child("Center", hole).transform;
			Animation animation = HoleAnimation(hole);
			Add<PlantableLocationEntity>(hole, ("m_Center", center), ("m_HoleAnimation", animation));
		}

		/// <summary>
		/// Both the garden hole and the planting context's close-up hole use this. It puts the Hole
		/// sprite and the Animation on the same Hole child, which is why BuildPlantingContext can
		/// fetch the sprite from the returned animation with GetComponent. The 0.75 s HoleAppearing
		/// clip is added under its own name but not made the default clip, and automatic play is
		/// off.
		/// </summary>
		private static Animation HoleAnimation(GameObject hole)
		{
			GameObject visual = Child("Hole", hole);
			Sprite(visual, "Hole");
			Animation animation = Add<Animation>(visual);
			animation.AddClip(new AnimationClip("HoleAppearing", 0.75f), "HoleAppearing");
			animation.playAutomatically = false;
			return animation;
		}

		/// <summary>
		/// What a bag dragged out of a tray becomes while it follows the finger.
		/// </summary>
		private static void BuildSeedEntities()
		{
			// Each prefab root here is registered by Prefab and given its sprites on named
			// children. The mixer icon is the exception: it carries its sprite on the root itself.
			GameObject seed = Prefab(SEED_ENTITY_PREFAB);
			AlriLix seedSprite = Sprite(Child("Seed", seed), "SeedBag");
			Add<SeedDraggableEntity>(seed, ("m_SeedSprite", seedSprite));

			GameObject mixer = Prefab(MIXER_ENTITY_PREFAB);
			Sprite(Child("Mixer", mixer), "MixerIcon");
			Add<MixerDraggableEntity>(mixer);

			GameObject mixerIcon = Prefab(MIXER_ICON_PREFAB);
			Add<MixerIcon>(mixerIcon, ("m_MixerSprite", Sprite(mixerIcon, "MixerIcon")));

			GameObject container = Prefab(SEED_CONTAINER_PREFAB);
			// The fields are gathered in a list so the treat children can be appended in the loop.
			// The two ramp renderers are children named BagUL and BagOL, and the overlay icon list
			// starts empty.
			var fields = new List<(string, object)>
			{
				("m_TreatColorRampObjects", new List<GameObject> { Ramp(container, "BagUL").gameObject, Ramp(container, "BagOL").gameObject }),
				("m_BagOverlayIcons", new List<string>()),
				("m_BagUnderlay", Sprite(Child("Underlay", container), "BagUnderlay")),
				("m_BagOverlay", Sprite(Child("Overlay", container), "BagOverlay")),
			};
			foreach (string name in TREAT_CONTAINERS)
			{
				fields.Add(("m_" + name, Child(name, container)));
			}
			// ToArray turns the list into the name and value pairs Add takes: four fixed entries
			// plus one per treat container name, eleven pairs in all.
			Add<SeedContainer>(container, fields.ToArray());
		}
		#endregion

		#region Planting
		/// <summary>
		/// The planting machine the customization view loads over a hole: the hole seen close up,
		/// the treat and fruit trays, the drop, dirt and payoff states.
		/// </summary>
		private static void BuildPlantingContext()
		{
			// Everything below is built as children of this one root, so loading the planting
			// context path brings the whole machine.
			GameObject root = Prefab(PLANTING_CONTEXT_PREFAB);

			// The hole, moved over the garden hole by the view.
			GameObject hole = Child("Hole", root);
			// The hole is built with the same HoleAnimation as the garden hole, but its collider
			// is 300 by 200 against the garden hole's 120 by 80.
			Add<BoxCollider2D>(hole).size = new Vector2(300, 200);
			Add<Touchable>(hole);
			Transform center = Child("Center", hole).transform;
			Animation holeAnimation = HoleAnimation(hole);
			AlriLix holeSprite = holeAnimation.GetComponent<AlriLix>();
			// This one PlantableLocationEntity is shared: both plant states and the
			// PlantingContext get it as m_PlantableLocation.
			PlantableLocationEntity location = Add<PlantableLocationEntity>(hole, ("m_Center", center), ("m_HoleAnimation", holeAnimation));
			GameObject dirtAssets = Child("DirtAssets", hole);
			Transform endAnchor = Child("EndAnchor", dirtAssets).transform;
			// The EndAnchor and this mask renderer under DirtAssets are shared by both drop
			// states, since DropState hands each of them the same three objects.
			MeshRenderer mask = Add<MeshRenderer>(Child("Mask", dirtAssets));
			GameObject fill = Child("FillHole", hole);
			// FillHole is made the default clip, unlike the hole's appear clip, and its object
			// starts inactive. DragDirtPileState receives both this animation and the hole sprite.
			Animation fillAnimation = Add<Animation>(fill);
			fillAnimation.AddClip(new AnimationClip("FillHole", 0.5f), "FillHole");
			fillAnimation.clip = fillAnimation.GetClip("FillHole");
			fillAnimation.playAutomatically = false;
			fill.SetActive(false);

			// Trays and planting controllers point at each other. Each tray is built first, its
			// planting controller is given the tray, and only then does Set give the tray its
			// controller.
			SeedTrayController treatTray = Tray(root, "TreatTray", TreatItems());
			SeedTrayController fruitTray = Tray(root, "FruitTray", FruitItems());
			CustomizationSeedPlantingController treatPlanting = Add<CustomizationSeedPlantingController>(Child("TreatPlanting", root), ("m_SeedTray", treatTray));
			CustomizationSeedPlantingController fruitPlanting = Add<CustomizationSeedPlantingController>(Child("FruitPlanting", root), ("m_SeedTray", fruitTray));
			Set(treatTray, ("m_PlantingController", treatPlanting));
			Set(fruitTray, ("m_PlantingController", fruitPlanting));

			// The state chain by id runs PLANT_TREAT_STATE, TREAT_DROP_STATE, PLANT_FRUIT_STATE,
			// FRUIT_DROP_STATE, DRAG_DIRT_PILE_STATE, then PAYOFF_STATE, which is given no next
			// state. Each state lives on a child of States named by its id.
			GameObject states = Child("States", root);
			PlantTreatState plantTreat = Add<PlantTreatState>(Child("PLANT_TREAT_STATE", states),
				("m_CurrentState", "PLANT_TREAT_STATE"), ("m_NextState", "TREAT_DROP_STATE"),
				("m_CustomizationSeedPlantingController", treatPlanting), ("m_PlantableLocation", location));
			DropState<TreatDropState>(states, "TREAT_DROP_STATE", "PLANT_FRUIT_STATE", endAnchor, dirtAssets, mask);
			PlantFruitState plantFruit = Add<PlantFruitState>(Child("PLANT_FRUIT_STATE", states),
				("m_CurrentState", "PLANT_FRUIT_STATE"), ("m_NextState", "FRUIT_DROP_STATE"),
				("m_CustomizationSeedPlantingController", fruitPlanting), ("m_PlantableLocation", location));
			DropState<FruitDropState>(states, "FRUIT_DROP_STATE", "DRAG_DIRT_PILE_STATE", endAnchor, dirtAssets, mask);
			// Observers are set after the states exist. The treat controller's list holds only
			// PLANT_TREAT_STATE, and the fruit controller's holds only PLANT_FRUIT_STATE.
			Set(treatPlanting, ("m_SerializedObservers", new List<MonoBehaviour> { plantTreat }));
			Set(fruitPlanting, ("m_SerializedObservers", new List<MonoBehaviour> { plantFruit }));

			GameObject dirtState = Child("DRAG_DIRT_PILE_STATE", states);
			// Two dirt piles sit 220 units left and right of the hole's origin at z -1, and each
			// is aimed at the hole's Center.
			List<DirtPatch> patches = new List<DirtPatch> { Patch(hole, "DirtLeft", -220, center), Patch(hole, "DirtRight", 220, center) };
			DragDirtPileState dragDirt = Add<DragDirtPileState>(dirtState,
				("m_CurrentState", "DRAG_DIRT_PILE_STATE"), ("m_NextState", "PAYOFF_STATE"),
				("m_DirtPatches", patches), ("m_HoleSprite", holeSprite), ("m_FillHoleAnimation", fillAnimation),
				("m_DirtAssets", dirtAssets),
				("m_DirtPileDragSFX", new List<AudioClip> { Clip("SSCCG_IG_DirtDrag01"), Clip("SSCCG_IG_DirtDrag02") }),
				("m_DirtPileSparkleSFX", Clip("SSCCG_IG_DirtSparkle")));
			// Each patch gets a fresh one-item observer list holding the drag-dirt state, which is
			// set only after that state has been built.
			foreach (DirtPatch patch in patches)
			{
				Set(patch, ("m_SerializedObservers", new List<MonoBehaviour> { dragDirt }));
			}

			GameObject payoff = Child("PAYOFF_STATE", states);
			// The payoff state's loader names the payoff only by path; BuildPlantingPayoff
			// registers that path after this builder in Build.
			Add<ResourceAssetLoader.Loader>(payoff, ("m_AssetPathList", new List<ResourceAssetLoader.AssetPath> { new ResourceAssetLoader.AssetPath("PlantingPayoff", PLANTING_PAYOFF_PREFAB) }));
			Add<PayoffState>(payoff, ("m_CurrentState", "PAYOFF_STATE"), ("m_PayoffAnchor", Child("PayoffAnchor", root).transform));

			// m_FirstState names the treat planting state, the head of the chain.
			Add<PlantingContext>(root, ("m_FirstState", "PLANT_TREAT_STATE"), ("m_PlantableLocation", location),
				("m_TreatSeedTray", treatTray), ("m_FruitSeedTray", fruitTray), ("m_DragHintTarget", Child("DragHintTarget", root).transform));
		}

		/// <summary>
		/// Builds either drop state from one recipe: the state's own child, an inactive
		/// SeedDropping sprite with a WorldSpaceMask, and a ControlPoint child. It also hands over
		/// the shared end anchor, dirt assets and mask, a final depth of 1 and the seed drop sound.
		/// The callers pass the next id, so TREAT_DROP_STATE leads to PLANT_FRUIT_STATE and
		/// FRUIT_DROP_STATE leads to DRAG_DIRT_PILE_STATE.
		/// </summary>
		private static T DropState<T>(GameObject states, string id, string next, Transform endAnchor, GameObject dirtAssets, Renderer mask) where T : SeedDropState
		{
			GameObject state = Child(id, states);
			GameObject dropping = Child("SeedDropping", state);
			Sprite(dropping, "SeedDropping");
			Add<WorldSpaceMask>(dropping);
			dropping.SetActive(false);
			return Add<T>(state, ("m_CurrentState", id), ("m_NextState", next), ("m_ControlPoint", Child("ControlPoint", state).transform),
				("m_EndAnchor", endAnchor), ("m_DirtAssets", dirtAssets), ("m_Mask", mask), ("m_SeedDropping", dropping),
				("m_FinalDepth", 1.0f), ("m_SeedDropSFX", Clip("SSCCG_IG_SeedDrop")));
		}

		/// <summary>
		/// x is relative to the hole, so -220 and 220 place the two piles symmetrically. Each pile
		/// gets a 3D 120 by 100 box collider, unlike the hole's 2D one.
		/// </summary>
		private static DirtPatch Patch(GameObject hole, string name, float x, Transform target)
		{
			GameObject patch = Child(name, hole);
			patch.transform.localPosition = new Vector3(x, 0, -1);
			Add<BoxCollider>(patch).size = new Vector3(120, 100, 1);
			Sprite(patch, "DirtPile");
			return Add<DirtPatch>(patch, ("m_TargetAnchor", target));
		}

		/// <summary>
		/// A seed tray at the bottom of the screen: a panel that slides up, a scrolling row of bags.
		/// </summary>
		private static SeedTrayController Tray(GameObject root, string name, List<GameObject> items)
		{
			// Both seed trays share this local place, (0, -300, -20) under the context root, and
			// the same panel settings: hidden at start, a hidden offset 300 further down and a 0.3
			// s slide.
			GameObject tray = Child(name, root);
			tray.transform.localPosition = new Vector3(0, -300, -20);
			UIPanel panel = Add<UIPanel>(tray, ("m_HideOnStart", true), ("m_HiddenPositionDiff", new Vector3(0, -300, 0)), ("m_AnimationDuration", 0.3f));

			GameObject data = Child("Data", tray);
			foreach (GameObject item in items)
			{
				// SetParent with false keeps each item's local position, so items made at the
				// origin sit at the Data object's origin.
				item.transform.SetParent(data.transform, false);
			}
			// SeedScrollData is added only after every item is already under Data.
			SeedScrollData scrollData = Add<SeedScrollData>(data);

			GameObject containers = Child("Containers", tray);
			SeedDraggableItemContainerManager manager = Add<SeedDraggableItemContainerManager>(containers);

			GameObject scroll = Child("Scroll", tray);
			// The scroll object is shifted 400 left and its collider centre 400 right, so the 1024
			// by 150 touch area is centred on the tray: -400 + 400 = 0. The 1024 width is the
			// screen width GardenScene sets.
			scroll.transform.localPosition = new Vector3(-400, 0, 0);
			Add<BoxCollider>(scroll, ("m_Center", new Vector3(400, 0, 0)), ("m_Size", new Vector3(1024, 150, 1)));
			SeedTrayScrollItemController scrollController = Add<SeedTrayScrollItemController>(scroll,
				("m_ScrollData", scrollData), ("m_ItemContainersManager", manager), ("m_Padding_4_3", 20f));
			Add<ScrollTouchController>(scroll, ("m_ScrollItemController", scrollController));

			SeedTrayController controller = Add<SeedTrayController>(tray, ("m_ScrollItemController", scrollController), ("m_UIPanel", panel),
				("m_ScrollData", scrollData), ("m_OpenTraySFX", Clip("SSCCG_IG_TrayOpen")), ("m_CloseTraySFX", Clip("SSCCG_IG_TrayClose")));
			// The scroll controller is given the tray controller twice, as seed tray and as item
			// manager, and the container manager gets it too. These links come after the tray
			// controller exists, because creating it takes the scroll controller first.
			Set(scrollController, ("m_SeedTray", controller), ("m_ItemManager", controller));
			Set(manager, ("m_SeedTray", controller));
			return controller;
		}

		/// <summary>
		/// Makes one scroll item per eTreat value except NONE, in the enum's value order; an enum
		/// holding only NONE yields an empty tray. Each item's name is the value's asset name plus
		/// Treat, and that name is both its m_ItemId and, through BagVisual, the sprite it shows.
		/// Treat items also get the two ramp renderers under their bag, which fruit items do not.
		/// </summary>
		private static List<GameObject> TreatItems()
		{
			List<GameObject> items = new List<GameObject>();
			foreach (eTreat treat in Enum.GetValues(typeof(eTreat)))
			{
				if (treat == eTreat.NONE)
				{
					continue;
				}
				SeedData seed = new SeedData { m_SeedType = eSeedType.TREAT, m_Fruit = eFruit.NONE, m_Treat = treat, m_MixState = eMixState.NEVER };
				GameObject item = new GameObject(treat.ToString().EnumToAssetName() + "Treat");
				GameObject bag = BagVisual(item);
				List<GameObject> ramps = new List<GameObject> { Ramp(bag, "BagUL").gameObject, Ramp(bag, "BagOL").gameObject };
				Add<TreatDraggableScrollDataItem>(item, ("m_ItemId", item.name), ("m_ToBeDisplayed", bag), ("m_ItemCollider", ItemCollider(item)),
					("m_SeedData", seed), ("m_ColorRampObjects", ramps));
				items.Add(item);
			}
			return items;
		}

		/// <summary>
		/// Works like TreatItems but over eFruit, with the suffix Fruit, a SeedData of type FRUIT
		/// with no treat, and no colour ramp renderers.
		/// </summary>
		private static List<GameObject> FruitItems()
		{
			List<GameObject> items = new List<GameObject>();
			foreach (eFruit fruit in Enum.GetValues(typeof(eFruit)))
			{
				if (fruit == eFruit.NONE)
				{
					continue;
				}
				SeedData seed = new SeedData { m_SeedType = eSeedType.FRUIT, m_Fruit = fruit, m_Treat = eTreat.NONE, m_MixState = eMixState.NEVER };
				GameObject item = new GameObject(fruit.ToString().EnumToAssetName() + "Fruit");
				Add<SeedDraggableScrollDataItem>(item, ("m_ItemId", item.name), ("m_ToBeDisplayed", BagVisual(item)), ("m_ItemCollider", ItemCollider(item)),
					("m_SeedData", seed));
				items.Add(item);
			}
			return items;
		}

		/// <summary>
		/// The bag child shows the sprite named after its item, so sprite names follow the item
		/// names built above.
		/// </summary>
		private static GameObject BagVisual(GameObject item)
		{
			GameObject bag = Child("Bag", item);
			Sprite(bag, item.name);
			return bag;
		}

		/// <summary>
		/// The 120 by 120 collider goes on the item itself, not on its bag visual.
		/// </summary>
		private static BoxCollider ItemCollider(GameObject item)
		{
			BoxCollider collider = Add<BoxCollider>(item);
			collider.size = new Vector3(120, 120, 1);
			return collider;
		}

		/// <summary>
		/// The payoff set pieces: two clips and the finished seed.
		/// </summary>
		private static void BuildPlantingPayoff()
		{
			// The back and front pieces each get a clip named after the piece, 1.5 s and 2 s long,
			// through PayoffClip.
			GameObject payoff = Prefab(PLANTING_PAYOFF_PREFAB);
			Animation back = PayoffClip(payoff, "PayoffBack", 1.5f);
			Animation front = PayoffClip(payoff, "PayoffFront", 2.0f);
			GameObject seed = Child("FinalSeed", payoff);
			List<GameObject> treats = new List<GameObject>();
			// The final seed gets one child per treat other than NONE, named by its asset name
			// without the Treat suffix that tray items carry; m_Treats keeps the enum's order.
			foreach (eTreat treat in Enum.GetValues(typeof(eTreat)))
			{
				if (treat != eTreat.NONE)
				{
					treats.Add(Child(treat.ToString().EnumToAssetName(), seed));
				}
			}
			Add<MultipleTreatsSeedColorRamp>(seed, ("m_Treats", treats.ToArray()),
				("m_ColorRampObjects", new List<Renderer> { Ramp(seed, "BagUL"), Ramp(seed, "BagOL") }));
			seed.SetActive(false);
			// GetComponent finds the MultipleTreatsSeedColorRamp added to the seed just above; the
			// seed object itself is already inactive.
			Add<PlantingPayoff>(payoff, ("m_PayoffAnimationBack", back), ("m_PayoffAnimationFront", front), ("m_FinalSeedIcon", seed.GetComponent<MultipleTreatsSeedColorRamp>()));
		}

		/// <summary>
		/// Makes the clip the default as well as adding it under its name, turns off automatic play
		/// and deactivates the piece, so it starts hidden and still.
		/// </summary>
		private static Animation PayoffClip(GameObject payoff, string name, float length)
		{
			GameObject piece = Child(name, payoff);
			Animation animation = Add<Animation>(piece);
			animation.AddClip(new AnimationClip(name, length), name);
			animation.clip = animation.GetClip(name);
			animation.playAutomatically = false;
			piece.SetActive(false);
			return animation;
		}
		#endregion

		#region Sprinkles
		/// <summary>
		/// The colour tray of the sprinkle game.
		/// </summary>
		private static void BuildSprinkleGame()
		{
			// The sprinkle tray is placed and slides like the seed trays: (0, -300, -20), a hidden
			// offset 300 down and 0.3 s. Its items are built directly under Data instead of being
			// moved there.
			GameObject game = Prefab(SPRINKLE_GAME_PREFAB);
			GameObject tray = Child("SprinkleTray", game);
			tray.transform.localPosition = new Vector3(0, -300, -20);
			UIPanel panel = Add<UIPanel>(tray, ("m_HideOnStart", true), ("m_HiddenPositionDiff", new Vector3(0, -300, 0)), ("m_AnimationDuration", 0.3f));

			GameObject data = Child("Data", tray);
			// colours and values are parallel arrays: index i gives the item name, brush colour,
			// ramp texture and brush texture, so both arrays have to keep the same length or
			// values[i] throws. For i = 1 the item is BlueSprinkles, with colour (0.3, 0.5, 1),
			// ramp Textures/ColorRamps/Sprinkles/Blue and brush Textures/Sprinkles/BrushBlue.
			string[] colours = { "Pink", "Blue", "Yellow", "Green", "White" };
			Color[] values = { new Color(1f, 0.5f, 0.7f), new Color(0.3f, 0.5f, 1f), new Color(1f, 0.9f, 0.2f), new Color(0.3f, 0.9f, 0.3f), Color.white };
			for (int i = 0; i < colours.Length; i++)
			{
				GameObject item = Child(colours[i] + "Sprinkles", data);
				GameObject visual = Child("Swatch", item);
				// Every swatch shows the same grey sprite with an inactive pressed-outline child;
				// only the textures and the brush colour differ from item to item.
				AlriLix icon = Sprite(visual, "GrayRoundSprinkels");
				GameObject highlight = Child("Highlight", visual);
				Sprite(highlight, "GrayRoundSprinkelsPressOl");
				highlight.SetActive(false);
				Add<RevealColourScrollDataItem>(item, ("m_ItemId", item.name), ("m_ToBeDisplayed", visual), ("m_ItemCollider", ItemCollider(item)),
					("m_HighlightItem", highlight), ("m_Icon", icon), ("m_ColourRamp", Resources.Load<Texture2D>("Textures/ColorRamps/Sprinkles/" + colours[i])),
					("m_BrushColour", values[i]), ("m_BrushTexture", Resources.Load<Texture2D>("Textures/Sprinkles/Brush" + colours[i])));
			}
			SprinkleScrollData scrollData = Add<SprinkleScrollData>(data);

			// The swatches loop around the selection point, so it sits in the middle of the screen.
			GameObject scroll = Child("Scroll", tray);
			Add<BoxCollider>(scroll, ("m_Size", new Vector3(1024, 150, 1)));
			// The item manager stands on the tray, not on the scroll object, and starts with an
			// empty canvas array.
			SprinkleItemManager manager = Add<SprinkleItemManager>(tray, ("m_ScrollData", scrollData), ("m_Canvases", new SprinklesCanvas[0]));
			CandyGardenScrollItemController scrollController = Add<CandyGardenScrollItemController>(scroll,
				("m_ScrollData", scrollData), ("m_ItemManager", manager), ("m_Padding_4_3", 20f), ("m_ItemContainerIsDraggable", false), ("m_IsLooping", true));
			Add<ScrollTouchController>(scroll, ("m_ScrollItemController", scrollController));
			Add<SprinkleTrayController>(tray, ("m_ScrollItemController", scrollController), ("m_UIPanel", panel));
		}
		#endregion

		#region View
		/// <summary>
		/// The customization view: the confirmation button, the photo camera and the loader of what
		/// it shows.
		/// </summary>
		private static void BuildView()
		{
			// The view root is a registered prefab on the GUI layer like the others, so its
			// children and the backdrop share that layer.
			GameObject view = Prefab(VIEW_PREFAB);
			// The treats of the plant it shows take their touches at the garden's priority.
			GardenUI.Backdrop(view, TouchHandler.Priority.Medium);
			// Each path is keyed by a short name: PlantingContext, HarvestBasket and SprinkleGame.
			ResourceAssetLoader.Loader loader = Add<ResourceAssetLoader.Loader>(view, ("m_AssetPathList", new List<ResourceAssetLoader.AssetPath>
			{
				new ResourceAssetLoader.AssetPath("PlantingContext", PLANTING_CONTEXT_PREFAB),
				new ResourceAssetLoader.AssetPath("HarvestBasket", HARVEST_BASKET_PREFAB),
				new ResourceAssetLoader.AssetPath("SprinkleGame", SPRINKLE_GAME_PREFAB),
			}));

			GameObject confirmation = Child("ConfirmationPanel", view);
			// With a 1024 by 768 screen and a camera half-height of 384, (420, -300) is near the
			// lower right corner. The hidden offset slides the panel 300 further right.
			confirmation.transform.localPosition = new Vector3(420, -300, -30);
			UIPanel panel = Add<UIPanel>(confirmation, ("m_HideOnStart", true), ("m_HiddenPositionDiff", new Vector3(300, 0, 0)), ("m_AnimationDuration", 0.3f));
			GameObject buttonObject = Child("ConfirmationButton", confirmation);
			Add<BoxCollider>(buttonObject).size = new Vector3(120, 120, 1);
			UIButton button = Add<UIButton>(buttonObject);
			// The PulseHint goes on the icon object that Sprite returns, not on the button object.
			Sprite(Child("Icon", buttonObject), "CameraButton").gameObject.AddComponent<PulseHint>();

			GameObject photo = Child("PhotoCamera", view);
			photo.transform.localPosition = new Vector3(0, 0, -500);
			Camera camera = Add<Camera>(photo);
			camera.orthographic = true;
			// The photo camera sees only the sprinkle layer, 1 << 10. The garden camera's mask
			// leaves that layer out, while the GUI camera's takes it in. This camera starts
			// disabled, with depth -10, below the GUI camera's 1.
			camera.cullingMask = 1 << GardenScene.SPRINKLE_LAYER;
			camera.depth = -10;
			camera.enabled = false;

			CustomizationView customization = Add<CustomizationView>(view, ("m_Loader", loader), ("m_ConfirmationPanel", panel), ("m_ConfirmationButton", button),
				("m_ColorRampShader", Shader.Find("TelraTia/Color Ramp")));
			customization.m_PhotoCamera = camera;
		}
		#endregion

		#region Helpers
		/// <summary>
		/// A prefab asset on the GUI layer, registered before any script is added.
		/// </summary>
		private static GameObject Prefab(string path)
		{
			// The object is named after the path's last segment:
			// Prefabs/Customization/SprinkleGame gives SprinkleGame. A path with no slash keeps
			// its whole text, because LastIndexOf returns -1 and the substring starts at 0.
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			go.layer = GardenScene.GUI_LAYER;
			Resources.Register(path, go);
			return go;
		}

		private static GameObject Child(string name, GameObject parent)
		{
			// The child takes its parent's layer, so a tree grown from a Prefab root stays on the
			// GUI layer. SetParent with false keeps the child's local transform rather than its
			// world one.
			GameObject go = new GameObject(name);
			go.layer = parent.layer;
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		private static AlriLix Sprite(GameObject go, string spriteName)
		{
			// The renderer is added only when missing, so an object that already has a
			// MeshRenderer keeps it; the AlriLix is added on every call.
			if (go.GetComponent<MeshRenderer>() == null)
			{
				go.AddComponent<MeshRenderer>();
			}
			AlriLix sprite = go.AddComponent<AlriLix>();
			sprite.SwitchSprite(spriteName);
			return sprite;
		}

		/// <summary>
		/// A renderer named as the seed XML's sprite, to take its colour ramp.
		/// </summary>
		private static Renderer Ramp(GameObject parent, string name)
		{
			// Each call makes a new child, so two calls with one name give two children.
			return Add<MeshRenderer>(Child(name, parent));
		}

		private static AudioClip Clip(string name)
		{
			// Loads the clip from the Audio/SFX resources folder, whereas GardenSky's own Clip
			// makes clips by name instead of loading them.
			return Resources.Load<AudioClip>("Audio/SFX/" + name);
		}
		#endregion
	}
}
