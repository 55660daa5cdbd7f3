/*
 * Runs random ambient garden events on a timer. The events are a dandelion wind gust with
 * particles, an animal that pops out of the ground and can be tapped, or a weed added to the
 * garden. One timer fires ChooseNextEvent, and each path restarts it with a random 75 to 150
 * second delay. Wind waits for its animation to end and the animal waits for a tap or a timeout.
 * No event runs until enough seeds have been planted. Animal and weed spots come from a grid
 * search for free points.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using WorldMap.Grid;
using WorldMap.Entities;
using WorldMap.Entities.Components;

public class ScriptedEventsManager : MonoBehaviour
{
    public enum eScriptedEventType
    {
		Wind,
		Mole,
		Weed,
    }
	
	protected const string DANDELION_IDLE_ANIM_NAME = "IDLE BARELY ANY WIND";
	protected const string DANDELION_WIND_ANIM_NAME = "WIND";
	protected const string MOLE_IDLE_ANIM_NAME = "MoleIdle";
	protected const string MOLE_APPEAR_ANIM_NAME = "MoleAppearing";
	protected const string MOLE_TAP_ANIM_NAME = "MoleTap";
	protected const string MOLE_RUNNING_ANIM_NAME = "RunningLoop";
	protected const float MOLE_DISTANCE_BETWEEN_SPAWN_POINTS = 50.0f;
	protected const float MOLE_RUN_SPEED = 500.0f;
	protected const float MOLE_RUN_START_TIME = 1.0f;
	protected const string BUNNY_EVENT_NAME = "BunnyEvent";
	protected const string MOLE_RUN_SFX_LOOP_KEY = "MoleRunSFX";
	
	/// <summary>
	/// GetRandomEvent rerolls any repeat of the last event, so this pool needs at least two kinds.
	/// </summary>
	private readonly List<eScriptedEventType> ALL_EVENTS = new List<eScriptedEventType>(){ eScriptedEventType.Weed, eScriptedEventType.Wind, eScriptedEventType.Mole };

	[SerializeField]
	private int m_NumSeedsBeforeEvent = 4;
	
	[SerializeField]
	private GameObject m_Dandelion = null;
	[SerializeField]
	private GameObject m_DandelionFlower1 = null;
	[SerializeField]
	private GameObject m_DandelionFlower2 = null;
	[SerializeField]
	private GameObject m_DandelionFlower3 = null;
	[SerializeField]
	private ParticleSystem m_DandelionParticles = null;

	private Animation m_DandelionAnim = null;
	private ParticleSystem[] m_Particles = new ParticleSystem[3];
	private bool m_WindIsBlowing = false;
	private Timer m_StopParticlesTimer = new Timer(0.0f);
	/// <summary>
	/// Seconds the wind particles emit before m_StopParticlesTimer stops them.
	/// </summary>
	private float m_ParticlesAnimTime = 2.5f;
	
	[SerializeField]
	private GameObject m_Bunny = null;
	
	[SerializeField]
	private GameObject m_Mole = null;
	[SerializeField]
	private UIButton m_MoleButton = null;
	[SerializeField]
	private Transform m_MoleDestinationTransform = null;
	[SerializeField]
	private AudioClip m_MoleInSFX = null;
	[SerializeField]
	private AudioClip m_MoleOutSFX = null;
	[SerializeField]
	private AudioClip m_MoleTapSFX = null;
	[SerializeField]
	private AudioClip m_MoleRunLoopSFX = null;
	
	[SerializeField]
	private PlantableColliderEntity m_PlantableColliderEntity = null;
	
	[SerializeField]
	private Transform m_MinWeedHeightAnchor = null;
	
	private Animation m_MoleAnim = null;
	private bool m_MoleIsShowing = false;
	/// <summary>
	/// Runs for the animation's default clip length plus m_MoleIdleTime. When it ends, TimeoutMole
	/// sends the animal back down.
	/// </summary>
	private Timer m_MoleIdleTimer = new Timer(0.0f);
	private float m_MoleIdleTime = 4.0f;
	
	private Timer m_ScriptedEventTimer = new Timer(0.0f);
	private float m_MinScriptedEventInterval = 75.0f;
	private float m_MaxScriptedEventInterval = 150.0f;
	/// <summary>
	/// Starts as Wind, and the picker rejects the current value, so the first event is a weed or
	/// the animal.
	/// </summary>
	private eScriptedEventType m_ActiveEvent = eScriptedEventType.Wind;

	/// <summary>
	/// Delays the run after a tap by MOLE_RUN_START_TIME seconds, then calls StartMoleRunning.
	/// </summary>
	private Timer m_MoleRunAnimationTimer = new Timer(0.0f);
	
	private static ScriptedEventsManager m_Instance = null;
	public static ScriptedEventsManager Instance	{ get { return m_Instance; } }
	public static bool IsInstanceNull				{ get { return m_Instance == null; } }

	private bool m_IsBunnyEventAvailable = false;
	/// <summary>
	/// Awake sets the flag false before caching the animation, so m_MoleAnim comes from the mole.
	/// </summary>
	protected GameObject AnimalObject { get { return m_IsBunnyEventAvailable ? m_Bunny : m_Mole; } }
	
	public Transform MinWeedHeightAnchor		{ get { return m_MinWeedHeightAnchor; } }
	
	protected virtual void Awake()
	{
		// Whichever instance woke last owns the static reference. OnDestroy sets it back to null.
		m_Instance = this;

		m_ScriptedEventTimer.m_OnDone += ChooseNextEvent;
		m_ScriptedEventTimer.IsHandlingPauseManager = true;
		m_StopParticlesTimer.m_OnDone += StopDandelionParticles;
		m_StopParticlesTimer.IsHandlingPauseManager = true;
		m_MoleIdleTimer.m_OnDone += TimeoutMole;
		m_MoleIdleTimer.IsHandlingPauseManager = true;
		m_IsBunnyEventAvailable = false;

		m_DandelionAnim = m_Dandelion.GetComponent<Animation>();
		// The flag must already be settled here, because the cached Animation belongs to whichever
		// animal AnimalObject returns at this moment.
		m_MoleAnim = AnimalObject.GetComponent<Animation>();

		m_MoleRunAnimationTimer.StartTime = MOLE_RUN_START_TIME;
		m_MoleRunAnimationTimer.IsHandlingPauseManager = true;
		m_MoleRunAnimationTimer.m_OnDone = StartMoleRunning;

		// The configuration key is read once, so changes after Awake have no effect on this
		// instance.
		m_NumSeedsBeforeEvent = ConfigurationManager.Instance.GetIntValue("Nb_Seeds_Before_Weeds", m_NumSeedsBeforeEvent);
	}

	protected virtual void OnDestroy()
	{
		m_ScriptedEventTimer.m_OnDone -= ChooseNextEvent;
		m_StopParticlesTimer.m_OnDone -= StopDandelionParticles;
		m_MoleIdleTimer.m_OnDone -= TimeoutMole;
		m_Instance = null;
	}

	// Use this for initialization
	void Start ()
	{
		m_MoleButton.SetEnabled(false);
		m_Mole.SetActive(false);
		m_Bunny.SetActive(false);

		Vector3 offset = new Vector3(0, 0, -550);
		// Each copy sits 550 units toward negative z from its flower. All three are then parented
		// to this manager.
		m_Particles[0] = Instantiate(m_DandelionParticles, m_DandelionFlower1.transform.position + offset, m_DandelionFlower1.transform.rotation) as ParticleSystem;
		m_Particles[1] = Instantiate(m_DandelionParticles, m_DandelionFlower2.transform.position + offset, m_DandelionFlower2.transform.rotation) as ParticleSystem;
		m_Particles[2] = Instantiate(m_DandelionParticles, m_DandelionFlower3.transform.position + offset, m_DandelionFlower3.transform.rotation) as ParticleSystem;

		foreach(ParticleSystem particle in m_Particles)
		{
			particle.transform.parent = transform;
		}
		
		// Stopped at once so nothing emits until a wind event plays them.
		StopDandelionParticles();

		m_DandelionAnim.Play(DANDELION_IDLE_ANIM_NAME);

		// Float Random.Range includes both ends, so the first check comes 75 to 150 seconds after
		// start.
		m_ScriptedEventTimer.Start(Random.Range(m_MinScriptedEventInterval, m_MaxScriptedEventInterval));
	}
	
	// Update is called once per frame
	void Update()
	{
		m_StopParticlesTimer.Update();
		m_ScriptedEventTimer.Update();
		m_MoleRunAnimationTimer.Update();
		
		if (m_MoleIsShowing)
		{
			// The idle timer only advances while the animal is out, so the timeout cannot fire
			// once it has gone.
			m_MoleIdleTimer.Update();
			
			// Once the queued clips finish, for example after the reversed appear clip on timeout,
			// the tap button is turned off and the animal counts as hidden.
			if (!m_MoleAnim.isPlaying)
			{
				m_MoleButton.SetEnabled(false);
				m_MoleIsShowing = false;
			}
		}
		
		// When neither dandelion clip is playing, the gust has ended and idle resumes. If it was a
		// gust, the event timer restarts here, so the next delay counts from the end of the wind.
		if (!m_DandelionAnim.IsPlaying(DANDELION_IDLE_ANIM_NAME) && !m_DandelionAnim.IsPlaying(DANDELION_WIND_ANIM_NAME))
		{
			m_DandelionAnim.Play(DANDELION_IDLE_ANIM_NAME);
			
			if (m_WindIsBlowing)
			{
				m_WindIsBlowing = false;
				m_ScriptedEventTimer.Start(Random.Range(m_MinScriptedEventInterval, m_MaxScriptedEventInterval));
			}
		}
	}

	private void ChooseNextEvent()
	{
		// With the default of 4, a save with 3 seeds planted just restarts the timer and picks no
		// event.
		if (SaveManager.Instance.TotalSeedsPlanted < m_NumSeedsBeforeEvent)
		{
			m_ScriptedEventTimer.Start(Random.Range(m_MinScriptedEventInterval, m_MaxScriptedEventInterval));
			return;
		}
		
		m_ActiveEvent = GetRandomEvent();

		switch (m_ActiveEvent)
		{
			case eScriptedEventType.Wind:
			{
				m_DandelionAnim.Play(DANDELION_WIND_ANIM_NAME);
				m_WindIsBlowing = true;
				StartDandelionParticles();
				// Particles stop after m_ParticlesAnimTime whether or not the wind clip is still
				// playing.
				m_StopParticlesTimer.Start(m_ParticlesAnimTime);
				break;
			}
			case eScriptedEventType.Mole:
			{
				Vector3? molePosition = GetRandomSpawnablePosition();
				// With no free spot the event is skipped and the check repeats later.
				if (molePosition == null)
				{
					m_ScriptedEventTimer.Start(Random.Range(m_MinScriptedEventInterval, m_MaxScriptedEventInterval));
					break;
				}
				m_MoleIsShowing = true;
				
				AnimalObject.SetActive(true);
				AnimalObject.transform.position = molePosition.Value;
				// Depth is recomputed because the animal was just teleported to a new spot.
				AnimalObject.GetComponent<CustomStaticAutoDepth>().Reposition();
				
				m_MoleButton.transform.position = AnimalObject.transform.position;
				// The tap handler is added per appearance and removed in ResetMole, so only one is
				// attached at a time.
				m_MoleButton.ButtonFiredResponse += TapMole;
				m_MoleButton.SetEnabled(true);
				
				// The appear clip is reset to forward from the start, because TimeoutMole leaves
				// it at speed -1.
				m_MoleAnim[MOLE_APPEAR_ANIM_NAME].normalizedTime = 0;
				m_MoleAnim[MOLE_APPEAR_ANIM_NAME].speed = 1;
				m_MoleAnim.Play(MOLE_APPEAR_ANIM_NAME);
				m_MoleAnim.PlayQueued(MOLE_IDLE_ANIM_NAME);
				m_MoleIdleTimer.Start(m_MoleAnim.clip.length + m_MoleIdleTime);

				AudioManager.Instance.PlaySFX(m_MoleInSFX);
				SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_MOLE_UPROOT_01);

				break;
			}
			case eScriptedEventType.Weed:
			{
				Vector3? weedPosition = GetRandomSpawnablePosition();
				// With no free spot the event is skipped and the check repeats later.
				if (weedPosition == null)
				{
					m_ScriptedEventTimer.Start(Random.Range(m_MinScriptedEventInterval, m_MaxScriptedEventInterval));
					break;
				}
				// Unlike wind and the animal, a weed needs no follow-up, so the next delay starts
				// at once.
				GardenManager.Instance.AddWeed(weedPosition.Value);
				m_ScriptedEventTimer.Start(Random.Range(m_MinScriptedEventInterval, m_MaxScriptedEventInterval));
				
				SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_WEED_UPROOT_01);
				SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_WEED_UPROOT_INACTIVITY_01);
				break;
			}
		}
	}
	
	private void StopDandelionParticles()
	{
		foreach (ParticleSystem particleSystem in m_Particles)
		{
			particleSystem.Stop();
		}
	}
	
	private void StartDandelionParticles()
	{
		foreach (ParticleSystem particleSystem in m_Particles)
		{
			particleSystem.Play();
		}
	}
	
	private eScriptedEventType GetRandomEvent()
	{
		// The integer Random.Range excludes the top, giving an index from 0 to 2.
		eScriptedEventType nextEvent = ALL_EVENTS[Random.Range(0, ALL_EVENTS.Count)];
		
		if (nextEvent == m_ActiveEvent)
		{
			// It retries until the pick differs from the current event. With three kinds each try
			// succeeds two times in three.
			nextEvent = GetRandomEvent();
		}
		
		return nextEvent;
	}
	
	/// <summary>
	/// Samples a 50 unit grid inside the available rect, one step in from every edge, above the
	/// anchor height, inside the plantable collider and outside every other touchable collider;
	/// null when no point is free.
	/// </summary>
	public Vector3? GetRandomSpawnablePosition()
	{
		Rect rect = GenericFunctions.GetAvailableRectSize();
		float minHeight = GenericFunctions.GetWorldMapPosition(m_MinWeedHeightAnchor.position).y; 
		List<Vector2> validHoles = new List<Vector2>();
		Vector3 holePosition = Vector3.zero;
		
		// Example: for a rect from x 0 to 300 the samples are 50, 100, 150 and 200, because 250
		// fails the strict bound of 300 minus 50.
		for (float x = rect.xMin + MOLE_DISTANCE_BETWEEN_SPAWN_POINTS; x < rect.xMax - MOLE_DISTANCE_BETWEEN_SPAWN_POINTS; x += MOLE_DISTANCE_BETWEEN_SPAWN_POINTS)
		{
			for (float y = rect.yMin + MOLE_DISTANCE_BETWEEN_SPAWN_POINTS; y < rect.yMax - MOLE_DISTANCE_BETWEEN_SPAWN_POINTS; y += MOLE_DISTANCE_BETWEEN_SPAWN_POINTS)
			{
				// Points at or below the anchor's world map height are skipped, since the test is
				// strictly greater.
				if (y > minHeight)
				{
					// z is set to the collider's centre so that the 3D Bounds.Contains test rests
					// on x and y.
					holePosition.Set(x, y, m_PlantableColliderEntity.Collider.bounds.center.z);
					
					if (m_PlantableColliderEntity.Collider.bounds.Contains(holePosition))
					{
						bool isValid = true;
						
                        foreach (Entity e in EntityManager.Instance.Entities)
                        {
                            // Only non-plantable entities with a Touchable that carries a
                            // Collider2D can block a point.
                            if (!(e is PlantableColliderEntity) && e.GetFirstEntityComponent<Touchable>() != null && e.GetFirstEntityComponent<Touchable>().GetComponent<Collider2D>() != null)
							{
                                Bounds weedBounds = e.GetFirstEntityComponent<Touchable>().GetComponent<Collider2D>().bounds;
 								// z is moved to each blocker's centre so that its bounds test also
 								// rests on x and y.
 								holePosition.z = weedBounds.center.z;
								
								if (weedBounds.Contains(holePosition))
								{
									isValid = false;
									break;
								}
							}
						}
						
						if (isValid)
						{
							// The list holds Vector2, so z is dropped. The returned point converts
							// back with z 0.
							validHoles.Add(holePosition);
						}
					}
				}
			}
		}
		
		if (validHoles.Count == 0)
		{
			return null;
		}
		// Random.Range with integers excludes the upper bound, so any index is valid.
		return validHoles[Random.Range(0, validHoles.Count)];
	}
	
	private void TapMole()
	{
		AudioManager.Instance.PlaySFX(m_MoleTapSFX);
		SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_WEED_MOLE_UPROOT_FEEDBACK_ALL);
		Telemetry.Garden_UprootMoles();
		
		m_MoleAnim.Play(MOLE_TAP_ANIM_NAME);
		m_MoleAnim.PlayQueued(MOLE_RUNNING_ANIM_NAME);
		// The run starts after the timer's 1 second start time, letting the tap clip play first.
		m_MoleRunAnimationTimer.Start();
		
		// Stopping the idle timer here keeps TimeoutMole from also firing for the same appearance.
		ResetMole();
	}
	
	private void TimeoutMole()
	{
		AudioManager.Instance.PlaySFX(m_MoleOutSFX);
		// Plays the appear clip backwards from its end, so the animal sinks back into the hole.
		m_MoleAnim[MOLE_APPEAR_ANIM_NAME].speed = -1;
		m_MoleAnim[MOLE_APPEAR_ANIM_NAME].normalizedTime = 1;
		m_MoleAnim.Play(MOLE_APPEAR_ANIM_NAME);
		ResetMole();
	}
	
	private void ResetMole()
	{
		m_MoleButton.ButtonFiredResponse -= TapMole;
		m_MoleIdleTimer.Stop();
		m_ScriptedEventTimer.Start(Random.Range(m_MinScriptedEventInterval, m_MaxScriptedEventInterval));
	}
	
	private void StartMoleRunning()
	{
		AudioManager.Instance.PlayLoopingSFX(MOLE_RUN_SFX_LOOP_KEY, m_MoleRunLoopSFX, 1.0f, false);
		Vector3 position = AnimalObject.transform.position;
		// Only x changes, so the animal runs level to the destination's x and keeps its height and
		// depth.
		position.x = m_MoleDestinationTransform.position.x;
		// iTween calls OnMoleRunComplete by name on this game object, so renaming that method
		// silently stops the loop sound from ending.
		iTween.MoveTo(AnimalObject, iTween.Hash("position", position, "speed", MOLE_RUN_SPEED, "easetype", iTween.EaseType.easeInSine, "oncomplete", "OnMoleRunComplete", "oncompletetarget", this.gameObject));
	}
	
	private void OnMoleRunComplete()
	{
		AudioManager.Instance.StopLoopingSFX(MOLE_RUN_SFX_LOOP_KEY, false);
	}
}
