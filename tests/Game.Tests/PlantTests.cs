using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Grid;
using WorldMap.Touch;
using Xunit;

namespace Game.Tests
{
	public class PlantTests : SceneTest
	{
		// Cloud sizes are drawn at random: with this seed a large cloud, whose rain fills a gauge, is
		// there.
		public PlantTests() : base(seed: 1)
		{
		}

		private static SeedData Seed(GameEnums.eFruit fruit, GameEnums.eTreat treat)
		{
			return new SeedData { m_SeedType = GameEnums.eSeedType.MIXED, m_Fruit = fruit, m_Treat = treat };
		}

		private static PlantEntity Plant(SeedData seed)
		{
			// The first water and sun requests show the hints (J17's), which this test leaves out.
			SaveManager.Instance.IsFirstWaterRequest = false;
			SaveManager.Instance.IsFirstSunRequest = false;
			PlantEntity plant = GardenManager.Instance.AddPlant(new Vector3(300, -200, 0), seed);
			Program.Run(0.1f);
			return plant;
		}

		private static string SavedState(PlantEntity plant)
		{
			return PersistentData.DataManager.Instance.GetPersistentData<PlantEntityData>(plant.EntityID).CurrentState;
		}

		/// <summary>
		/// Drags the sun or a cloud over the plant (at 300, -200), holds it there for the given time
		/// and lets go.
		/// </summary>
		private static void Hold(DraggableSkyObject sky, float seconds)
		{
			Vector3 start = sky.transform.position;
			Vector3 over = new Vector3(300, sky is Sun ? 0 : 150, start.z);
			Press(start);
			MoveTo(start, over);
			Program.Run(seconds);
			Release(over);
		}

		private static DraggableSkyObject Sun
		{
			get { return GardenManager.Instance.Sun; }
		}

		/// <summary>
		/// A large cloud ready to be dragged, else any ready cloud.
		/// </summary>
		private static DraggableSkyObject Cloud
		{
			get
			{
				List<Cloud> ready = GardenSky.Clouds.FindAll(x => x.CurrentState == DraggableSkyObject.eSkyObjectState.IDLE);
				return ready.Find(x => x.CloudSize == WorldMap.Touch.Cloud.eCloudSize.LARGE) ?? ready[0];
			}
		}

		private static string StateOf(PlantEntity plant)
		{
			return plant.PlantContext.CurrentState.StateId;
		}

		[Fact]
		public void APlantGrowsFromSeedToHarvestWithWaterAndSunSavingEachStep()
		{
			PlantEntity plant = Plant(Seed(GameEnums.eFruit.LEMON, GameEnums.eTreat.DONUT));
			Assert.Equal("SEED_STATE", StateOf(plant));
			Assert.Equal("SEED_STATE", SavedState(plant));

			// Without input the seed waits.
			Program.Run(5f);
			Assert.Equal("SEED_STATE", StateOf(plant));

			Hold(Cloud, 3.2f);
			Program.Run(1.5f);
			Assert.Equal("BABY_STATE", StateOf(plant));
			Assert.Equal("BABY_STATE", SavedState(plant));

			Program.Run(5.2f);
			Assert.Equal("NEED_WATER_STATE", StateOf(plant));
			Hold(Sun, 3.2f);
			Program.Run(1.5f);
			Assert.Equal("NEED_WATER_STATE", StateOf(plant));
			Hold(Cloud, 3.2f);
			Program.Run(1.5f);
			Assert.Equal("NEED_SUN_DELAY_STATE", StateOf(plant));
			Assert.Equal("NEED_SUN_DELAY_STATE", SavedState(plant));

			Program.Run(20.2f);
			Assert.Equal("NEED_SUN_STATE", StateOf(plant));
			Hold(Sun, 3.2f);
			Program.Run(1.5f);
			Assert.Equal("NEED_WATER_2_DELAY_STATE", SavedState(plant));

			Program.Run(20.2f);
			Hold(Cloud, 3.2f);
			Program.Run(1.5f);
			Assert.Equal("HARVEST_STATE", StateOf(plant));
			Assert.Equal("HARVEST_STATE", SavedState(plant));
			Assert.False(plant.transform.Find("NeedWater2State").gameObject.activeSelf);
			Assert.Equal("DonutHarvestCandy", plant.transform.Find("HarvestState/Candy").GetComponent<AlriLix>().SpriteName);

			// A plant before its first frame has no state: hiding its thought bubble still calls back.
			bool hidden = false;
			GardenManager.Instance.AddPlant(new Vector3(-300, -200, 0), Seed(GameEnums.eFruit.LEMON, GameEnums.eTreat.DONUT)).HideThoughtBubble(() => hidden = true);
			Assert.True(hidden);
		}

		private static Transform FindChild(Transform parent, string name)
		{
			foreach (Transform child in parent.GetComponentsInChildren<Transform>())
			{
				if (child.name == name)
				{
					return child;
				}
			}
			return null;
		}

		private static void TapWorld(Camera camera, Vector3 world)
		{
			Vector3 screen = camera.WorldToScreenPoint(world);
			Program.Tap(screen.x, screen.y);
		}

