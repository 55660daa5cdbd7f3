/*
 * Builds the garden's sky at startup: the draggable sun with its table-driven animation states,
 * three draggable clouds under the garden's cloud manager, the sky event manager with its fence
 * targets, butterfly and wind events, the ground's scripted events, and three prefabs registered
 * by path. Build registers the prefabs first. It then builds the sun, stores it in Sun and hands
 * it to the garden before building the clouds and the butterfly event, which both take Sun as a
 * field. The cloud manager is read from GardenScene.Garden, which GardenScene builds before
 * calling this. Wind and ScriptedEvents are left in statics for GardenBackground and GardenScene
 * to wire further.
 */
using System.Collections.Generic;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Entities.Components;
using WorldMap.Touch;
using static Host.Wiring;

namespace Host
{
	/// <summary>
	/// The garden scene's sky: the sun, the clouds and the sky and scripted events, and the prefabs
	/// they load (the butterfly, the weed and the puff).
	/// </summary>
	public static class GardenSky
	{
		/// <summary>
		/// RegisterPrefabs registers all three paths; only the butterfly path is listed by a loader
		/// in this file.
		/// </summary>
		public const string BUTTERFLY_PREFAB = "Prefabs/InGame/Sky/Butterfly";
		public const string WEED_PREFAB = "Prefabs/InGame/Garden/Plant/WeedEntity";
		public const string PUFF_PREFAB = "Prefabs/InGame/Puff";

		/// <summary>
		/// Build sets these and other builders read them: GardenBackground adds its cloud strip's
		/// animation to Wind, and GardenScene gives ScriptedEvents the soil.
		/// </summary>
		public static Sun Sun;
		public static List<Cloud> Clouds;
		public static SkyEventManager SkyEvents;
		public static WindEvent Wind;
		public static ScriptedEventsManager ScriptedEvents;

		public static void Build()
		{
			// Registration comes first, so the butterfly path that the sky events' loader lists is
			// already registered when the loader is built.
			RegisterPrefabs();
			GameObject sky = Object("Sky");
			Sun = BuildSun(sky.transform, new Vector3(-220, 250, -100));
			Set(GardenScene.Garden, ("m_Sun", Sun));
			// Sun is stored before BuildClouds and BuildSkyEvents because both pass the static as
			// a field value.
			BuildClouds();
			BuildSkyEvents();
			BuildScriptedEvents();
		}

		/// <summary>
		/// Makes a clip by name in place instead of loading one, unlike GardenCustomization's Clip.
		/// </summary>
		private static AudioClip Clip(string name)
		{
			return new AudioClip(name, 1f);
		}

		/// <summary>
		/// Without a mode the clip keeps WrapMode.Default; callers ask for Loop where they need it.
		/// </summary>
		private static AnimationClip AnimClip(string name, float length, WrapMode mode = WrapMode.Default)
		{
			return new AnimationClip(name, length) { wrapMode = mode };
		}

		/// <summary>
		/// Adds each clip under its own name and makes the first one the default, so the order of
		/// the arguments matters. Called with no clips, clips[0] throws IndexOutOfRangeException.
		/// </summary>
		private static Animation Anim(GameObject go, bool playAutomatically, params AnimationClip[] clips)
		{
			Animation animation = Add<Animation>(go);
			animation.playAutomatically = playAutomatically;
			foreach (AnimationClip clip in clips)
			{
				animation.AddClip(clip, clip.name);
			}
			animation.clip = clips[0];
			return animation;
		}

		/// <summary>
		/// A trigger under a sky object that starts a plant's input when it overlaps the plant.
		/// </summary>
		private static SkyInteractiveElement Element(Transform parent, SkyInteractiveElement.eSkyTouchable type, TouchableCollider touchable, Vector2 size)
		{
			// Unity reports 2D trigger contacts only when a Rigidbody2D is involved, and making it
			// kinematic keeps physics from moving it. The element starts inactive and is given its
			// parent's touchable.
			GameObject go = Object("Element", parent);
			BoxCollider2D box = Add<BoxCollider2D>(go);
			box.size = size;
			box.isTrigger = true;
			Add<Rigidbody2D>(go).isKinematic = true;
			SkyInteractiveElement element = Add<SkyInteractiveElement>(go, ("m_Type", type), ("m_TouchableCollider", touchable));
			go.SetActive(false);
			return element;
		}

