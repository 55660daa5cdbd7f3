/*
 * The moving state of a dynamic entity. It plays the walk clip and reports each reached path point
 * to the entity's TriggerMovementZone. It finishes with idle as the next state when walking stops.
 */
using UnityEngine;
using WorldMap.Entities.Components;
using WorldMap.Path;

public class DynamicEntityWalkState : DynamicEntityState 
{
    //
    // Member
    //
    TriggerMovementZone m_TriggerMovementZone = null;
    MoveToPoint         m_MoveToPoint = null;

    //
    // Properties
    //
    public override bool CanShowWishBubble
    {
        get { return false; }
    }

    public override bool IsEntityTouchable
    {
        get { return false; }
    }

    //
    // Callbacks
    //
    public override void OnStopWalking()
    {
        m_NextStateID = eDynamicEntityStateId.IDLE_STATE;
        m_IsDone = true;
    }

    //
    // State Method Overrides
    //
    public override void OnBegin()
    {
        base.OnBegin();

        //Look movement zone
        m_TriggerMovementZone = m_CharacterContext.Entity.GetFirstEntityComponent<TriggerMovementZone>();
        m_MoveToPoint = m_CharacterContext.Entity.GetFirstEntityComponent<MoveToPoint>();

        if(m_MoveToPoint != null)
        {
            // Subscribed on entry and removed in OnEnd. Without the removal, a later walk would
            // add the handler again and each point would be reported twice.
            m_MoveToPoint.OnPointReached += OnPointReached;
        }

        PlayWalkAnimation();
    }

    public override void OnEnd()
    {
        base.OnEnd();
        
        if(m_MoveToPoint != null)
        {
            m_MoveToPoint.OnPointReached -= OnPointReached;
        }
    }

    protected virtual void PlayWalkAnimation()
    {
        m_CharacterContext.PlayAnimation(WALK_ANIMATION_NAME);
    }

    /// <summary>
    /// Lets the zone tracker see the entity's position at each point, so zone enter and exit calls
    /// follow the path.
    /// </summary>
    protected virtual void OnPointReached(Point point)
    {
        if(m_TriggerMovementZone != null)
        {
            m_TriggerMovementZone.OnEntityMove(m_CharacterContext.Entity);
        }
    }

    //
    // Constants
    //
    protected const string WALK_ANIMATION_NAME = "Walk";
}
