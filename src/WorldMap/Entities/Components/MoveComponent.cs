/*
 * Shared base for components that move an entity along a path. It holds direction, speed and
 * stopped state, and its Stop raises OnEntityStop. MoveOnITweenPath and MoveToPoint call Stop when
 * their movement ends.
 */
using UnityEngine;
using WorldMap.Path;

namespace WorldMap.Entities.Components
{
    public class MoveComponent : EntityComponent
    {
        public EntityCallback OnEntityStop;
        public EntityCallback OnEntityStart;

        [SerializeField]
        protected ePathDirection m_PathDirection;
        /// <summary>
        /// MoveToPoint uses this as units per second; MoveOnITweenPath passes it as the iTween
        /// speed when no travel time is set.
        /// </summary>
        [SerializeField]
        protected float m_Speed = 150.0f;
        [SerializeField]
        protected bool m_FaceCameraOnStop = true;
        protected bool m_IsStopped = true;
        protected bool m_PauseMovement = false;

        #region Accessors
        public bool PauseMovement { get { return m_PauseMovement; } set { m_PauseMovement = value; } }
        public bool IsStopped { get { return m_IsStopped; } set { m_IsStopped = value; } }
        public ePathDirection PathDirection { get { return m_PathDirection; } set { m_PathDirection = value; } }
        #endregion

        #region MoveComponent_Custom
        public void SwitchDirection()
        {
            // Any value other than Forward becomes Forward.
            m_PathDirection = (m_PathDirection == ePathDirection.Forward) ? ePathDirection.Backward : ePathDirection.Forward;
        }
        protected virtual void Stop()
        {
            // A red dot marks where the entity stopped; MoveToPoint draws a blue one where it
            // starts.
            GizmoManager.Instance.DrawGizmoDot(m_TargetEntity.transform.position, Color.red, 10.0f);

            m_IsStopped = true;
            if (m_FaceCameraOnStop)
            {
                // -90 degrees in the same Atan2 degree convention as MoveToPoint.UpdateDirection,
                // pointing along negative y.
                m_TargetEntity.Direction = -90.0f;
            }

            if (OnEntityStop != null)
            {
                OnEntityStop(m_TargetEntity);
            }
        }
        #endregion
    }
}