		private static TouchableCollider Touchable(GameObject go, Vector3 size)
		{
			// The touchable is aimed at GardenScene.MainCamera, which BuildCameras sets before any
			// sky builder runs.
			Add<BoxCollider>(go).size = size;
			return Add<TouchableCollider>(go, ("m_TargetCamera", GardenScene.MainCamera));
		}

		private static Sun BuildSun(Transform parent, Vector3 position)
		{
			// The sun's touch box is 160 by 160 while its sky trigger is 200 by 200; the ray
			// particles and the shadow start inactive.
			GameObject go = Object("Sun", parent);
			go.transform.localPosition = position;
			TouchableCollider touchable = Touchable(go, new Vector3(160, 160, 1));
			Transform rays = Object("Rays", go.transform).transform;
			Transform faceBase = Object("FaceBase", go.transform).transform;
			Transform faceFeatures = Object("FaceFeatures", faceBase).transform;
			GameObject particles = Object("RayParticles", go.transform);
			Add<ParticleSystem>(particles);
			particles.SetActive(false);
			GameObject shadow = Object("Shadow", go.transform);
			shadow.SetActive(false);
			SkyInteractiveElement element = Element(go.transform, SkyInteractiveElement.eSkyTouchable.SUN, touchable, new Vector2(200, 200));

			GameObject animationObject = Object("Animation", go.transform);
			// Each row holds a state id, the state it passes to, its clip length in seconds and
			// whether it gets a sound. HAPPYSMILE_STATE, for one, gets a 1 s clip named Sun_ plus
			// its id, passes to IDLEHAPPY_STATE, and gets a sound named SFX_ plus its id. The
			// three states whose next is themselves (IDLEHAPPY, SLEEPYIDLE, SLEEPLOOP) all have no
			// sound.
			var states = new (eSunAnimationStateId id, eSunAnimationStateId next, float length, bool sfx)[]
			{
				(eSunAnimationStateId.IDLEHAPPY_STATE, eSunAnimationStateId.IDLEHAPPY_STATE, 2f, false),
				(eSunAnimationStateId.HAPPYSMILE_STATE, eSunAnimationStateId.IDLEHAPPY_STATE, 1f, true),
				(eSunAnimationStateId.YAWNHAPPYTOSLEEPY_STATE, eSunAnimationStateId.SLEEPYIDLE_STATE, 1.5f, true),
				(eSunAnimationStateId.YAWNSLEEPY_STATE, eSunAnimationStateId.SLEEPYIDLE_STATE, 1.5f, true),
				(eSunAnimationStateId.SLEEPYIDLE_STATE, eSunAnimationStateId.SLEEPYIDLE_STATE, 2f, false),
				(eSunAnimationStateId.FALLSASLEEP_STATE, eSunAnimationStateId.SLEEPLOOP_STATE, 1.5f, true),
				(eSunAnimationStateId.SLEEPLOOP_STATE, eSunAnimationStateId.SLEEPLOOP_STATE, 2f, false),
				(eSunAnimationStateId.WAKINGUP_STATE, eSunAnimationStateId.IDLEHAPPY_STATE, 1f, true),
				(eSunAnimationStateId.WAKINGUPBEFOREFALLINGASLEEP_STATE, eSunAnimationStateId.IDLEHAPPY_STATE, 1f, true),
				(eSunAnimationStateId.FROMHAPPYTOOHREACTION_STATE, eSunAnimationStateId.FROMOHREACTIONTOHAPPY_STATE, 0.8f, true),
				(eSunAnimationStateId.FROMOHREACTIONTOHAPPY_STATE, eSunAnimationStateId.IDLEHAPPY_STATE, 0.5f, false),
			};
			List<AnimationClip> clips = new List<AnimationClip>();
			foreach (var state in states)
			{
				// clips is filled in table order, which is what lets the later loop pair clips[i]
				// with states[i].
				clips.Add(AnimClip("Sun_" + state.id, state.length));
			}
			// The animation sits on its own child and does not play by itself; its default clip is
			// the first row's.
			Animation animation = Anim(animationObject, false, clips.ToArray());

			Sun sun = Add<Sun>(go,
				("m_TouchableCollider", touchable),
				("m_SkyInteractiveElement", element),
				("m_StartMainSkyObjectSFX", Clip("SunDragStart")),
				("m_LoopMainSkyObjectSFX", Clip("SunDragLoop")),
				("m_EndMainSkyObjectSFX", Clip("SunDragEnd")),
				("m_StartOnPlantSkyObjectSFX", Clip("SunOnPlantStart")),
				("m_LoopOnPlantSkyObjectSFX", Clip("SunOnPlantLoop")),
				("m_EndOnPlantSkyObjectSFX", Clip("SunOnPlantEnd")),
				("m_SunRays", rays),
				("m_RotationSpeed", 10f),
				("m_DragRotationSpeed", 60f),
				("m_FaceBaseTransform", faceBase),
				("m_FaceFeaturesTransform", faceFeatures),
				("m_FaceBaseOffset", 6f),
				("m_FaceFeaturesOffset", 10f),
				("m_RayParticleSystem", particles),
				("m_SunShadow", shadow));
			// Sun and context point at each other: the sun is made first, the context is given it,
			// and only then does Set hand the context back to the sun.
			SunAnimationContext context = Add<SunAnimationContext>(animationObject, ("m_Sun", sun), ("m_Animation", animation));
			Set(sun, ("m_SunAnimationContext", context));
			for (int i = 0; i < states.Length; i++)
			{
				// Each state is a child of the animation object named by its id; a row without
				// sound leaves m_SFX null.
				Add<SunAnimationState>(Object(states[i].id, animationObject.transform),
					("m_SunAnimationStateId", (string)states[i].id),
					("m_NextState", (string)states[i].next),
					("m_AnimationClip", clips[i]),
					("m_SFX", states[i].sfx ? Clip("SFX_" + states[i].id) : null));
			}
			return sun;
		}

