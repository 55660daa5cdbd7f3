using System;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;
using WorldMap.Grid;
using static Host.Wiring;

namespace Host
{
	/// <summary>
	/// The garden scene's interface: the flow and its views, panels, trays and hints. Interface
	/// objects sit on the UI layer, seen by the GUI camera: a screen pixel (x, y) is the GUI point
	/// (x - 512, y - 384).
	/// </summary>
	public static class GardenUI
	{
		// Screen positions of the buttons (pixels).
		public static readonly Vector2 INFO_BUTTON = new Vector2(60, 708);
		public static readonly Vector2 PRIVACY_BUTTON = new Vector2(160, 708);
		public static readonly Vector2 CHEST_BUTTON = new Vector2(70, 70);
		/// <summary>
		/// The tray's first entry; the next ones follow every TRAY_STEP pixels to the right.
		/// </summary>
		public static readonly Vector2 TRAY_FIRST_ITEM = new Vector2(200, 70);
		public const float TRAY_STEP = TRAY_ITEM_SIZE + TRAY_PADDING;
		/// <summary>
		/// Wish popups show this far above their tray entry.
		/// </summary>
		public const float WISH_POPUP_HEIGHT = 130;
		// Popups: confirm (OK, SUCCESS) and refuse (CANCEL, FAIL) buttons, and CLOSE.
		public static readonly Vector2 POPUP_CONFIRM = new Vector2(412, 300);
		public static readonly Vector2 POPUP_REFUSE = new Vector2(612, 300);
		public static readonly Vector2 POPUP_CLOSE = new Vector2(512, 200);
		// The info menu: its close button, tab buttons (in eTabType order) and the settings tab's buttons.
		public static readonly Vector2 INFO_CLOSE = new Vector2(960, 700);
		public static readonly Vector2[] INFO_TABS = { new Vector2(300, 600), new Vector2(512, 600), new Vector2(724, 600) };
		public static readonly Vector2 SETTINGS_RATE = new Vector2(412, 450);
		public static readonly Vector2 SETTINGS_RESET = new Vector2(612, 450);
		// The rate popup's rate button.
		public static readonly Vector2 RATE_BUTTON = new Vector2(512, 450);

		/// <summary>
		/// World heights of the soil's top (where a decoration dropped above the soil is snapped
		/// down to) and of the top of the area above it where that is done.
		/// </summary>
		public static readonly float SOIL_TOP = GardenCustomization.SOIL.yMax;
		public const float DECORATION_AREA_TOP = 200;

		private const float TRAY_ITEM_SIZE = 110, TRAY_PADDING = 10;
		private const string VIEWS_PATH = "Prefabs/Views/";
		/// <summary>
		/// How far in front of the garden's interface the views stand: the info menu, eating and the
		/// gift payoff open over the garden, the popups over those, the age gate over the rate popup.
		/// </summary>
		public const float VIEW_DEPTH = -100, POPUP_DEPTH = -200, AGE_GATE_DEPTH = -300;

		/// <summary>
		/// Items a purchase grants at once: they have no wish to earn them by.
		/// </summary>
		private static readonly string[] FREE_ITEMS = { "MarshmallowBridge", "IceCreamStand", "ChocolateWindmill" };

		public static GardenView View;

		public static void Build()
		{
			BuildFlow();
			BuildGardenView();
			BuildHints();
			BuildGardenAreas();
			BuildPopups();
			BuildDecorations();
		}

		#region Scene
		private static void BuildFlow()
		{
			Add<FlowManager>(Object("FlowManager"));
		}

