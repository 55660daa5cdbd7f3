/*
 * Tracks which MovementZone an entity is in and sends enter and exit calls as it moves. The walk
 * state calls OnEntityMove at each reached path point.
 */
using UnityEngine;

namespace WorldMap.Entities.Components
{
	public class TriggerMovementZone : EntityComponent
	{
		private MovementZone m_CurrentZone;

		public virtual void OnEntityMove(Entity entity)
		{	
			MovementZone movementZone = EntityManager.Instance.GetOverlappingComponentByType<MovementZone>(entity.transform.position);

			if(m_CurrentZone == null)
			{
				if(movementZone != null)
				{
					movementZone.OnEntityEnterTrigger(entity);	
					m_CurrentZone = movementZone;					
				}
			}
			else
			{
				if(movementZone == null)
				{
					m_CurrentZone.OnEntityExitTrigger(entity);
					m_CurrentZone = null;
				}
				else
				{
					// Moving from zone A straight into zone B exits A before entering B; staying
					// inside A sends nothing.
					if(movementZone != m_CurrentZone)
					{
						m_CurrentZone.OnEntityExitTrigger(entity);
						movementZone.OnEntityEnterTrigger(entity);	
						m_CurrentZone = movementZone;		
					}
				}
			}
		}
	}
}
