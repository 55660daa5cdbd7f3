/*
 * Receives touches on this collider and forwards each begin, move and end to every registered
 * SprinklesCanvas through NotifyObservers, storing the latest TouchEvent so observers can read it.
 * RegisterCanvases sets each canvas's brush scale and adds it as an observer. While IsEnabled is
 * false, all three touch handlers return early and observers hear nothing. Update ticks two
 * timers: one decides when m_CanPlaySprinkleVO becomes true again, and the other restarts on each
 * touch and whenever it expires.
 */
using LandanoStudios.Timing;
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
public class SprinkleCanvasGroup : SubjectObserver, ITouchable
{
    #region delegates

    public delegate void OnCanvasTouchEnded();

    public delegate void OnCanvasTouchStarted();

    #endregion

    #region fields and properties

    public OnCanvasTouchEnded m_OnCanvasTouchEnded;

    public OnCanvasTouchStarted m_OnCanvasTouchStarted;

    private float m_BrushScale = 1.0f;//The size of the painting cursor

    protected TouchableComponent m_TouchableComponent;

    private TouchEvent m_TouchEvent;
    private Timer m_SprinkleFeedbackTimer;
    private Timer m_SprinkleInActivityTimer;
    public bool m_HandleMultipleTouches = true;

    //handles the activity on a drawing zone
    private bool m_IsEnabled = true;

    public TouchEvent TouchEvent
    {
        get
        {
            return m_TouchEvent;
        }
    }  
   
    public bool IsEnabled
    {
        get
        {
            return m_IsEnabled;
        }
        set
        {
            m_IsEnabled = value;
        }
    }
    private int SPRINKLE_INTERVAL = 60;
    private int SPRINKLE_INACTIVITY_INTERVAL = 30;
    private bool m_CanPlaySprinkleVO = true;

    #endregion

    #region unity methods

    protected override void Start()
    {
        base.Start();

        // Registration happens in Start and is undone in OnDestroy, which checks for null in case
        // Start never ran.
        m_TouchableComponent = new TouchableComponent(this, true);

        m_TouchableComponent.RegisterTouchComponent(TouchHandler.Priority.Interface6);
        m_TouchableComponent.getTouchHandler().m_swallowsTouches = true;
        m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultipleTouches;

        m_SprinkleFeedbackTimer = new Timer(SPRINKLE_INTERVAL);
        m_SprinkleInActivityTimer = new Timer(SPRINKLE_INACTIVITY_INTERVAL);
        m_SprinkleInActivityTimer.Start();

        // On expiry the inactivity timer simply restarts, so it loops continuously, and each touch
        // also restarts it.
        m_SprinkleInActivityTimer.m_OnDone = delegate()
        {
            m_SprinkleInActivityTimer.Restart();
        };
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if(m_TouchableComponent != null)
            m_TouchableComponent.UnregisterTouchComponent();      
    }

    void Update()
    {
   
        if(m_SprinkleFeedbackTimer != null)
        {
            m_SprinkleFeedbackTimer.Update();
        }
        if(m_SprinkleInActivityTimer != null)
        {
            m_SprinkleInActivityTimer.Update();
        }
    }

    #endregion

    #region subject methods

    public void RegisterCanvases(SprinklesCanvas[] Canvases)
    {
		foreach (SprinklesCanvas canvas in Canvases)
        {
			// Dividing by the larger renderer axis keeps the brush proportional to the canvas. A
			// brush scale of 1, a canvas size of 512 and a renderer scale of (256, 128) give 2.
			canvas.BrushScale = (m_BrushScale * canvas.m_CanvasSize) / Mathf.Max(canvas.m_Renderer.transform.localScale.x, canvas.m_Renderer.transform.localScale.y);
            RegisterObserver(canvas);
        }
    }

    #endregion

    #region ITouchable implementation

    public virtual bool OnTouchBegan(TouchEvent evt)
    {
        if(!m_IsEnabled)
        {
            return false;
        }

        // The event is stored before notifying so observers read the current touch from the
        // TouchEvent property.
        m_TouchEvent = evt;
        NotifyObservers(TouchableComponent.TouchableComponentState.TouchBegan);
        if(m_OnCanvasTouchStarted != null)
        {
            m_OnCanvasTouchStarted();
        }

        // The flag clears on a touch and returns only when the feedback timer finishes, so it
        // opens at most once per interval. The done handler is reassigned on each such touch.
        if(m_CanPlaySprinkleVO)
        {
            if(!m_SprinkleFeedbackTimer.IsStarted)
            {
                m_SprinkleFeedbackTimer.Start();
            }
            m_CanPlaySprinkleVO = false;
            m_SprinkleFeedbackTimer.m_OnDone = delegate()
            {
                m_CanPlaySprinkleVO = true;
                m_SprinkleFeedbackTimer.Restart();
            };
        }
        if(m_SprinkleInActivityTimer != null)
        {
            m_SprinkleInActivityTimer.Restart();
        }

        return true;
    }

    public virtual void OnTouchMoved(TouchEvent evt)
    {
        if(!m_IsEnabled)
        {
            return;
        }

        m_TouchEvent = evt;
        NotifyObservers(TouchableComponent.TouchableComponentState.TouchMoved);
    }

    public virtual void OnTouchEnded(TouchEvent evt)
    {
        if(!m_IsEnabled)
        {
            return;
        }
        // The end callback runs before the stored event is updated, so a handler reading
        // TouchEvent still sees the previous touch.
        if(m_OnCanvasTouchEnded != null)
            m_OnCanvasTouchEnded();

        m_TouchEvent = evt;
        NotifyObservers(TouchableComponent.TouchableComponentState.TouchEnded);
    }

    #endregion
}
