/*
 * Tests the world map layer under the garden scene that SceneTest builds: the game flow's states,
 * the camera's states under touch and code, and how touches reach entities. Each test feeds input
 * through Program's Fingers, Tap, Drag and Pinch and advances time with Program.Run or single
 * Engine.Step frames. It then checks the state ids of the flow, camera and touch contexts, or the
 * camera's position and orthographic size. GameFlow builds a flow manager at run time, since the
 * garden has none, and returns it before Initialize, so each test chooses how to start it.
 */
using Host;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Entities.Components;
using Xunit;
using CameraManager = WorldMap.Camera.CameraManager;
using CameraContext = WorldMap.Camera.CameraContext;

namespace Game.Tests
{
	/// <summary>
	/// The world map's core: the game flow, the camera under touch, and touches on entities.
	/// </summary>
	public class WorldMapTests : SceneTest
	{
		/// <summary>
		/// Returns the touch context's current state id, which the tests compare with strings such
		/// as "SELECTION_STATE" or "ENTITYDRAG_STATE".
		/// </summary>
		private static string TouchState => WorldMap.Touch.TouchManager.Instance.Context.CurrentState.StateId;
		private static Camera GardenCamera => CameraManager.Instance.Camera;

		private static Vector3 ScreenOf(GameObject go)
		{
			return GardenCamera.WorldToScreenPoint(go.transform.position);
		}

		/// <summary>
		/// The same name is used for the camera's Animation clip and for IntroState's
		/// m_IntroClipName, so the state plays the clip added here.
		/// </summary>
		private const string INTRO_CLIP = "Intro";

		/// <summary>
		/// The world map's game flow, which nothing in the garden starts, built as a caller of that
		/// framework would: the manager, its states and the intro clip it plays on the camera.
		/// </summary>
		private static WorldMap.GameFlow.GameFlowManager GameFlow()
		{
			Animation intro = GardenCamera.gameObject.AddComponent<Animation>();
			// The clip lasts 1 s, so a 1.2 s run gets past the end of the intro.
			intro.AddClip(new AnimationClip(INTRO_CLIP, 1f), INTRO_CLIP);
			GameObject manager = Wiring.Object("GameFlowManager");
			// The context is cast to Context to match the type of the m_Context field.
			var flow = Wiring.Add<WorldMap.GameFlow.GameFlowManager>(manager, ("m_Context", (Context)Wiring.Add<WorldMap.GameFlow.GameFlowContext>(manager)));
			GardenScene.State<WorldMap.GameFlow.LoadingState>(manager, "m_GameFlowStateId", "LOADING_STATE");
			Wiring.Set(GardenScene.State<WorldMap.GameFlow.IntroState>(manager, "m_GameFlowStateId", "INTRO_STATE"), ("m_IntroClipName", INTRO_CLIP));
			GardenScene.State<WorldMap.GameFlow.RunningState>(manager, "m_GameFlowStateId", "RUNNING_STATE");
			GardenScene.State<WorldMap.GameFlow.PayoffState>(manager, "m_GameFlowStateId", "PAYOFF_STATE");
			Wiring.Load();
			// Only a short run follows loading; Initialize is left to the caller.
			Program.Run(0.1f);
			return flow;
		}

		[Fact]
		public void TheFlowLoadsPlaysTheIntroClipAndRuns()
		{
			WorldMap.GameFlow.GameFlowManager flow = GameFlow();
			// Straight after Initialize the flow is loading and touch is blocked.
			flow.Initialize();
			Assert.Equal("LOADING_STATE", flow.Context.CurrentState.StateId);
			Assert.Equal("BLOCK_STATE", TouchState);

			// A single frame moves the flow on to the intro, which puts the camera in its
			// animation state and starts the clip.
			Engine.Step(Program.FRAME);
			Assert.Equal("INTRO_STATE", flow.Context.CurrentState.StateId);
			Assert.Equal("ANIMATION_STATE", CameraManager.Instance.Context.CurrentState.StateId);
			Assert.True(GardenCamera.GetComponent<Animation>().IsPlaying(INTRO_CLIP));

			// After 1.2 s the 1 s clip has ended, so the flow runs and touch returns to selection.
			Program.Run(1.2f);
			Assert.Equal("RUNNING_STATE", flow.Context.CurrentState.StateId);
			Assert.Equal("SELECTION_STATE", TouchState);
		}

