using UnityEngine;
using System.Collections.Generic;

namespace WorldMap.Touch
{
	public class TouchManager : MonoBehaviour
	{
		#region CONSTANTS
		/// <summary>
		/// Viewport distance between two fingers at or under which they become a pinch.
		/// </summary>
		private const float MAXIMUM_DISTANCE_BETWEEN_FINGERS = 0.5f;
		#endregion

		#region Singleton
		/**
		 * This class was designed to have only one instance, there is none else that can use his functionalities.
		 * In this scenario, we don't want to implement a full singleton, because the touchManager could be destroyed
		 * if the main gameobject is destroyed and a new instance is created, so we will just have a protected static
		 * accessor for it, it will be very similar to singleton, but it will allow this kind of operations.
		 */
		protected static TouchManager m_Instance;
		public static TouchManager Instance 
		{
			get
			{
				return m_Instance;
			}
		}
		#endregion

		#region VARS INSPECTOR
		[SerializeField]
		protected TouchContext m_Context;
		public Context Context 
		{
			get
			{
				return m_Context;
			}
		}

		[SerializeField]
		protected TouchableCollider m_TouchableCollider;
		public TouchableCollider TouchableCollider 
		{
			get
			{
				return m_TouchableCollider;
			}
		}

		/**
 		 * The maximum distance in units that we need to drag the touch to consider that we are
 		 * dragging the Camera
 		 */
		[SerializeField]
		protected float m_CameraDragThreshold = 10;
		public float CameraDragThreshold {
			get {
				return m_CameraDragThreshold;
			}
		}

		/**
 		 * The maximum distance in units that we need to drag the touch to consider that we are
 		 * dragging the WorldEntity
 		 */
		[SerializeField] 
		protected float m_EntityDragThreshold = 30;
		public float EntityDragThreshold {
			get {
				return m_EntityDragThreshold;
			}
		}
		#endregion

		#region VARS PROTECTED
		/**
 		 * The touch position on the previous frame
 		 */
		protected Vector3 m_LastWorldPosition;

		/**
		 * When sometimes we need more details about last position touched.
		 */
		protected Vector3 m_LastWorldThresholdPosition;
		#endregion

		#region PINCH ZOOM AND MORE
		protected Dictionary <int, WorldMap.Touch.TouchEvent> m_Fingers = new Dictionary<int, WorldMap.Touch.TouchEvent>();
		#endregion

		#region MONOBEHAVIOUR
		/// <summary>
		/// Each new instance replaces the static accessor, so the latest Awake wins.
		/// </summary>
		protected virtual void Awake() {
			m_Instance = this;
		}

		protected virtual void Start() {
			m_TouchableCollider.m_OnTouchBegan += OnTouchBegan;
			m_TouchableCollider.m_OnTouchMoved += OnTouchMoved;
			m_TouchableCollider.m_OnTouchEnded += OnTouchEnded;
		}


		/// <summary>
		/// The accessor is cleared only if it still points at this instance.
		/// </summary>
		protected virtual void OnDestroy() {
			if(m_Instance == this)
				m_Instance = null;

			if(m_TouchableCollider != null)
			{
				m_TouchableCollider.m_OnTouchBegan -= OnTouchBegan;
				m_TouchableCollider.m_OnTouchMoved -= OnTouchMoved;
				m_TouchableCollider.m_OnTouchEnded -= OnTouchEnded;
			}
		}
		#endregion

		#region PUBLIC FUNCTIONS
		/// <summary>
		/// Initialize instance of TouchManager.
		/// </summary>
		public virtual void Initialize()
		{
			// Initialize state.
			m_Context.SetCurrentState(eStateId.LOADING_STATE);
		}
		#endregion

