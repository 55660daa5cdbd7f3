/*
 * Runs the sun's animation state machine. Each request method picks a transition state from the
 * current state id and then sets Sun.IsSleepy; from any state not listed, the state is left
 * unchanged. Each SunAnimationState plays its clip, starts a timer for the clip length, marks
 * itself done when the timer fires, and names its successor through m_NextState.
 * eSunAnimationStateId supplies the state ids and lets serialized strings convert to them.
 */
using UnityEngine;

public class SunAnimationContext : Context
{
    #region Member variables

    [SerializeField]
    protected Sun m_Sun;

    [SerializeField]
    protected Animation m_Animation;

    #endregion

    #region Constructor
    // Empty constructor needed here to support .Net 3.5 features.  The class must have no min one explicit constructor.
    public SunAnimationContext() {}

    #endregion

    #region Properties

    public Animation Animation
    {
        get { return m_Animation; }
    }

    /// <summary>
    /// Null when the current state is not a SunAnimationState.
    /// </summary>
    protected SunAnimationState CurrentSunAnimationState
    {
        get { return CurrentState as SunAnimationState; }
    }

    #endregion

    #region Main MonoBehaviour methods

    /// <summary>
    /// Starts happy and not sleepy, so the first sleep timer expiry takes the happy-to-sleepy yawn.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        SetCurrentState(eSunAnimationStateId.IDLEHAPPY_STATE);
        m_Sun.IsSleepy = false;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Sleepy idle leads to a sleepy yawn and happy idle to the happy-to-sleepy yawn; the flag is
    /// set true even when no transition is made.
    /// </summary>
    public void GoToSleepyState()
    {
        if (CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.SLEEPYIDLE_STATE))
        {
            SetCurrentState(eSunAnimationStateId.YAWNSLEEPY_STATE);
        }
        else if (CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.IDLEHAPPY_STATE))
        {
            SetCurrentState(eSunAnimationStateId.YAWNHAPPYTOSLEEPY_STATE);
        }

        m_Sun.IsSleepy = true;
    }

    /// <summary>
    /// Only sleepy idle can fall asleep, but the flag is set true regardless, which
    /// Sun.OnSleepTimerDone relies on.
    /// </summary>
    public void GoToSleepState()
    {
        if (CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.SLEEPYIDLE_STATE))
        {
            SetCurrentState(eSunAnimationStateId.FALLSASLEEP_STATE);
        }

        m_Sun.IsSleepy = true;
    }

    /// <summary>
    /// A full sleep loop wakes up normally; sleepy idle or a sleepy yawn takes the shorter wake-up.
    /// </summary>
    public void GoToHappyState()
    {
        if(CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.SLEEPLOOP_STATE))
        {
            SetCurrentState(eSunAnimationStateId.WAKINGUP_STATE);
        }
        else if (CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.SLEEPYIDLE_STATE) ||
            CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.YAWNSLEEPY_STATE))
        {
            SetCurrentState(eSunAnimationStateId.WAKINGUPBEFOREFALLINGASLEEP_STATE);
        }

        m_Sun.IsSleepy = false;
    }

    /// <summary>
    /// Smiles only from happy idle; the flag is cleared in every case.
    /// </summary>
    public void Smile()
    {
        if (CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.IDLEHAPPY_STATE))
        {
            SetCurrentState(eSunAnimationStateId.HAPPYSMILE_STATE);
        }

        m_Sun.IsSleepy = false;
    }

    /// <summary>
    /// Wakes the sun from sleep or sleepy idle, and from happy idle plays the surprised reaction.
    /// </summary>
    public void OhReaction()
    {
        if(CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.SLEEPLOOP_STATE))
        {
            SetCurrentState(eSunAnimationStateId.WAKINGUP_STATE);
        }
        else if(CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.SLEEPYIDLE_STATE))
        {
            SetCurrentState(eSunAnimationStateId.WAKINGUPBEFOREFALLINGASLEEP_STATE);
        } 
        else if(CurrentSunAnimationState.StateId.Equals(eSunAnimationStateId.IDLEHAPPY_STATE))
        {
            SetCurrentState(eSunAnimationStateId.FROMHAPPYTOOHREACTION_STATE);
        }

        m_Sun.IsSleepy = false;
    }

    #endregion
}

