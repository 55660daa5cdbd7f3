/*
 * Registers itself as a touch handler, records the world-space start point and time on touch
 * begin, and on touch end classifies the movement as a swipe. Only the four single directions are
 * sent to observers; the combined diagonal values are never produced here.
 */
using UnityEngine;

public class SwipeDetector : Subject, ITouchable {

    public enum eSwipeDirection
    {
        UP = 1,
        DOWN = 2,
        LEFT = 4,
        RIGHT = 8,
        UP_LEFT = UP | LEFT,
        UP_RIGHT = UP | RIGHT,
        DOWN_LEFT = DOWN | LEFT,
        DOWN_RIGHT = DOWN | RIGHT,
    }

    private TouchableComponent m_TouchableComponent;

    private Vector3 m_TouchStartPosition;
    private float m_TouchStartTime;

    /// <summary>
    /// Compared in world units, because both touch points pass through
    /// Camera.main.ScreenToWorldPoint.
    /// </summary>
    public float m_MinimumSwipeDistance = 50f; // Minimum swipe distance
    public float m_MaxSwipeTime = 0.5f; // Max swipe time

    private void Start()
    {
        RegisterTouchComponent();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UnregisterTouchComponent();
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        m_TouchStartPosition = Camera.main.ScreenToWorldPoint(evt.position);
        m_TouchStartTime = Time.time;

        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        Vector3 touchEndPosition = Camera.main.ScreenToWorldPoint(evt.position);
        Vector3 dragDelta = touchEndPosition - m_TouchStartPosition;

        float mag = dragDelta.magnitude;
        float dt = Time.time - m_TouchStartTime;
        // Values exactly at either limit still count, e.g. a move of 50 units over 0.5 seconds is
        // accepted.
        if (mag < m_MinimumSwipeDistance || dt > m_MaxSwipeTime)
        {
            return;
        }

        // Vertical wins only when it strictly exceeds the horizontal size, so (30, 60) gives UP,
        // while a tie such as (60, -60) falls through to RIGHT.
        if (dragDelta.y > Mathf.Abs(dragDelta.x))
        {
            this.NotifyObservers(eSwipeDirection.UP);
        }
        else if (dragDelta.y < -Mathf.Abs(dragDelta.x))
        {
            this.NotifyObservers(eSwipeDirection.DOWN);
        }
        else if (dragDelta.x > 0)
        {
            this.NotifyObservers(eSwipeDirection.RIGHT);
        }
        else
        {
            this.NotifyObservers(eSwipeDirection.LEFT);
        }
    }

    private void RegisterTouchComponent()
    {
        this.m_TouchableComponent = new TouchableComponent(this, true);
        this.m_TouchableComponent.RegisterTouchComponent(TouchHandler.Priority.Interface6);
        this.m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;
        this.m_TouchableComponent.getTouchHandler().m_swallowsTouches = false;
    }

    /// <summary>
    /// The null check and the reset make a second call do nothing, and they also cover the case
    /// where registration never ran.
    /// </summary>
    private void UnregisterTouchComponent()
    {
        if (this.m_TouchableComponent != null)
        {
            this.m_TouchableComponent.UnregisterTouchComponent();
            this.m_TouchableComponent = null;
        }
    }
}
