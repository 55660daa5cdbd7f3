/*
 * Holds the world map cameras and the camera state context behind a static instance, which Awake
 * sets and OnDestroy clears. Initialize has to run once the camera and world map size are ready:
 * it enters the loading state, works out the screen size in world units, and from that the camera
 * bounds. FollowObject and MoveToPosition switch the context into the matching state after handing
 * it their target.
 */
using UnityEngine;

namespace WorldMap.Camera
{
    /// <summary>
    /// Handle cameras and their behaviours like zooming, panning,etc.
    /// </summary>
    public class CameraManager : MonoBehaviour 
    {
        protected float m_ScreenHeight;
        protected float m_ScreenWidth;
        protected Rect m_CameraBound;

        /// <summary>
        /// The last instance to run Awake wins. The value is null before any Awake and after
        /// OnDestroy, which IsInstanceNull reports.
        /// </summary>
        private static CameraManager m_Instance = null;

        [SerializeField]
        private Context m_Context;
        [SerializeField]
        private UnityEngine.Camera m_Camera;
        [SerializeField]
        private float m_WorldBounderiesMargin;
        [SerializeField]
        private UnityEngine.Camera m_GUICamera;
        [SerializeField]
        private UnityEngine.Camera m_MainCamera;


        public static CameraManager Instance
        {
            get { return m_Instance; }
        }

        public static bool IsInstanceNull
        {
            get { return (m_Instance == null); }
        }

        public Context Context
        {
            get { return m_Context; }
        }

        public Rect CameraBound
        {
            get { return m_CameraBound; }
        }

        public float ScreenHeight
        {
            get { return m_ScreenHeight; }
        }

        public float ScreenWidth
        {
            get { return m_ScreenWidth; }
        }

        public UnityEngine.Camera Camera
        {
            get { return m_Camera; }
        }

        public UnityEngine.Camera MainCamera
        {
            get { return m_MainCamera; }
        }

        public UnityEngine.Camera GUICamera
        {
            get { return m_GUICamera; }
        }
            
        protected virtual void Awake()
        {
            m_Instance = this;
        }

        protected virtual void OnDestroy()
        {
            m_Instance = null;
        }

        public virtual void Initialize()
        {
            m_Context.SetCurrentState(eStateId.LOADING_STATE);
            // With orthographic size 384 the screen is 768 units high, and at a 16:9 aspect it is
            // about 1365 units wide.
            m_ScreenHeight = m_Camera.orthographicSize * 2; // Half of the screen is orthographicSize
            m_ScreenWidth = m_ScreenHeight * m_Camera.aspect;

            // Must follow the screen size lines, because the bounds subtract the screen size.
            SetCameraBounds();
        }
        
        public void FollowObject(GameObject target)
        {
            m_Context.SetCurrentState(eStateId.FOLLOWOBJECT_STATE);

            // The cast relies on SetCurrentState having made a FollowObjectState current.
            // Otherwise "as" yields null and the next line throws.
            FollowObjectState followObjectState = m_Context.CurrentState as FollowObjectState;
            followObjectState.Target = target;
        }

        public void MoveToPosition(Vector3 position, float? speed = null, float? zoom = null, MoveToPositionState.OnMovementDoneDelegate onComplete = null)
        {
            MoveToPositionState moveToPositionState = m_Context.GetState(eStateId.MOVETOPOSITION_STATE) as MoveToPositionState;
            moveToPositionState.TargetPosition = position;
            // A null speed or zoom keeps the value stored on the state, so settings from an
            // earlier call carry over.
            moveToPositionState.MoveSpeed = speed.HasValue ? speed.Value : moveToPositionState.MoveSpeed;
            moveToPositionState.TargetZoomRatio = zoom.HasValue ? zoom.Value : moveToPositionState.TargetZoomRatio;
            moveToPositionState.m_OnMovementDone = onComplete;
            // Cleared so the reused state instance runs again instead of counting as finished.
            moveToPositionState.IsDone = false; 

            if (m_Context.CurrentState == null || m_Context.CurrentState.StateId != eStateId.MOVETOPOSITION_STATE)
            {
                m_Context.SetCurrentState(eStateId.MOVETOPOSITION_STATE);
            }
            else
            {
                // If that state is already current, it is not set again; calling OnBegin directly
                // restarts it with the new target.
                moveToPositionState.OnBegin();
            }
        }
        
        protected virtual void SetCameraBounds()
        {
            // For example, a map 4000 wide with a margin of 100 and a screen 1365 wide gives a
            // bound width of 2835.
            m_CameraBound.width = WorldMapManager.Instance.WorldMapSize.width + (m_WorldBounderiesMargin * 2) - m_ScreenWidth;
            m_CameraBound.height = WorldMapManager.Instance.WorldMapSize.height + (m_WorldBounderiesMargin * 2) - m_ScreenHeight;
        }
    }
}
