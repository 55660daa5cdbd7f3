/*
 * On entering camera drag, clears the camera context's state, asks for threshold events, and
 * restarts the drag from the current look-at position with no prior viewport sample or momentum.
 */
using UnityEngine;
using WorldMap.Camera;

namespace WorldMap.Touch
{
	public class CustomCameraDragState : CameraDragState
	{
		public override void OnBegin()
		{
			base.OnBegin();
			CameraManager.Instance.Context.SetCurrentState( null );
			m_TouchContext.SendThresholdEvent = true;
			Reset();
		}

		private void Reset()
		{
			m_CurrentCameraPosition = (CameraManager.Instance.Context as CameraContext).m_WorldLookAtPosition;
			m_LastViewportPosition = null;

			if ( m_MomentumEnabled )
			{
				m_MomentumActive = false;
				m_CurrentVelocity = 0.0f;
				m_CurrentDirection = Vector3.zero;
			}
		}
	}
}