		/// <summary>
		/// Three clouds, each on its own anchor under the garden's cloud manager, handed to it.
		/// </summary>
		private static void BuildClouds()
		{
			// The clouds are anchored under the transform of the cloud manager that the garden
			// holds as m_CloudManager.
			CloudManager manager = Get<CloudManager>(GardenScene.Garden, "m_CloudManager");
			Clouds = new List<Cloud>();
			// These are local offsets under the manager: CloudAnchor1 goes at (80, 280, -90).
			// Clouds ends up holding one cloud per anchor, in this order.
			Vector3[] anchors = { new Vector3(80, 280, -90), new Vector3(420, 300, -90), new Vector3(780, 260, -90) };
			for (int i = 0; i < anchors.Length; i++)
			{
				GameObject anchor = Object("CloudAnchor" + (i + 1), manager.transform);
				anchor.transform.localPosition = anchors[i];
				Clouds.Add(BuildCloud(anchor.transform));
			}
			Set(manager, ("m_Clouds", Clouds));
		}

		private static Cloud BuildCloud(Transform anchor)
		{
			// The cloud's touch box is 200 by 120 and its sky trigger 160 by 60.
			GameObject go = Object("Cloud", anchor);
			TouchableCollider touchable = Touchable(go, new Vector3(200, 120, 1));
			Transform container = Object("Container", go.transform).transform;
			AlriLix sprite = Add<AlriLix>(Object("Sprite", container));
			Transform miniClouds = Object("MiniClouds", go.transform).transform;
			Add<AlriLix>(Object("MiniCloud1", miniClouds));
			Add<AlriLix>(Object("MiniCloud2", miniClouds));
			// The mini clouds start scaled to zero, and the shadow, 300 below the cloud, starts
			// with alpha 0, so neither shows when the cloud is built.
			miniClouds.localScale = Vector3.zero;
			GameObject shadowObject = Object("Shadow", go.transform);
			shadowObject.transform.localPosition = new Vector3(0, -300, 0);
			AlriLix shadow = Add<AlriLix>(shadowObject);
			shadow.Alpha = 0;
			ParticleSystem rain = Add<ParticleSystem>(Object("Rain", go.transform));
			SkyInteractiveElement element = Element(go.transform, SkyInteractiveElement.eSkyTouchable.CLOUD, touchable, new Vector2(160, 60));
			// m_Sun takes the static Sun, which Build sets before BuildClouds runs.
			return Add<Cloud>(go,
				("m_TouchableCollider", touchable),
				("m_SkyInteractiveElement", element),
				("m_StartMainSkyObjectSFX", Clip("CloudDragStart")),
				("m_LoopMainSkyObjectSFX", Clip("CloudDragLoop")),
				("m_EndMainSkyObjectSFX", Clip("CloudDragEnd")),
				("m_StartOnPlantSkyObjectSFX", Clip("RainStart")),
				("m_LoopOnPlantSkyObjectSFX", Clip("RainLoop")),
				("m_EndOnPlantSkyObjectSFX", Clip("RainEnd")),
				("m_CloudContainer", container),
				("m_ParticleSystem", rain),
				("m_MiniClouds", miniClouds),
				("m_CloudSprite", sprite),
				("m_ShadowSprite", shadow),
				("m_Sun", Sun),
				("m_VanishSFX", Clip("CloudVanish")),
				("m_NewCloudSFX", Clip("CloudNew")));
		}

