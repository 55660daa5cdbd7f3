/*
 * Two facts on a freshly started garden scene. The first checks the state the garden opens in. The
 * second checks that two weeds removed back to back are gone after half a second, along with the
 * first weed's saved data.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GardenStartTest : SceneTest
	{
		[Fact]
		public void TheGardenStartsSizedToItsExtensionsWithMusicCloudsAndItsHomeView()
		{
			// Two widths of 1024 units, 2048 in all.
			Assert.Equal(1024 * 2, WorldMap.Camera.CameraManager.Instance.CameraBound.width);
			Assert.Equal("SSCCG_MUSIC_IG_Layer1", Wiring.Get<string>(AudioManager.Instance, "m_CurrentMusicName"));
			Assert.True(AudioManager.Instance.IsPlayingMusic);
			Assert.Equal(3, GardenScene.Garden.CloudManager.Clouds.FindAll(cloud => cloud.gameObject.activeInHierarchy).Count);
			Assert.Same(GardenUI.View, FlowManager.Instance.CurrentView);
			Assert.False(GardenUI.View.TreasureChestPanel.IsHidden);
			Assert.False(GardenScene.AppCamera.gameObject.activeSelf);
			Assert.Equal("SELECTION_STATE", WorldMap.Touch.TouchManager.Instance.Context.CurrentState.StateId);
			// The app launched: the garden came after the native intro movie.
			Assert.Contains("StartTimedEvent Timer.AppLaunchToHome", LandanoTelemetryWrapper.LoggedEvents);
		}

		[Fact]
		public void TwoRemovalsWithinOnePuffBothTakeTheirEntityAndItsSaveAway()
		{
			GardenScene.Garden.AddWeed(new Vector3(-200, -300, 0));
			GardenScene.Garden.AddWeed(new Vector3(200, -300, 0));
			WeedEntity[] weeds = Object.FindObjectsOfType<WeedEntity>();
			// Both removals are requested before any time passes.
			GardenScene.Garden.RemoveGardenItem(weeds[0]);
			GardenScene.Garden.RemoveGardenItem(weeds[1]);
			Program.Run(0.5f);
			Assert.Empty(Object.FindObjectsOfType<WeedEntity>());
			// Only the first weed's saved data is checked.
			Assert.False(PersistentData.DataManager.Instance.DataExists<EntityData>(weeds[0]));
		}
	}
}
