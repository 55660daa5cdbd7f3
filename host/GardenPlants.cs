/*
 * Builds the garden's plant prefabs and two UI prefabs used with them, and registers each under a
 * resource path. The objects are assembled in code, and each component gets its serialized fields
 * through Wiring's helpers. Build sends each plant name through BuildAtlas and BuildPlant twice,
 * small and then big. BuildPlant assembles the entity, the stage sprites, the state objects and a
 * harvest state whose class is picked by the plant's name. The static s_Scale is set at the top of
 * BuildPlant and read by Child and the sizing helpers, and is put back to 1 before BuildPlant
 * returns, so the basket and popup built later stay unscaled.
 */
using System.Collections.Generic;
using UnityEngine;
using Utilities;
using WorldMap.Entities;
using WorldMap.Entities.Components;
using WorldMap.Touch;
using static Host.Wiring;

namespace Host
{
	/// <summary>
	/// The prefabs of the garden's plants, as PlantBuilder loads them: a small and a big
	/// ("Big/") plant per treat prefab, each a PlantEntity with its PlantContext and growth states,
	/// stage visuals, gauge, thought bubbles, sun/water zones and harvestable treats; the sprite
	/// atlases the stages switch to; and the gift payoff popup view.
	/// </summary>
	public static class GardenPlants
	{
		/// <summary>
		/// Big prefabs sit one folder deeper, for example
		/// "Prefabs/InGame/Garden/Plant/Plants/Big/Donut", while small ones sit directly under this
		/// path.
		/// </summary>
		public const string PLANT_PATH = "Prefabs/InGame/Garden/Plant/Plants/";
		/// <summary>
		/// Unlike plants, atlases always take a size folder: "Small/" or "Big/" comes before the
		/// atlas name.
		/// </summary>
		public const string ATLAS_PATH = "SpriteAtlases/Plants/";
		public const string GIFT_PAYOFF_POPUP_PATH = "Prefabs/Views/GiftPayoffPopupView";
		public const string TREAT_TREE = "TreatTree", TREAT_BUSH = "TreatBush";

		/// <summary>
		/// The prefab names of PlantBuilder.GetPlantPrefab (also the atlas names of PlantBuilding.xml).
		/// </summary>
		public static readonly string[] PLANTS = { TREAT_TREE, TREAT_BUSH, "Donut", "CandyCorn", "MuffinCupcake", "Marshmallows", "Lollypop", "Macaron", "EggCandy" };

		/// <summary>
		/// The sprite list keys PlantTransitionState looks up (the state id as an asset name) and the
		/// sprites each stage holds, named as PlantBuilding.xml names them.
		/// </summary>
		private static readonly string[] STAGE_KEYS = { "NeedWaterState", "NeedSunState", "NeedWater2State", "HarvestState" };
		private static readonly string[] STAGE_SPRITES = { "Stem", "Leaves", "Candy" };

		/// <summary>
		/// BuildPlant places the three treats of a container side by side at x -60, 0 and 60, at y
		/// 250 (small units).
		/// </summary>
		public const int HARVESTABLES_PER_TREAT = 3;
		/// <summary>
		/// With a grow step of 1, GrowStep puts its asset swap at 0.5 and its end event at 0.95.
		/// </summary>
		public const float GROW_STEP_LENGTH = 1f, BUBBLE_CLIP_LENGTH = 0.3f;
		public const string BUBBLE_APPEAR = "Appear", BUBBLE_EXPLODE = "Explode";

		/// <summary>
		/// Where the sprinkle canvases lie, around the harvest zoom centre (small plant units).
		/// </summary>
		public static readonly Vector3 SPRINKLE_AREA_CENTER = new Vector3(0, 260, 0);
		/// <summary>
		/// Used as the canvas scale, multiplied by s_Scale: 80 for a small plant and about 381 (80
		/// / 0.21) for a big bush.
		/// </summary>
		public const float SPRINKLE_AREA_SIZE = 80;

		/// <summary>
		/// Local positions of the plant being built are given at the small plant's size.
		/// </summary>
		private static float s_Scale = 1f;

		public static void Build()
		{
			// Nine names give 18 atlas objects and 18 plant prefabs, each name's atlases made
			// before its plants.
			foreach (string plant in PLANTS)
			{
				BuildAtlas(plant, false);
				BuildAtlas(plant, true);
				BuildPlant(plant, false);
				BuildPlant(plant, true);
			}
			// These run after the loop, when the last BuildPlant has reset s_Scale to 1, so Child
			// places their parts at their plain positions.
			BuildHarvestBasket();
			BuildGiftPayoffPopup();
		}

		#region Plants