		[Fact]
		public void ThePayoffPlaysItsProgressionAddsAVictoryAndRuns()
		{
			GameObject entity = new GameObject("Meter");
			// The object is kept inactive until every field is wired, so the components start with
			// their ids and references already set.
			entity.SetActive(false);
			foreach (ProgressionComponent part in new ProgressionComponent[] { entity.AddComponent<Payoff>(), entity.AddComponent<ProgressionMeter>(), entity.AddComponent<Reward>() })
			{
				// Each part gets "NONE", which matches the NONE mini game id set on the payoff
				// state below.
				part.m_MiniGameId = "NONE";
			}
			MeterEntity meter = Wiring.Set(entity.AddComponent<MeterEntity>(), ("m_EntityID", "Meter"));
			Wiring.Set(entity.GetComponent<ProgressionMeter>(), ("m_MeterEntity", meter));
			// The heart and the meter's step are animations whose events call the hooks.
			AnimationClip heart = new AnimationClip("Heart", 1f);
			// The events fire at 0.5 s and 1 s: after the 0.7 s run only the heart hook has run
			// (one victory), and 0.5 s later the step hook has run too, so the flow is back to
			// running.
			heart.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnHeartAnimationCompleted" });
			heart.AddEvent(new AnimationEvent { time = 1f, functionName = "OnMeterStepDone" });
			entity.AddComponent<Animation>().AddClip(heart, "Heart");
			entity.SetActive(true);
			EntityManager.Instance.AddEntity(meter);

			WorldMap.GameFlow.GameFlowManager flow = GameFlow();
			var payoff = (WorldMap.GameFlow.PayoffState)flow.Context.GetState(WorldMap.GameFlow.eStateId.PAYOFF_STATE);
			payoff.MiniGameId = WorldMap.eMiniGameId.NONE;
			flow.Context.SetCurrentState(WorldMap.GameFlow.eStateId.PAYOFF_STATE);
			Program.Run(0.2f);
			Assert.Equal("PAYOFF_STATE", flow.Context.CurrentState.StateId);
			entity.GetComponent<Animation>().Play("Heart");
			Program.Run(0.7f);
			Assert.Equal(1, meter.CurrentVictoryProgression);
			Assert.Equal("PAYOFF_STATE", flow.Context.CurrentState.StateId);
			Program.Run(0.5f);
			Assert.Equal("RUNNING_STATE", flow.Context.CurrentState.StateId);
			Assert.Equal("SELECTION_STATE", TouchState);
		}

		[Fact]
		public void ADragOnTheGroundPansTheCameraWhichGlidesOnAndStaysInTheGarden()
		{
			float start = GardenCamera.transform.position.x;
			// The finger moves from x 600 to 300 in 15 steps of 20 px, and the camera pans the
			// opposite way by more than 200 units.
			Program.Fingers(TouchPhase.Began, (600, 400));
			for (int x = 580; x >= 300; x -= 20)
			{
				Program.Fingers(TouchPhase.Moved, (x, 400));
			}
			float released = GardenCamera.transform.position.x;
			Assert.True(released > start + 200);
			// After release the camera glides on from the position it had when the finger lifted.
			Program.Fingers(TouchPhase.Ended, (300, 400));
			Program.Run(0.5f);
			Assert.True(GardenCamera.transform.position.x > released);
			Assert.Equal("SELECTION_STATE", TouchState);

			// Ten full-width drags are more than enough to reach the right limit.
			for (int i = 0; i < 10; i++)
			{
				Program.Drag(1000, 400, 20, 400);
			}
			// Two extensions of one screen each: the view stops at the second one's right edge.
			Assert.Equal(1024, GardenCamera.transform.position.x, 1);
		}

		[Fact]
		public void CustomizationZoomsInAndBackOutAndAPinchLeavesTheGardenZoom()
		{
			// In the garden only the zoom tween sets the size: a strong pinch changes nothing.
			float y = GardenCamera.transform.position.y;
			// Outside customization only the zoom tween changes the size, so the base 384 and the
			// height are left unchanged.
			Program.Pinch(300, 384, 724, 384, -200);
			Program.Run(1f);
			Assert.Equal(384, GardenCamera.orthographicSize, 1);
			Assert.Equal(y, GardenCamera.transform.position.y, 1);

			// An interface entity once destroyed is told of no more zooms.
			UIEntity ui = new GameObject("UI").AddComponent<UIEntity>();
			Object.Destroy(ui.gameObject);
			// Destroy takes effect at the end of the frame, so one step is needed before the
			// invocation list is checked.
			Engine.Step(Program.FRAME);
			Assert.DoesNotContain(GardenScene.CameraContext.m_OnZoomStart.GetInvocationList(), d => d.Target == (object)ui);

			// Nor does it keep the next zoom in from completing.
			bool zoomedIn = false;
			// Zooms to size 62 around the point, and the callback is checked after 1.2 s of
			// tweening.
			GardenScene.CameraContext.ZoomTo(new Vector3(200, -200, 0), () => zoomedIn = true, 62);
			Program.Run(1.2f);
			Assert.True(zoomedIn);
			Assert.Equal(62, GardenCamera.orthographicSize, 1);
			// A zoom in while fully zoomed in completes too.
			zoomedIn = false;
			// The same zoom again, starting at size 62, must still call back.
			GardenScene.CameraContext.ZoomTo(new Vector3(200, -200, 0), () => zoomedIn = true, 62);
			Program.Run(1.2f);
			Assert.True(zoomedIn);
			GardenScene.CameraContext.ZoomOut();
			Program.Run(1.2f);
			Assert.Equal(384, GardenCamera.orthographicSize, 1);
		}

