using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Host;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Grid;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Save (J15), voice-over and audio (J16), telemetry (J20), walking characters (J21),
	/// screen fitting and background (J22), debug tools (J23) and effects (J24).
	/// </summary>
	public class MiscTests : SceneTest
	{
		// J15: a saved weed comes back after a restart with its id and position.
		[Fact]
		public void ASavedWeedComesBackAfterARestart()
		{
			GardenScene.Garden.AddWeed(new Vector3(300, -200, 0));
			string id = Object.FindObjectOfType<WeedEntity>().EntityID;
			GardenScene.Garden.SaveGarden();

			Restart();
			Program.Start();
			WeedEntity weed = Object.FindObjectOfType<WeedEntity>();
			Assert.Equal(id, weed.EntityID);
			Assert.Equal(new Vector3(300, -200), (Vector3)(Vector2)weed.transform.position);
			Assert.Contains(weed, EntityManager.Instance.Entities);

			// Saved under a culture with a decimal comma, the position reads back the same under another.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			weed.transform.position = new Vector3(300.5f, -200, 0);
			GardenScene.Garden.SaveGarden();
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Restart();
			Program.Start();
			CultureInfo.CurrentCulture = culture;
			Assert.Equal(300.5f, Object.FindObjectOfType<WeedEntity>().transform.position.x);
		}

		// J16: a line is blocked for 30 s after it plays; a list plays at once; a reminder plays
		// after 20 s idle and repeats until stopped.
		[Fact]
		public void VoiceOverIsBlockedAfterPlayingAndRemindersRepeatUntilStopped()
		{
			List<string> played = BuildVOScene();
			InactivityVOController vo = InactivityVOController.Instance;

			vo.PlayVO(VOData.GARDEN_SUN_FEEDBACK_01);
			Program.Run(10);
			vo.PlayVO(VOData.GARDEN_SUN_FEEDBACK_01);
			Program.Run(21);
			vo.PlayVO(VOData.GARDEN_SUN_FEEDBACK_01);
			Program.Run(2);
			Assert.Equal(new[] { "SSCCG_Garden_Sun_Feedback_01", "SSCCG_Garden_Sun_Feedback_01" }, played);

			played.Clear();
			vo.PlayVO(VOData.PLANTING_DRAG_01);
			Program.Run(3);
			vo.PlayVO(VOData.GARDEN_DIG_WITH_HOLES);
			Program.Run(2);
			Assert.Contains(Assert.Single(played), new[] { "SSCCG_Garden_Dig_Inactivity_03", "SSCCG_Garden_Dig_Inactivity_04" });
			Program.Run(20);
			Assert.Contains("SSCCG_Planting_Drag_01", played);
			Program.Run(17);
			Assert.Equal(2, played.FindAll(name => name == "SSCCG_Planting_Drag_01").Count);
			vo.StopInactivityTimers();
			played.Clear();
			Program.Run(45);
			Assert.Empty(played);
		}

		// J16: the music layer grows with the garden; a world sound starts, loops and ends, its volume
		// follows the distance to the camera and the zoom, and a resume after it has finished stays silent.
		[Fact]
		public void WorldSoundsLoopFadeWithDistanceAndStaySilentOnceFinished()
		{
			Assert.Equal("SSCCG_MUSIC_IG_Layer1", Wiring.Get<AudioSource>(AudioManager.Instance, "m_MusicSource").clip.name);
			for (int i = 0; i < 5; i++)
			{
				GardenScene.Garden.AddDecorativeItem(DecorativeItemBuilder.Instance.AddDecorationItem("Bench" + i, "GumdropBench"));
			}
			Assert.Equal("SSCCG_MUSIC_IG_Layer2", Wiring.Get<AudioSource>(AudioManager.Instance, "m_MusicSource").clip.name);

			GameObject go = Wiring.Object("Stream");
			AudioSource source = go.AddComponent<AudioSource>();
			AudioClip start = new AudioClip("Start", 1), loop = new AudioClip("Loop", 1), end = new AudioClip("End", 1);
			LoopingWorldMapAudioPlayer player = Wiring.Add<LoopingWorldMapAudioPlayer>(go, ("m_StartSFX", start), ("m_LoopingSFX", loop), ("m_EndSFX", end));
			Wiring.Load();
			player.PlaySFX();
			Program.Run(0.5f);
			Assert.Equal(start, source.clip);
			Assert.Equal(1f, source.volume, 3);
			Program.Run(1);
			Assert.Equal(loop, source.clip);
			Assert.True(source.loop && source.isPlaying);
			go.transform.position = new Vector3(576, 0, 0);
			Program.Run(0.1f);
			Assert.Equal(0.5f, source.volume, 3);
			GardenScene.MainCamera.orthographicSize = ((WorldMap.Camera.CameraContext)WorldMap.Camera.CameraManager.Instance.Context).ZoomedOutOrthographicSize;
			Program.Run(Program.FRAME);
			Assert.Equal(0.375f, source.volume, 3);

			player.StopSFX();
			Assert.Equal(end, source.clip);
			AudioManager.Instance.OnPause();
			AudioManager.Instance.OnResume();
			Program.Run(1.5f);
			Assert.False(source.isPlaying);
			AudioManager.Instance.OnPause();
			AudioManager.Instance.OnResume();
			Assert.False(source.isPlaying);
		}

		// J20: every Telemetry call reaches the analytics wrapper once, with its values.
		[Fact]
		public void EveryTelemetryCallReachesTheAnalyticsWithItsValues()
		{
			foreach (MethodInfo method in typeof(Telemetry).GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				ParameterInfo[] parameters = method.GetParameters();
				object[] values = System.Array.ConvertAll(parameters, p => (object)(p.Name + "-value"));
				LandanoTelemetryWrapper.LoggedEvents.Clear();
				method.Invoke(null, values);
				string line = Assert.Single(LandanoTelemetryWrapper.LoggedEvents);
				foreach (ParameterInfo parameter in parameters)
				{
					Assert.Contains(parameter.Name + "-value", line);
				}
			}
		}

		// J22: the hills and the cloud strip span the garden, the hills follow the camera at half
		// its speed, the clouds scroll in the wind, objects fit the screen and the device, and the
		// camera blurs and unblurs.
		[Fact]
		public void TheBackgroundSpansTheGardenFollowsTheCameraAndObjectsFitTheScreen()
		{
			Transform hills = GardenBackground.Hills.transform;
			Assert.Equal(5, hills.childCount);
			Assert.Equal(4096, hills.GetChild(4).position.x);
			Assert.Contains(hills.GetChild(4).GetComponent<Entity>(), GardenScene.Garden.FadeEntities);
			Assert.Equal(3, GardenBackground.Clouds.GetComponentInChildren<ScrollData>().m_ComponentList.Count);

			float cameraStart = GardenScene.MainCamera.transform.position.x, hillsStart = hills.position.x;
			Program.Drag(700, 400, 400, 400);
			Program.Run(1);
			float cameraMove = GardenScene.MainCamera.transform.position.x - cameraStart;
			Assert.True(cameraMove > 100);
			Assert.Equal(cameraMove * 0.5f, hills.position.x - hillsStart, 2);

			Transform cloud = GardenBackground.Clouds.GetComponentInChildren<ScrollItemController>().ItemContainers[0].transform;
			float cloudStart = cloud.position.x;
			GardenBackground.Clouds.GetComponent<Animation>().Play(GardenBackground.WIND_CLIP);
			Program.Run(1);
			// The wind adds 40 units a second, from the frame after it starts.
			Assert.Equal(-40f * 29 * Program.FRAME, cloud.position.x - cloudStart, 2);

			GameObject badge = Wiring.Object("Badge");
			badge.transform.localPosition = new Vector3(-300, 200, 0);
			Wiring.Object("Sprite", badge.transform, typeof(MeshRenderer)).transform.localScale = new Vector3(200, 100, 1);
			Wiring.Add<ScaleToDeviceType>(badge, ("m_AnchorPosition", ScaleToDeviceType.eAnchorPosition.TopLeft), ("m_AnchorUsingScaleOne", false));
			Wiring.Load();
			Screen.width = 1280;
			GameObject sign = Wiring.Object("Sign");
			sign.transform.localPosition = new Vector3(400, 300, 0);
			Wiring.Add<RepositionToWorldmapCam>(sign, ("m_Children", new List<Initializer>()));
			Wiring.Load();
			Program.Run(0.1f);
			Assert.Equal(new Vector3(500, 300, 0), sign.transform.localPosition);
			Assert.Equal(new Vector3(-340, 220, 0), badge.transform.localPosition);
			Assert.Equal(0.6f, badge.transform.localScale.x, 3);

			BlurEffectConeTap blur = GardenScene.MainCamera.gameObject.AddComponent<BlurEffectConeTap>();
			List<string> done = new List<string>();
			blur.m_UnBlurComplete = () => done.Add("unblurred");
			blur.m_BlurComplete = () => done.Add("blurred");
			Program.Run(0.1f);
			blur.UnBlur(1);
			Program.Run(1.2f);
			blur.Blur(1);
			Program.Run(1.2f);
			Assert.Equal(new[] { "unblurred", "blurred" }, done);
			blur.UnBlur(0);
			blur.Blur(0);
			Assert.Equal(new[] { "unblurred", "blurred", "unblurred", "blurred" }, done);
		}

		// J24: confetti falls and tells when the last piece is gone; puppet angles, colours and
		// animation events reach their users; the hot spot pulses and hides; a swipe tells its way.
		[Fact]
		public void EffectsRunAndTellTheirListeners()
		{
			Listener listener = new Listener();
			GameObject piece = new GameObject("Confetti", typeof(MeshRenderer), typeof(Confetti));
			piece.SetActive(false);
			GameObject maker = Wiring.Object("Confetti Maker");
			maker.transform.position = new Vector3(0, 300, 0);
			Wiring.Add<BoxCollider>(maker).size = new Vector3(1000, 200, 1);
			ConfettiMaker confetti = Wiring.Add<ConfettiMaker>(maker, ("m_ConfettiPrefabs", new[] { piece.GetComponent<Confetti>() }), ("m_RandomColors", new[] { Color.red }));
			confetti.RegisterObserver(listener);

			GameObject sprite = Wiring.Object("Sprite", null, typeof(MeshRenderer));
			Wiring.Add<ColorAnimation>(sprite, ("m_Renderer", sprite.GetComponent<Renderer>()), ("m_Color", Color.blue));

			GameObject animated = Wiring.Object("Animated");
			AnimationClip clip = new AnimationClip("Land", 1f);
			clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnEventFired", stringParameter = "Landed" });
			Animation animation = Wiring.Add<Animation>(animated);
			animation.AddClip(clip, "Land");
			Wiring.Add<GenericAnimationEvent>(animated).RegisterObserver(listener);
			PuppetAnimation puppet = Wiring.Add<PuppetAnimation>(animated);
			puppet.AddNewAngle(0, 90);

			GameObject zone = Wiring.Object("StopZone");
			Wiring.Add<PolygonCollider2D>(zone).points = new[] { new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 100), new Vector2(0, 100) };
			Wiring.Add<WorldMap.Entities.Components.StopZone>(zone);
			GameObject spot = Wiring.Object("HotSpot", null, typeof(MeshFilter), typeof(MeshRenderer));
			HotSpot hotSpot = Wiring.Add<HotSpot>(spot, ("m_StopZone", zone.GetComponent<WorldMap.Entities.Components.StopZone>()));

			Wiring.Add<SwipeDetector>(Wiring.Object("Swipe")).RegisterObserver(listener);
			Wiring.Load();
			Program.Run(0.1f);

			confetti.Begin();
			Program.Run(0.5f);
			Assert.NotEmpty(System.Array.FindAll(maker.GetComponentsInChildren<Confetti>(), c => c.gameObject.activeSelf));
			confetti.End();
			Program.Run(1);
			Assert.Single(listener.Notified, n => n.subject == confetti);

			Assert.Equal(Color.blue, sprite.GetComponent<Renderer>().material.color);
			Assert.True(puppet.IsAnimationGoodForAngle(45) && !puppet.IsAnimationGoodForAngle(90));
			animation.Play("Land");
			Program.Run(1);
			Assert.Contains(listener.Notified, n => "Landed".Equals(n.args));

			hotSpot.StartPulse(1);
			Program.Run(0.5f);
			Assert.True(spot.GetComponent<MeshRenderer>().enabled && spot.GetComponent<MeshRenderer>().material.color.a > 0);
			Program.Run(2);
			Assert.False(spot.GetComponent<MeshRenderer>().enabled);
			// A FadeIn shows the spot up to its set alpha, over its set time, until a FadeOut.
			Wiring.Set(hotSpot, ("m_FadeTime", 0.2f), ("m_MaxAlpha", 0.3f));
			hotSpot.FadeIn();
			Program.Run(1);
			Assert.True(spot.GetComponent<MeshRenderer>().enabled);
			Assert.Equal(0.3f, spot.GetComponent<MeshRenderer>().material.color.a, 3);
			hotSpot.FadeOut();
			Program.Run(0.3f);
			Assert.False(spot.GetComponent<MeshRenderer>().enabled);

			Program.Drag(300, 400, 700, 400);
			Assert.Contains(listener.Notified, n => SwipeDetector.eSwipeDirection.RIGHT.Equals(n.args));
		}

		private class Listener : IObserver
		{
			public readonly List<(ISubject subject, object args)> Notified = new List<(ISubject subject, object args)>();

			public void OnNotify(ISubject subject, object args)
			{
				Notified.Add((subject, args));
			}
		}

		// J23: the console keeps the log it captured; the anchors give the debug buttons' rects; a
		// zone's outline is drawn, hidden while it flashes, and the flash expires; the chest's debug
		// helpers earn and drop every item.
		[Fact]
		public void DebugToolsKeepTheLogGiveButtonRectsAndDrawGizmos()
		{
			GameObject consoleObject = Wiring.Object("Console");
			InAppConsoleDisplay console = Wiring.Add<InAppConsoleDisplay>(consoleObject);
			GameObject zoneObject = Wiring.Object("StopZone");
			zoneObject.transform.position = new Vector3(50, 20, 0);
			Wiring.Add<PolygonCollider2D>(zoneObject).points = new[] { new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 100) };
			WorldMap.Entities.Components.StopZone zone = Wiring.Add<WorldMap.Entities.Components.StopZone>(zoneObject);
			Wiring.Load();
			Debug.Log("hello");
			Debug.LogError("broken");
			System.Collections.IList logs = Wiring.Get<System.Collections.IList>(console, "m_Logs");
			Assert.Equal(new[] { "hello", "broken" }, new[] { Wiring.Get<string>(logs[logs.Count - 2], "m_Message"), Wiring.Get<string>(logs[logs.Count - 1], "m_Message") });
			Assert.Equal(LogType.Error, Wiring.Get<LogType>(logs[logs.Count - 1], "m_Type"));

			Assert.Equal(new Rect(10, 359, 100, 50), GUIHelper.GetButtonRect(eAnchor.Left));
			Assert.Equal(new Rect(120, 708, 100, 50), GUIHelper.GetButtonRect(eAnchor.BottomLeft, 1));
			Assert.Equal(new Rect(914, 10, 100, 50), GUIHelper.GetButtonRect(eAnchor.Right | eAnchor.Top));

			Program.Run(0.1f);
			Gizmo outline = Wiring.Get<Gizmo>(zone, "m_Gizmo");
			Assert.Equal(new List<Vector3> { new Vector3(50, 20, 0), new Vector3(150, 20, 0), new Vector3(150, 120, 0) }, outline.Points);

			TreasureChestManager.Instance.EarnedAllItems(true);
			Assert.True(TreasureChestManager.Instance.HasEarnedAllItems());
			TreasureChestManager.Instance.EarnedAllItems(false);
			Assert.Empty(TreasureChestManager.Instance.TreasureData);
		}

		// J21: the garden's cells load from XML; a drag from a character lays footprints; the character walks the path, round a
		// solid rock through the grid's A* path, entering a movement zone and stopping in a stop
		// zone, through its selected, walk and idle states; a passenger rides and is dropped.
		// The garden's own selection turns every drag into a camera drag, so the world map's plain
		// selection takes its place here.
		[Fact]
		public void ADraggedCharacterWalksItsFootprintPathRoundARock()
		{
			Context touch = WorldMap.Touch.TouchManager.Instance.Context;
			Object.Destroy(touch.GetState("SELECTION_STATE").gameObject);
			Program.Run(Program.FRAME);
			GameObject selection = Wiring.Object("SELECTION_STATE");
			Wiring.Add<WorldMap.Touch.SelectionState>(selection, ("m_TouchStateId", "SELECTION_STATE"));
			selection.transform.SetParent(touch.transform);
			WorldMap.Touch.PathState pathState = (WorldMap.Touch.PathState)touch.GetState("PATH_STATE");
			GameObject footprint = new GameObject("Footprint");
			Resources.Register("Prefabs/Footprint", footprint);
			new GameObject("Print", typeof(AlriLix)).transform.SetParent(footprint.transform, false);
			Wiring.Set(pathState, ("m_FootStepPrefab", footprint));

			Entity rock = Zone<WorldMap.Entities.Components.SolidObject>("Rock", new Vector2(200, -200));
			Entity walkway = Zone<WorldMap.Entities.Components.MovementZone>("Walkway", new Vector2(-50, -200));
			Entity bench = Zone<WorldMap.Entities.Components.StopZone>("Bench", new Vector2(400, -200));
			List<string> zones = new List<string>();
			walkway.GetComponent<WorldMap.Entities.Components.MovementZone>().OnEntityEnterZone += e => zones.Add("walkway");
			bench.GetComponent<WorldMap.Entities.Components.StopZone>().OnEntityEnterZone += e => zones.Add("bench");
			DynamicEntity character = Character(new Vector2(-100, -200));
			WorldMapGridData gridData = Wiring.Add<WorldMapGridData>(Wiring.Object("WorldMapGridData"));
			Wiring.Load();
			Assert.True(gridData.IsWalkableNode(18, 6) && !gridData.IsWalkableNode(19, 6));
			Assert.Equal(GameEnums.ePlantableLocation.RIGHT, gridData.GetPlantableNode(17, 3).m_Location);
			touch.SetCurrentState("SELECTION_STATE");
			foreach (Entity entity in new[] { rock, walkway, bench, character })
			{
				EntityManager.Instance.AddEntity(entity);
			}
			Program.Run(0.1f);
			WorldMap.Grid.GridManager grid = WorldMap.Grid.GridManager.Instance;
			grid.InitializeFromEditor(2048, 1536, new Vector2(-1024, -768));
			grid.Initialize(new Rect(0, 0, 2048, 1536));

			WorldMap.Grid.GridPath around = grid.FindPath(grid.FindClosestNode(new Vector2(0, -200)), grid.FindClosestNode(new Vector2(400, -200)));
			Assert.NotNull(around);
			// The shortest way past the rock's corner: four straight steps and three diagonals.
			Assert.Equal(200 + 150 * Mathf.Sqrt(2), grid.FindPath(grid.FindClosestNode(new Vector2(0, -350)), grid.FindClosestNode(new Vector2(300, -150))).BuildPath(false).GetPathLength(), 1);
			// A long path is rebuilt to its end: a point each 5 units, then the end point.
			Assert.Equal(202, WorldMap.Path.PathBuilder.BuildPath(new[] { new Vector3(-500, -300, 0), new Vector3(500, -300, 0) }, false).RebuildPath(5).Points.Count);
			List<string> states = new List<string>();
			character.DynamicEntityContext.OnStateChanged += (from, to) => states.Add(to.StateId);
			List<Vector3> walked = new List<Vector3>();
			Program.Fingers(TouchPhase.Began, (412, 184));
			for (int x = 422; x <= 912; x += 10)
			{
				Program.Fingers(TouchPhase.Moved, (x, 184));
				walked.Add(character.transform.position);
			}
			Assert.NotEmpty(System.Array.FindAll(pathState.GetComponentsInChildren<AlriLix>(), a => a.gameObject.activeInHierarchy));
			Program.Fingers(TouchPhase.Ended, (912, 184));
			for (int i = 0; i < 240; i++)
			{
				Program.Run(Program.FRAME);
				walked.Add(character.transform.position);
			}

			Assert.True(Vector2.Distance(character.transform.position, new Vector2(400, -200)) < 30);
			// Each walked footprint went back to the pool once.
			List<Transform> pool = Wiring.Get<List<Transform>>(pathState, "m_FootStepPool");
			Assert.Equal(pool.Count, new HashSet<Transform>(pool).Count);
			// Round the rock (a smoothed corner may graze its edge), never through its middle.
			Assert.Contains(walked, p => p.y < -250);
			Assert.DoesNotContain(walked, p => Mathf.Abs(p.x - 200) < 25 && Mathf.Abs(p.y + 200) < 25);
			Assert.Equal(new[] { "SELECTED_STATE", "WALK_STATE", "IDLE_STATE" }, states);
			Assert.Equal(new[] { "walkway", "bench" }, zones);

			GameObject cart = Wiring.Object("Cart");
			WorldMap.Entities.Components.Passenger seat = Wiring.Add<WorldMap.Entities.Components.Passenger>(cart, ("m_ContainerPosition", cart.transform));
			Wiring.Load();
			seat.AddEntity(character);
			Assert.True(character.transform.parent == cart.transform && character.IsEntityBusy);
			seat.DropEntity(new Vector3(0, -300, 0));
			Assert.False(character.IsEntityBusy || seat.ContainsEntity);
		}

		/// <summary>
		/// A character with its states, puppet, touch area, zone triggers and depth.
		/// </summary>
		private static DynamicEntity Character(Vector2 position)
		{
			GameObject go = Wiring.Object("Character");
			go.transform.position = position;
			GameObject touch = Wiring.Object("Touch", go.transform);
			Wiring.Add<BoxCollider2D>(touch).size = new Vector2(60, 60);
			Wiring.Add<WorldMap.Entities.Components.Touchable>(touch);
			GameObject puppets = Wiring.Object("Puppets", go.transform);
			GameObject puppet = Wiring.Object("Puppet", puppets.transform);
			Wiring.Object("Root", puppet.transform);
			Animation animation = Wiring.Add<Animation>(puppet);
			animation.AddClip(new AnimationClip("Idle", 1), "Idle");
			animation.AddClip(new AnimationClip("Walk", 1), "Walk");
			PuppetAnimation angles = Wiring.Add<PuppetAnimation>(puppet, ("m_Angles", new List<PuppetAnimation.AngleSegment> { new PuppetAnimation.AngleSegment(-180, 181) }));
			Wiring.Add<DynamicEntityContext>(go, ("m_TouchCollider", touch.GetComponent<Collider2D>()), ("m_PuppetAnimations", new List<PuppetAnimation> { angles }));
			Wiring.Add<DynamicEntityIdleState>(Wiring.Object("Idle", go.transform), ("m_CharacterStateId", "IDLE_STATE"));
			Wiring.Add<DynamicEntitySelectedState>(Wiring.Object("Selected", go.transform), ("m_CharacterStateId", "SELECTED_STATE"));
			Wiring.Add<DynamicEntityWalkState>(Wiring.Object("Walk", go.transform), ("m_CharacterStateId", "WALK_STATE"));
			Wiring.Add<WorldMap.Entities.Components.TriggerStopZone>(go);
			Wiring.Add<WorldMap.Entities.Components.TriggerMovementZone>(go);
			Wiring.Add<WorldMap.Entities.Components.AutoDepth2DDynamic>(go);
			DynamicEntity character = Wiring.Add<DynamicEntity>(go);
			return character;
		}

		/// <summary>
		/// An entity holding a 100 x 100 square zone component of type T, registered with the entities.
		/// </summary>
		private static Entity Zone<T>(string name, Vector2 position) where T : Component
		{
			GameObject go = Wiring.Object(name);
			go.transform.position = position;
			Vector2[] square = { new Vector2(-50, -50), new Vector2(50, -50), new Vector2(50, 50), new Vector2(-50, 50) };
			Wiring.Add<PolygonCollider2D>(go).points = square;
			Wiring.Add<T>(go);
			return Wiring.Add<Entity>(go);
		}

		/// <summary>
		/// The voice-over managers alone, and the names of the lines heard, as each ends.
		/// </summary>
		private static List<string> BuildVOScene()
		{
			Restart();
			Wiring.Add<ConfigurationManager>(Wiring.Object("ConfigurationManager"));
			Wiring.Add<AudioManager>(Wiring.Object("AudioManager"));
			VOController controller = Wiring.Add<VOController>(Wiring.Object("VOController"));
			Wiring.Add<InactivityVOController>(Wiring.Object("InactivityVOController"));
			Wiring.Add<EntityManager>(Wiring.Object("EntityManager"));
			Wiring.Add<GardenManager>(Wiring.Object("Garden")).enabled = false;
			Wiring.Load();
			List<string> played = new List<string>();
			controller.m_OnQueuedVOsEnded += () => played.Add(Wiring.Get<AudioSource>(controller, "m_AudioSource").clip.name);
			return played;
		}
	}
}
