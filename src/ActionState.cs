using System;
using WorldMap.Touch;
using UnityEngine;

/// <summary>
/// Action states are states where we must interact with the plant until its action is done.
/// </summary>
public class ActionState : GrowableState
{
    [SerializeField]
    private TouchableCollider m_Touch;
    protected bool m_IsTouched;
    
    /// <summary>
    /// The handlers are removed before they are added, so each begin leaves one of each on m_Touch.
    /// </summary>
    public override void OnBegin()
    {
        base.OnBegin();
        m_Touch.m_OnTouchBegan -= OnActionTouchBegan;
        m_Touch.m_OnTouchBegan += OnActionTouchBegan;
        m_Touch.m_OnTouchEnded -= OnActionTouchEnded;
        m_Touch.m_OnTouchEnded += OnActionTouchEnded;
    }

    private void OnActionTouchBegan(TouchEvent evt)
    {
        m_IsTouched = true;
    }

    private void OnActionTouchEnded(TouchEvent evt)
    {
        m_IsTouched = false;
    }
    
    public override void UpdateState()
    {
        base.UpdateState();

        if (IsActionComplete())
        {
            m_IsDone = true;
        }
    }
    
    /// <summary>
    /// By default the action counts as complete as soon as a touch is held.
    /// </summary>
    public virtual bool IsActionComplete()
    {
        return m_IsTouched;
    }
}