		private static void BuildAtlas(string atlas, bool isBig)
		{
			GameObject go = new GameObject(atlas);
			// The object is registered before its component is added, so the registered object and
			// the one that gets the atlas data are the same.
			Resources.Register(ATLAS_PATH + (isBig ? "Big/" : "Small/") + atlas, go);
			go.AddComponent<AlriLixAtlasData>();
		}

		/// <summary>
		/// Worked scale: a small plant gets 1, a big TreatTree or EggCandy 1 / 0.31578 ≈ 3.17, and
		/// any other big plant 1 / 0.21 ≈ 4.76. So a big Donut's ZoomCenter, given at y 100, is
		/// placed at about y 476.
		/// </summary>
		private static void BuildPlant(string plant, bool isBig)
		{
			// The big plant is the high-res copy shown over the small one at the scale the game gives
			// its treats (CustomizationView.UpdateHighResPlantPosition).
			s_Scale = !isBig ? 1f : plant == TREAT_TREE || plant == "EggCandy" ? 1f / 0.31578f : 1f / 0.21f;
			GameObject root = new GameObject(plant);
			Resources.Register(PLANT_PATH + (isBig ? "Big/" : "") + plant, root);
			Transform t = root.transform;

			// The entity and its state machine (PlantEntity first: its Awake hands itself to the context).
			PlantEntity entity = root.AddComponent<PlantEntity>();
			PlantContext context = Add<PlantContext>(root, ("m_IsBig", isBig));
			// The body's size and offset are not multiplied by s_Scale: it covers 200 wide from
			// the root up to y 300 for both sizes.
			BoxCollider2D body = Add<BoxCollider2D>(root);
			body.size = new Vector2(200, 300);
			body.offset = new Vector2(0, 150);
			root.AddComponent<Touchable>();
			root.AddComponent<CustomStaticAutoDepth>();

			// Both zoom centres go through Child, so their heights scale with the plant, unlike
			// the body collider above.
			Transform zoomCenter = Child("ZoomCenter", t, new Vector3(0, 100, 0)).transform;
			Transform harvestZoomCenter = Child("HarvestZoomCenter", t, new Vector3(0, 250, 0)).transform;
			GameObject dirtMound = Child("DirtMound", t);
			Add<AlriLix>(dirtMound);

			// Growth stages: the seed, then the sprite sets of each stage.
			GameObject seed = Child("Seed", t);
			Add<AlriLix>(Child("SeedSprite", seed.transform));
			// The four stages start inactive; the transition state receives them below as
			// m_NeedWater1State through m_HarvestState.
			GameObject[] stages = new GameObject[STAGE_KEYS.Length];
			List<AlriLix> stems = new List<AlriLix>(), leaves = new List<AlriLix>(), candies = new List<AlriLix>();
			StringAlriLixListDictionary spriteLists = new StringAlriLixListDictionary();
			List<StringAlriLixListPair> pairs = Get<List<StringAlriLixListPair>>(spriteLists, "m_KeyValuePairList");
			// Each stage gets a Stem, a Leaves and a Candy child in that order, so index 0, 1 and
			// 2 of the stage's list feed stems, leaves and candies, and stems[i] is stage i's
			// stem.
			for (int i = 0; i < STAGE_KEYS.Length; i++)
			{
				stages[i] = Child(STAGE_KEYS[i], t);
				stages[i].SetActive(false);
				List<AlriLix> sprites = new List<AlriLix>();
				foreach (string spriteName in STAGE_SPRITES)
				{
					GameObject sprite = Child(spriteName, stages[i].transform);
					Add<MeshRenderer>(sprite);
					sprites.Add(Add<AlriLix>(sprite));
				}
				stems.Add(sprites[0]);
				leaves.Add(sprites[1]);
				candies.Add(sprites[2]);
				// Each pair's key is the stage's state id, and its value is the same three-sprite
				// list the stage holds.
				pairs.Add(Set(new StringAlriLixListPair(), ("m_Key", STAGE_KEYS[i]), ("m_Value", sprites)));
			}
			// The pairs are filled through the serialized list field, so the dictionary gets the
			// after-deserialize callback Unity would call after loading. This is done only once
			// all four pairs are in.
			spriteLists.OnAfterDeserialize();

			// The gauge and the zones where the sun and the clouds give their input.
			Gauge gauge = BuildGauge(t);
			// Both zones are built over the same spot with the same context; only their sky type
			// differs.
			InteractiveEntityComponent water = BuildZone("WaterZone", t, context, SkyInteractiveElement.eSkyTouchable.CLOUD);
			InteractiveEntityComponent sun = BuildZone("SunZone", t, context, SkyInteractiveElement.eSkyTouchable.SUN);

			// Growth: SEED -> BABY -> NEED_WATER -> NEED_SUN(_DELAY) -> NEED_WATER_2(_DELAY) -> HARVEST,
			// and once harvested FRUIT_HARVESTED(_DELAY) -> HARVEST again.
			Transform states = Child("States", t).transform;
			// Five gauged states share one gauge but each builds its own thought bubble. All four
			// water-gauged states use the water zone; NEED_SUN uses the sun zone.
			Gauged<SeedState>(states, "SEED_STATE", "Plant_Seed_Time", "BABY_STATE", gauge, water, ThoughtBubble.eBubbleType.WATER);
			Timed(states, "BABY_STATE", "Plant_Baby_Time", "NEED_WATER_STATE");
			Gauged<GaugeState>(states, "NEED_WATER_STATE", "Plant_NeedWater_Time", "NEED_SUN_DELAY_STATE", gauge, water, ThoughtBubble.eBubbleType.WATER);
			Timed(states, "NEED_SUN_DELAY_STATE", "Plant_NeedSun_Delay_Time", "NEED_SUN_STATE");
			Gauged<GaugeState>(states, "NEED_SUN_STATE", "Plant_NeedSun_Time", "NEED_WATER_2_DELAY_STATE", gauge, sun, ThoughtBubble.eBubbleType.SUN);
			Timed(states, "NEED_WATER_2_DELAY_STATE", "Plant_NeedWater2_Delay_Time", "NEED_WATER_2_STATE");
			Gauged<GaugeState>(states, "NEED_WATER_2_STATE", "Plant_NeedWater2_Time", "HARVEST_STATE", gauge, water, ThoughtBubble.eBubbleType.WATER);
			// FRUIT_HARVESTED_DELAY_STATE is the harvest state's m_NextState, so after a harvest
			// the plant waits, refills its gauge and returns to HARVEST_STATE.
			Timed(states, "FRUIT_HARVESTED_DELAY_STATE", "Plant_FruitHarvested_Delay_Time", "FRUIT_HARVESTED_STATE");
			Gauged<GaugeState>(states, "FRUIT_HARVESTED_STATE", "Plant_NeedWater2_Time", "HARVEST_STATE", gauge, water, ThoughtBubble.eBubbleType.WATER);

			// The transition: grow-step clips whose events swap the assets and end it.
			GameObject transitionObject = Child("TRANSITION_STATE", states);
			GameObject growSteps = Child("GrowSteps", transitionObject.transform);
			Animation animation = Add<Animation>(growSteps);
			animation.playAutomatically = false;
			// Four clips are added under the names GrowStep1 to GrowStep4.
			for (int step = 1; step <= 4; step++)
			{
				animation.AddClip(GrowStep(step), "GrowStep" + step);
			}
			// Unity delivers a clip's events to components on the object carrying the Animation,
			// so the receiver of OnEventFired is added to GrowSteps itself.
			Add<GenericAnimationEvent>(growSteps);
			growSteps.SetActive(false);

			// The harvest: the treats (per treat for trees and bushes), sprinkle canvases, the bubble.
			GameObject harvestItems = Child("HarvestItems", stages[3].transform);
			// The canvases hang from the plant root, not from the harvest stage, so they stay
			// active while stage objects are switched.
			Transform canvases = Child("Canvases", t).transform;
			GameObject smallSprinkles = Child("SprinkleSmall", t);
			Renderer smallSprinkleRenderer = Add<MeshRenderer>(smallSprinkles);
			// The harvest bubble is of WISH type; its sprinkle, basket and bow visuals are
			// children of the bubble object, not of its Visual.
			ThoughtBubble harvestBubble = BuildBubble(t, ThoughtBubble.eBubbleType.WISH, "HarvestBubble");
			GameObject sprinklesVisual = Child("SprinklesVisual", harvestBubble.transform);
			GameObject basketVisual = Child("BasketVisual", harvestBubble.transform);
			AlriLix bowBasket = Add<AlriLix>(Child("BowBasket", harvestBubble.transform));
			// Common harvest fields. m_Gauge is null because harvesting fills no gauge, and the
			// empty big-treat list and canvas array are placeholders that the classic-candy branch
			// replaces.
			List<(string, object)> harvestFields = new List<(string, object)>
			{
				("m_EntityStateId", "HARVEST_STATE"), ("m_UseTransition", false), ("m_NextState", "FRUIT_HARVESTED_DELAY_STATE"),
				("m_ThoughtBubble", harvestBubble), ("m_Gauge", null),
				("m_SprinkleSmallRenderer", smallSprinkleRenderer), ("m_SprinkleRendererTransform", smallSprinkles.transform),
				("m_SprinklesThoughtBubbleVisual", sprinklesVisual), ("m_BasketThoughtBubbleVisual", basketVisual), ("m_BowBasketSprite", bowBasket),
				("m_DraggableHarvestObjectsBig", new List<HarvestableObject>()),
				("m_Canvases", new SprinklesCanvas[0]),
			};
			// A small plant drags the whole HarvestItems object. A big plant instead gets the
			// canvas group and a shake button, both scaled up.
			if (!isBig)
			{
				harvestFields.Add(("m_DraggableHarvestObject", harvestItems));
			}
			else
			{
				harvestFields.Add(("m_CanvasGroup", BuildCanvasGroup(t)));
				UIButton shake = BuildButton("ShakeButton", t);
				// Beside the treats, inside the harvest zoom's view.
				shake.transform.localPosition = new Vector3(60, 200, -5) * s_Scale;
				harvestFields.Add(("m_ShakeHarvestButton", shake));
			}

			GameObject harvestObject = Child("HARVEST_STATE", states);
			// The TreatTree has two containers and the TreatBush three; any other plant has one
			// container named after itself, for example "Donut".
			string[] containers = plant == TREAT_TREE ? new[] { "CandyCane", "GummyBear" }
				: plant == TREAT_BUSH ? new[] { "FlowerCandy", "JellyBean", "JellyHeart" }
				: new[] { plant };
			Dictionary<string, GameObject> containerObjects = new Dictionary<string, GameObject>();
			Dictionary<string, SprinklesCanvas[]> containerCanvases = new Dictionary<string, SprinklesCanvas[]>();
			foreach (string container in containers)
			{
				GameObject containerObject = Child(container, harvestItems.transform);
				// Only a lone container starts active; the two or three containers of a tree or
				// bush start hidden.
				containerObject.SetActive(containers.Length == 1);
				for (int i = 0; i < HARVESTABLES_PER_TREAT; i++)
				{
					// Names run container plus index, "CandyCane0" to "CandyCane2". Child scales
					// the positions, so for a big bush the middle treat sits at y 250 × 4.76 ≈
					// 1190.
					BuildHarvestable(containerObject.transform, container + i, new Vector3(-60 + 60 * i, 250, 0), isBig);
				}
				containerObjects[container] = containerObject;
				// One canvas per container, named for example "JellyBeanCanvas", kept in a
				// one-element array as the harvest fields expect.
				containerCanvases[container] = new[] { BuildCanvas(canvases, container + "Canvas") };
			}

			// Every branch below assigns it, using the transition class that matches the plant.
			TransitionState transition;
			List<(string, object)> transitionFields = new List<(string, object)>
			{
				("m_EntityStateId", "TRANSITION_STATE"), ("m_Animation", animation),
				("m_SeedState", seed), ("m_NeedWater1State", stages[0]), ("m_NeedSunState", stages[1]), ("m_NeedWater2State", stages[2]), ("m_HarvestState", stages[3]),
				("m_StemSprites", stems), ("m_LeafSprites", leaves), ("m_CandyStripeSprites", new List<AlriLix>()),
				("m_SpriteListDictionary", spriteLists),
			};
			// The tree gives the same candies list to both colour ramps, and the same sprinkle
			// transform and visual to both treat kinds.
			if (plant == TREAT_TREE)
			{
				transitionFields.Add(("m_CandyCaneColorRampSprites", candies));
				transitionFields.Add(("m_GummyBearColorRampSprites", candies));
				transition = Add<TreeTransitionState>(transitionObject, transitionFields.ToArray());

				harvestFields.AddRange(new (string, object)[]
				{
					("m_CandyCaneContainer", containerObjects["CandyCane"]), ("m_GummyBearContainer", containerObjects["GummyBear"]),
					("m_CandyCaneCanvases", containerCanvases["CandyCane"]), ("m_GummyBearCanvases", containerCanvases["GummyBear"]),
					("m_CandyCaneSprinkleRenderTransform", smallSprinkles.transform), ("m_GummyBeanSprinkleRenderTransform", smallSprinkles.transform),
					("m_CandyCaneSprinkleVisual", sprinklesVisual), ("m_GummyBearSprinkleVisual", sprinklesVisual),
					("m_TreeCanvas", BuildCanvas(canvases, "TreeCanvas")),
				});
				// The harvest component is added only after the tree's fields are appended to the
				// common list.
				Add<FruitTreeHarvestState>(harvestObject, harvestFields.ToArray());
			}
			else if (plant == TREAT_BUSH)
			{
				transitionFields.Add(("m_FlowerCandyColorRampSprites", candies));
				transitionFields.Add(("m_JellyBeanColorRampSprites", candies));
				transitionFields.Add(("m_JellyHeartColorRampSprites", candies));
				transition = Add<BushTransitionState>(transitionObject, transitionFields.ToArray());

				harvestFields.AddRange(new (string, object)[]
				{
					("m_FlowerCandyContainer", containerObjects["FlowerCandy"]), ("m_JellyBeanContainer", containerObjects["JellyBean"]), ("m_JellyHeartContainer", containerObjects["JellyHeart"]),
					("m_FlowerCandyCanvases", containerCanvases["FlowerCandy"]), ("m_JellyBeanCanvases", containerCanvases["JellyBean"]), ("m_JellyHeartCanvases", containerCanvases["JellyHeart"]),
					("m_FlowerCandySprinkleRenderTransform", smallSprinkles.transform), ("m_JellyBeanSprinkleRenderTransform", smallSprinkles.transform), ("m_JellyHeartSprinkleRenderTransform", smallSprinkles.transform),
					("m_FlowerCandySprinkleVisual", sprinklesVisual), ("m_JellyBeanSprinkleVisual", sprinklesVisual), ("m_JellyHeartSprinkleVisual", sprinklesVisual),
					("m_TreeCanvases", new[] { BuildCanvas(canvases, "TreeCanvas") }),
				});
				Add<FruitBushHarvestState>(harvestObject, harvestFields.ToArray());
			}
			else
			{
				transitionFields.Add(("m_CandyStripeSprites", candies));
				transitionFields.Add(("m_StemStripeSprites", stems));
				transition = Add<ClassicCandyTransitionState>(transitionObject, transitionFields.ToArray());

				// The placeholders are removed first, so each of these two field names appears
				// only once in the list.
				harvestFields.RemoveAll(field => field.Item1 == "m_DraggableHarvestObjectsBig" || field.Item1 == "m_Canvases");
				// The true argument also collects inactive children. Here the lone container is
				// active anyway, which gives three harvestables.
				harvestFields.Add(("m_DraggableHarvestObjectsBig", new List<HarvestableObject>(harvestItems.GetComponentsInChildren<HarvestableObject>(true))));
				harvestFields.Add(("m_Canvases", containerCanvases[plant]));
				Add<HarvestState>(harvestObject, harvestFields.ToArray());
			}

			// Only big plants get the sprinkle pattern renderer, built from the same canvases
			// parent.
			if (isBig)
			{
				Set(entity, ("m_CanvasRenderer", BuildCanvasRenderer(canvases)));
			}
			// The dirt mound serves both as m_DirtMound and as m_SeedDirtPileSprite.
			Set(entity,
				("m_PlantContext", context), ("m_ZoomCenter", zoomCenter), ("m_HarvestZoomCenter", harvestZoomCenter),
				("m_DirtMound", dirtMound), ("m_SeedDirtPileSprite", dirtMound), ("m_PlantEntity", entity));

			if (isBig)
			{
				// Layer 5 is in the GUI camera's culling mask and out of the garden camera's, so a
				// big plant is drawn only by the GUI camera.
				SetLayer(t, GardenScene.UI_LAYER);
			}
			// Reset so the next call, or the basket and popup builders, do not inherit a big
			// plant's scale.
			s_Scale = 1f;
		}