		/// <summary>
		/// The home view: a top panel (info and privacy buttons) and the chest panel (chest button
		/// and tray), both starting hidden until the view shows its UI.
		/// </summary>
		private static void BuildGardenView()
		{
			GameObject root = Object("GardenView");

			UIPanel topPanel = Panel("TopPanel", root.transform, new Vector3(0, 300, 0));
			Button("InfoButton", topPanel.transform, INFO_BUTTON, new Vector2(80, 80), "GO_TO_INFO_MENU");
			UIButton privacyButton = Button("PrivacyPolicyButton", topPanel.transform, PRIVACY_BUTTON, new Vector2(80, 80));

			UIPanel chestPanel = Panel("TreasureChestPanel", root.transform, new Vector3(0, -300, 0));
			UIButton chestButton = Button("OpenTreasureChestButton", chestPanel.transform, CHEST_BUTTON, new Vector2(100, 100));
			Add<AlriLix>(chestButton.gameObject, ("m_SpriteName", "Treasure"));
			PulseHint newItemPulse = Add<PulseHint>(chestButton.gameObject);

			UIPanel trayShade = Panel("TrayShade", chestPanel.transform, new Vector3(0, -300, 0));
			UIPanel tray = Panel("Tray", chestPanel.transform, new Vector3(0, -300, 0));
			TreasureChestScrollItemController scroll = BuildTray(tray.transform);

			// The manager and its thresholds stay put while the panels slide.
			GameObject manager = Object("TreasureChestManager", root.transform);
			Transform dragHintTarget = Object("DragHintTarget", manager.transform).transform;
			dragHintTarget.position = Gui(TRAY_FIRST_ITEM);
			Transform showThreshold = Object("TrayShowThreshold", manager.transform).transform;
			showThreshold.position = Gui(new Vector2(512, 220));
			// A decoration let go over the soil's lower half, where the tray lies, goes back to the chest.
			Transform deletionThreshold = Object("TrayDeletionThreshold", manager.transform).transform;
			deletionThreshold.position = new Vector3(0, GardenCustomization.SOIL.center.y, 0);
			GameObject puff = Object("ChestPuff", manager.transform);
			Animation puffAnimation = Add<Animation>(puff);
			puffAnimation.AddClip(new AnimationClip("Puff", 0.5f), "Puff");
			puffAnimation.clip = puffAnimation.GetClip("Puff");
			puffAnimation.playAutomatically = false;
			puff.SetActive(false);
			Add<TreasureChestManager>(manager,
				("m_TreasureChestAllComponentsPanel", chestPanel),
				("m_TreasureChestUIPanel", tray),
				("m_TreasureChestSubUIPanel", trayShade),
				("m_TreasureChestScrollitemController", scroll),
				("m_OpenTreasureChestButton", chestButton.gameObject),
				("m_NewItemPulseHint", newItemPulse),
				("m_DragHintTarget", dragHintTarget),
				("m_PuffAnimation", puffAnimation),
				("m_TrayShowThreshold", showThreshold),
				("m_TrayDeletionThreshold", deletionThreshold));

			View = Add<GardenView>(root,
				("m_OpenTreasureChestButton", chestButton),
				("m_UIPanels", new UIPanel[] { topPanel }),
				("m_TreasureChestButtonPanel", chestPanel),
				("m_PrivacyPolicyButton", privacyButton));

			SetLayer(root, GardenScene.UI_LAYER);
		}

		/// <summary>
		/// The chest's scroll list: one entry per decoration, as a gift box until earned, with a
		/// wish popup above it.
		/// </summary>
		private static TreasureChestScrollItemController BuildTray(Transform tray)
		{
			GameObject scrollObject = Object("TrayScroll", tray);
			scrollObject.transform.position = Gui(TRAY_FIRST_ITEM);
			// The tray's area, from the chest button to the right edge of the screen.
			BoxCollider area = Add<BoxCollider>(scrollObject);
			area.center = new Vector3((1024 - TRAY_FIRST_ITEM.x) / 2 - 60, 0, 0);
			area.size = new Vector3(1024 - TRAY_FIRST_ITEM.x + 120, 130, 1);

			GameObject dataObject = Object("TrayItems", tray);
			dataObject.transform.position = Gui(new Vector2(512, -200));
			DecorativeItemScrollData data = Add<DecorativeItemScrollData>(dataObject, ("m_FreeItems", FREE_ITEMS));

			TreasureChestTrayController trayController = Add<TreasureChestTrayController>(scrollObject, ("m_ScrollData", (ScrollData)data));
			DecorativeItemContainerManager containers = Add<DecorativeItemContainerManager>(scrollObject);

			foreach (GameEnums.DecorativeItemType type in Enum.GetValues(typeof(GameEnums.DecorativeItemType)))
			{
				BuildTrayItem(dataObject.transform, data, type);
			}

			TreasureChestScrollItemController scroll = Add<TreasureChestScrollItemController>(scrollObject,
				("m_ScrollData", (ScrollData)data),
				("m_ItemManager", (ItemManager)trayController),
				("m_ItemContainersManager", (DraggableItemContainerManager)containers),
				("m_Padding_4_3", TRAY_PADDING));
			Add<ScrollTouchController>(scrollObject, ("m_ScrollItemController", (ScrollItemController)scroll));
			return scroll;
		}