		/// <summary>
		/// The sky event manager: its context holds a butterfly event and a wind event; the fence
		/// pieces along the garden are the butterfly's landing targets.
		/// </summary>
		private static void BuildSkyEvents()
		{
			// Thirty fence pieces are spaced 68 apart from x -500, so piece 1 is at -500 and piece
			// 30 at -500 + 29 × 68 = 1472, all at y -40.
			GameObject fence = Object("Fence");
			for (int i = 0; i < 30; i++)
			{
				GameObject piece = Object("FencePiece" + (i + 1), fence.transform);
				piece.transform.localPosition = new Vector3(-500 + i * 68, -40, 0);
				Add<FenceTarget>(piece);
			}

			GameObject manager = Object("SkyEvents");
			Add<Context>(manager);
			SkyEvents = Add<SkyEventManager>(manager, ("m_FenceContainer", fence));

			// Each event object is named by its state id, the same string the event gets as
			// m_SkyEventStateId.
			GameObject butterfly = Object((string)eSkyEventStateId.BUTTERFLY_EVENT, manager.transform);
			GameObject loader = Object("Loader", butterfly.transform);
			// The loader's position is set in world space, at z -50.
			loader.transform.position = new Vector3(0, 0, -50);
			Add<ResourceAssetLoader.Loader>(loader).m_AssetPathList.Add(new ResourceAssetLoader.AssetPath("Butterfly", BUTTERFLY_PREFAB));
			Add<BirdButterflyEvent>(butterfly,
				("m_SkyEventStateId", (string)eSkyEventStateId.BUTTERFLY_EVENT),
				("m_Colours", new List<Color> { new Color(1f, 0.6f, 0.8f), new Color(0.6f, 0.8f, 1f), new Color(1f, 0.9f, 0.4f) }),
				("m_UseColours", true),
				("m_Sun", Sun));

			// A gust across the sky; the background scroller's wind animation joins the list too.
			GameObject gust = Object("WindGust", manager.transform);
			// The 4 s gust does not play by itself and is the first entry in the wind event's
			// list.
			Animation gustAnimation = Anim(gust, false, AnimClip("WindGust", 4f));
			Wind = Add<WindEvent>(Object((string)eSkyEventStateId.WIND_EVENT, manager.transform),
				("m_SkyEventStateId", (string)eSkyEventStateId.WIND_EVENT),
				("m_WindAnimations", new List<Animation> { gustAnimation }));
		}