		/// <summary>
		/// A timer stage that moves on by itself, without a transition.
		/// </summary>
		private static TimerState Timed(Transform states, string id, string configKey, string next)
		{
			// Timer states never use the transition, so the next state follows without grow-step
			// clips.
			return Add<TimerState>(Child(id, states),
				("m_EntityStateId", id), ("m_TimerConfigKey", configKey), ("m_NextState", next), ("m_UseTransition", false));
		}

		/// <summary>
		/// A gauge stage filled while its zone gets input, with its own thought bubble; it grows
		/// through the transition.
		/// </summary>
		private static T Gauged<T>(Transform states, string id, string configKey, string next, Gauge gauge, InteractiveEntityComponent zone, ThoughtBubble.eBubbleType bubble) where T : GaugeState
		{
			// The bubble goes on the plant root (the parent of States), named after the state, for
			// example "NEED_SUN_STATEBubble"; its timer default is 3.
			return Add<T>(Child(id, states),
				("m_EntityStateId", id), ("m_TimerConfigKey", configKey), ("m_TimerDefaultValue", 3f), ("m_NextState", next), ("m_UseTransition", true),
				("m_Gauge", gauge), ("m_InteractiveEntityComponent", zone), ("m_ThoughtBubble", BuildBubble(states.parent, bubble, id + "Bubble")));
		}