		private static void BuildTrayItem(Transform parent, DecorativeItemScrollData data, GameEnums.DecorativeItemType type)
		{
			string assetName = type.ToString().EnumToAssetName();
			GameObject item = Object(assetName, parent);

			GameObject visual = Object("Visual", item.transform);
			BoxCollider size = Add<BoxCollider>(visual);
			size.size = new Vector3(TRAY_ITEM_SIZE, TRAY_ITEM_SIZE, 1);
			AlriLix sprite = Add<AlriLix>(Object("sprite", visual.transform));
			GameObject giftBox = Object("GiftBox", visual.transform);
			Add<MeshRenderer>(giftBox);
			Add<AlriLix>(giftBox);
			GameObject giftBow = Object("GiftBow", visual.transform);
			Add<MeshRenderer>(giftBow);
			Add<AlriLix>(giftBow);

			GameObject popupObject = Object("WishPopup", visual.transform);
			GameObject bubble = Object("Bubble", popupObject.transform);
			bubble.transform.localPosition = new Vector3(0, WISH_POPUP_HEIGHT, 0);
			Add<BoxCollider>(bubble).size = new Vector3(120, 120, 1);
			AlriLix fruit = Add<AlriLix>(Object("Fruit", bubble.transform));
			AlriLix character = Add<AlriLix>(Object("Character", bubble.transform));
			MultipleTreatsSeedColorRamp seedIcon = Add<MultipleTreatsSeedColorRamp>(Object("Seed", bubble.transform),
				("m_Treats", new GameObject[0]), ("m_ColorRampObjects", new List<Renderer>()));
			UIButton popupButton = Add<UIButton>(bubble);

			DecorativeItemScrollDataItem dataItem = Add<DecorativeItemScrollDataItem>(item,
				("m_DecorativeType", type),
				("m_ItemId", assetName),
				("m_ToBeDisplayed", visual),
				("m_ItemCollider", (Collider)size),
				("m_Sprite", sprite),
				("m_GiftBox", (Renderer)giftBox.GetComponent<MeshRenderer>()),
				("m_GiftBow", (Renderer)giftBow.GetComponent<MeshRenderer>()),
				("m_ScrollData", (ScrollData)data));
			DecorativeItemWishPopup popup = Add<DecorativeItemWishPopup>(popupObject,
				("m_PopupContainer", bubble),
				("m_PopupButton", popupButton),
				("m_MixedSeedIcon", seedIcon),
				("m_FruitSprite", fruit),
				("m_CharacterSprite", character),
				("m_Item", dataItem));
			Set(dataItem, ("m_WishPopup", popup));
			Set(popupButton, ("m_SerializedObservers", new List<MonoBehaviour> { popup }));
		}

		/// <summary>
		/// The hint hand and the touch detector that stops a hint: a button with no collider is
		/// under every touch, and lets the touch go on to what lies below.
		/// </summary>
		private static void BuildHints()
		{
			GameObject root = Object("HintController");
			GameObject swipe = Object("SwipeHint", root.transform);
			Add<AlriLix>(Object("Hand", swipe.transform), ("m_SpriteName", "Hand"));
			SwipeHint swipeHint = Add<SwipeHint>(swipe);
			UIButton detector = Add<UIButton>(Object("TouchDetector", root.transform), ("m_SwallowTouches", false));
			Add<HintController>(root,
				("m_SwipeHint", swipeHint),
				("m_TouchDetector", detector),
				("m_CameraTransform", GardenScene.GUICamera.transform),
				("m_SunTransform", GardenSky.Sun.transform),
				("m_CloudTransform", GardenSky.Clouds[0].transform));
			SetLayer(root, GardenScene.UI_LAYER);
		}

