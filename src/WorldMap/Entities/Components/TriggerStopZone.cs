/*
 * When the entity stops, finds the StopZone overlapping its position, if any, and triggers it. The
 * idle state calls this after a walk ends.
 */
using UnityEngine;

namespace WorldMap.Entities.Components
{
	public class TriggerStopZone : EntityComponent
	{
		public virtual void OnEntityStop(Entity entity)
		{	
			StopZone stopZone = EntityManager.Instance.GetOverlappingComponentByType<StopZone>(entity.transform.position);

			if(stopZone != null)
			{
				stopZone.OnEntityTrigger(entity);
			}
		}
	}
}