		/// <summary>
		/// A grow-step clip: half way it swaps the stage assets, at its end the transition is over.
		/// </summary>
		private static AnimationClip GrowStep(int step)
		{
			// The clip has no curves; it only carries the two events at fixed fractions of its
			// length.
			AnimationClip clip = new AnimationClip("GrowStep" + step, GROW_STEP_LENGTH);
			clip.AddEvent(new AnimationEvent { time = GROW_STEP_LENGTH * 0.5f, functionName = "OnEventFired", stringParameter = "UpdateAssets" });
			clip.AddEvent(new AnimationEvent { time = GROW_STEP_LENGTH * 0.95f, functionName = "OnEventFired", stringParameter = "Transition" });
			return clip;
		}

		private static Gauge BuildGauge(Transform parent)
		{
			// The gauge and its anchors go through Child, so on a small plant the anchors are 100
			// apart, and about 476 apart on a big bush.
			GameObject gauge = Child("Gauge", parent, new Vector3(120, 100, 0));
			GameObject fill = Child("Fill", gauge.transform);
			MeshRenderer fillRenderer = Add<MeshRenderer>(fill);
			Transform bottom = Child("Bottom", gauge.transform, new Vector3(0, -50, 0)).transform;
			Transform top = Child("Top", gauge.transform, new Vector3(0, 50, 0)).transform;
			gauge.SetActive(false);
			return Add<Gauge>(gauge, ("m_Container", gauge), ("m_Fill", fillRenderer), ("m_BottomAnchor", bottom), ("m_TopAnchor", top));
		}

