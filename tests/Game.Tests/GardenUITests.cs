/*
 * Drives the garden's interface by tapping and dragging at screen points taken from GardenUI and
 * by advancing the game clock with Program.Run. The static helpers read the chest's tray items as
 * a fresh list on every access. They place tray slot n at TRAY_FIRST_ITEM shifted along x by n
 * times TRAY_STEP, and open the tray with a tap on the chest button followed by half a second.
 * Each fact sets up what it needs, such as a bench added to the chest. It then checks views by
 * their ViewKey, entities through EntityManager, and saved data through DataManager or
 * PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using GameEnums;
using Host;
using PersistentData;
using UnityEngine;
using WorldMap.Entities;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The garden's interface: the home view, the treasure chest, hints, menus and store gating.
	/// </summary>
	public class GardenUITests : SceneTest
	{
		private static TreasureChestManager Chest
		{
			get { return TreasureChestManager.Instance; }
		}

		private static List<DecorativeItemScrollDataItem> TrayItems
		{
			// Cast throws InvalidCastException if any scroll component is not a
			// DecorativeItemScrollDataItem.
			get { return Chest.ScrollItemController.ScrollData.ComponentList.Cast<DecorativeItemScrollDataItem>().ToList(); }
		}

		private static void Tap(Vector2 screen)
		{
			Program.Tap(screen.x, screen.y);
		}

		private static Vector2 TrayItem(int index)
		{
			// For example, index 2 lands at TRAY_FIRST_ITEM.x plus twice TRAY_STEP, at the same y.
			return GardenUI.TRAY_FIRST_ITEM + new Vector2(GardenUI.TRAY_STEP * index, 0);
		}

		private static void OpenTray()
		{
			Tap(GardenUI.CHEST_BUTTON);
			Program.Run(0.5f);
		}

		[Fact]
		public void TheChestListsItsItemsAndAnEarnedOneDraggedOutIsPlacedAndSaved()
		{
			Chest.AddDecorativeItemData(DecorativeItemType.GUMDROP_BENCH);
			OpenTray();

			List<DecorativeItemScrollDataItem> items = TrayItems;
			// The added bench is the tray's first item, earned and draggable. The next three are
			// unlocked gifts not yet earned, and every item after them is locked.
			Assert.Equal("GumdropBench", items[0].ItemId);
			Assert.True(items[0].IsEarned && items[0].m_IsDraggable);
			Assert.All(items.Skip(1).Take(3), x => Assert.True(x.IsUnlocked && !x.IsEarned && !x.m_IsDraggable));
			Assert.All(items.Skip(4), x => Assert.True(!x.IsUnlocked && !x.m_IsDraggable));

			// A tap on an unearned gift shows its wish, which closes itself after a while.
			Tap(TrayItem(1));
			Assert.True(items[1].WishPopup.IsShowing);
			Program.Run(5.5f);
			Assert.False(items[1].WishPopup.IsShowing);

			Program.Drag(TrayItem(0).x, TrayItem(0).y, 300, 250);
			Program.Run(0.5f);

			// Single throws unless exactly one decoration entity exists.
			DecorativeItemEntity placed = EntityManager.Instance.GetEntitiesOfType<DecorativeItemEntity>().Single();
			Assert.Equal(DecorativeItemType.GUMDROP_BENCH, placed.DecorationType);
			Assert.True(placed.IsPlacedOnGarden);
			Assert.True(DataManager.Instance.DataExists<DecorativeItemEntityData>(placed));
			// Placing the bench takes it out of the chest, and the tray closes.
			Assert.False(Chest.ContainsDecorativeItem(DecorativeItemType.GUMDROP_BENCH));
			Assert.True(Chest.TreasureChestTrayPanel.IsHidden);
		}

		[Fact]
		public void ADecorationDroppedAboveTheSoilIsSnappedDownAndOneDroppedOnTheTrayGoesBackToTheChest()
		{
			Chest.AddDecorativeItemData(DecorativeItemType.GUMDROP_BENCH);
			OpenTray();

			Program.Drag(TrayItem(0).x, TrayItem(0).y, 500, 500);
			Program.Run(1f);
			DecorativeItemEntity placed = EntityManager.Instance.GetEntitiesOfType<DecorativeItemEntity>().Single();
			Assert.True(placed.IsPlacedOnGarden);
			// The snap keeps the base's offset as it was while the held item was enlarged (x1.25).
			Assert.Equal(GardenUI.SOIL_TOP + 40 * 0.25f, placed.GetFirstEntityComponent<CustomStaticAutoDepth>().RepositionTransform.position.y, 2);

			Vector3 screen = GardenScene.MainCamera.WorldToScreenPoint(placed.transform.position);
			// The bench is dragged from where it shows on screen down to (300, 60), onto the tray,
			// which is still open.
			Program.Drag(screen.x, screen.y, 300, 60);
			Program.Run(1f);
			Assert.Empty(EntityManager.Instance.GetEntitiesOfType<DecorativeItemEntity>());
			// Unity's == makes the destroyed entity compare equal to null.
			Assert.True(placed == null);
			Assert.True(Chest.ContainsDecorativeItem(DecorativeItemType.GUMDROP_BENCH));
		}

		[Fact]
		public void HintsAppearAfterTheirDelayAndStopOnTouch()
		{
			SwipeHint hand = Wiring.Get<SwipeHint>(HintController.Instance, "m_SwipeHint");
			// The saved first-tap-hint flag is already set when the fact starts.
			Assert.True(SaveManager.Instance.IsFirstTapHintSeen);

			// The garden's first tap hint waits 5 s.
			Program.Run(4f);
			Assert.False(hand.IsShowing);
			Program.Run(1.5f);
			Assert.True(hand.IsShowing);
			// The tap at (512, 600) hides the hand with no time step between.
			Tap(new Vector2(512, 600));
			Assert.False(hand.IsShowing);

			// A drag hint over the tray stops when the tray is touched.
			OpenTray();
			// This hint is shown by code rather than waited for. The hand is up 3.5 s later.
			HintController.Instance.ShowHint(HintController.eHintType.DRAG, Chest.DragHintTarget, Vector3.zero, eHintDirection.UP, null, true, true, 3f);
			Program.Run(3.5f);
			Assert.True(hand.IsShowing);
			Tap(TrayItem(0));
			Assert.False(hand.IsShowing);
		}

		[Fact]
		public void ATutorialStepsThroughTheTeacherPanelAndEndsShowingTheGardenUI()
		{
			// Builds a tutorial hierarchy by hand under an FTUX object. It holds a teacher panel
			// with a 0.3 s animation and a portrait, four anchors, and a tutorial whose only state
			// is WELCOME.
			GameObject root = Wiring.Object("FTUX");
			UIPanel teacher = Wiring.Add<UIPanel>(Wiring.Object("TeacherPanel", root.transform), ("m_AnimationDuration", 0.3f));
			Wiring.Add<CharacterPortrait>(Wiring.Object("Teacher", teacher.transform));
			Transform[] anchors = new Transform[4];
			// The anchors, at x -400, -700, 400 and 700, become the left, left hidden, right and
			// right hidden positions in the controller below.
			float[] x = { -400, -700, 400, 700 };
			for (int i = 0; i < anchors.Length; i++)
			{
				anchors[i] = Wiring.Object("Anchor" + i, root.transform).transform;
				anchors[i].position = new Vector3(x[i], 0, 0);
			}
			GameObject tutorialObject = Wiring.Object("Tutorial", root.transform);
			FTUXTutorial tutorial = Wiring.Add<FTUXTutorial>(tutorialObject, ("m_StartState", "WELCOME"));
			Wiring.Add<FTUXState>(Wiring.Object("Welcome", tutorialObject.transform)).StateId = "WELCOME";
			FTUXController controller = Wiring.Add<FTUXController>(root, ("m_Tutorials", new List<FTUXTutorial> { tutorial }), ("m_TeacherPanel", teacher),
				("m_LeftAnchor", anchors[0]), ("m_LeftHiddenPosition", anchors[1]), ("m_RightAnchor", anchors[2]), ("m_RightHiddenPosition", anchors[3]));
			Wiring.Load();
			UIPanel topPanel = Wiring.Get<UIPanel[]>(GardenUI.View, "m_UIPanels")[0];
			// The first of the home view's panels is hidden at once, so the end of the fact can
			// check that completing the tutorial shows it again.
			topPanel.Hide(0f, false);

			controller.InitController(GardenUI.View);
			Assert.Equal("WELCOME", tutorial.CurrentState.StateId);

			bool isShown = false;
			controller.ShowTeacherOnLeft(() => isShown = true);
			Program.Run(0.5f);
			Assert.True(isShown && !teacher.IsHidden);
			Assert.Same(anchors[0], teacher.transform.parent);
			controller.ShowTeacherOnRight();
			Program.Run(1f);
			Assert.Same(anchors[2], teacher.transform.parent);
			// Assert.Equal uses Vector3's IEquatable Equals, which compares each component
			// exactly, not the approximate ==.
			Assert.Equal(anchors[2].position, teacher.transform.position);
			// Already shown on the right: the callback runs at once.
			isShown = false;
			controller.ShowTeacherOnRight(() => isShown = true);
			Assert.True(isShown);

			controller.OnTutorialComplete();
			Program.Run(0.5f);
			// Completion counts one finished tutorial in the save and shows the top panel again.
			// It also destroys the controller, which then compares equal to null under Unity's ==.
			Assert.Equal(1, SaveManager.Instance.FTUXTutorialsCompleted);
			Assert.False(topPanel.IsHidden);
			Assert.True(controller == null);
		}

		[Fact]
		public void TheInfoMenuSwitchesTabsRatesThroughTheAgeGateAndResetsTheGame()
		{
			Chest.AddDecorativeItemData(DecorativeItemType.GUMDROP_BENCH);
			GardenScene.Garden.AddPlant(new Vector3(300, -200, 0), new SeedData { m_SeedType = eSeedType.MIXED, m_Fruit = eFruit.CHERRY, m_Treat = eTreat.DONUT });
			GardenScene.Garden.AddDecorativeItem(DecorativeItemBuilder.Instance.AddDecorationItem("Bench", "GumdropBench"));
			GardenScene.Garden.AddWeed(new Vector3(-300, -200, 0));
			// Two tutorials are marked completed so that the reset can be seen putting the count
			// back to 0.
			SaveManager.Instance.FTUXTutorialsCompleted = 2;
			Tap(GardenUI.INFO_BUTTON);
			Program.Run(0.5f);
			InfoView info = FlowManager.Instance.CurrentView as InfoView;
			Assert.True(info.transform.Find(eTabType.SETTINGS_TAB.ToString()).gameObject.activeSelf);
			// INFO_TABS is indexed by the tab enum's int value.
			Tap(GardenUI.INFO_TABS[(int)eTabType.FAQ_TAB]);
			Assert.True(info.transform.Find(eTabType.FAQ_TAB.ToString()).gameObject.activeSelf);
			Assert.False(info.transform.Find(eTabType.SETTINGS_TAB.ToString()).gameObject.activeSelf);
			Tap(GardenUI.INFO_TABS[(int)eTabType.SETTINGS_TAB]);

			Tap(GardenUI.SETTINGS_RATE);
			Program.Run(0.5f);
			Assert.Equal("AGE_GATE_POPUP", FlowManager.Instance.CurrentView.ViewKey);
			Assert.False(RateThisAppManager.Instance.HasRated);
			// Confirming the age gate marks the app as rated and returns to the info view.
			Tap(GardenUI.POPUP_CONFIRM);
			Program.Run(0.5f);
			Assert.True(RateThisAppManager.Instance.HasRated);
			Assert.Same(info, FlowManager.Instance.CurrentView);

			Tap(GardenUI.SETTINGS_RESET);
			Program.Run(0.5f);
			Assert.Equal("RESET_POPUP", FlowManager.Instance.CurrentView.ViewKey);
			// The popup's backdrop takes the touches beside its buttons: the menu below and the
			// garden get none.
			Tap(GardenUI.SETTINGS_RATE);
			// Neither the tap on the rate button nor the tap at (512, 75) changes the current view
			// or creates a plantable location.
			Tap(new Vector2(512, 75));
			Program.Run(0.5f);
			Assert.Equal("RESET_POPUP", FlowManager.Instance.CurrentView.ViewKey);
			Assert.Empty(Object.FindObjectsOfType<PlantableLocationEntity>());
			// Confirming empties the chest's treasure data and sets the completed tutorial count
			// to 0, then shows a message box.
			Tap(GardenUI.POPUP_CONFIRM);
			Program.Run(0.5f);
			Assert.Equal("MESSAGE_BOX_POPUP", FlowManager.Instance.CurrentView.ViewKey);
			Assert.Empty(Chest.TreasureData);
			Assert.Equal(0, SaveManager.Instance.FTUXTutorialsCompleted);
			Tap(GardenUI.POPUP_CLOSE);
			Tap(GardenUI.INFO_CLOSE);
			Program.Run(0.5f);
			Assert.Same(GardenUI.View, FlowManager.Instance.CurrentView);
			Assert.False(PauseManager.Instance.IsPaused);

			// The garden shown and saved (the info menu saves it as it opens) is the reset one.
			System.Predicate<Entity> gardenItem = x => x is PlantEntity || x is DecorativeItemEntity || x is WeedEntity;
			Assert.DoesNotContain(EntityManager.Instance.Entities, gardenItem);
			Tap(GardenUI.INFO_BUTTON);
			Program.Run(0.5f);
			Tap(GardenUI.INFO_CLOSE);
			Program.Run(0.5f);
			// After Restart and Program.Start, neither garden items nor chest data come back.
			Restart();
			Program.Start();
			Assert.DoesNotContain(EntityManager.Instance.Entities, gardenItem);
			Assert.Empty(Chest.TreasureData);
		}

		[Fact]
		public void ThePrivacyPageShowsTheOfflinePopupAndTheGardenSavesWhenTheAppPauses()
		{
			// The privacy button opens a message box and hides the chest panel, and closing the
			// message box brings both back.
			Tap(GardenUI.PRIVACY_BUTTON);
			Program.Run(0.5f);
			Assert.Equal("MESSAGE_BOX_POPUP", FlowManager.Instance.CurrentView.ViewKey);
			Assert.True(GardenUI.View.TreasureChestPanel.IsHidden);
			Tap(GardenUI.POPUP_CLOSE);
			Program.Run(0.5f);
			Assert.Same(GardenUI.View, FlowManager.Instance.CurrentView);
			Assert.False(GardenUI.View.TreasureChestPanel.IsHidden);

			// The keys are deleted first, so finding them after the pause shows that the pause
			// itself wrote them.
			PlayerPrefs.DeleteAll();
			Engine.SetApplicationPaused(true);
			Assert.True(PlayerPrefs.HasKey("WISHES"));
			Assert.True(PlayerPrefs.HasKey(DataManager.DATA_SAVE_KEY));
		}

		[Fact]
		public void ALockedItemLeadsToTheStoreAndAPurchaseUnlocksTheTray()
		{
			OpenTray();
			// FindIndex gives -1 if no tray item is MarshmallowBridge, and indexing TrayItems with
			// -1 then throws.
			int locked = TrayItems.FindIndex(x => x.ItemId == "MarshmallowBridge");
			Assert.False(TrayItems[locked].IsUnlocked);

			// The first tap shows what the item wants; the second leads to the store banner.
			Tap(TrayItem(locked));
			Assert.True(TrayItems[locked].WishPopup.IsShowing);
			Tap(TrayItem(locked));
			Program.Run(0.5f);
			Assert.Equal("STORE_BANNER_POPUP", FlowManager.Instance.CurrentView.ViewKey);
			Tap(GardenUI.POPUP_CLOSE);
			Program.Run(0.5f);

			// A successful purchase of the unlock-all product is raised directly, without going
			// through the store banner.
			InAppStore.Instance.RaisePurchaseSucceededForTest(CandyGardenLockableItem.UNLOCK_ALL_PRODUCT_ID);
			Assert.All(TrayItems, x => Assert.True(x.IsUnlocked));
			DecorativeItemScrollDataItem granted = TrayItems.Single(x => x.ItemId == "MarshmallowBridge");
			// The bridge is not only unlocked but also earned and draggable.
			Assert.True(granted.IsEarned && granted.m_IsDraggable);
		}
	}
}
