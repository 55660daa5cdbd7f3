using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Grid;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class SprinkleTests : SceneTest
	{
		private readonly ITestOutputHelper m_Out;
		public SprinkleTests(ITestOutputHelper output) { m_Out = output; }

		[Fact]
		public void Probe()
		{
			AchievementManager.Instance.ResetWishes();
			SeedData seed = new SeedData { m_SeedType = GameEnums.eSeedType.MIXED, m_Fruit = GameEnums.eFruit.LEMON, m_Treat = GameEnums.eTreat.DONUT };
			m_Out.WriteLine("wish " + AchievementManager.Instance.IsOnWishList(seed));
			PlantEntity plant = GardenManager.Instance.AddPlant(new Vector3(300, -200, 0), seed);
			Program.Run(0.1f);
			plant.PlantContext.UpdateAssets("HARVEST_STATE");
			plant.PlantContext.SetCurrentState("HARVEST_STATE");
			Program.Run(0.5f);
			Vector3 s = GardenScene.MainCamera.WorldToScreenPoint(plant.transform.position + new Vector3(0, 150, 0));
			Program.Tap(s.x, s.y);
			Program.Run(3f);
			CustomizationView view = Object.FindObjectOfType<CustomizationView>();
			m_Out.WriteLine("view " + view + " current " + FlowManager.Instance.CurrentView);
			SprinkleTrayController tray = view.GetComponentInChildren<SprinkleTrayController>();
			m_Out.WriteLine("tray " + tray + " closed " + tray?.IsTrayClosed);
			HarvestState harvest = view.GetComponentInChildren<HarvestState>();
			m_Out.WriteLine("harvest " + harvest + " canvases " + harvest.Canvases.Length + " group " + harvest.CanvasGroup.gameObject.activeInHierarchy);
			foreach (SprinklesCanvas c in harvest.Canvases)
				m_Out.WriteLine("canvas " + c.name + " col " + c.BrushColor + " tex " + c.CanvasTexture?.width + " pos " + c.transform.position + " lossy " + c.transform.lossyScale + " brushscale " + c.BrushScale + " screen " + GardenScene.GUICamera.WorldToScreenPoint(c.transform.position));
			CandyGardenScrollItemController scroll = view.GetComponentInChildren<CandyGardenScrollItemController>();
			foreach (GameObject g in scroll.ItemContainers)
				m_Out.WriteLine("item " + g.GetComponent<ItemContainer>().m_ItemId + " " + GardenScene.GUICamera.WorldToScreenPoint(g.transform.position) + " " + g.activeInHierarchy);
			GameObject blue = scroll.ItemContainers.First(x => x.GetComponent<ItemContainer>().m_ItemId == "BlueSprinkles");
			Vector3 b = GardenScene.GUICamera.WorldToScreenPoint(blue.transform.position);
			Program.Tap(b.x, b.y);
			SprinklesCanvas canvas = harvest.Canvases[0];
			m_Out.WriteLine("after tap col " + canvas.BrushColor + " tex " + canvas.BrushTexture);
			Vector3 c0 = GardenScene.GUICamera.WorldToScreenPoint(canvas.transform.position);
			float half = GardenScene.GUICamera.WorldToScreenPoint(canvas.transform.position + canvas.transform.lossyScale * 0.5f).x - c0.x;
			m_Out.WriteLine("canvas screen " + c0 + " half " + half);
			for (float y = c0.y - half; y < c0.y + half; y += 8)
				Program.Drag(c0.x - half, y, c0.x + half, y);
			m_Out.WriteLine("painted " + canvas.CanvasTexture.GetPixels().Count(px => px.a > 0.1f) + " cp " + Wiring.Get<System.Collections.Generic.List<int>>(canvas, "m_Checkpoints").Count + " enabled " + canvas.IsEnabled + " grp " + harvest.CanvasGroup.IsEnabled + " obs " + Wiring.Get<System.Collections.Generic.List<IObserver>>(harvest.CanvasGroup, "m_Observers").Count + " ev " + harvest.CanvasGroup.TouchEvent?.position + " pix " + Wiring.Get<Color[]>(canvas, "m_Pixels").Count(px => px.a > 0.1f));
			m_Out.WriteLine("pct " + canvas.PercentComplete + " small thr " + ((HarvestState)plant.PlantContext.CurrentState).SprinkleThresholdReached);
			m_Out.WriteLine("saved thr " + PersistentData.DataManager.Instance.GetPersistentData<PlantEntityData>(plant.EntityID).SprinkleThresholdReached);
			Transform button = view.transform.Find("ConfirmationPanel/ConfirmationButton");
			Vector3 bs = GardenScene.GUICamera.WorldToScreenPoint(button.position);
			Program.Tap(bs.x, bs.y);
			Program.Run(3f);
			m_Out.WriteLine("view now " + FlowManager.Instance.CurrentView + " files " + string.Join(",", Directory.Exists(GameConstants.SPRINKLES_IMAGES_PATH) ? Directory.GetFiles(GameConstants.SPRINKLES_IMAGES_PATH) : new string[0]));
		}
	}
}