		/// <summary>
		/// The zone over the plant where a sun or a cloud gives its input (off until a stage wants it).
		/// </summary>
		private static InteractiveEntityComponent BuildZone(string name, Transform parent, PlantContext context, SkyInteractiveElement.eSkyTouchable type)
		{
			// The trigger spans 250 × 350 around y 150, from y -25 to 325 on a small plant; its
			// size is not scaled.
			GameObject zone = Child(name, parent, new Vector3(0, 150, 0));
			BoxCollider2D collider = Add<BoxCollider2D>(zone);
			collider.size = new Vector2(250, 350);
			collider.isTrigger = true;
			return Add<InteractiveEntityComponent>(zone, ("m_PlantContext", context), ("m_InteractiveCollider", collider), ("m_Type", type));
		}

		/// <summary>
		/// A thought bubble: the component stays on, its visual (with the appear and explode clips) is
		/// shown and hidden.
		/// </summary>
		private static ThoughtBubble BuildBubble(Transform parent, ThoughtBubble.eBubbleType type, string name)
		{
			// Placed 5 units nearer the cameras (at z -1000) than the plant, above its top.
			GameObject bubble = Child(name, parent, new Vector3(0, 350, -5));
			GameObject visual = Child("Visual", bubble.transform);
			Animation animation = Add<Animation>(visual);
			animation.playAutomatically = false;
			animation.AddClip(new AnimationClip(BUBBLE_APPEAR, BUBBLE_CLIP_LENGTH), BUBBLE_APPEAR);
			animation.AddClip(new AnimationClip(BUBBLE_EXPLODE, BUBBLE_CLIP_LENGTH), BUBBLE_EXPLODE);
			AlriLix sprite = Add<AlriLix>(visual);
			UIButton button = BuildButton("Button", visual.transform);
			// Only the visual is hidden, so the ThoughtBubble component stays on its active
			// parent.
			visual.SetActive(false);
			return Add<ThoughtBubble>(bubble,
				("m_Button", button), ("m_BubbleSprite", sprite), ("m_Animation", animation),
				("m_AppearAnimationName", BUBBLE_APPEAR), ("m_ExplodeAnimationName", BUBBLE_EXPLODE), ("m_BubbleType", type));
		}

