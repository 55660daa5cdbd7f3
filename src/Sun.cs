/*
 * Animates a draggable sky sun: its rays spin every frame, faster or slower while dragged, and its
 * face features shift toward an optional target. A sleep timer moves it through drowsy states by
 * way of SunAnimationContext, and touches stop the timer and wake it. On touch begin and end, the
 * interactive element is scaled up or down, and the particles and shadow are toggled in the iTween
 * completion callbacks. The m_IsSleepy flag is written both here and by SunAnimationContext.
 */
using UnityEngine;
using System.Collections;

public class Sun : WorldMap.Touch.DraggableSkyObject
{
    #region Constants

    /// <summary>
    /// Default for m_RotationSpeed, in degrees per second.
    /// </summary>
    private const float ROTATION_SPEED = 1f; // Degrees by second

    #region Sleepy

    protected const float SLEEPY_TIME = 120f;
    protected const float RESET_LOOK_AT_TIME = 0.25f;

    #endregion

    #region Sun Rays 

    protected const float TIME_SCALE_RAY = 0.3f;

    # endregion

    #endregion

    #region Member Variables

    #region Sun Rays

    /// <summary>
    /// Target scale of the interactive element when a drag begins.
    /// </summary>
    protected readonly Vector3 SUN_RAY_SCALE = new Vector3(1.0f, 1.0f, 1.0f);

    [SerializeField]
    protected Transform m_SunRays;

    [SerializeField]
    [Tooltip("Rotation speed (degrees per second)")]
    protected float m_RotationSpeed = ROTATION_SPEED;

    [SerializeField]
    protected float m_DragRotationSpeed;

    protected Vector3 m_InitialScale;

    [SerializeField]
    protected Vector3 m_ScaleOffset = Vector3.one * 0.1f;

    #endregion

    #region Inherents

    [SerializeField]
    protected SunAnimationContext m_SunAnimationContext;

    [SerializeField]
    protected Transform m_FaceBaseTransform;

    [SerializeField]
    protected Transform m_FaceFeaturesTransform;

    [SerializeField]
    protected float m_FaceBaseOffset;

    [SerializeField]
    protected float m_FaceFeaturesOffset;

    protected Vector3 m_FaceBaseInitialPosition;

    protected Vector3 m_FaceFeaturesInitialPosition;

    protected Transform m_LookAtTransform;

    protected bool m_IsLookingAtTarget;

    protected bool m_IsSleepy;

    [SerializeField]
    protected GameObject m_RayParticleSystem;

    [SerializeField]
    protected GameObject m_SunShadow;

    protected Timer m_SleepTimer;

    private TouchEvent m_CurrentTouchEvent;

    #endregion

    #endregion

    #region Properties

    public bool IsSleepy
    {
        get { return m_IsSleepy; }
        set{ m_IsSleepy = value; }
    }

    public SunAnimationContext SunAnimationContext
    {
        get { return m_SunAnimationContext; }
    }

    #endregion

    #region Implementation of MonoBehaviour

    /// <summary>
    /// The face's starting local positions are captured here because ResetLookAt returns to them
    /// and LookAtUpdate offsets from them.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_InitialScale = m_SunRays.localScale;

        m_FaceBaseInitialPosition = m_FaceBaseTransform.localPosition;
        m_FaceFeaturesInitialPosition = m_FaceFeaturesTransform.localPosition;

