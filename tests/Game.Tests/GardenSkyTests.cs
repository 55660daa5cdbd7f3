/*
 * Drives the garden's sky and ground by advancing the game clock with Program.Run, in seconds, and
 * by touching the scene: Press, MoveTo and Release on world points, or Program.Tap on screen
 * points projected through the main camera. The sun and the cloud are checked while they are held
 * and then along their return timeline, and the sun's sleep is checked against idle time. The two
 * event facts fix Random.seed and loop over a bounded number of rounds. Each round waits one
 * second at a time until some event shows, handles whichever one came, and the loop stops once
 * every kind has been seen.
 */
using System.Collections.Generic;
using Host;
using PersistentData;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Entities.Components;
using WorldMap.Grid;
using WorldMap.Touch;
using Xunit;
using static Host.Wiring;

namespace Game.Tests
{
	/// <summary>
	/// The sky (sun, clouds), the sky events and the ground events of the garden scene.
	/// </summary>
	public class GardenSkyTests : SceneTest
	{
		#region J8 sun and clouds

		[Fact]
		public void SunAndCloudOverAPlantFeedItsGaugeThenTheSunSpringsBackAndTheUsedCloudRespawns()
		{
			SaveManager.Instance.IsFirstWaterRequest = false;
			SaveManager.Instance.IsFirstSunRequest = false;
			PlantEntity plant = GardenManager.Instance.AddPlant(new Vector3(300, -200, 0),
				new SeedData { m_SeedType = GameEnums.eSeedType.MIXED, m_Fruit = GameEnums.eFruit.LEMON, m_Treat = GameEnums.eTreat.DONUT });
			// A tenth of a second lets the new plant take its first state. The cast below throws
			// InvalidCastException if that state is not a GaugeState.
			Program.Run(0.1f);

			// A seed wants water: the cloud rains from 230 units above what it waters, and a hold
			// past a second uses it up.
			GaugeState seed = (GaugeState)plant.PlantContext.CurrentState;
			Cloud cloud = GardenSky.Clouds[1];
			Vector3 cloudStart = cloud.transform.position;
			// The target keeps the cloud's own z and sits at the plant's x of 300, which is 350
			// units above the plant's y of -200.
			Vector3 over = new Vector3(300, 150, cloudStart.z);
			Press(cloudStart);
			MoveTo(cloudStart, over);
			Program.Run(1.5f);
			// Input and the looping sound are checked while the cloud is still held, and checked
			// again right after Release with no time step between, so both stop at the release
			// itself.
			Assert.True(seed.IsReceivingInput);
			Assert.True(AudioManager.Instance.IsLoopingSFXPlaying("OnPlantSkyObjectSFX0"));
			Release(over);
			Assert.False(seed.IsReceivingInput);
			Assert.False(AudioManager.Instance.IsLoopingSFXPlaying("OnPlantSkyObjectSFX0"));
			// Timeline after release: the cloud is inactive at 1 s, active again in RESET at 2.5
			// s, and IDLE within 10 units of its start at 5 s.
			Program.Run(1f);
			Assert.False(cloud.gameObject.activeSelf);
			Program.Run(1.5f);
			Assert.True(cloud.gameObject.activeSelf);
			Assert.Equal(DraggableSkyObject.eSkyObjectState.RESET, cloud.CurrentState);
			Program.Run(2.5f);
			Assert.Equal(DraggableSkyObject.eSkyObjectState.IDLE, cloud.CurrentState);
			Assert.True(Vector3.Distance(cloudStart, cloud.transform.position) < 10f);

			// The new cloud, held where nothing wants water, is not used up: it goes back.
			Vector3 sky = new Vector3(-300, 300, cloudStart.z);
			Press(cloudStart);
			MoveTo(cloudStart, sky);
			Program.Run(1.5f);
			Release(sky);
			// Three seconds after release this cloud is still active and already IDLE, unlike the
			// used cloud, which was inactive after one second.
			Program.Run(3f);
			Assert.True(cloud.gameObject.activeSelf);
			Assert.Equal(DraggableSkyObject.eSkyObjectState.IDLE, cloud.CurrentState);

			// A plant wanting sun takes it while the sun is over it; released, the sun goes back.
			plant.PlantContext.SetCurrentState(eEntityStateId.NEED_SUN_STATE);
			GaugeState needSun = (GaugeState)plant.PlantContext.CurrentState;
			Sun sun = GardenManager.Instance.Sun;
			Vector3 sunStart = sun.transform.position;
			Vector3 onPlant = new Vector3(300, 0, sunStart.z);
			Press(sunStart);
			MoveTo(sunStart, onPlant);
			Program.Run(0.5f);
			Assert.True(needSun.IsReceivingInput);
			Assert.True(AudioManager.Instance.IsLoopingSFXPlaying("OnPlantSkyObjectSFX0"));
			Release(onPlant);
			Assert.False(needSun.IsReceivingInput);
			Assert.False(AudioManager.Instance.IsLoopingSFXPlaying("OnPlantSkyObjectSFX0"));
			Program.Run(5f);
			Assert.Equal(DraggableSkyObject.eSkyObjectState.IDLE, sun.CurrentState);
			Assert.True(Vector3.Distance(sunStart, sun.transform.position) < 0.01f);
		}

