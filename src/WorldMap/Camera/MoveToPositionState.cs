using UnityEngine;

namespace WorldMap.Camera
{
	//=================================================
	//! @class MoveToPositionState
	//=================================================
	public class MoveToPositionState : CameraState
	{
		//! delegate fired when camera has finished moving to target position
		public delegate void OnMovementDoneDelegate ();
		//! delegate fired when camera has finished moving to target position
		public OnMovementDoneDelegate m_OnMovementDone;
		//! target position to move camera to
		protected Vector3 m_TargetPosition;
		//! default speed that camera moves at
		protected const float DEFAULT_MOVE_SPEED = 2f;
		//! speed that camera moves at
		protected float m_MoveSpeed = DEFAULT_MOVE_SPEED;
		//! lerp value of the movement progress
		protected float m_LerpValue;
		//! speed at which animation is progressing
		protected float m_AnimationTime;
		//! modifier to speed that camera zooms at
		protected const float CAMERA_SPEED_MODIFIER = 3f;
		//! scalar value of how close the target needs to be to stop
		protected const float NEAR_THRESHOLD = 50f;
		//! target camera zoom ratio to get to (0 == super close, 1 == far viable area)
		protected float m_TargetRatio = -1f;
		//! source camera zooom ratio that we are moving from (0 == super close, 1 == far viable area)
		protected float m_StartRatio;
		//! starting position of camera look at position
		protected Vector3 m_StartPosition;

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
				// The z of the camera is kept so movement only changes x and y.
				m_TargetPosition.z = CameraManager.Instance.Camera.transform.position.z;
			}
		}

		public float TargetZoomRatio
		{
			get { return m_TargetRatio; }
			set { m_TargetRatio = value; }
		}

		public float MoveSpeed  
		{
			get { return m_MoveSpeed; }
			set { m_MoveSpeed = value; }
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

			m_StartPosition = ((CameraContext) CameraManager.Instance.Context).m_WorldLookAtPosition;
			m_StartRatio = ((CameraContext) CameraManager.Instance.Context).OrthographicSizeToZoomRatio( CameraManager.Instance.Camera.orthographicSize );

			// A zero vector means no target was set, so the camera stays where it is; a real
			// target at the origin is treated the same way.
			if ( m_TargetPosition == default(Vector3) )
			{
				m_TargetPosition = m_StartPosition;
			}

			// -1 means no zoom was requested, so the current zoom is kept.
			if ( m_TargetRatio == -1 )
			{
				m_TargetRatio = m_StartRatio;
			}

			// Clamp after defaults are filled so the target is kept inside the map at the final
			// zoom; goes through the setter so z is reset to the camera's z.
			TargetPosition = ClampToWorldMap( m_TargetPosition, m_TargetRatio );

			m_LerpValue = 0f;
		}

		public override void OnEnd ()
		{
			// Reset to the "unset" markers so the next run does not reuse this target.
			m_TargetPosition = default( Vector3 );
			m_TargetRatio = -1f;

			base.OnEnd ();
		}

		public override void UpdateState ()
		{
			base.UpdateState ();

			Vector3 position = EaseInOutQuad(m_StartPosition, m_TargetPosition, m_LerpValue);
			((CameraContext) CameraManager.Instance.Context).m_WorldLookAtPosition = position;

			float cameraRatio = EaseInOutQuad(m_StartRatio, m_TargetRatio, m_LerpValue);
			((CameraContext) CameraManager.Instance.Context).SetCameraZoomRatio(cameraRatio, false);

			// Checked before advancing so the frame at exactly 1 is applied before completion
			// fires.
			if ( m_LerpValue >= 1f )
			{
				OnCameraMovementComplete();
			}

			// Progress per second equals MoveSpeed, so the default of 2 finishes in about half a
			// second.
			m_LerpValue = Mathf.Clamp01( m_LerpValue + ( m_MoveSpeed * Time.deltaTime ) );
		}

		//=================================================
		/*! @fn		OnCameraMovementComplete
		*************************************** */
		protected virtual void OnCameraMovementComplete ()
		{
			// Cleared after firing so a callback fires once and is not carried into a later move.
			if ( m_OnMovementDone != null )
			{
				m_OnMovementDone();
				m_OnMovementDone = null;
			}

			m_IsDone = true;
		}

		//=================================================
		/*! @fn		ClampToWorldMap
		*************************************** */
		private Vector3 ClampToWorldMap( Vector3 position, float zoomRatio )
		{
			Vector3 tempPosition = position;
			
			// we must also ensure we are not looking off the map
			// first calculate the size of the camera viewport at the target zoom level
			float viewportHeightInWorld = ((CameraContext) CameraManager.Instance.Context).ZoomRatioToOrthographicSize( zoomRatio );
			float worldHeightTop = WorldMapManager.Instance.WorldMapSize.height/2;
			// The viewport height is treated as a half extent around the look at point, so the
			// point must stay that far from each edge.
			if ( tempPosition.y + viewportHeightInWorld > worldHeightTop )
			{
				tempPosition.y = worldHeightTop - viewportHeightInWorld;
			}
			else if ( tempPosition.y - viewportHeightInWorld < -worldHeightTop )
			{
				tempPosition.y = -worldHeightTop + viewportHeightInWorld;
			}

			float worldWidthRight = WorldMapManager.Instance.WorldMapSize.width/2;
			float viewportWidthInWorld = viewportHeightInWorld * CameraManager.Instance.Camera.aspect;
			// If the view is wider than half the map, centre horizontally instead of clamping.
			if ( viewportWidthInWorld > worldWidthRight )
			{
				tempPosition.x = 0;
			}
			else if ( tempPosition.x + viewportWidthInWorld > worldWidthRight )
			{
				tempPosition.x = worldWidthRight - viewportWidthInWorld;
			}
			else if ( tempPosition.x - viewportWidthInWorld < -worldWidthRight )
			{
				tempPosition.x = -worldWidthRight + viewportWidthInWorld;
			}

			return tempPosition;
		}

		//=================================================
		/*! @fn		EaseInOutQuad
		*************************************** */
		private float EaseInOutQuad(float start, float end, float value) 
		{
			// Value runs 0 to 1; doubled so each half of the curve runs 0 to 1. At value 0.25 with
			// start 0, end 10: 5 * 0.5 * 0.5 = 1.25. At 0.5 it gives 5.
			value /= 0.5f;
			end -= start;
			if (value < 1) return end / 2f * value * value + start;
			value--;
			return -end / 2f * (value * (value - 2f) - 1) + start;
		}

		//=================================================
		/*! @fn		EaseInOutQuad
		*************************************** */
		private Vector3 EaseInOutQuad(Vector3 start, Vector3 end, float value) 
		{
			return new Vector3(EaseInOutQuad(start.x, end.x, value), EaseInOutQuad(start.y, end.y, value), EaseInOutQuad(start.z, end.z, value));
		}
		#endregion
		/////////////////////////////
	}
}