		private static UIButton BuildButton(string name, Transform parent)
		{
			GameObject button = Child(name, parent);
			// The button's 100 × 100 collider is fixed and does not follow s_Scale.
			Add<BoxCollider>(button).size = new Vector3(100, 100, 1);
			return Add<UIButton>(button);
		}

		/// <summary>
		/// A treat to harvest: tapped, dragged or shaken into the basket.
		/// </summary>
		private static HarvestableObject BuildHarvestable(Transform parent, string name, Vector3 position, bool isBig)
		{
			GameObject item = Child(name, parent, position);
			// A treat's collider follows s_Scale: 60 for a small plant, about 286 for a big bush.
			Add<BoxCollider>(item).size = new Vector3(60, 60, 1) * s_Scale;
			// Big plants are drawn by the GUI camera, so their treats are touched through that
			// camera too.
			Add<TouchableCollider>(item, ("m_IsDraggable", false), ("m_TargetCamera", isBig ? GardenScene.GUICamera : GardenScene.MainCamera));
			Add<AlriLix>(item);
			return Add<HarvestableObject>(item);
		}

		/// <summary>
		/// A painted quad over the treats (the canvas quad spans -0.5 to 0.5, so its scale is its size).
		/// </summary>
		private static SprinklesCanvas BuildCanvas(Transform parent, string name)
		{
			GameObject canvas = Child(name, parent, SPRINKLE_AREA_CENTER);
			// With a quad from -0.5 to 0.5, a small canvas measures 80 × 80 around
			// SPRINKLE_AREA_CENTER.
			canvas.transform.localScale = new Vector3(SPRINKLE_AREA_SIZE, SPRINKLE_AREA_SIZE, 1) * s_Scale;
			MeshRenderer renderer = Add<MeshRenderer>(canvas);
			return Add<SprinklesCanvas>(canvas, ("m_Renderer", renderer));
		}

