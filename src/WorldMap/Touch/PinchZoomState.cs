using UnityEngine;

namespace WorldMap.Touch
{
	/// <summary>
	/// Zooms with two fingers. Moving the fingers apart lowers the zoom ratio, and the ratio is
	/// clamped to 0–1.
	/// </summary>
	public class PinchZoomState : TouchState
	{
		#region Statics
		protected const float FINGER_DRAG_THRESHOLD = 0.025f;
		// Zoom ratio per viewport unit of change in the fingers' distance: what the per-frame
		// factor of 100 gave at 30 frames a second, the device default.
		protected const float PINCH_ZOOM_SPEED = 100.0f / 30.0f;
		#endregion

		#region Properties
		protected TouchEvent m_FirstFinger;
		protected TouchEvent m_SecondFinger;
		protected float m_InitialDistance;
		#endregion

		#region Accessors
		public TouchEvent FirstFinger
		{
			get { return m_FirstFinger; }
			set { m_FirstFinger = value; }
		}

		public TouchEvent SecondFinger
		{
			get { return m_SecondFinger; }
			set { m_SecondFinger = value; }
		}
		#endregion

		protected override void Awake ()
		{
			base.Awake ();

			m_NextStateID = eStateId.SELECTION_STATE;
		}


		public override void OnBegin ()
		{
			base.OnBegin ();

			WorldMap.Camera.CameraManager.Instance.Context.SetCurrentState(null);
			
			m_TouchContext.SendThresholdEvent = false;

			Vector3 one = WorldMap.Camera.CameraManager.Instance.Camera.ScreenToViewportPoint ( new Vector3(m_FirstFinger.position.x, m_FirstFinger.position.y) );
			Vector3 two = WorldMap.Camera.CameraManager.Instance.Camera.ScreenToViewportPoint ( new Vector3(m_SecondFinger.position.x, m_SecondFinger.position.y) );
			// The midpoint between the fingers becomes the camera anchor, so zoom centres on the
			// pinch.
			Vector3 result = Vector3.Lerp(one, two, 0.5f);
			Vector3 worldPos = WorldMap.Camera.CameraManager.Instance.Camera.ViewportToWorldPoint(result);
			(WorldMap.Camera.CameraManager.Instance.Context as Camera.CameraContext).m_WorldLookAtPosition = worldPos;
			(WorldMap.Camera.CameraManager.Instance.Context as Camera.CameraContext).m_ViewportLookFromPosition = result;
			

			m_InitialDistance = Vector3.Distance(one,two);
		}

		public override void OnEnd ()
		{
			base.OnEnd ();

			global::TouchManager.Instance.CancelAllTouches();
		}

		public override void OnTouchMove (TouchEvent touchEvent)
		{
			base.OnTouchMove (touchEvent);

			if ( touchEvent.fingerId == m_FirstFinger.fingerId )
			{
				m_FirstFinger = touchEvent;
			}
			else if ( touchEvent.fingerId == m_SecondFinger.fingerId )
			{
				m_SecondFinger = touchEvent;
			}

			Vector3 one = WorldMap.Camera.CameraManager.Instance.Camera.ScreenToViewportPoint ( new Vector3(m_FirstFinger.position.x, m_FirstFinger.position.y) );
			Vector3 two = WorldMap.Camera.CameraManager.Instance.Camera.ScreenToViewportPoint ( new Vector3(m_SecondFinger.position.x, m_SecondFinger.position.y) );
			float dist = Vector3.Distance(one,two);


			float ratio = (WorldMap.Camera.CameraManager.Instance.Context as Camera.CameraContext).ZoomRatio;
			// The change in distance is taken since the last move event, not since the pinch
			// began, because m_InitialDistance is updated below. That change already grows with
			// the time between events, so it is not scaled by the frame time again.
			ratio = Mathf.Clamp01(ratio - (dist - m_InitialDistance) * PINCH_ZOOM_SPEED);
			(WorldMap.Camera.CameraManager.Instance.Context as Camera.CameraContext).SetCameraZoomRatio(ratio, false);

			m_InitialDistance = dist;
		}

		public override void OnTouchEnded (TouchEvent touchEvent)
		{
			base.OnTouchEnded (touchEvent);

			// The pinch ends when one of its own two fingers lifts.
			if ( touchEvent.fingerId == m_FirstFinger.fingerId || touchEvent.fingerId == m_SecondFinger.fingerId )
			{
				m_IsDone = true;
			}
		}
	}
}
