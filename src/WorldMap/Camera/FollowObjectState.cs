using UnityEngine;

namespace WorldMap.Camera
{
    /// <summary>
    /// Follow an object in the scene.
    /// </summary>
    public class FollowObjectState : CameraState
    {
        protected const float CAMERA_SPEED_MODIFIER = 3;
        protected GameObject m_Target = null;
        protected bool m_Smooth = true;

        public GameObject Target
        {
            get { return m_Target; }
            set { m_Target = value; }
        }

        /// <summary>
        /// When set to true, interpolates the camera towards the follow target. Otherwise just set the camera position to the target's.
        /// </summary>
        public bool Smooth
        {
            get { return m_Smooth; }
            set { m_Smooth = value; }
        }
        
        /// <summary>
        /// Target must be set before the first update. Only the look-at point changes here, and the
        /// context then moves the camera in LateUpdate.
        /// </summary>
        public override void UpdateState()
        {
            base.UpdateState();

            if (m_Smooth)
            {
                // We move from one point to the next one in a smooth way
                var lookAtPosition = (CameraManager.Instance.Context as CameraContext).m_WorldLookAtPosition;
                // Each step covers 3 × deltaTime of the remaining XY distance, about 5% per frame
                // at 60 fps, so the camera slows as it nears the target.
                float distance = Vector2.Distance(lookAtPosition, m_Target.transform.position);
                var direction = ((Vector2)(lookAtPosition - m_Target.transform.position)).normalized;
                (CameraManager.Instance.Context as CameraContext).m_WorldLookAtPosition -= (Vector3)(direction * distance * CAMERA_SPEED_MODIFIER * Time.deltaTime);
            }
            else
            {
                (CameraManager.Instance.Context as CameraContext).m_WorldLookAtPosition = m_Target.transform.position;
            }
        }
    }
}
