/*
 * The resting state of a dynamic entity. It plays the idle clip, enables touches and refreshes the
 * closest grid node. When movement starts it finishes with walk as the next state.
 */
using WorldMap.Entities.Components;

public class DynamicEntityIdleState : DynamicEntityState
{
    //
    // Properties
    //
    protected const string IDLE_ANIMATION_NAME = "Idle";
    public virtual string IdleAnimationName { get { return IDLE_ANIMATION_NAME; } }

    //
    // Overrides
    //
    public override void OnBegin()
    {
        base.OnBegin();

        m_NextStateID = eDynamicEntityStateId.IDLE_STATE;  //By default we keep idling forever

        PlayIdleAnimation();

        if (m_CharacterContext != null)
        {
            m_CharacterContext.EnableTouches();

            //Check if we are coming from the walking state
            if (!string.IsNullOrEmpty(m_CharacterContext.PreviousStateId) &&
                (m_CharacterContext.PreviousStateId == eDynamicEntityStateId.WALK_STATE))
            {
                // Arriving from a walk means the entity has just stopped, so any StopZone under
                // its position is triggered.
                m_CharacterContext.Entity.GetFirstEntityComponent<TriggerStopZone>().OnEntityStop(m_CharacterContext.Entity);
            }
        }
        SetClosestGridNode();
    }

    public override void OnStartWalking()
    {
        base.OnStartWalking();

        m_NextStateID = eDynamicEntityStateId.WALK_STATE;
        m_IsDone = true;
    }

    //
    // Methods
    //
	protected virtual void PlayIdleAnimation()
    {
		if (m_CharacterContext != null)
		{
			m_CharacterContext.PlayAnimation(IdleAnimationName);
		}
    }

    protected virtual void SetClosestGridNode()
    {
		// The closest node stays unchanged until the grid manager reports that it is initialized.
		if(WorldMap.Grid.GridManager.Instance.IsInitialized)
		{
			m_CharacterContext.ClosestGridNode = WorldMap.Grid.GridManager.Instance.FindClosestNode(new UnityEngine.Vector2(m_CharacterContext.transform.position.x, m_CharacterContext.transform.position.y));
		}
	}
}