        m_SleepTimer = new Timer(SLEEPY_TIME);
        m_SleepTimer.IsHandlingPauseManager = true;
        m_SleepTimer.m_OnDone += OnSleepTimerDone;
        m_SleepTimer.Start();  
    }

    /// <summary>
    /// Rays, the sleep timer and look-at tracking all freeze while the game is paused.
    /// </summary>
    protected virtual void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        SunRaysUpdate();

        m_SleepTimer.Update();

        if(m_IsLookingAtTarget)
        {
            LookAtUpdate();

        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Ignored while sleepy, so a drowsy sun does not follow targets.
    /// </summary>
    public void LookAt(Transform transform)
    {
        if (!m_IsSleepy)
        {
            m_IsLookingAtTarget = true;
            m_LookAtTransform = transform;
        }
    }

    public void ResetLookAt()
    {
        m_IsLookingAtTarget = false;

        iTween.MoveTo (m_FaceBaseTransform.gameObject, iTween.Hash ("position", m_FaceBaseInitialPosition, "time", 
            RESET_LOOK_AT_TIME, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad)); 

        iTween.MoveTo (m_FaceFeaturesTransform.gameObject, iTween.Hash ("position", m_FaceFeaturesInitialPosition, "time", 
            RESET_LOOK_AT_TIME, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));  
    }

    /// <summary>
    /// Cancels every active touch, then runs the end-of-touch path with the event stored at the
    /// last touch begin.
    /// </summary>
    public void SendSunBack ()
    {
        m_TouchableCollider.TouchableComponent.getTouchHandler ().CancelAllTouches ();
        OnTouchEnded (m_CurrentTouchEvent);
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// The angle grows by deltaTime times speed; for example, 0.02 s at 1 degree per second adds
    /// 0.02 degrees.
    /// </summary>
    protected void SunRaysUpdate()
    {
        float rotationSpeed = 0;

        if (CurrentState == WorldMap.Touch.DraggableSkyObject.eSkyObjectState.DRAGGING)
        {
            rotationSpeed = m_DragRotationSpeed;
        }
        else
        {
            rotationSpeed = m_RotationSpeed;
        }

        Vector3 eulerAngles = m_SunRays.localEulerAngles; 
        eulerAngles.z += Time.deltaTime * rotationSpeed;
        m_SunRays.localEulerAngles = eulerAngles;
    }

    /// <summary>
    /// Z is zeroed before normalizing so only the on-screen direction matters. MoveUpdate runs each
    /// frame, easing the base and the features toward offsets of different sizes along that
    /// direction.
    /// </summary>
    protected void LookAtUpdate()
    {
        if(m_LookAtTransform != null)
        {
            Vector3 direction = m_LookAtTransform.position - transform.position;
            direction.z = 0;
            direction.Normalize();
            iTween.MoveUpdate (m_FaceBaseTransform.gameObject, iTween.Hash ("position", m_FaceBaseInitialPosition + direction * m_FaceBaseOffset, "time", 
                RESET_LOOK_AT_TIME, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad)); 

            iTween.MoveUpdate (m_FaceFeaturesTransform.gameObject, iTween.Hash ("position", m_FaceFeaturesInitialPosition + direction * m_FaceFeaturesOffset, "time", 
                RESET_LOOK_AT_TIME, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
        }
    }

    #region Implementation of TouchableSkyObject

    /// <summary>
    /// When the base class has moved into DRAGGING, the element is reset to zero scale and grows to
    /// SUN_RAY_SCALE; particles and shadow appear when the tween completes.
    /// </summary>
    protected override void OnTouchBegan(TouchEvent evt)
    {
        base.OnTouchBegan(evt);
        m_CurrentTouchEvent = evt;
        if (CurrentState == WorldMap.Touch.DraggableSkyObject.eSkyObjectState.DRAGGING)
        {
            Telemetry.CandyTree_DragSun ();
            m_SkyInteractiveElement.transform.localScale = Vector3.zero;
            iTween.Stop (m_SkyInteractiveElement.gameObject);

            Hashtable ht = new Hashtable ();
            ht.Add ("scale", SUN_RAY_SCALE);
            ht.Add ("time", TIME_SCALE_RAY);
            ht.Add ("easetype", iTween.EaseType.easeOutSine);
            ht.Add ("oncomplete", "OnScaleUpCompleted");
            ht.Add ("oncompletetarget", gameObject);

            iTween.ScaleTo (m_SkyInteractiveElement.gameObject, ht);
        }

        // The timer is paused for the whole touch and restarted in OnTouchEnded.
        m_SleepTimer.Stop ();

        if(m_IsSleepy)
        {
            m_SunAnimationContext.GoToHappyState();
        }
        else
        {
            m_SunAnimationContext.Smile();
        }
    }

    /// <summary>
    /// Particles and shadow hide at once; the element shrinks to zero and is deactivated in
    /// OnScaleDownCompleted.
    /// </summary>
    protected override void OnTouchEnded(TouchEvent evt)
    {
        m_RayParticleSystem.SetActive (false);
        m_SunShadow.SetActive (false);
        iTween.Stop (m_SkyInteractiveElement.gameObject);

        Hashtable ht = new Hashtable ();
        ht.Add ("scale", Vector3.zero);
        ht.Add ("time", TIME_SCALE_RAY);
        ht.Add ("easetype", iTween.EaseType.easeOutSine);
        ht.Add ("oncomplete", "OnScaleDownCompleted");
        ht.Add ("oncompletetarget", gameObject);

        iTween.ScaleTo (m_SkyInteractiveElement.gameObject, ht);

        base.OnTouchEnded(evt);

        m_SleepTimer.Start ();
    }

    #endregion

    /// <summary>
    /// The first expiry makes the sun sleepy and restarts the timer. A second expiry while still
    /// sleepy puts it to sleep and recentres the face.
    /// </summary>
    protected void OnSleepTimerDone()
    {
        if(m_IsSleepy)
        {
            m_SunAnimationContext.GoToSleepState();
            ResetLookAt();
        }
        else
        {
            m_SunAnimationContext.GoToSleepyState();
            m_SleepTimer.Start();
        }
    }

    #region Implementation of InputUser
    protected override void OnEventInputStarted()
    {
        base.OnEventInputStarted();

        m_SunAnimationContext.Smile();
    }

    #endregion

    #endregion

    #region Callbacks

    /// <summary>
    /// Called by iTween through the message name given in OnTouchEnded.
    /// </summary>
    private void OnScaleDownCompleted()
    {
        m_SkyInteractiveElement.gameObject.SetActive (false);
    }

    /// <summary>
    /// Called by iTween through the message name given in OnTouchBegan.
    /// </summary>
    private void OnScaleUpCompleted()
    {
        m_RayParticleSystem.SetActive (true);
        m_SunShadow.SetActive (true);
    }

    #endregion
}