		/// <summary>
		/// The sprinkle pattern under the canvases, one per sprinkle shape of the treats.
		/// </summary>
		private static SprinkleCanvasRenderer BuildCanvasRenderer(Transform parent)
		{
			// The pattern sits one unit farther from the cameras than the canvases and has the
			// same size.
			GameObject pattern = Child("SprinklePattern", parent, SPRINKLE_AREA_CENTER + new Vector3(0, 0, 1));
			pattern.transform.localScale = new Vector3(SPRINKLE_AREA_SIZE, SPRINKLE_AREA_SIZE, 1) * s_Scale;
			Add<MeshRenderer>(pattern);
			// The three lists name 12 treats with no treat in two lists. The path is made from the
			// shape, for example "Textures/Sprinkles/LongSprinkles".
			List<SprinkleCanvasRenderer.TextureAssociation> associations = new List<SprinkleCanvasRenderer.TextureAssociation>
			{
				Pattern("Round", GameEnums.eTreat.CANDY_CANE, GameEnums.eTreat.CANDY_CORN, GameEnums.eTreat.FLOWER_CANDY, GameEnums.eTreat.JELLY_HEART, GameEnums.eTreat.LOLLYPOP),
				Pattern("Long", GameEnums.eTreat.DONUT, GameEnums.eTreat.MACARON, GameEnums.eTreat.MUFFIN_CUPCAKE),
				Pattern("Hearth", GameEnums.eTreat.EGG_CANDY, GameEnums.eTreat.GUMMY_BEAR, GameEnums.eTreat.JELLY_BEAN, GameEnums.eTreat.MARSHMALLOWS),
			};
			return Add<SprinkleCanvasRenderer>(pattern, ("m_Associations", associations));
		}

		private static SprinkleCanvasRenderer.TextureAssociation Pattern(string shape, params GameEnums.eTreat[] treats)
		{
			return new SprinkleCanvasRenderer.TextureAssociation { m_TexturePath = "Textures/Sprinkles/" + shape + "Sprinkles", m_Treats = new List<GameEnums.eTreat>(treats) };
		}

		/// <summary>
		/// The touch surface over the canvases (kept clear of the colour tray below).
		/// </summary>
		private static SprinkleCanvasGroup BuildCanvasGroup(Transform parent)
		{
			// The group sits two units nearer the cameras than the canvases, starts inactive and
			// covers the same square.
			GameObject group = Child("CanvasGroup", parent, SPRINKLE_AREA_CENTER + new Vector3(0, 0, -2));
			Add<BoxCollider>(group).size = new Vector3(SPRINKLE_AREA_SIZE, SPRINKLE_AREA_SIZE, 1) * s_Scale;
			group.SetActive(false);
			return Add<SprinkleCanvasGroup>(group);
		}

		#endregion

		#region Harvest basket

