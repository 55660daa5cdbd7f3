using System.Collections.Generic;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Grid;
using static Host.Wiring;

namespace Host
{
	/// <summary>
	/// Builds what the garden scene would hold, with the game's own classes and the fields the scene
	/// sets, and registers the prefabs the game loads by path.
	/// </summary>
	public static class GardenScene
	{
		public const int GUI_LAYER = 8, DRAGGABLE_ITEM_LAYER = 9, SPRINKLE_LAYER = 10, UI_LAYER = 5;

		/// <summary>
		/// The garden's camera (the world map camera, tagged MainCamera), the GUI camera, and the
		/// app's own main camera that the garden view turns off while it shows.
		/// </summary>
		public static UnityEngine.Camera MainCamera, GUICamera, AppCamera;
		public static GardenManager Garden;
		public static CustomCameraContext CameraContext;

		public static void Build()
		{
			Screen.width = 1024;
			Screen.height = 768;
			BuildCameras();
			BuildTouch();
			BuildWorldMap();
			BuildGarden();
			GardenSky.Build();
			GardenBackground.Build();
			GardenPlants.Build();
			GardenCustomization.Build();
			Set(GardenSky.ScriptedEvents, ("m_PlantableColliderEntity", GardenCustomization.Soil));
			GardenUI.Build();
			Load();
		}

		/// <summary>
		/// Loads the garden scene anew, as coming back to it from another scene does in Unity: every
		/// scene object goes, what is saved and the game's plain objects stay, and the new scene's
		/// flow opens the garden from the view that was left.
		/// </summary>
		public static void Reload(string fromViewKey)
		{
			Engine.UnloadScene();
			Build();
			Set(FlowManager.Instance, ("m_StartFromKey", fromViewKey));
		}

		private static void BuildCameras()
		{
			LayerMask.Register(GUI_LAYER, "GUI");
			LayerMask.Register(DRAGGABLE_ITEM_LAYER, "DraggableItemLayer");
			LayerMask.Register(SPRINKLE_LAYER, "Sprinkle");
			int uiLayers = (1 << UI_LAYER) | (1 << GUI_LAYER) | (1 << DRAGGABLE_ITEM_LAYER) | (1 << SPRINKLE_LAYER);

			GameObject appCameraObject = Object("App Camera");
			AppCamera = Add<UnityEngine.Camera>(appCameraObject);
			AppCamera.cullingMask = 0;
			Add<AudioListener>(appCameraObject);

			GameObject cameraObject = Object("Garden Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.transform.position = new Vector3(0, 0, -1000);
			MainCamera = Add<UnityEngine.Camera>(cameraObject);
			MainCamera.orthographicSize = 384;
			MainCamera.cullingMask = ~uiLayers;
			Add<AudioListener>(cameraObject).enabled = false;

			GameObject guiObject = Object("GUI Camera");
			guiObject.transform.position = new Vector3(0, 0, -1000);
			GUICamera = Add<UnityEngine.Camera>(guiObject);
			GUICamera.orthographicSize = 384;
			GUICamera.cullingMask = uiLayers;
			GUICamera.depth = 1;

			GameObject manager = Object("CameraManager");
			// The garden's camera zooms in, not out: its other size is the customization's close-up.
			CustomCameraContext context = CameraContext = Add<CustomCameraContext>(manager,
				("m_ZoomedOutOrthographicSize", 62f),
				("m_ParallaxLayers", new List<ParallaxLayer>()),
				("m_ItemsToReposition", new List<WorldMap.Input.WorldMapRepositioner>()));
			Add<CustomCameraManager>(manager, ("m_Context", (Context)context), ("m_Camera", MainCamera), ("m_GUICamera", GUICamera), ("m_MainCamera", AppCamera));
			State<WorldMap.Camera.LoadingState>(manager, "m_CameraStateId", "LOADING_STATE");
			State<WorldMap.Camera.SnapToPositionState>(manager, "m_CameraStateId", "SNAPTOPOSITION_STATE");
			State<WorldMap.Camera.AnimationState>(manager, "m_CameraStateId", "ANIMATION_STATE");
			State<WorldMap.Camera.MoveToPositionState>(manager, "m_CameraStateId", "MOVETOPOSITION_STATE");
			State<WorldMap.Camera.FollowObjectState>(manager, "m_CameraStateId", "FOLLOWOBJECT_STATE");
			State<WorldMap.Camera.FollowPathState>(manager, "m_CameraStateId", "FOLLOWPATH_STATE");
		}

		private static void BuildTouch()
		{
			Object("TouchInput", null, typeof(TouchManager));

			GameObject manager = Object("TouchManager");
			WorldMap.Touch.TouchContext context = Add<WorldMap.Touch.TouchContext>(manager);
			// The ground: a collider under every touch that does not follow the finger.
			GameObject ground = Object("Ground", manager.transform);
			Add<BoxCollider>(ground).size = new Vector3(100000, 100000, 1);
			WorldMap.Touch.TouchableCollider touchable = Add<WorldMap.Touch.TouchableCollider>(ground,
				("m_IsDraggable", false), ("m_TargetCamera", MainCamera));
			Add<WorldMap.Touch.TouchManager>(manager, ("m_Context", context), ("m_TouchableCollider", touchable));
			State<WorldMap.Touch.LoadingState>(manager, "m_TouchStateId", "LOADING_STATE");
			State<WorldMap.Touch.BlockState>(manager, "m_TouchStateId", "BLOCK_STATE");
			State<CustomSelectionState>(manager, "m_TouchStateId", "SELECTION_STATE");
			State<WorldMap.Touch.CustomCameraDragState>(manager, "m_TouchStateId", "CAMERADRAG_STATE");
			State<WorldMap.Touch.PinchZoomState>(manager, "m_TouchStateId", "PINCHZOOM_STATE");
			State<WorldMap.Touch.EntityDragState>(manager, "m_TouchStateId", "ENTITYDRAG_STATE");
			State<WorldMap.Touch.PathState>(manager, "m_TouchStateId", "PATH_STATE");
		}

		private static void BuildWorldMap()
		{
			Add<WorldMap.WorldMapManager>(Object("WorldMapManager"), ("m_WorldMapSize", new Rect(0, 0, 1024 * 8, 768 * 2)));
			Add<EntityManager>(Object("EntityManager"));
		}

		private static void BuildGarden()
		{
			Add<ConfigurationManager>(Object("ConfigurationManager"));
			Add<AudioManager>(Object("AudioManager"));
			Add<VOController>(Object("VOController"));
			Add<InactivityVOController>(Object("InactivityVOController"));
			Add<ThoughtBubbleManager>(Object("ThoughtBubbleManager"));

			GameObject garden = Object("Garden");
			Transform plants = Object("Plants", garden.transform).transform;
			Transform decorations = Object("Decorations", garden.transform).transform;
			CloudManager clouds = Add<CloudManager>(Object("Clouds", garden.transform));
			Garden = Add<GardenManager>(garden,
				("m_PlantContainer", plants),
				("m_DecorativeContainer", decorations),
				("m_CloudManager", clouds),
				("m_Initializers", new List<Initializer>()),
				("m_FadeEntities", new List<Entity>()));
		}

		/// <summary>
		/// A state on its own child of the context, with the id field its class reads.
		/// </summary>
		public static T State<T>(GameObject context, string idField, string id) where T : Component
		{
			return Add<T>(Object(id, context.transform), (idField, id));
		}
	}
}
