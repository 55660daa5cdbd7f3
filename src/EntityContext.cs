using UnityEngine;
using WorldMap.Entities;

///<summary>
/// Context to use for behavior and visual state machines.
/// Contains reference to self so that states can affect the entity who created it.
///</summary>
public class EntityContext : Context
{
	public delegate void EntityStateCallback( EntityState currentState, EntityState nextState);
	public EntityStateCallback OnStateChanged;

	protected WorldMap.Entities.Entity m_Entity;
	public WorldMap.Entities.Entity Entity
	{
		get
		{
			return m_Entity;
		}
		set
		{
			m_Entity = value;
		}
	}

	public override void SetCurrentState( string stateId)
	{
		// The outgoing state is captured before the base switch so that listeners receive both the
		// old and the new state.
		EntityState currentState = m_CurrentState as EntityState;

		base.SetCurrentState( stateId);

		EntityState nextState = m_CurrentState as EntityState;

		if( OnStateChanged != null)
		{
			// Either state can be null when the context has no current state or the state is not
			// an EntityState.
			OnStateChanged( currentState, nextState);
		}
	}
}