		[Fact]
		public void TheUntouchedSunGetsSleepyAfterTwoMinutesSleepsAfterTwoMoreAndWakesOnTouch()
		{
			// No flyer comes to surprise the sun meanwhile.
			GardenSky.SkyEvents.gameObject.SetActive(false);
			Sun sun = GardenManager.Instance.Sun;
			// The first 122 s passes the two-minute mark with two seconds to spare. The second 122
			// s brings the total to 244 s, past four minutes.
			Program.Run(122f);
			Assert.True(sun.IsSleepy);
			Assert.Equal((string)eSunAnimationStateId.SLEEPYIDLE_STATE, sun.SunAnimationContext.CurrentState.StateId);
			Program.Run(122f);
			Assert.Equal((string)eSunAnimationStateId.SLEEPLOOP_STATE, sun.SunAnimationContext.CurrentState.StateId);

			Vector2 screen = GardenScene.MainCamera.WorldToScreenPoint(sun.transform.position);
			Program.Tap(screen.x, screen.y);
			// This is checked with no time step after the tap, so waking starts on the touch
			// itself. 1.5 s later, the waking animation has given way to happy idle.
			Assert.False(sun.IsSleepy);
			Assert.Equal((string)eSunAnimationStateId.WAKINGUP_STATE, sun.SunAnimationContext.CurrentState.StateId);
			Program.Run(1.5f);
			Assert.Equal((string)eSunAnimationStateId.IDLEHAPPY_STATE, sun.SunAnimationContext.CurrentState.StateId);
		}

		#endregion

		#region J13 weeds, moles, dandelions

		[Fact]
		public void AfterFourSeedsGroundEventsGrowASavedWeedThatAPullUprootsAndAMoleThatRunsOffWhenTapped()
		{
			Random.seed = 13;
			ScriptedEventsManager events = GardenSky.ScriptedEvents;
			GameObject mole = Get<GameObject>(events, "m_Mole");
			Animation dandelion = Get<GameObject>(events, "m_Dandelion").GetComponent<Animation>();

			// Below the seed count nothing comes up.
			Program.Run(151f);
			Assert.Empty(Weeds());
			Assert.False(mole.activeSelf);

			SaveManager.Instance.TotalSeedsPlanted = 4;
			bool weedPulled = false, moleRan = false, windBlew = false;
			// At most 8 rounds. The loop stops early once a weed has been pulled, a mole has run
			// and the wind has blown, and the assert after the loop fails if the rounds run out
			// first.
			for (int round = 0; round < 8 && !(weedPulled && moleRan && windBlew); round++)
			{
				// Waits up to 160 s in 1 s steps, stopping as soon as a weed exists, the mole is
				// active or the dandelion plays WIND.
				for (float t = 0; t < 160f && Weeds().Count == 0 && !mole.activeSelf && !dandelion.IsPlaying("WIND"); t += 1f)
				{
					Program.Run(1f);
				}

				// If several events show at once, a weed is handled first, then the mole. Reaching
				// the else branch because the 160 s cap ran out fails its WIND assert.
				if (Weeds().Count > 0)
				{
					WeedEntity weed = Weeds()[0];
					Assert.True(DataManager.Instance.DataExists<EntityData>(weed));
					// Held by its right edge, clear of the chest button in the screen's corner.
					Vector3 grip = weed.transform.position + new Vector3(25, 60, 0);
					Press(grip);
					MoveTo(grip, grip + new Vector3(0, 250, 0));
					Release(grip + new Vector3(0, 250, 0));
					Program.Run(1.5f);
					Assert.True(weed == null);
					Assert.Empty(Weeds());
					Assert.False(DataManager.Instance.DataExists<EntityData>(weed));
					weedPulled = true;
				}
				else if (mole.activeSelf)
				{
					Program.Run(1.5f);
					Vector2 screen = GardenScene.MainCamera.WorldToScreenPoint(mole.transform.position + new Vector3(30, 30, 0));
					if (Mathf.Abs(screen.x - GardenUI.CHEST_BUTTON.x) < 60 && Mathf.Abs(screen.y - GardenUI.CHEST_BUTTON.y) < 60)
					{
						// Under the chest button it can't be tapped: left alone, it sinks back.
						Program.Run(5f);
						// A speed of -1 plays the appearing animation in reverse.
						Assert.Equal(-1f, mole.GetComponent<Animation>()["MoleAppearing"].speed);
						// The test hides the mole itself so that mole.activeSelf does not end the
						// next round's wait at once. The continue leaves moleRan unset.
						mole.SetActive(false);
						continue;
					}
					Program.Tap(screen.x, screen.y);
					Assert.True(mole.GetComponent<Animation>().IsPlaying("MoleTap"));
					Program.Run(1.5f);
					Assert.True(AudioManager.Instance.IsLoopingSFXPlaying("MoleRunSFX"));
					Program.Run(6f);
					Assert.Equal(Get<Transform>(events, "m_MoleDestinationTransform").position.x, mole.transform.position.x, 1);
					Assert.False(AudioManager.Instance.IsLoopingSFXPlaying("MoleRunSFX"));
					mole.SetActive(false);
					moleRan = true;
				}
				else
				{
					Assert.True(dandelion.IsPlaying("WIND"));
					Program.Run(5f);
					Assert.True(dandelion.IsPlaying("IDLE BARELY ANY WIND"));
					windBlew = true;
				}
			}
			Assert.True(weedPulled && moleRan && windBlew);
		}

