/*
 * Pans the world-map camera with a finger drag and can carry the motion on with decaying momentum
 * after release. Each move turns the finger delta in viewport space into a new world look-at
 * point, measured from the viewport centre. The size of the last look-at step, divided by
 * ZoomRatio + 1, becomes the velocity. On release, a last step larger than SWIPE_THRESHOLD starts
 * momentum, which UpdateState applies until the velocity reaches zero, then hands over to the
 * selection state. A zoom start on the camera context stops momentum at once.
 */
using BRADALIN.Tuples;
using System.Collections.Generic;
using UnityEngine;
using WorldMap.Camera;

namespace WorldMap.Touch
{
	public class CameraDragState : TouchState
	{

        protected const float CAMERA_MOMENTUM_DECELERATION = 65f;
        protected const float MAX_MOMENTUM_VELOCITY = 5f;
        protected const float SWIPE_THRESHOLD = 15f;

        protected Vector3? m_LastViewportPosition;
        /// <summary>
        /// Look-at positions from the previous and the current move. Their difference sets both the
        /// momentum direction and the swipe test.
        /// </summary>
        protected Vector3 m_LastCameraPosition;
        protected Vector3 m_CurrentCameraPosition;

        protected bool m_MomentumActive;
        protected float m_CurrentVelocity;
        protected Vector3 m_CurrentDirection;


        /**************** Public Members ****************/

        [SerializeField]
        protected bool m_MomentumEnabled = true;

        [SerializeField]
        protected float m_CameraDeceleration = CAMERA_MOMENTUM_DECELERATION;

        [SerializeField]
        protected float m_MaxMomentumVelocity = MAX_MOMENTUM_VELOCITY;


        public CameraDragState() { }
		/**************** Protected Members ****************/

		protected override void Start()
        {
            // This subscription is paired with the unsubscribe in OnDestroy. The check there lets
            // teardown proceed when the camera manager is already gone.
            base.Start();
            (CameraManager.Instance.Context as CameraContext).m_OnZoomStart += OnCameraZoom;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (!CameraManager.IsInstanceNull)
            {
                (CameraManager.Instance.Context as CameraContext).m_OnZoomStart -= OnCameraZoom;
            }
        }

        public override void OnBegin()
        {
            base.OnBegin();
            // Clears the camera context's current state so that this drag drives the look-at
            // position directly.
            CameraManager.Instance.Context.SetCurrentState(null);
            m_TouchContext.SendThresholdEvent = false;
            Reset();
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }

        public override void UpdateState()
        {
            base.UpdateState();
            if (m_MomentumActive)
            {
                if (m_CurrentVelocity > 0)
                {
                    (CameraManager.Instance.Context as CameraContext).m_WorldLookAtPosition += m_CurrentDirection * m_CurrentVelocity;
                    m_CurrentVelocity -= m_CameraDeceleration * Time.deltaTime;
                    m_CurrentVelocity = Mathf.Clamp(m_CurrentVelocity, 0f, m_MaxMomentumVelocity);
                }
                else
                {
                    m_IsDone = true;
                    m_MomentumActive = false;
                    m_NextStateID = eStateId.SELECTION_STATE;
                }
            }
        }


        public override void OnTouchBegan(TouchEvent touchEvent)
        {
            base.OnTouchBegan(touchEvent);
            Reset();
        }

        public override void OnTouchMove(TouchEvent touchEvent)
        {
            base.OnTouchMove(touchEvent);
            m_MomentumActive = false;
			
			Vector3 currentFingerPosition = CameraManager.Instance.Camera.ScreenToViewportPoint(new Vector2(touchEvent.position.x, touchEvent.position.y));
			// The first move after Reset only records the finger position, so the camera does not
			// jump to where the touch started.
			if (!m_LastViewportPosition.HasValue)
			{
                m_LastViewportPosition = currentFingerPosition;
			}
			else
			{
				// Offsetting the viewport centre by the reversed finger delta makes the world
				// follow the finger. Example: dragging right by 0.1 of the viewport moves the
				// look-at point to the world position at viewport x 0.4.
				Vector3 moveDelta = m_LastViewportPosition.GetValueOrDefault() - currentFingerPosition;
				Vector3 worldToPoint = CameraManager.Instance.Camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0) + moveDelta);
                (CameraManager.Instance.Context as CameraContext).m_WorldLookAtPosition = worldToPoint;
                (CameraManager.Instance.Context as CameraContext).m_ViewportLookFromPosition = new Vector3(0.5f, 0.5f, 0f);
                m_LastViewportPosition = currentFingerPosition;
			}

            m_LastCameraPosition = m_CurrentCameraPosition;
            m_CurrentCameraPosition = (CameraManager.Instance.Context as CameraContext).m_WorldLookAtPosition;

            // Example: a 20-unit look-at step at ZoomRatio 1 gives velocity 10, which is capped to
            // m_MaxMomentumVelocity on release.
            m_CurrentVelocity = Vector3.Distance(m_LastCameraPosition, m_CurrentCameraPosition) / ((CameraManager.Instance.Context as CameraContext).ZoomRatio + 1f);
            m_CurrentDirection = (m_CurrentCameraPosition - m_LastCameraPosition).normalized;
        }

        public override void OnTouchEnded(TouchEvent touchEvent)
        {
            base.OnTouchEnded(touchEvent);
            // The test uses only the last move step, in world units with z ignored, so a slow
            // finish after a fast drag ends without momentum.
            if (m_MomentumEnabled && Vector2.Distance(m_LastCameraPosition, m_CurrentCameraPosition) > SWIPE_THRESHOLD)
            {
                m_MomentumActive = true;
                m_CurrentVelocity = Mathf.Min(m_CurrentVelocity, m_MaxMomentumVelocity);
            }
            else
            {
                m_IsDone = true;
                m_NextStateID = eStateId.SELECTION_STATE;
            }
        }

        private void OnCameraZoom(float zoomRatio, float zoomSpeed)
        {
            m_MomentumActive = false;
        }

        /// <summary>
        /// Velocity and direction are zeroed only when momentum is enabled. The look-at snapshot
        /// and the viewport anchor are always reset.
        /// </summary>
        private void Reset()
        {
            m_CurrentCameraPosition = (CameraManager.Instance.Context as CameraContext).m_WorldLookAtPosition;
            m_LastViewportPosition = null;
            if (m_MomentumEnabled)
            {
                m_MomentumActive = false;
                m_CurrentVelocity = 0f;
                m_CurrentDirection = Vector3.zero;
            }
        }
    }
}