		/// <summary>
		/// The ground events: dandelions, the mole (and the bunny it may stand for) and weeds.
		/// Its m_PlantableColliderEntity is the garden's soil, built with the holes.
		/// </summary>
		private static void BuildScriptedEvents()
		{
			// Builds the objects the scripted events manager is given, then hands them all over in
			// one Add at the end.
			GameObject root = Object("ScriptedEvents");

			GameObject dandelion = Object("Dandelion", root.transform);
			dandelion.transform.position = new Vector3(-420, -200, 0);
			// The looping idle clip is the dandelion's default, because Anim makes the first clip
			// passed the default.
			Anim(dandelion, false, AnimClip("IDLE BARELY ANY WIND", 3f, WrapMode.Loop), AnimClip("WIND", 4f));
			GameObject[] flowers = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				flowers[i] = Object("Flower" + (i + 1), dandelion.transform);
				// The flowers step 30 right and 10 up: Flower1 at (-30, 60), Flower2 at (0, 70),
				// Flower3 at (30, 80).
				flowers[i].transform.localPosition = new Vector3(-30 + i * 30, 60 + i * 10, 0);
			}
			GameObject particles = Object("DandelionParticles", root.transform);
			Add<ParticleSystem>(particles);

			GameObject bunny = Object("Bunny", root.transform);
			// Bunny and mole get the same four clip names, each clip made anew, with MoleAppearing
			// as the default; only the mole gets CustomStaticAutoDepth.
			Anim(bunny, false, AnimClip("MoleAppearing", 1f), AnimClip("MoleIdle", 1f, WrapMode.Loop), AnimClip("MoleTap", 0.5f), AnimClip("RunningLoop", 0.5f, WrapMode.Loop));

			GameObject mole = Object("Mole", root.transform);
			Anim(mole, false, AnimClip("MoleAppearing", 1f), AnimClip("MoleIdle", 1f, WrapMode.Loop), AnimClip("MoleTap", 0.5f), AnimClip("RunningLoop", 0.5f, WrapMode.Loop));
			Add<CustomStaticAutoDepth>(mole);

			GameObject button = Object("MoleButton", root.transform);
			Add<BoxCollider>(button).size = new Vector3(80, 80, 1);
			UIButton moleButton = Add<UIButton>(button);

			GameObject destination = Object("MoleDestination", root.transform);
			// The destination is set in world space, at x 2200 on the dandelion's y of -200.
			destination.transform.position = new Vector3(2200, -200, 0);
			// A screen height in the GUI camera's space: weeds and moles come up above it.
			GameObject minHeight = Object("MinWeedHeightAnchor", root.transform);
			minHeight.transform.position = new Vector3(0, -360, 0);

			// The dandelion particles are handed over as the ParticleSystem component, fetched
			// back from the object it was added to.
			ScriptedEvents = Add<ScriptedEventsManager>(root,
				("m_Dandelion", dandelion),
				("m_DandelionFlower1", flowers[0]),
				("m_DandelionFlower2", flowers[1]),
				("m_DandelionFlower3", flowers[2]),
				("m_DandelionParticles", particles.GetComponent<ParticleSystem>()),
				("m_Bunny", bunny),
				("m_Mole", mole),
				("m_MoleButton", moleButton),
				("m_MoleDestinationTransform", destination.transform),
				("m_MoleInSFX", Clip("MoleIn")),
				("m_MoleOutSFX", Clip("MoleOut")),
				("m_MoleTapSFX", Clip("MoleTap")),
				("m_MoleRunLoopSFX", Clip("MoleRunLoop")),
				("m_MinWeedHeightAnchor", minHeight.transform));
		}