		#endregion

		#region J14 sky events

		[Fact]
		public void SkyEventsBringAButterflyThatLandsOnTheFenceAndFliesOffWhenTappedAndAWindGust()
		{
			Random.seed = 14;
			Context context = SkyEventsContext();
			BirdButterflyEvent butterflyEvent = (BirdButterflyEvent)context.GetState(eSkyEventStateId.BUTTERFLY_EVENT);
			Animation gust = Get<List<Animation>>(GardenSky.Wind, "m_WindAnimations")[0];
			bool windBlew = false, butterflyFlew = false;
			for (int round = 0; round < 4 && !(windBlew && butterflyFlew); round++)
			{
				// At most 4 rounds. Each waits up to 370 s in 1 s steps until the sky events have
				// a current state or the first wind animation plays.
				for (float t = 0; t < 370f && context.CurrentState == null && !gust.isPlaying; t += 1f)
				{
					Program.Run(1f);
				}
				if (gust.isPlaying)
				{
					// The wind event is done at once and ends, re-arming the timer.
					Program.Run(0.1f);
					Assert.Null(context.CurrentState);
					Assert.True(Get<Timer>(GardenSky.SkyEvents, "m_EventTimer").IsStarted);
					// Five more seconds pass before the next round's wait, which would end at once
					// if this gust were still playing.
					Program.Run(5f);
					windBlew = true;
					continue;
				}
				// Otherwise the state must be the butterfly event. If the 370 s cap ran out, the
				// state is null and this assert fails.
				Assert.IsType<BirdButterflyEvent>(context.CurrentState);

				ScriptedFlyingObject flyer = Get<ScriptedFlyingObject>(butterflyEvent, "m_FlyingObject");
				UIButton button = flyer.GetComponentInChildren<UIButton>();
				for (float t = 0; t < 60f && !button.m_IsEnabled; t += 0.5f)
				{
					Program.Run(0.5f);
				}
				Assert.True(button.m_IsEnabled);
				Assert.Contains(UnityEngine.Object.FindObjectsOfType<FenceTarget>(), x => x.IsActive && Vector2.Distance(x.transform.position, flyer.transform.position) < 40f);

				Vector2 screen = GardenScene.MainCamera.WorldToScreenPoint(flyer.transform.position);
				Program.Tap(screen.x, screen.y);
				Assert.False(button.m_IsEnabled);
				Vector3 landed = flyer.transform.position;
				Program.Run(1f);
				Assert.True(flyer.transform.position.x < landed.x);
				for (float t = 0; t < 60f && context.CurrentState != null; t += 0.5f)
				{
					Program.Run(0.5f);
				}
				Assert.Null(context.CurrentState);
				Assert.False(flyer.gameObject.activeSelf);
				butterflyFlew = true;
			}
			Assert.True(windBlew && butterflyFlew);
		}

		private static Context SkyEventsContext()
		{
			return GardenSky.SkyEvents.GetComponent<Context>();
		}

		private static List<WeedEntity> Weeds()
		{
			// FindAll followed by ConvertAll builds a new list, in the order of Entities, on every
			// call, so each loop check queries afresh.
			return EntityManager.Instance.Entities.FindAll(x => x is WeedEntity).ConvertAll(x => (WeedEntity)x);
		}

		#endregion
	}
}
