/*
 * Receives touch callbacks through ITouchable, keeps the last touch world position, time step and
 * grab offset, and optionally drags its own transform with the finger. Each callback updates that
 * state first and then forwards the event to the public delegates, which TouchManager subscribes
 * to. Start picks a camera and registers a TouchableComponent whose handler takes its flags from
 * the inspector fields, and OnDestroy unregisters it.
 */
using UnityEngine;

namespace WorldMap.Touch {
	public class TouchableCollider : MonoBehaviour, ITouchable {
        #region DELEGATES
        public delegate void OnTouchEvent(TouchEvent evt);
        #endregion

		#region PUBLIC VARS
		/// <summary>
		/// Listeners run after the collider's own fields are updated, so they can read
		/// LastTouchWorldPosition and DeltaTime for the current event.
		/// </summary>
		public OnTouchEvent m_OnTouchBegan, m_OnTouchMoved, m_OnTouchEnded;
		public TouchableComponent m_TouchableComponent;
        #endregion

        #region VARS INSPECTOR
        [SerializeField]
        protected bool m_IsActive = true;

		[SerializeField]
		protected UnityEngine.Camera m_TargetCamera;
		
		[SerializeField]
		protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Medium;

		[SerializeField]
		protected bool m_SwallowTouches = true;

		[SerializeField]
		protected bool m_IsDraggable = true;
		
		[SerializeField]
		protected bool m_IsUniqueSelectableObject = false;

		[SerializeField]
		protected bool m_IsMultiTouch = true;

		[SerializeField]
		protected bool m_CancelPreviousTouches = true;
        #endregion

        #region VARS PROTECTED
        /**
 		 * The world position of the last touch
 		 */
        protected Vector3 m_LastTouchWorldPosition = Vector3.zero;

		/**
 		 * The offset distance when the touch started.
 		 */
		protected Vector3 m_DraggingOffset = Vector3.zero;
		
		/**
 		 * Time.deltaTime when Moving
 		 */
        protected float m_DeltaTime = 0.0f;
        #endregion

        #region PROPERTIES
        public bool IsActive
		{
			get
			{
				return m_IsActive;
			}
			set
			{
				// Assumes a Collider on the same GameObject; disabling it and clearing m_IsActive
				// are done together.
				GetComponent<Collider>().enabled = value;
				m_IsActive = value;
			}
		}

		public bool IsUniqueSelectable
		{
			get 
			{
				return m_IsUniqueSelectableObject;
			}
		}

		public float DeltaTime
		{
			get
			{
				return m_DeltaTime;
			}
		}
		
		public Vector3 LastTouchWorldPosition
		{
			get 
			{
				return m_LastTouchWorldPosition;
			}
		}
		
		public Vector3 DraggingOffset
		{
			get 
			{
				return m_DraggingOffset;
			}
		}
		
		public bool IsDraggable
		{
			get 
			{
				return m_IsDraggable;
			}
			set 
			{
				m_IsDraggable = value;
			}
		}
		
		public TouchHandler.Priority TouchPriority
		{
			get 
			{
				return m_TouchPriority;
			}
		}
		
		public TouchableComponent TouchableComponent
		{
			get 
			{
				return m_TouchableComponent;
			}
		}
        #endregion

        #region MONOBEHAVIOUR METHODS
        protected virtual void Start()
		{
			// An unassigned camera falls back to the camera manager's main camera before
			// registration.
			if (m_TargetCamera == null)
			{
				m_TargetCamera = CameraManager.Instance.MainCamera;
			}

			RegisterTouchableComponent();
		}

		protected virtual void OnDestroy()
		{
			UnregisterTouchableComponent();
		}
        #endregion

        #region TOUCHABLECOMPONENT
        private void RegisterTouchableComponent()
		{
			// The handler flags are copied once here, so changing the inspector fields after Start
			// does not reach the handler.
			m_TouchableComponent = new TouchableComponent(this, true); // Creation of touchableComponent with TouchHandler attached.
			m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
			m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowTouches;
			m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_IsMultiTouch;
			m_TouchableComponent.getTouchHandler().m_CancelPreviousTouches = m_CancelPreviousTouches;
		}

		private void UnregisterTouchableComponent()
		{
			if (m_TouchableComponent != null)
			{
				m_TouchableComponent.UnregisterTouchComponent();
				m_TouchableComponent = null;
			}
		}
        #endregion

        #region ITOUCHABLE METHODS
        public virtual bool OnTouchBegan(TouchEvent evt)
		{
			// When inactive, this returns false without touching any state or calling the began
			// delegate.
			if (!m_IsActive)
			{
				return false;
			}
			
			Vector3 touchWorldPosition = m_TargetCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
			// The z of the touch point is replaced by the object's own z, so the offset has zero
			// depth. Example: object at (5,3) touched at (4,1) gives offset (1,2,0).
			m_DraggingOffset = transform.position - new Vector3(touchWorldPosition.x, touchWorldPosition.y,
				transform.position.z);

			m_DeltaTime = 0.0f;
			m_LastTouchWorldPosition = touchWorldPosition;

			if (m_OnTouchBegan != null)
			{
				m_OnTouchBegan(evt);
			}
			
			return true;
		}
		
		public virtual void OnTouchMoved(TouchEvent evt)
		{
			// Events with a zero or negative time step are dropped completely: no drag, no state
			// update, no delegate.
			if (evt.deltaTime <= 0)
			{
				return;
			}
		
			Vector3 touchWorldPosition = m_TargetCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
			
			if (m_IsDraggable)
			{
				// Adding the offset keeps the grabbed point under the finger. With offset (1,2,0),
				// a touch at (6,2) puts the object at (7,4) with its z kept.
				transform.position = new Vector3(touchWorldPosition.x, touchWorldPosition.y,
				                                 transform.position.z) + m_DraggingOffset;
			}
			
			m_DeltaTime = evt.deltaTime;
			m_LastTouchWorldPosition = touchWorldPosition;
		
			if (m_OnTouchMoved != null)
			{
				m_OnTouchMoved(evt);
			}
		}
		
		public virtual void OnTouchEnded(TouchEvent evt)
		{
			// Unlike began, this neither checks m_IsActive nor updates LastTouchWorldPosition.
			m_DeltaTime = evt.deltaTime;
			if (m_OnTouchEnded != null)
			{
				m_OnTouchEnded(evt);
			}
		}
        #endregion
    }
}
