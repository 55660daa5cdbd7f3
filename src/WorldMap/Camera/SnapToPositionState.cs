/*
 * Moves the camera in one step: a caller sets TargetPosition, and when the state begins, that
 * point is written straight into the shared CameraContext as the world look-at position, without
 * easing or clamping to the map.
 */
using UnityEngine;

namespace WorldMap.Camera
{
	//=================================================
	//! @class SnapToPositionState
	//=================================================
	public class SnapToPositionState : CameraState
	{
		//! target camera look at position
		protected Vector3 m_TargetPosition;

		/////////////////////////////
		// Properties
		/////////////////////////////
		#region Properties
		public Vector3 TargetPosition
		{
			get { return m_TargetPosition; }
			set
			{
				m_TargetPosition = value;
				// Replaces z with the camera's current depth, so only the x and y of the given
				// point take effect.
				m_TargetPosition.z = CameraManager.Instance.Camera.transform.position.z;
			}
		}
		#endregion
		/////////////////////////////

		/////////////////////////////
		// Methods
		/////////////////////////////
		#region Methods
		public override void OnBegin ()
		{
			base.OnBegin ();

			((CameraContext) CameraManager.Instance.Context).m_WorldLookAtPosition = m_TargetPosition;

			((CameraContext) CameraManager.Instance.Context).m_ViewportLookFromPosition = new Vector3( 0.5f, 0.5f, 0f );
		}
		#endregion
		/////////////////////////////
	}
}