		/// <summary>
		/// Where decorations may be dropped beside the soil: the area above it, and the soil's top
		/// line that one dropped there is snapped down to.
		/// </summary>
		private static void BuildGardenAreas()
		{
			GardenManager garden = GardenScene.Garden;
			Transform anchor = Object("MaxDecorativeItemHeight", garden.transform).transform;
			anchor.position = new Vector3(0, SOIL_TOP, 0);
			Set(garden, ("m_DecorativeItemCollider", Area("DecorativeArea", garden.transform, GardenCustomization.SOIL.yMin, DECORATION_AREA_TOP)),
				("m_MaxDecorativeItemHeightAnchor", anchor));
		}

		private static PolygonCollider2D Area(string name, Transform parent, float bottom, float top)
		{
			PolygonCollider2D area = Add<PolygonCollider2D>(Object(name, parent));
			area.points = new Vector2[] { new Vector2(-4096, bottom), new Vector2(-4096, top), new Vector2(8192, top), new Vector2(8192, bottom) };
			return area;
		}
		#endregion

		#region Views
		/// <summary>
		/// The views the flow opens from the home view's menus; their buttons act through their
		/// flow action keys.
		/// </summary>
		private static void BuildPopups()
		{
			BuildInfoMenu();

			GameObject reset = Prefab("ResetPopupView");
			Button("OkButton", reset.transform, POPUP_CONFIRM, new Vector2(150, 80), "OK");
			Button("CancelButton", reset.transform, POPUP_REFUSE, new Vector2(150, 80), "CANCEL");
			Add<View>(reset);

			GameObject ageGate = Prefab("AgeGatePopupView");
			Button("SuccessButton", ageGate.transform, POPUP_CONFIRM, new Vector2(150, 80), "SUCCESS");
			Button("FailButton", ageGate.transform, POPUP_REFUSE, new Vector2(150, 80), "FAIL");
			Add<View>(ageGate);

			GameObject messageBox = Prefab("MessageBoxPopupView");
			Button("CloseButton", messageBox.transform, POPUP_CLOSE, new Vector2(150, 80), "CLOSE");
			Add<View>(messageBox);

			GameObject storeBanner = Prefab("StoreBannerPopupView");
			Button("CloseButton", storeBanner.transform, POPUP_CLOSE, new Vector2(150, 80), "CLOSE");
			Add<View>(storeBanner);

			GameObject rate = Prefab("RateThisAppPopupView");
			UIButton rateButton = Button("RateButton", rate.transform, RATE_BUTTON, new Vector2(150, 80));
			Button("LaterButton", rate.transform, POPUP_CLOSE, new Vector2(150, 80), "CLOSE");
			Add<CustomRateThisAppView>(rate, ("m_RateButton", rateButton));

			GameObject eating = Prefab("EatingView");
			Add<EatingView>(eating, ("m_GardenButton", Button("GardenButton", eating.transform, POPUP_CLOSE, new Vector2(150, 80))));

			foreach (GameObject view in new[] { reset, ageGate, messageBox, storeBanner, rate, eating })
			{
				SetLayer(view, GardenScene.UI_LAYER);
				view.transform.position = new Vector3(0, 0, view == eating ? VIEW_DEPTH : view == ageGate ? AGE_GATE_DEPTH : POPUP_DEPTH);
			}
		}

		/// <summary>
		/// The info menu: settings (rate, reset), credits and help tabs.
		/// </summary>
		private static void BuildInfoMenu()
		{
			GameObject info = Prefab("InfoMenuView");
			Button("CloseButton", info.transform, INFO_CLOSE, new Vector2(80, 80), "CLOSE");
			UIButton[] tabButtons = new UIButton[INFO_TABS.Length];
			GameObject[] tabContents = new GameObject[INFO_TABS.Length];
			string[] tabNames = Enum.GetNames(typeof(eTabType));
			for (int i = 0; i < INFO_TABS.Length; i++)
			{
				tabButtons[i] = Button(tabNames[i] + "Button", info.transform, INFO_TABS[i], new Vector2(180, 60));
				tabContents[i] = Object(tabNames[i], info.transform);
			}
			UIButton rateButton = Button("RateThisAppButton", tabContents[0].transform, SETTINGS_RATE, new Vector2(150, 80));
			UIButton resetButton = Button("ResetGameButton", tabContents[0].transform, SETTINGS_RESET, new Vector2(150, 80));
			Add<CustomSettingsTabView>(tabContents[0], ("m_RateThisAppButton", rateButton), ("m_ResetGame", resetButton));
			Add<CustomInfoMenuView>(info, ("m_TabButtons", tabButtons), ("m_TabContents", tabContents));
			SetLayer(info, GardenScene.UI_LAYER);
			info.transform.position = new Vector3(0, 0, VIEW_DEPTH);
		}

