/*
 * Drives the garden scene through simulated taps, finger moves and timed runs to check the flow
 * from bare soil to a planted seed. A tap on the soil digs a hole, which disappears if left alone
 * and opens the customization view if tapped again. There a treat and then a fruit are dragged
 * from their trays onto the hole, and the dirt patches are pulled in. DigHole works in main-camera
 * screen coordinates, while DragBag and the dirt drags map positions through the GUI camera. Each
 * input is followed by Program.Run so animations and state changes advance before the asserts.
 */
using System.Linq;
using Host;
using UnityEngine;
using WorldMap.Entities;
using Xunit;

namespace Game.Tests
{
	public class PlantingTests : SceneTest
	{
		private static Vector2 ScreenOf(Vector3 world)
		{
			return GardenScene.MainCamera.WorldToScreenPoint(world);
		}

		private static PlantableLocationEntity DigHole(float x, out Vector2 screen)
		{
			// The tap lands on the soil's vertical centre at the given world x.
			screen = ScreenOf(new Vector3(x, GardenCustomization.SOIL.center.y, 0));
			Program.Tap(screen.x, screen.y);
			// The hole is taken as the last PlantableLocationEntity under the soil, so this relies
			// on each dig adding one at the end.
			return GardenCustomization.Soil.GetComponentsInChildren<PlantableLocationEntity>().Last();
		}

		[Fact]
		public void ATapOnTheSoilDigsAHoleThatExpiresOrOpensCustomization()
		{
			PlantableLocationEntity left = DigHole(-200, out _);
			Assert.Contains(left, EntityManager.Instance.Entities);
			Assert.True(left.GetComponentInChildren<Animation>().IsPlaying("HoleAppearing"));
			// Left untouched for 21.5 seconds, the hole expires; Unity's overloaded == then
			// reports the destroyed component as null.
			Program.Run(21.5f);
			Assert.True(left == null);

			// x = 200 puts this hole on the opposite side from the first one at -200.
			PlantableLocationEntity hole = DigHole(200, out Vector2 screen);
			Program.Run(1f);
			Program.Tap(screen.x, screen.y);
			Program.Run(1f);
			Assert.IsType<CustomizationView>(FlowManager.Instance.CurrentView);
		}

		private static Vector2 GUIScreenOf(Vector3 world)
		{
			return GardenScene.GUICamera.WorldToScreenPoint(world);
		}

		private static PlantingContext OpenPlanting()
		{
			DigHole(200, out Vector2 screen);
			Program.Run(1f);
			Program.Tap(screen.x, screen.y);
			// After three seconds the view is expected to hold a PlantingContext; if it does not,
			// the caller gets null.
			Program.Run(3f);
			return FlowManager.Instance.CurrentView.GetComponentInChildren<PlantingContext>();
		}

		/// <summary>
		/// Drags the tray's entry up onto the hole.
		/// </summary>
		private static void DragBag(SeedTrayController tray, string itemId, PlantingContext planting, float offsetX = 0)
		{
			GameObject container = tray.ScrollItemController.ItemContainers.First(x => x.GetComponent<ItemContainer>().m_ItemId == itemId);
			Vector2 from = GUIScreenOf(container.transform.position);
			// offsetX moves only the release point sideways, for example 60 screen units to the
			// right to drop at the hole's edge.
			Vector2 to = GUIScreenOf(planting.m_PlantableLocation.Center) + new Vector2(offsetX, 0);
			// Up out of the tray first, then over to the hole.
			Program.Fingers(TouchPhase.Began, (from.x, from.y));
			Program.Fingers(TouchPhase.Moved, (from.x, from.y + 60));
			// Five equal steps run from the lifted point to the target; at i = 5 the y term
			// reaches from.y + 60 + (to.y - from.y - 60), which is to.y.
			for (int i = 1; i <= 5; i++)
			{
				Program.Fingers(TouchPhase.Moved, (from.x + (to.x - from.x) * i / 5, from.y + 60 + (to.y - from.y - 60) * i / 5));
			}
			Program.Fingers(TouchPhase.Ended, (to.x, to.y));
			Program.Run(0.1f);
		}

