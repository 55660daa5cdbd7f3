/*
 * Marks an entity that has a 2D collider as solid. It exposes, read-only through the accessor,
 * whether the object should be detected for the grid.
 */
using UnityEngine;

namespace WorldMap.Entities.Components
{
    [RequireComponent(typeof(Collider2D))]
    public class SolidObject : EntityComponent
    {
        [SerializeField]
        protected bool m_DetectCollisionForGrid = true;

        #region Accessors
        public bool DetectCollisionForGrid { get { return m_DetectCollisionForGrid; } }
        #endregion
    }
}