		/// <summary>
		/// These prefab objects are made with new GameObject and registered by path rather than
		/// built through Object, and no layer is set on them.
		/// </summary>
		private static void RegisterPrefabs()
		{
			// The butterfly: wings flap in a loop whose event turns it toward its target.
			GameObject butterfly = new GameObject("Butterfly");
			Resources.Register(BUTTERFLY_PREFAB, butterfly);
			AlriLix wings = butterfly.AddComponent<AlriLix>();
			AnimationClip flap = AnimClip("Flap", 0.5f, WrapMode.Loop);
			// The event sits at 0.25 s of a 0.5 s looping clip, so it falls once per loop, halfway
			// through.
			flap.AddEvent(new AnimationEvent { time = 0.25f, functionName = "ChangeDirection" });
			Anim(butterfly, false, flap);
			Add<Butterfly>(butterfly, ("m_Sprite", wings));
			// The butterfly's tap target is an 80 by 80 box with a UIButton on a child, separate
			// from the wing sprite on the root.
			GameObject butterflyButton = new GameObject("Button");
			butterflyButton.transform.SetParent(butterfly.transform, false);
			butterflyButton.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
			butterflyButton.AddComponent<UIButton>();

			// The weed: a random grow animation, roots drawn when it is pulled, a dirt mound.
			GameObject weed = new GameObject("WeedEntity");
			Resources.Register(WEED_PREFAB, weed);
			GameObject touch = new GameObject("Touch");
			touch.transform.SetParent(weed.transform, false);
			// The 60 by 80 box has its centre raised 40, so it covers y 0 to 80 above the weed's
			// origin; ZoomCenter below sits at y 40, its middle.
			BoxCollider2D box = touch.AddComponent<BoxCollider2D>();
			box.size = new Vector2(60, 80);
			box.offset = new Vector2(0, 40);
			touch.AddComponent<Touchable>();
			GameObject rootLine = new GameObject("RootLine");
			rootLine.transform.SetParent(weed.transform, false);
			// The root line starts inactive; Roots, on the touch object, is given this renderer
			// and the pull sounds.
			LineRenderer line = rootLine.AddComponent<LineRenderer>();
			rootLine.SetActive(false);
			Roots roots = Add<Roots>(touch,
				("m_Root", line),
				("m_RootPullStartSFX", Clip("RootPullStart")),
				("m_RootPullLoopSFX", Clip("RootPullLoop")),
				("m_RootPullEndSFX", Clip("RootPullEnd")),
				("m_SnapBackSFX", Clip("RootSnapBack")),
				("m_PulledOutSFX", Clip("RootPulledOut")));
			List<AudioClip> sfx = new List<AudioClip>();
			// Two grow variants, each an inactive child with one auto-playing clip, plus one grow
			// sound per variant in the same order, so m_SFXs[i] goes with Grow(i + 1).
			for (int i = 0; i < 2; i++)
			{
				GameObject grow = new GameObject("Grow" + (i + 1));
				grow.transform.SetParent(weed.transform, false);
				Anim(grow, true, AnimClip("WeedGrow" + (i + 1), 1f));
				grow.SetActive(false);
				sfx.Add(Clip("WeedGrow" + (i + 1)));
			}
			Transform[] anchors = new Transform[2];
			// The root anchors sit at x -10 and 10 around the weed's origin.
			for (int i = 0; i < 2; i++)
			{
				anchors[i] = new GameObject("RootAnchor" + (i + 1)).transform;
				anchors[i].SetParent(weed.transform, false);
				anchors[i].localPosition = new Vector3(-10 + i * 20, 0, 0);
			}
			GameObject mound = new GameObject("DirtMound");
			mound.transform.SetParent(weed.transform, false);
			Transform zoomCenter = new GameObject("ZoomCenter").transform;
			zoomCenter.SetParent(weed.transform, false);
			zoomCenter.localPosition = new Vector3(0, 40, 0);
			Add<WeedEntity>(weed,
				("m_SFXs", sfx),
				("m_RootAnchors", anchors),
				("m_RootMinWidth", 2f),
				("m_RootMaxWidth", 6f),
				("m_Roots", roots),
				("m_DirtMound", mound),
				("m_ZoomCenter", zoomCenter));

			// The puff of smoke that covers a removed entity.
			GameObject puff = new GameObject("Puff");
			Resources.Register(PUFF_PREFAB, puff);
			// The puff's 0.6 s clip is its default and does not start by itself.
			Anim(puff, false, AnimClip("Puff", 0.6f));
		}
	}
}
