using UnityEngine;
using WorldMap.Entities;
using Xunit;

namespace Game.Tests
{
	public class GardenStartTest : SceneTest
	{
		[Fact]
		public void TheGardenStartsWithItsCameraSizedAndTouchInSelection()
		{
			Assert.Equal("SELECTION_STATE", WorldMap.Touch.TouchManager.Instance.Context.CurrentState.StateId);
			Assert.Equal(1024 * 2, WorldMap.Camera.CameraManager.Instance.CameraBound.width);
			Assert.NotNull(EntityManager.Instance.Entities);
		}
	}
}