		[Fact]
		public void TheCameraStatesMoveSnapAndFollow()
		{
			bool moved = false;
			// MoveToPosition moves the camera but keeps the 384 zoom.
			CameraManager.Instance.MoveToPosition(new Vector3(600, 0, 0), onComplete: () => moved = true);
			Program.Run(1f);
			Assert.True(moved);
			Assert.Equal(600, GardenCamera.transform.position.x, 1);
			Assert.Equal(384, GardenCamera.orthographicSize, 1);

			var snap = (WorldMap.Camera.SnapToPositionState)CameraManager.Instance.Context.GetState(WorldMap.Camera.eStateId.SNAPTOPOSITION_STATE);
			snap.TargetPosition = new Vector3(100, 0, 0);
			// The snap state reaches its target within one frame.
			CameraManager.Instance.Context.SetCurrentState(WorldMap.Camera.eStateId.SNAPTOPOSITION_STATE);
			Engine.Step(Program.FRAME);
			Assert.Equal(100, GardenCamera.transform.position.x, 1);

			// A fence piece at x 316.
			GameObject target = GameObject.Find("FencePiece13");
			CameraManager.Instance.FollowObject(target);
			Program.Run(3f);
			// Each frame the look-at closes 3 x deltaTime of its XY gap to the target, whatever the
			// depths, so after 3 s from x 100 the camera is on it.
			Assert.Equal(316.0f, GardenCamera.transform.position.x, 1);

			// A path left before the camera stops, then followed again, completes once.
			var mover = GardenCamera.gameObject.AddComponent<WorldMap.Entities.Components.MoveToPoint>();
			mover.TargetEntity = GardenCamera.gameObject.AddComponent<Entity>();
			var followPath = (WorldMap.Camera.FollowPathState)CameraManager.Instance.Context.GetState(WorldMap.Camera.eStateId.FOLLOWPATH_STATE);
			int completed = 0;
			followPath.OnPathCompleted += (s, e) => completed++;
			// The state is left and re-entered with no frame in between, and one completion is
			// still expected.
			foreach (var state in new[] { WorldMap.Camera.eStateId.FOLLOWPATH_STATE, WorldMap.Camera.eStateId.SNAPTOPOSITION_STATE, WorldMap.Camera.eStateId.FOLLOWPATH_STATE })
			{
				CameraManager.Instance.Context.SetCurrentState(state);
			}
			// The path is empty, so the camera stops at once.
			mover.WaitForPoints = false;
			Assert.Equal(1, completed);
		}

		[Fact]
		public void ATapReachesTheTouchedPlantAndNoOther()
		{
			PlantEntity plant = GardenScene.Garden.AddPlant(new Vector3(300, -200, 0), new SeedData { m_SeedType = GameEnums.eSeedType.MIXED, m_Fruit = GameEnums.eFruit.LEMON, m_Treat = GameEnums.eTreat.DONUT });
			Program.Run(0.1f);
			// The tap uses the centre of the plant's collider; the second tap is 200 px to the
			// right, off the plant.
			Vector3 at = GardenCamera.WorldToScreenPoint(plant.GetComponent<Collider2D>().bounds.center);
			LandanoTelemetryWrapper.LoggedEvents.Clear();
			Program.Tap(at.x, at.y);
			Program.Tap(at.x + 200, at.y);
			Assert.Single(LandanoTelemetryWrapper.LoggedEvents, e => e == "LogEvent CandyTree.Tapped");
		}

		[Fact]
		public void APlacedDecorationFollowsTheFingerAndIsPlacedOnRelease()
		{
			TreasureChestManager.Instance.AddDecorativeItemData(GameEnums.DecorativeItemType.GUMDROP_BENCH);
			Program.Tap(GardenUI.CHEST_BUTTON.x, GardenUI.CHEST_BUTTON.y);
			Program.Run(0.5f);
			// The bench is dragged from the first tray slot into the garden, which creates its
			// entity.
			Program.Drag(GardenUI.TRAY_FIRST_ITEM.x, GardenUI.TRAY_FIRST_ITEM.y, 300, 250);
			Program.Run(1f);
			DecorativeItemEntity bench = EntityManager.Instance.GetEntitiesOfType<DecorativeItemEntity>()[0];

			Vector3 at = ScreenOf(bench.gameObject);
			// Pressing on a placed entity puts touch in its drag state.
			Program.Fingers(TouchPhase.Began, (at.x, at.y));
			Assert.Equal("ENTITYDRAG_STATE", TouchState);
			Program.Fingers(TouchPhase.Moved, (at.x + 100, at.y - 50));
			// The last move goes to screen y 110, and the bench's x follows the finger's world x.
			Program.Fingers(TouchPhase.Moved, (at.x + 200, 110));
			Vector3 finger = GardenCamera.ScreenToWorldPoint(new Vector3(at.x + 200, 110));
			Assert.Equal(finger.x, bench.transform.position.x, 1);
			Program.Fingers(TouchPhase.Ended, (at.x + 200, 110));
			Program.Run(1f);
			Assert.Equal("SELECTION_STATE", TouchState);
			// On release the bench is placed where it was dropped and touch goes back to
			// selection.
			Assert.True(bench.IsPlacedOnGarden);
			Assert.Equal(finger.x, bench.transform.position.x, 1);
		}
	}
}
