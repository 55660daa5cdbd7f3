/*
 * Holds the forward and backward iTween paths for an entity. MoveOnITweenPath reads the one
 * matching its direction and uses its path name to fetch the points.
 */
using UnityEngine;

namespace WorldMap.Entities.Components
{
    public class StaticITweenPath : EntityComponent
    {
        [SerializeField]
        protected iTweenPath m_ITweenForwardPath;
        [SerializeField]
        protected iTweenPath m_ITweenBackwardPath;

        #region Accessors
        public iTweenPath iTweenForwardPath { get { return m_ITweenForwardPath; } set { m_ITweenForwardPath = value; } }
        public iTweenPath iTweenBackwardPath { get { return m_ITweenBackwardPath; } set { m_ITweenBackwardPath = value; } }
        #endregion
    }
}
