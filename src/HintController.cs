/*
 * Shows delayed tap or drag hints through a SwipeHint and cancels them when the player touches a
 * full-screen detector. ShowHint stores the hint type and sets a timer callback that draws the
 * hint when the delay ends, and Update ticks that timer each frame. The touch detector notifies
 * this observer on press, which cancels a pending timer or stops a shown hint. StopHint can fire a
 * caller-supplied OnHintStopped callback. Initialize must run before Update, since it creates the
 * timer.
 */
using WorldMap.Entities;
using TelraTia.Extensions;
using UnityEngine;

public class HintController : SingletonComponent<HintController>, IObserver
{
    public const float DEFAULT_HINT_DELAY = 10f;
    public delegate void OnTouchDetected();

    public enum eHintType
    {
        TAP,
        DRAG
    }
	
	[SerializeField] protected SwipeHint m_SwipeHint;
    [SerializeField] protected UIButton m_TouchDetector;
    [SerializeField] protected Transform m_CameraTransform;
    [SerializeField] protected Transform m_CloudTransform;
    [SerializeField] protected Transform m_SunTransform;
    [SerializeField] protected Transform m_WishIconTransform;

    public OnTouchDetected m_OnTouchDetected;

    protected const float FOLLOW_HINT_OFFSET_RATIO = 0.3f;
    protected const float INITIAL_GARDEN_INACTIVITY_TIMEOUT = 30.0f;
    protected const float REGULAR_GARDEN_INACTIVITY_TIMEOUT = 180.0f;

    protected Timer m_HintTimer;
    protected eHintType m_CurrentHintType;
    protected System.Action m_OnHintStopped;

    protected bool m_IgnoreTouchDetector;

    public System.Action OnHintStopped
    {
        set { m_OnHintStopped = value; }
    }

    public Transform WishIconTransform
    {
        get { return m_WishIconTransform; }
    }
    public override void Initialize()
    {
        base.Initialize();

        // Created with zero duration; each ShowHint call restarts it with the chosen delay.
        m_HintTimer = new Timer(0);

        // Since touch detector is in UI layer, change position internally so it can receive raycasts
        Vector3 fixedPos = m_TouchDetector.transform.position;
        fixedPos.z = m_CameraTransform.position.z + 1.0f;
        m_TouchDetector.transform.position = fixedPos;

        // Clear unregisters this observer, so the two calls must stay paired.
        m_TouchDetector.RegisterObserver(this);
    }

    public override void Clear()
    {
        base.Clear();

        if (m_HintTimer != null)
        {
            m_HintTimer.m_OnDone = null;
        }  

        if (m_TouchDetector != null)
        {
            m_TouchDetector.UnregisterObserver(this);
        }       
    }

    protected void Update()
    {
        m_HintTimer.Update();
    }

    public void OnNotify(ISubject subject, object args)
    {
        if (m_TouchDetector.IsDown(subject, args))
        {
            OnTouchDetectorDown();
        }
    }

    public void ShowHint(eHintType hintType, Transform target, Vector3 offset, GameEnums.eHintDirection? hintDirection = null,Transform lookAt = null, 
        bool isUILayer = true, bool reParent = true, float preDelay = 0.0f, bool isHandlingPauseManager = true, bool isLooping = false, 
        bool delayOnStart = true, bool ignoreTouchDetector = false)
    {
        m_IgnoreTouchDetector = ignoreTouchDetector;

        m_SwipeHint.gameObject.ChangeLayersRecursively(isUILayer ? "UI" : "Default");

        m_CurrentHintType = hintType;

        switch (hintType)
		{
		    case eHintType.TAP:
                // A tap hint needs no direction; it replaces any earlier hint callback.
                m_HintTimer.m_OnDone = delegate 
                {
                    // The tap target's position is read when the timer fires, so a moving target
                    // is followed.
                    m_SwipeHint.ShowTapHint(target.position);
                };
		    	break;
			
			case eHintType.DRAG:
                // Drag positions are captured now, so later movement of the target or lookAt
                // object is not followed.
                Vector3 startPosition = target.position + offset;

                if (hintDirection.HasValue)
                {
                    m_HintTimer.m_OnDone = delegate
                    {
                        m_SwipeHint.ShowHint(startPosition, hintDirection.Value);
                    };
                }                   
                else if (lookAt != null)     // Show drag
                {
                    Vector3 endPosition = lookAt.position;
                    m_HintTimer.m_OnDone = delegate
                    {
                        m_SwipeHint.ShowHint(startPosition, endPosition);
                    };
                }	
				
				break;
		}// end switch

        if (isLooping)
        {
            // The restart is appended to the display callback, so each showing re-arms the timer
            // with preDelay until StopHint stops it.
            m_HintTimer.m_OnDone += delegate
            {
                m_HintTimer.Start(preDelay);
            };
        }

        m_HintTimer.IsHandlingPauseManager = isHandlingPauseManager;
        // With delayOnStart false the first hint appears at once, but looped repeats still wait
        // preDelay.
        m_HintTimer.Start(delayOnStart ? preDelay : 0f);
    }

    #region Stopping functions
    public void StopHint(bool resetCallback = false)
    {
        m_IgnoreTouchDetector = false;

        m_HintTimer.Stop();

		switch (m_CurrentHintType)
		{
            case eHintType.TAP:
                m_SwipeHint.StopHint();
                break;

            case eHintType.DRAG:
				m_SwipeHint.StopHint();
				break;
		}

        // Resetting drops the callback without calling it; otherwise it is called and kept for
        // later stops.
        if (resetCallback)
        {
            m_OnHintStopped = null;
        }
        else if (m_OnHintStopped != null)
        {
            m_OnHintStopped();
        }
    }

    /// <summary>
    /// Stop the current hint if it's of the given type
    /// </summary>
    /// <param name="type"></param>
    public void StopHintType(eHintType type)
    {
        if(m_CurrentHintType == type)
        {
            StopHint();
        }
    }

    public void RestartTimer()
    {
        // An idle timer stays idle, so this only pushes back a hint that is still pending.
        if (m_HintTimer.IsStarted)
        {
            m_HintTimer.Start();
        }
    }
    #endregion

    #region Show type functions
    public void ShowCloudHint(Transform plant, float delay = DEFAULT_HINT_DELAY)
    {
        // Drags from the cloud to the plant on the default layer, once, after the delay, with the
        // pause manager handling the timer.
        ShowHint(eHintType.DRAG, m_CloudTransform, Vector3.zero, null, plant, false, false, delay, true, false, true, false);
    }

    public void ShowSunHint(Transform plant, float delay = DEFAULT_HINT_DELAY)
    {
        ShowHint(eHintType.DRAG, m_SunTransform, Vector3.zero, null, plant, false, false, delay, true, false, true, false);
    }
    #endregion

    protected void OnTouchDetectorDown()
    {
        // Set by ShowHint and cleared by StopHint, so touches pass through only while such a hint
        // is active.
        if (m_IgnoreTouchDetector)
        {
            return;
        }

        if (m_OnTouchDetected != null)
        {
            m_OnTouchDetected();
        }
        // A touch during the delay cancels the pending hint without calling OnHintStopped; a touch
        // after it appears stops it and calls that callback.
        if (m_HintTimer.IsStarted)
        {
            m_HintTimer.Stop();
        }
        else 
        {
            StopHint();
        }
    }
}