		/// <summary>
		/// The basket the customization view loads for a wished plant: the treats are dropped in its
		/// drag zone and land in its landing zone.
		/// </summary>
		private static void BuildHarvestBasket()
		{
			GameObject root = new GameObject("HarvestBasket");
			// Registered under the path the customization code holds, so the basket is found by
			// that path.
			Resources.Register(GardenCustomization.HARVEST_BASKET_PREFAB, root);
			GameObject parentPanel = Child("ParentPanel", root.transform, new Vector3(300, -200, -20));
			GameObject childPanel = Child("ChildPanel", parentPanel.transform);
			Add<PulseHint>(childPanel);
			GameObject mainVisual = Child("MainVisual", childPanel.transform);
			// The landing zone is a child of this 0.8-scaled visual, so its 150 × 20 box measures
			// 120 × 16 in the panel.
			mainVisual.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			GameObject outline = Child("WhiteOutline", childPanel.transform);
			AlriLix ribbon = Add<AlriLix>(Child("Ribbon", mainVisual.transform));
			BoxCollider dragZone = Add<BoxCollider>(Child("DragZone", parentPanel.transform));
			dragZone.size = new Vector3(300, 300, 100);
			BoxCollider landingZone = Add<BoxCollider>(Child("LandingZone", mainVisual.transform));
			landingZone.size = new Vector3(150, 20, 10);
			UIButton button = BuildButton("Button", childPanel.transform);
			// Both panels hide on start; their hidden offsets are 600 and 100 units down.
			UIPanel parent = Add<UIPanel>(parentPanel, ("m_HideOnStart", true), ("m_HiddenPositionDiff", new Vector3(0, -600, 0)));
			UIPanel child = Add<UIPanel>(childPanel, ("m_HideOnStart", true), ("m_HiddenPositionDiff", new Vector3(0, -100, 0)));
			Add<HarvestBasket>(root,
				("m_DragZone", dragZone), ("m_LandingZone", landingZone), ("m_RibbonSprite", ribbon), ("m_Button", button),
				("m_ParentPanel", parent), ("m_ChildPanel", child), ("m_MainVisual", mainVisual), ("m_WhiteOutline", outline));
			// The basket is placed after the plant loop, so it is unscaled; the whole tree is then
			// set to the UI layer.
			SetLayer(root.transform, GardenScene.UI_LAYER);
		}

		#endregion

		#region Gift payoff

		/// <summary>
		/// The popup that shows a completed wish's reward and flies the decoration to the chest.
		/// </summary>
		private static void BuildGiftPayoffPopup()
		{
			GameObject root = new GameObject("GiftPayoffPopupView");
			Resources.Register(GIFT_PAYOFF_POPUP_PATH, root);
			GameObject controllerObject = Child("GiftPayoffController", root.transform);
			AlriLix reward = Add<AlriLix>(Child("Reward", controllerObject.transform));
			GameObject box = Child("GiftBox", controllerObject.transform);
			GiftBox giftBox = Add<GiftBox>(box, ("m_FrontSprite", Add<AlriLix>(Child("Front", box.transform))), ("m_InteriorSprite", Add<AlriLix>(Child("Interior", box.transform))),
				("m_TopClosedSprite", Add<AlriLix>(Child("TopClosed", box.transform))), ("m_TopOpenedSprite", Add<AlriLix>(Child("TopOpened", box.transform))));
			// The gift box starts hidden, as do the tappable zone and the overlay below.
			box.SetActive(false);
			GiftPayoffController controller = Add<GiftPayoffController>(controllerObject, ("m_RewardSprite", reward), ("m_GiftBox", giftBox),
				("m_BoxOpenSFX", Resources.Load<AudioClip>("Audio/SFX/SSCCG_PO_GiftBoxOpen")));
			UIButton tappableZone = BuildButton("NoItemsTappableZone", root.transform);
			tappableZone.gameObject.SetActive(false);
			GameObject overlay = Child("Overlay", root.transform);
			overlay.SetActive(false);
			GameObject infoAnchor = Child("InfoButtonAnchor", root.transform);
			GameObject infoPanel = Child("InfoButtonPanel", infoAnchor.transform);
			Add<PulseHint>(Child("Pulse", infoPanel.transform));
			UIPanel panel = Add<UIPanel>(infoPanel, ("m_HideOnStart", true));
			// Backdrop runs before SetLayer, so anything it adds under the root is also moved to
			// the UI layer.
			GardenUI.Backdrop(root);
			Add<GiftPayoffPopupView>(root,
				("m_GiftPayoffController", controller), ("m_NoItemsTappableZone", tappableZone), ("m_Overlay", overlay), ("m_InfoButtonPanel", panel));
			SetLayer(root.transform, GardenScene.UI_LAYER);
			// The popup's world position is set last, putting the root at GardenUI's view depth.
			root.transform.position = new Vector3(0, 0, GardenUI.VIEW_DEPTH);
		}

		#endregion

		#region Helpers

		private static GameObject Child(string name, Transform parent, Vector3 localPosition = default)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			// A default position stays at the origin; any other is multiplied by the current
			// s_Scale. SetParent with false keeps the value as a local position.
			go.transform.localPosition = localPosition * s_Scale;
			return go;
		}

		/// <summary>
		/// Recursive and depth first. A Transform lists all its children, inactive ones included,
		/// so hidden parts change layer too.
		/// </summary>
		private static void SetLayer(Transform t, int layer)
		{
			t.gameObject.layer = layer;
			foreach (Transform child in t)
			{
				SetLayer(child, layer);
			}
		}

		#endregion
	}
}
