/*
 * Drives the planting state machine and collects the player's choices. States write the chosen
 * fruit and treat through the FruitSeed and TreatSeed setters, which also copy them into one
 * shared MIXED SeedData. When a state hands over an empty next id, SetCurrentState passes that
 * SeedData to observers. Update advances to the next state once the current one reports done, then
 * updates whichever state is current. The context also listens to both seed trays and, when each
 * finishes loading, shows a one-time drag hint and stops listening.
 */
using UnityEngine;

public class PlantingContext : Context
{
	[TypeSafeEnum(typeof(ePlantingStateId))]
	public string m_FirstState;
	public PlantableLocationEntity m_PlantableLocation;
    public SeedTrayController m_FruitSeedTray;
    public SeedTrayController m_TreatSeedTray;

    /// <summary>
    /// Passed to ShowHint as preDelay for both tray hints.
    /// </summary>
    private const float TAP_HINT_TIMER = 5f;

    [SerializeField]
    private Transform                           m_DragHintTarget;

    // Which fruit seed is being planted
    private GameEnums.eFruit                    m_FruitSeed;
    private GameEnums.eTreat                    m_TreatSeed;
    private Vector3                             m_FruitSeedStartPosition;
    private Vector3                             m_TreatSeedStartPosition;

    private SeedData                            m_FinalSeedData;
    private UIPanel.PanelAnimationCompleteDelegate m_PanelCompleteCallback;
    private readonly Vector3 HINT_OFFSET = new Vector3(0f, 0f, -100f);

    public GameEnums.eFruit FruitSeed
    {
        get
        {
            return m_FruitSeed;
        }
        set
        {
            m_FruitSeed = value;
            // Keeps FinalSeedData in step with the choice; m_FinalSeedData is only created in
            // Awake, so setting this before Awake would throw.
            m_FinalSeedData.m_Fruit = m_FruitSeed;
        }
    }

    public GameEnums.eTreat TreatSeed
    {
        get
        {
            return m_TreatSeed;
        }
        set
        {
            m_TreatSeed = value;
            m_FinalSeedData.m_Treat = m_TreatSeed;
        }
    }

    public Vector3 FruitSeedStartPosition
    {
        get
        {
            return m_FruitSeedStartPosition;
        }
        set
        {
            m_FruitSeedStartPosition = value;
        }
    }

    public Vector3 TreatSeedStartPosition
    {
        get
        {
            return m_TreatSeedStartPosition;
        }
        set
        {
            m_TreatSeedStartPosition = value;
        }
    }

    public SeedData FinalSeedData
    {
        get
        {
            return m_FinalSeedData;
        }
    }

	protected override void Awake()
	{
		base.Awake();
        // Created here so it exists before any state writes a seed; FinalSeedData returns this
        // same object throughout, so anyone holding it sees later choices too.
        m_FinalSeedData = new SeedData();
        m_FinalSeedData.m_SeedType = GameEnums.eSeedType.MIXED;

        m_TreatSeedTray.ScrollItemController.RegisterObserver(this);
        m_FruitSeedTray.ScrollItemController.RegisterObserver(this);
	}

	protected override void Update ()
	{
		if(m_CurrentState != null)
		{
			if(m_CurrentState.IsDone)
            {
				// The switch happens before UpdateState, so a finished state gets no further
				// update and the new state gets its first update in the same frame.
				SetCurrentState(m_CurrentState.GetNextStateId());
            }
			
			// Checked again because the switch may leave no current state.
			if(m_CurrentState != null)
            {
                m_CurrentState.UpdateState ();
            }
		}
	}

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // Only LOAD_COMPLETE from this tray's scroll controller counts; unregistering afterwards
        // means the hint check runs at most once for each tray.
        if (subject == m_TreatSeedTray.ScrollItemController && args is BaseItemController.eNotifyState && (BaseItemController.eNotifyState)args == BaseItemController.eNotifyState.LOAD_COMPLETE)
        {
            ShowTreatTrayHint();
            m_TreatSeedTray.ScrollItemController.UnregisterObserver(this);
        }

        if (subject == m_FruitSeedTray.ScrollItemController && args is BaseItemController.eNotifyState && (BaseItemController.eNotifyState)args == BaseItemController.eNotifyState.LOAD_COMPLETE)
        {
            ShowFruitTrayHint();
            m_FruitSeedTray.ScrollItemController.UnregisterObserver(this);
        }
    }

	public void StartPlanting()
	{
		// A null or empty m_FirstState leaves planting unstarted.
		if(string.IsNullOrEmpty(m_FirstState) == false)
		{
			SetCurrentState(m_FirstState);
		}
	}

	public override void SetCurrentState(string stateId)
	{
		base.SetCurrentState(stateId);
        // An empty next id is treated as the end of the sequence: after the base switch, observers
        // receive the combined seed data.
        if (string.IsNullOrEmpty(stateId) == true)
            NotifyObservers(m_FinalSeedData);
	}

    private void ShowTreatTrayHint()
    {
        if (!SaveManager.Instance.IsFirstTreatTrayHintSeen)
        {
            // The flag is set before the hint is requested, so it counts as seen even if the hint
            // never appears; the fruit tray uses its own flag the same way.
            SaveManager.Instance.IsFirstTreatTrayHintSeen = true;

            SingletonComponent<HintController>.Instance.ShowHint(HintController.eHintType.DRAG,
                                                                 m_DragHintTarget,
                                                                 HINT_OFFSET,
                                                                 GameEnums.eHintDirection.UP,
                                                                 preDelay: TAP_HINT_TIMER,
                                                                 isHandlingPauseManager: false);
        }
    }

    private void ShowFruitTrayHint()
    {
        if (!SaveManager.Instance.IsFirstFruitTrayHintSeen)
        {
            SaveManager.Instance.IsFirstFruitTrayHintSeen = true;

            SingletonComponent<HintController>.Instance.ShowHint(HintController.eHintType.DRAG,
                                                                 m_DragHintTarget,
                                                                 HINT_OFFSET,
                                                                 GameEnums.eHintDirection.UP,
                                                                 preDelay: TAP_HINT_TIMER,
                                                                 isHandlingPauseManager: false);
        }

    }
}
