using UnityEngine;
using WorldMap.Entities.Components;
using WorldMap.Path;
using WorldMap.Entities;
using System;

namespace WorldMap.Camera
{
    /// <summary>
    /// Follows a path.
    /// </summary>
    public class FollowPathState : CameraState
    {
        public event EventHandler OnPathCompleted; // Called when the path has finished being followed.
        protected MoveToPoint m_MoveToPoint;
        protected WorldMap.Path.Path m_PathToFollow = new WorldMap.Path.Path();

        public WorldMap.Path.Path PathToFollow
        {
            get { return m_PathToFollow; }
            set { m_PathToFollow = value; }
        }

        public override void OnBegin()
        {
            base.OnBegin();

            // Needs a MoveToPoint on the camera. Only the path's first point is given to it.
            m_MoveToPoint = CameraManager.Instance.Camera.GetComponent<MoveToPoint>();
            m_MoveToPoint.TargetPoint = m_PathToFollow.FirstPoint;
            // Added on each OnBegin and removed when the camera stops or the state ends.
            m_MoveToPoint.OnEntityStop += new EntityCallback(OnCameraStop);
        }

        public override void OnEnd()
        {
            base.OnEnd();
            m_MoveToPoint.OnEntityStop -= new EntityCallback(OnCameraStop);
        }

        public override void UpdateState()
        {
            base.UpdateState();
        }

        protected virtual void OnCameraStop(Entity entity)
        {
            // Unsubscribed first so each run completes only once.
            m_MoveToPoint.OnEntityStop -= new EntityCallback(OnCameraStop);
            // The state is done
            m_IsDone = true;

            if (OnPathCompleted != null)
            {
                OnPathCompleted(this, null);
            }
        } 
    }
}
