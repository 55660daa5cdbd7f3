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
    /// New lambdas are added every time the state begins and can never be removed, so they pile up
    /// on m_Touch.
    /// </summary>
    public override void OnBegin()
    {
        base.OnBegin();
        m_Touch.m_OnTouchBegan += (TouchEvent evt) => { m_IsTouched = true; };
        m_Touch.m_OnTouchEnded += (TouchEvent evt) => { m_IsTouched = false; };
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
