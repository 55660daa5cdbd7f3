/*
 * Passes enter and exit calls for a 2D collider zone on to the OnEntityEnterZone and
 * OnEntityExitZone subscribers. The handler methods only raise these events and do nothing when no
 * one is subscribed.
 */
using UnityEngine;

namespace WorldMap.Entities.Components
{
    [RequireComponent(typeof(Collider2D))]
    public class MovementZone : EntityComponent
    {
        // CBs
        public event EntityCallback OnEntityEnterZone;
        public event EntityCallback OnEntityExitZone;

        #region MovementZone_Custom
        public virtual void OnEntityEnterTrigger(Entity entity)
        {
            if (OnEntityEnterZone != null)
            {
                OnEntityEnterZone(entity);
            }
        }
        public virtual void OnEntityExitTrigger(Entity entity)
        {
            if (OnEntityExitZone != null)
            {
                OnEntityExitZone(entity);
            }
        }
        #endregion
    }
}