#region Sun Animation states
public class SunAnimationState : State
{
    #region Member variables

    /// <summary>
    /// Serialized as strings restricted to eSunAnimationStateId names; m_NextState is returned by
    /// GetNextStateId.
    /// </summary>
    [TypeSafeEnum(typeof(eSunAnimationStateId))]
    public string m_SunAnimationStateId;

    [TypeSafeEnum(typeof(eSunAnimationStateId))]
    public string m_NextState;

    public AnimationClip m_AnimationClip;

    public AudioClip m_SFX;

    protected SunAnimationContext m_SunAnimationContext;

    protected Timer m_AnimationTimer;

    #endregion

    #region Main MonoBehaviour methods

    /// <summary>
    /// The timer is created with zero length and started later with the clip length; its
    /// subscription is removed in OnDestroy.
    /// </summary>
    protected virtual void Awake()
    {
        StateId = m_SunAnimationStateId;
        m_AnimationTimer = new Timer(0f);
        m_AnimationTimer.IsHandlingPauseManager = true;
        m_AnimationTimer.m_OnDone += OnAnimationComplete;
    }

    protected override void Start()
    {
        base.Start();

        m_SunAnimationContext = m_CurrentContext as SunAnimationContext;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_AnimationTimer != null)
        {
            m_AnimationTimer.m_OnDone -= OnAnimationComplete;
        }
    }

    #endregion

    #region Implementation of State

    public override void OnBegin()
    {
        base.OnBegin();

        PlayAnimation();
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (m_AnimationTimer != null)
        {
            m_AnimationTimer.Update();
        }
    }

    public override string GetNextStateId()
    {
        return m_NextState;
    }
    #endregion

    #region Protected methods

    /// <summary>
    /// Does nothing until Start has resolved the context. The clip is looked up by name in the
    /// context's Animation, and Sample applies its first pose at once.
    /// </summary>
    protected virtual void PlayAnimation()
    {
        if (m_SunAnimationContext != null)
        {
            m_AnimationTimer.Start(m_SunAnimationContext.Animation.GetClip(m_AnimationClip.name).length);
            m_SunAnimationContext.Animation.Play(m_AnimationClip.name);
            m_SunAnimationContext.Animation.Sample();
            AudioManager.Instance.PlaySFX(m_SFX);
        }
    }

    /// <summary>
    /// Marks the state finished once the clip's length has elapsed.
    /// </summary>
    protected virtual void OnAnimationComplete()
    {
        m_IsDone = true;
    }

    #endregion
}

#region Specific States

public class eSunAnimationStateId : TypeSafeEnum
{
    public static readonly eSunAnimationStateId IDLEHAPPY_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId HAPPYSMILE_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId YAWNHAPPYTOSLEEPY_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId YAWNSLEEPY_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId SLEEPYIDLE_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId FALLSASLEEP_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId SLEEPLOOP_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId WAKINGUP_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId WAKINGUPBEFOREFALLINGASLEEP_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId FROMHAPPYTOOHREACTION_STATE = new eSunAnimationStateId();
    public static readonly eSunAnimationStateId FROMOHREACTIONTOHAPPY_STATE = new eSunAnimationStateId();

    /// <summary>
    /// Converts through TypeSafeEnum.ImplicitOperator; the as cast gives null when the result is
    /// not an eSunAnimationStateId.
    /// </summary>
    public static implicit operator eSunAnimationStateId(string value)
    {
        return TypeSafeEnum.ImplicitOperator(value) as eSunAnimationStateId;
    }
};

#endregion

#endregion