		/// <summary>
		/// A view prefab, registered under its path before its scripts are added, with its backdrop.
		/// </summary>
		private static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			Resources.Register(VIEWS_PATH + name, prefab);
			Backdrop(prefab);
			return prefab;
		}

		/// <summary>
		/// What a view or popup prefab holds so that only the open view is touched: a full-screen
		/// backdrop behind its own buttons and canvases, that swallows the touches they don't take.
		/// Each view stands in front of the views it opens over (VIEW_DEPTH and after), so its
		/// backdrop also covers their buttons.
		/// </summary>
		public static void Backdrop(GameObject view, TouchHandler.Priority priority = TouchHandler.Priority.Interface6)
		{
			GameObject backdrop = Object("Backdrop", view.transform);
			backdrop.layer = view.layer;
			backdrop.transform.localPosition = new Vector3(0, 0, 1);
			Add<BoxCollider>(backdrop).size = new Vector3(1024, 768, 1);
			Add<UIButton>(backdrop, ("m_TouchPriority", priority));
		}
		#endregion

		#region Decorations
		/// <summary>
		/// One prefab per decoration.
		/// </summary>
		private static void BuildDecorations()
		{
			foreach (GameEnums.DecorativeItemType type in Enum.GetValues(typeof(GameEnums.DecorativeItemType)))
			{
				string assetName = type.ToString().EnumToAssetName();
				GameObject prefab = new GameObject(assetName);
				Resources.Register(DecorativeItemBuilder.DECORATION_PATH_PREFIX + assetName, prefab);

				AlriLix visual = Add<AlriLix>(Object("Visual", prefab.transform), ("m_SpriteName", assetName));
				GameObject shadow = Object("Shadow", prefab.transform);
				Add<AlriLix>(shadow, ("m_SpriteName", "Shadow"));
				GameObject particles = Object("DragParticles", prefab.transform);
				Add<ParticleSystem>(particles);
				particles.SetActive(false);
				// The decoration stands on its base: its depth and its placing are measured there.
				Transform foot = Object("Base", prefab.transform).transform;
				foot.localPosition = new Vector3(0, -40, 0);

				Add<BoxCollider2D>(prefab).size = new Vector2(100, 100);
				Add<WorldMap.Entities.Components.Touchable>(prefab);
				Add<CustomStaticAutoDepth>(prefab, ("m_RepositionTransform", foot));
				Add<DecorativeItemEntity>(prefab,
					("m_DecorativeType", type),
					("m_MainVisual", visual),
					("m_PlacedSpriteName", assetName),
					("m_DraggedSpriteName", assetName),
					("m_Shadow", shadow),
					("m_ParticleSystemDrag", particles));
			}
		}
		#endregion

		#region Helpers
		/// <summary>
		/// The GUI point of a screen pixel.
		/// </summary>
		public static Vector3 Gui(Vector2 screen)
		{
			return new Vector3(screen.x - 512, screen.y - 384, 0);
		}

		/// <summary>
		/// A panel that starts hidden, displaced by the offset.
		/// </summary>
		private static UIPanel Panel(string name, Transform parent, Vector3 hiddenOffset)
		{
			return Add<UIPanel>(Object(name, parent), ("m_HiddenPositionDiff", hiddenOffset), ("m_HideOnStart", true), ("m_AnimationDuration", 0.3f));
		}

		private static UIButton Button(string name, Transform parent, Vector2 screen, Vector2 size, string flowActionKey = null)
		{
			GameObject go = Object(name, parent);
			go.transform.position = Gui(screen);
			Add<BoxCollider>(go).size = new Vector3(size.x, size.y, 1);
			return Add<UIButton>(go, ("m_FlowActionKey", flowActionKey));
		}

		private static void SetLayer(GameObject go, int layer)
		{
			go.layer = layer;
			foreach (Transform child in go.transform)
			{
				SetLayer(child.gameObject, layer);
			}
		}
		#endregion
	}
}
