/*
 * Drives a looping background scroller whose speed can ramp between two values and which gets a
 * boost while a wind animation plays. Initialize clones the scroller's first item until the copies
 * cover the garden's width, then rebuilds the scroll data. Pause handling stops scrolling and
 * later resumes it at the current speed.
 */
using UnityEngine;
using WorldMap.Grid;

public class BackgroundScroller : Initializer, IPausable {

    protected const float SPEED_CHANGE_TIME = 3.0f;
	
	[SerializeField] protected float m_WindSpeedIncrease;
    
    protected ScrollItemController m_Scroller;
    protected Animation m_WindAnimation;
    
    protected float m_FromSpeed;
    protected float m_CurrentSpeed;
    protected float m_ToSpeed;
    /// <summary>
    /// A value of -1 means no ramp is running. Update only ramps while this is positive and already
    /// in the past.
    /// </summary>
    protected float m_StartTime = -1.0f;

    protected PausableComponent m_PauseComponent;
    
    protected void Awake()
    {
        m_Scroller = gameObject.GetComponentInChildren<ScrollItemController>();
        m_WindAnimation = gameObject.GetComponent<Animation>();
    	m_PauseComponent = new PausableComponent(this);
    }
    
    protected void OnDestroy()
    {
    	m_PauseComponent.Unregister();
    	m_PauseComponent = null;
    }
    
    protected void Update()
    {
    	if(PauseManager.Instance.IsPaused)
    	{
    		return;
    	}
    	
        if (m_StartTime > 0.0f && Time.time > m_StartTime)
        {
            // t goes from 0 to 1 over SPEED_CHANGE_TIME seconds. For example, 1.5 s after the
            // start gives t = 0.5 and a speed halfway between the two values.
            float t = Mathf.Clamp((Time.time - m_StartTime) / SPEED_CHANGE_TIME, 0.0f, 1.0f);
            m_CurrentSpeed = Mathf.Lerp(m_FromSpeed, m_ToSpeed, t);
            m_Scroller.ScrollLoop(m_CurrentSpeed);

            // Once the clamp reaches 1, the start time is reset so the ramp stops calling
            // ScrollLoop every frame.
            if (t == 1.0f)
            {
                m_StartTime = -1.0f;
            }
        }

        if (null != m_WindAnimation && m_WindAnimation.isPlaying)
        {
            // This runs after the ramp's call in the same frame and passes the current speed plus
            // the wind increase.
            m_Scroller.ScrollLoop(m_CurrentSpeed + m_WindSpeedIncrease);
        }
    }
    
    public override void Initialize()
    {
        GenerateScrollData();
		base.Initialize();
    }
    
    public void OnPause()
    {
        m_Scroller.StopScroll();
    }
    
    public void OnResume()
    {
        // Resumes at the last ramped speed, without the wind boost.
        m_Scroller.ScrollLoop(m_CurrentSpeed);
    }
    
    protected void GenerateScrollData()
    {
        ScrollData data = m_Scroller.ScrollData;
        // The copy width comes from the first item's collider bounds, so without a first item or
        // its collider nothing is cloned.
        if (data.m_ComponentList.Count == 0 ||
            null == data.m_ComponentList[0].m_ItemCollider)
        {
            return;
        }

        // Parenting the displayed object under the first item before cloning means each
        // Instantiate copies it along with that item.
        data.m_ComponentList[0].m_ToBeDisplayed.transform.parent = data.m_ComponentList[0].gameObject.transform;

        float scale = 1.0f;
        ParallaxLayer layer = gameObject.GetComponent<ParallaxLayer>();
        if (null != layer)
        {
            if (layer.MovementScale.x != 0.0f)
            {
                scale = 1.0f / layer.MovementScale.x;
            }
        }

        float targetWidth = GameConstants.IPAD_RESOLUTION.x * GardenManager.Instance.NumberGardenExtensions * scale;
        float scrollWidth = data.m_ComponentList[0].m_ItemCollider.bounds.size.x * scale;
        // For example, 2 extensions at scale 1 with an item half a screen wide need ceil(2W /
        // 0.5W) = 4 copies.
        int numCopyToAdd = Mathf.CeilToInt (targetWidth/scrollWidth);
        
        for (int i=numCopyToAdd; i > 0; --i)
        {
            GameObject copy = Instantiate (data.m_ComponentList[0].gameObject);
            copy.transform.parent = data.m_ComponentList[0].gameObject.transform.parent;
        }

        // The scroll data is rebuilt and the controller is reset only after all copies exist under
        // the shared parent.
        data.Initialization(true);
        m_Scroller.ResetScrollController ();
    }
}
