using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Grid;
using Xunit;

namespace Game.Tests
{
	public class SprinkleTests : SceneTest
	{
		private static HarvestState OpenSprinkles(PlantEntity plant)
		{
			Vector3 screen = GardenScene.MainCamera.WorldToScreenPoint(plant.transform.position + new Vector3(0, 150, 0));
			Program.Tap(screen.x, screen.y);
			Program.Run(3f);
			return ((CustomizationView)FlowManager.Instance.CurrentView).GetComponentInChildren<HarvestState>();
		}

		private static Vector3 ScreenOf(Transform t)
		{
			return GardenScene.GUICamera.WorldToScreenPoint(t.position);
		}

		[Fact]
		public void PaintedSprinklesTakeThePickedColourAndAreSavedAndReloaded()
		{
			AchievementManager.Instance.ResetWishes();
			SeedData seed = new SeedData { m_SeedType = GameEnums.eSeedType.MIXED, m_Fruit = GameEnums.eFruit.LEMON, m_Treat = GameEnums.eTreat.DONUT };
			Assert.False(AchievementManager.Instance.IsOnWishList(seed));
			PlantEntity plant = GardenManager.Instance.AddPlant(new Vector3(300, -200, 0), seed);
			Program.Run(0.1f);
			plant.PlantContext.UpdateAssets("HARVEST_STATE");
			plant.PlantContext.SetCurrentState("HARVEST_STATE");
			Program.Run(0.5f);
			string id = plant.EntityID;

			HarvestState harvest = OpenSprinkles(plant);
			SprinklesCanvas canvas = harvest.Canvases.Single();
			Assert.False(FlowManager.Instance.CurrentView.GetComponentInChildren<SprinkleTrayController>().IsTrayClosed);
			// A plant off the wish list shows the drag hint over its canvas.
			Assert.True(Object.FindObjectOfType<SwipeHint>().IsShowing);

			// Blue is picked in the tray.
			Vector3 swatch = ScreenOf(FlowManager.Instance.CurrentView.GetComponentsInChildren<ItemContainer>().Single(x => x.m_ItemId == "BlueSprinkles").transform);
			Program.Tap(swatch.x, swatch.y);
			Assert.Equal(new Color(0.3f, 0.5f, 1f), canvas.BrushColor);
			Assert.NotNull(canvas.BrushTexture);

			// Strokes over the middle of the canvas cover it past the threshold, which is saved.
			Vector3 center = ScreenOf(canvas.transform);
			float half = GardenScene.GUICamera.WorldToScreenPoint(canvas.transform.position + canvas.transform.lossyScale * 0.4f).x - center.x;
			for (float y = center.y - half; y <= center.y + half; y += 10)
			{
				Program.Drag(center.x - half, y, center.x + half, y);
			}
			Assert.InRange(canvas.PercentComplete, 0.5f, 0.9f);
			Assert.True(PersistentData.DataManager.Instance.GetPersistentData<PlantEntityData>(id).SprinkleThresholdReached);

			// The photo button closes the view and the drawing and photo are written to disk.
			Vector3 button = ScreenOf(FlowManager.Instance.CurrentView.transform.Find("ConfirmationPanel/ConfirmationButton"));
			Program.Tap(button.x, button.y);
			Program.Run(3f);
			Assert.IsNotType<CustomizationView>(FlowManager.Instance.CurrentView);
			Assert.True(File.Exists(Path.Combine(GameConstants.SPRINKLES_IMAGES_PATH, id + "_0")));
			Assert.True(File.Exists(Path.Combine(GameConstants.SPRINKLES_IMAGES_PATH, id + "_ZoomIn")));
			// The view's drag hint does not come back in the garden.
			Program.Run(12f);
			Assert.False(Object.FindObjectOfType<SwipeHint>().IsShowing);

			// After a restart the garden plant shows the photo and the canvas gets its drawing back.
			Restart();
			Program.Start();
			plant = (PlantEntity)EntityManager.Instance.GetEntityById(id);
			Assert.True(((HarvestState)plant.PlantContext.CurrentState).m_HasSprinkles);
			canvas = OpenSprinkles(plant).Canvases.Single();
			Color middle = canvas.CanvasTexture.GetPixel(canvas.CanvasTexture.width / 2, canvas.CanvasTexture.height / 2);
			// Saved as 8-bit PNG.
			Assert.InRange(middle.r, 0.29f, 0.31f);
			Assert.InRange(middle.g, 0.49f, 0.51f);
			Assert.Equal(1f, middle.b);
			Assert.Equal(1f, middle.a);
		}
	}
}