		[Fact]
		public void AWishedPlantIsHarvestedIntoTheBasketAndCompletesItsWish()
		{
			AchievementManager.Instance.ResetWishes();
			SeedData wished = Seed(GameEnums.eFruit.STRAWBERRY, GameEnums.eTreat.CANDY_CANE);
			Assert.True(AchievementManager.Instance.IsOnWishList(wished));
			PlantEntity plant = Plant(wished);
			plant.PlantContext.UpdateAssets("HARVEST_STATE");
			plant.PlantContext.SetCurrentState("HARVEST_STATE");
			Program.Run(0.5f);
			// A drawing saved when the treat was decorated before its seed was wished.
			string drawing = Path.Combine(GameConstants.SPRINKLES_IMAGES_PATH, plant.EntityID + "_0");
			ImageManager.SaveTextureToDisk(GameConstants.SPRINKLES_IMAGES_PATH, plant.EntityID + "_0", new Texture2D(8, 8));
			byte[] drawn = File.ReadAllBytes(drawing);

			TapWorld(GardenScene.MainCamera, plant.transform.position + new Vector3(0, 150, 0));
			Program.Run(3f);
			CustomizationView view = Object.FindObjectOfType<CustomizationView>();
			Assert.NotNull(view);
			HarvestBasket basket = view.GetComponentInChildren<HarvestBasket>();
			Assert.NotNull(basket);
			HarvestableObject[] items = view.GetComponentsInChildren<HarvestableObject>();
			Assert.Equal(3, items.Length);
			// The treats and the shake button are on the screen, where a finger reaches them.
			Rect screen = new Rect(0, 0, Screen.width, Screen.height);
			Assert.All(items, x => Assert.True(screen.Contains(GardenScene.GUICamera.WorldToScreenPoint(x.transform.position))));
			Assert.True(screen.Contains(GardenScene.GUICamera.WorldToScreenPoint(FindChild(view.transform, "ShakeButton").position)));

			// One treat tapped, one dragged into the basket, one shaken off.
			TapWorld(GardenScene.GUICamera, items[0].transform.position);
			Vector3 from = GardenScene.GUICamera.WorldToScreenPoint(items[1].transform.position);
			Vector3 to = GardenScene.GUICamera.WorldToScreenPoint(Host.Wiring.Get<BoxCollider>(basket, "m_DragZone").bounds.center);
			Program.Drag(from.x, from.y, to.x, to.y);
			TapWorld(GardenScene.GUICamera, FindChild(view.transform, "ShakeButton").position);
			Program.Run(2f);

			foreach (HarvestableObject item in items)
			{
				Assert.Equal(basket.HarvestParent, item.transform.parent);
			}
			// The garden's plant ends its harvest (it moves on once the view has gone).
			Assert.True(plant.PlantContext.CurrentState.IsDone);
			Assert.False(AchievementManager.Instance.IsOnWishList(wished));
			Assert.Equal(wished, AchievementManager.Instance.LastCompletedWish.m_SeedData);

			// Back from eating, the garden scene loads anew: base zoom, the plant from the save, and
			// the completed wish's gift payoff.
			Program.Run(3f);
			Assert.Equal("EATING", FlowManager.Instance.CurrentView.ViewKey);
			// The basket's blank canvases did not replace it.
			Assert.Equal(drawn, File.ReadAllBytes(drawing));
			Program.Tap(GardenUI.POPUP_CLOSE.x, GardenUI.POPUP_CLOSE.y);
			Program.Run(1f);
			Assert.True(plant == null);
			Assert.Equal(384, GardenScene.MainCamera.orthographicSize);
			Assert.True(EntityManager.Instance.GetEntityById(plant.EntityID).gameObject.activeInHierarchy);
			Assert.IsType<GiftPayoffPopupView>(FlowManager.Instance.CurrentView);
		}

		[Fact]
		public void ACompletedWishPaysOffItsDecorationIntoTheTreasureChest()
		{
			AchievementManager.Instance.ResetWishes();
			SeedData wished = Seed(GameEnums.eFruit.LEMON, GameEnums.eTreat.LOLLYPOP);
			Wish wish = AchievementManager.Instance.AddHarvestedSeed(wished);
			Assert.Equal(wished, wish.m_SeedData);
			Assert.Same(wish, AchievementManager.Instance.LastCompletedWish);

			Assert.True(FlowManager.Instance.TriggerAction("GO_TO_GIFT_PAYOFF_POPUP"));
			Program.Run(5f);

			DecorativeItemData lamp = new DecorativeItemData { m_DecorativeType = GameEnums.DecorativeItemType.LOLLIPOP_LAMP };
			Assert.Contains(lamp, TreasureChestManager.Instance.TreasureData);
			Assert.Null(AchievementManager.Instance.LastCompletedWish);
			Assert.IsNotType<GiftPayoffPopupView>(FlowManager.Instance.CurrentView);
		}

		[Fact]
		public void ARestartRestoresAPlantWithItsStateAndTimer()
		{
			PlantEntity plant = Plant(Seed(GameEnums.eFruit.CHERRY, GameEnums.eTreat.JELLY_BEAN));
			Hold(Cloud, 3.2f);
			Program.Run(6.7f);
			Assert.Equal("NEED_WATER_STATE", StateOf(plant));
			Hold(Cloud, 1.5f);
			string id = plant.EntityID;
			GardenManager.Instance.SaveGarden();

			// A new run of the program on the same save folder.
			Restart();
			Program.Start();

			PlantEntity restored = (PlantEntity)EntityManager.Instance.GetEntityById(id);
			Assert.Equal("NEED_WATER_STATE", StateOf(restored));
			Assert.Equal(GameEnums.eTreat.JELLY_BEAN, restored.SeedData.m_Treat);
			Assert.InRange(((TimerState)restored.PlantContext.CurrentState).CurrentRatio, 0.4f, 0.6f);
			Assert.True(restored.transform.Find("NeedWaterState").gameObject.activeSelf);

			// The rest of the water finishes the stage.
			Hold(Cloud, 1.7f);
			Program.Run(1.5f);
			Assert.Equal("NEED_SUN_DELAY_STATE", StateOf(restored));
		}
	}
}