		[Fact]
		public void DraggingATreatAFruitAndTheDirtPlantsTheSeed()
		{
			PlantingContext planting = OpenPlanting();
			Assert.Equal("PLANT_TREAT_STATE", planting.CurrentState.StateId);
			Assert.Equal(SeedTrayController.eState.OPENED, planting.m_TreatSeedTray.CurrentState);
			// On a first planting the tray's drag hint shows, though the garden behind holds the pause.
			Program.Run(3f);
			Assert.True(PauseManager.Instance.IsPaused);
			Assert.True(Wiring.Get<Transform>(Object.FindObjectOfType<SwipeHint>(), "m_Hand").gameObject.activeSelf);

			// Released at the hole's edge, the treat flies in from where it was let go.
			DragBag(planting.m_TreatSeedTray, "DonutTreat", planting, 60);
			Assert.Equal("TREAT_DROP_STATE", planting.CurrentState.StateId);
			GameObject treat = Wiring.Get<GameObject>(planting.CurrentState, "m_SeedDropping");
			// The 15-unit bound shows the treat starts near where the finger was released, not
			// back at the tray.
			Assert.True(Vector2.Distance(treat.transform.position, planting.TreatSeedStartPosition) < 15);
			Program.Run(2f);
			Assert.Equal("PLANT_FRUIT_STATE", planting.CurrentState.StateId);
			Program.Run(1f);

			DragBag(planting.m_FruitSeedTray, "StrawberryFruit", planting);
			Program.Run(2f);
			Assert.Equal("DRAG_DIRT_PILE_STATE", planting.CurrentState.StateId);

			foreach (DirtPatch patch in planting.GetComponentsInChildren<DirtPatch>())
			{
				Vector2 from = GUIScreenOf(patch.transform.position);
				Vector2 to = GUIScreenOf(planting.m_PlantableLocation.Center);
				// Each patch is dragged only halfway toward the hole's centre.
				Program.Drag(from.x, from.y, (from.x + to.x) / 2, (from.y + to.y) / 2);
				Program.Run(0.5f);
			}
			Assert.Equal("PAYOFF_STATE", planting.CurrentState.StateId);
			Assert.Equal(GameEnums.eFruit.STRAWBERRY, planting.FinalSeedData.m_Fruit);
			Assert.Equal(GameEnums.eTreat.DONUT, planting.FinalSeedData.m_Treat);

			Program.Run(3f);
			// Single() also checks that exactly one plant was added to the garden.
			WorldMap.Entities.PlantEntity plant = (WorldMap.Entities.PlantEntity)WorldMap.Grid.GardenManager.Instance.PlantEntities.Single();
			Assert.Equal(GameEnums.eTreat.DONUT, plant.SeedData.m_Treat);
			Assert.True(plant.PlantContext.CurrentState is SeedState);
		}

		[Fact]
		public void ALockedSeedLeadsToTheStoreAndIsNotPlanted()
		{
			PlantingContext planting = OpenPlanting();
			GameObject locked = planting.m_TreatSeedTray.ScrollItemController.ItemContainers.First(x => x.GetComponent<ItemContainer>().m_ItemId == "CandyCornTreat");
			// Locked bags are shown faded.
			Assert.Equal(0.4f, locked.GetComponentInChildren<AlriLix>().Alpha);

			// A drag only scrolls the tray; a tap leads to the store banner.
			DragBag(planting.m_TreatSeedTray, "CandyCornTreat", planting);
			// The unchanged state shows that dragging a locked bag planted nothing.
			Assert.Equal("PLANT_TREAT_STATE", planting.CurrentState.StateId);
			Vector2 bag = GUIScreenOf(locked.transform.position);
			Program.Tap(bag.x, bag.y);
			Program.Run(0.5f);
			Assert.Equal("STORE_BANNER_POPUP", FlowManager.Instance.CurrentView.ViewKey);
			// The store banner opens on top of the planting view without changing its state.
			Assert.Equal("PLANT_TREAT_STATE", planting.CurrentState.StateId);
		}
	}
}
