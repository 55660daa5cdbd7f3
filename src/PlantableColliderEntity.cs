/*
 * Each tap on the ground spawns a hole prefab at the touch point, makes it a child of this entity
 * and plays a dig sound. It also starts a five-second voice timer. When a hole reports that it is
 * ready, the hole goes to the planting controller.
 */
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Entities.Components;

/// <summary>
/// Class to manage holes in the ground.
/// Holes are no longer separate entities from the ground.
/// </summary>
public class PlantableColliderEntity : TappableEntity
{
    // constants
    private const string HOLE_PREFAB_PATH = "Prefabs/InGame/Garden/Entities/PlantableLocationEntity";
    private const float HOLE_VO_TIME = 5.0f;

    [SerializeField] protected SeedPlantingController m_PlantingController;
    [SerializeField] protected AudioClip m_PlantHoleSFX;

    [SerializeField] protected GardenView m_GardenView;
    /// <summary>
    /// Created with zero time. Awake sets five seconds and the voice line that plays when the timer
    /// runs out.
    /// </summary>
    protected Timer m_VOTimer = new Timer( 0.0f);

    //the collider of our touchable component
    public Collider2D Collider
    {
        get
        {
            // Looks up the collider on the first Touchable component on every read.
            return GetFirstEntityComponent<Touchable>().GetComponent<Collider2D>();
        }
    }

    protected override void Awake()
    {
        m_VOTimer.StartTime = HOLE_VO_TIME;
        m_VOTimer.IsHandlingPauseManager = true;
        m_VOTimer.m_OnDone = () =>
            {
                SingletonComponent<InactivityVOController>.Instance.PlayVO( VOData.GARDEN_DIG_WITH_HOLES);
            };

        base.Awake();
    }

    protected void Update()
    { 
        m_VOTimer.Update();
    }

    public override void OnEntityTouched(object obj, TouchEventArgs args)
    {
        // A tap counts as activity, so it stops any hint and restarts the inactivity voice timers.
        SingletonComponent<HintController>.Instance.StopHint();
        SingletonComponent<InactivityVOController>.Instance.RestartInactivityTimers();

        TouchEvent evt = args.TouchEvent;

        // convert touch on screen to world point
        Vector3 position = WorldMap.Camera.CameraManager.Instance.Camera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y));

        // add seed hole
        PlantableLocationEntity plantableLocation = (GameObject.Instantiate(Resources.Load(HOLE_PREFAB_PATH), position, Quaternion.identity) as GameObject).GetComponent<PlantableLocationEntity>();
        plantableLocation.transform.parent = this.transform;

        AudioManager.Instance.PlaySFX(m_PlantHoleSFX);
        m_VOTimer.Start();

        // Each new hole gets its own subscription.
        plantableLocation.m_HoleReadyToPlant += OnHoleReadyToPlant;

        base.OnEntityTouched(obj, args);
    }

    private void OnHoleReadyToPlant(PlantableLocationEntity plantableLocation)
    {
        // Unsubscribing first means each hole is handed over once, even if it raises the event
        // again.
        plantableLocation.m_HoleReadyToPlant -= OnHoleReadyToPlant;

        Telemetry.CandyTree_TapToPlant( );

        // If no planting controller is assigned, the ready hole is only logged to telemetry.
        if (m_PlantingController != null)
        {
            m_PlantingController.OnSeedHoleAdded(plantableLocation);
        }
    }
}