		#region TOUCH LISTENERS
		/// <summary>
		/// Called when [touch begin] on TouchableCollider.
		/// </summary>
		/// <param name="evt">Evt.</param>
		protected virtual void OnTouchBegan(TouchEvent evt)
		{
			// A finger id that is already present overwrites the stored event, so a reused id
			// never throws on Add.
			if(!m_Fingers.ContainsKey(evt.fingerId)) 
				m_Fingers.Add(evt.fingerId, evt);
			else
				m_Fingers[evt.fingerId] = evt;

			/* FINGER ID > 0 in order to get pinch Zoom */
			if(evt.fingerId > 0) {
				// All configuration process for pinchZoom. If fingers are
				// enough near, change state to Pinzoz state and then change camera size 
				// or adjust camera screen properties.
				if (m_Context.CurrentState.StateId != eStateId.BLOCK_STATE)
				{
					// If both fingers or touches are near like distance < distance_min, change state and
					// give some values to PinchZoomState in order to configure a better behaviour.
					// We create pinchzoom
					if(m_Fingers.ContainsKey(evt.fingerId) && m_Fingers.ContainsKey(evt.fingerId-1)) {
						Vector3 first = Camera.CameraManager.Instance.Camera.ScreenToViewportPoint(new Vector3(m_Fingers[evt.fingerId].position.x, m_Fingers[evt.fingerId].position.y));
						Vector3 second = Camera.CameraManager.Instance.Camera.ScreenToViewportPoint(new Vector3(m_Fingers[evt.fingerId-1].position.x, m_Fingers[evt.fingerId-1].position.y));

						// Both points are in viewport space (0 to 1 on each axis), so 0.5 means
						// half the screen; the z of each point is dropped by the Vector2
						// conversion.
						float distance = Vector2.Distance(first, second);
						if(distance <= MAXIMUM_DISTANCE_BETWEEN_FINGERS) {
							WorldMap.Touch.PinchZoomState pinchZoomState = m_Context.GetState(eStateId.PINCHZOOM_STATE) as WorldMap.Touch.PinchZoomState;
						
							// The fingers are handed to the pinch state before any state switch,
							// so the state sees them when it is entered.
							pinchZoomState.FirstFinger = m_Fingers[evt.fingerId-1];
							pinchZoomState.SecondFinger = m_Fingers[evt.fingerId];

							// If current state is the same that PinchZoom state, no need to change it.
							if(m_Context.CurrentState.StateId != eStateId.PINCHZOOM_STATE.ToString())
								m_Context.SetCurrentState(eStateId.PINCHZOOM_STATE);
						}
						else {
							// If distance is > than MAXIMUM_DISTANCE_BETWEEN_FINGERS: DRAG
							SetLastWorldPosition(evt, true);
						}
							
					}
					else {
						SetLastWorldPosition(evt, true);
					}
				}

			} else {
				// Finger = 0;
				SetLastWorldPosition(evt, true);
			}
		}

		/// <summary>
		/// Adjust context info and call TouchMove to IState if we exceeded Touch Threshold.
		/// </summary>
		/// <param name="evt">Evt.</param>
		protected virtual void OnTouchMoved(TouchEvent evt)
		{
			Vector3 position = new Vector3(evt.position.x, evt.position.y);
			Vector3 worldPosition = Camera.CameraManager.Instance.Camera.ScreenToWorldPoint(position);			

			// The state gets every move, whether or not the threshold below is passed.
			m_Context.OnTouchMove(evt);

			if(m_Context.SendThresholdEvent)
			{
				float distance = Vector3.Distance(m_LastWorldThresholdPosition, worldPosition);
				// The reference point only moves when the threshold is exceeded, so small steps
				// add up: with threshold 1, moves of 0.6 then 0.6 fire once, at the second move.
				if(distance > m_Context.TouchThreshold)
				{
					m_Context.OnMoveThresholdExceeded(m_LastWorldThresholdPosition, worldPosition);
					m_LastWorldThresholdPosition = worldPosition;
				}
			}
			
			// Updated on every move, unlike the threshold reference above.
			m_LastWorldPosition = worldPosition;
		}

		/// <summary>
		/// Adjust context info and call TouchEnded to IState.
		/// </summary>
		/// <param name="evt">Evt.</param>
		protected virtual void OnTouchEnded(TouchEvent evt)
		{
			// A finger is removed before the state is told, so the state never sees the ended
			// finger as still held.
			if(m_Fingers.ContainsKey(evt.fingerId))
				m_Fingers.Remove(evt.fingerId);
			
			m_Context.OnTouchEnded(evt);
		}		
		#endregion

		#region PRIVATE FUNCTIONS
		/// <summary>
		/// Sets the last world position.
		/// </summary>
		/// <param name="evt">Evt.</param>
		/// <param name="cancelPreviousTouches">If set to <c>true</c> cancel previous touches.</param>
		private void SetLastWorldPosition(TouchEvent evt, bool cancelPreviousTouches)
		{
			// Cancelling runs before the state gets OnTouchBegan, so earlier touches are gone when
			// the new one starts.
			if(cancelPreviousTouches)
			{		
				m_TouchableCollider.m_TouchableComponent.getTouchHandler().CancelPreviousTouches(evt);
			}

			m_LastWorldPosition = Camera.CameraManager.Instance.Camera.ScreenToWorldPoint(new Vector3 (evt.position.x, evt.position.y));
			// Both the drag origin and the threshold reference reset to the touch point, so the
			// first threshold check measures from here.
			m_LastWorldThresholdPosition = m_LastWorldPosition;

			m_Context.OnTouchBegan(evt);
		}
		#endregion
	}
}
