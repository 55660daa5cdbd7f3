/*
 * Keeps the camera zoom as a ratio between a zoomed-in and a zoomed-out orthographic size, and
 * keeps one world point under one viewport point. Zoom only sets the target ratio and speed. Each
 * LateUpdate then eases the orthographic size toward that target, moves the camera so the look-at
 * point sits at the chosen viewport point, clamps the view to the world map, and fires one-shot
 * zoom-done delegates. The current state can turn off all four steps by returning false from
 * AllowFreeMovement.
 */
using UnityEngine;

namespace WorldMap.Camera
{
    public class CameraContext : Context
    {
        public delegate void ZoomDoneDelegate();
        public delegate void ZoomStartDelegate(float zoomRatio, float zoomSpeed);
        /// <summary>
        /// Distance in world units within which the orthographic size counts as having reached its
        /// target in DoZoomCallbacks.
        /// </summary>
        protected const int ZOOM_THRESHOLD = 1;
        protected const float TARGET_ORTHOGRAPHIC_SIZE = 384;
        protected const float TARGET_ORTHOGRAPHIC_SIZE_ZOOMED_OUT = 738;

        /// <summary>
        /// Each done delegate is set to null after it fires, so a caller must assign it again for
        /// every zoom it wants to hear about.
        /// </summary>
        public CameraContext.ZoomDoneDelegate m_OnZoomOutDone;
        public CameraContext.ZoomDoneDelegate m_OnZoomInDone;
        public CameraContext.ZoomStartDelegate m_OnZoomStart;
        /// <summary>
        /// Target ratio, not the current one: 0 means m_OrthographicSize and 1 means
        /// m_ZoomedOutOrthographicSize.
        /// </summary>
        protected float m_ZoomRatio;

        public Vector3 m_WorldLookAtPosition = Vector3.zero;
        public Vector3 m_ViewportLookFromPosition = new Vector3(0.5f, 0.5f, 0);
        protected float m_ZoomSpeed = 10;
        [SerializeField]
        protected float m_OrthographicSize = TARGET_ORTHOGRAPHIC_SIZE;
        [SerializeField]
        protected float m_ZoomedOutOrthographicSize = TARGET_ORTHOGRAPHIC_SIZE_ZOOMED_OUT;

        public float ZoomRatio
        {
            get { return m_ZoomRatio; }
        }

        public float ZoomSpeed
        {
            get { return m_ZoomSpeed; }
        }

        public float ZoomedInOrthographicSize
        {
            get { return m_OrthographicSize; }
        }

        public float ZoomedOutOrthographicSize
        {
            get { return m_ZoomedOutOrthographicSize; }
        }

        protected override void Start()
        {
            base.Start();
            // Tablets start fully zoomed out (ratio 1) and other devices fully zoomed in (ratio
            // 0). The ratio is then read back from the size so that it matches the camera.
            CameraManager.Instance.Camera.orthographicSize = ZoomRatioToOrthographicSize(HardwareManager.Instance.IsTablet() ? 1 : 0);
            m_ZoomRatio = OrthographicSizeToZoomRatio(CameraManager.Instance.Camera.orthographicSize);
        }

        public virtual void Zoom(float zoomRatio, float zoomSpeed)
        {
            m_ZoomRatio = zoomRatio; 
            m_ZoomSpeed = zoomSpeed;

            if (m_OnZoomStart != null)
            {
                m_OnZoomStart(zoomRatio, zoomSpeed);
            }
        }

        /// <summary>
        /// Applies the size at once without easing. The stored ratio is not clamped, but the
        /// applied one is. The start delegate gets a fixed speed of 500.
        /// </summary>
        public virtual void SetCameraZoomRatio(float zoomRatio, bool activateDelegate = true)
        {
            m_ZoomRatio = zoomRatio;
            CameraManager.Instance.Camera.orthographicSize = ZoomRatioToOrthographicSize(Mathf.Clamp01((zoomRatio)));
            if (m_OnZoomStart != null && activateDelegate)
            {
                m_OnZoomStart(zoomRatio, 500);
            }
        }

        public float OrthographicSizeToZoomRatio(float orthographicSize)
        {
            if (m_ZoomedOutOrthographicSize > m_OrthographicSize)
            {
                // With sizes 384 and 738, size 561 gives (561-384)/354 = 0.5. Size 500 gives
                // 0.3277, which rounds to 0.33, and size 800 is clamped to 738 and gives 1.
                return (float)System.Math.Round(((Mathf.Clamp(orthographicSize, m_OrthographicSize, m_ZoomedOutOrthographicSize) - m_OrthographicSize) / (m_ZoomedOutOrthographicSize - m_OrthographicSize)), 2);
            }
            else
            {
                // If the two sizes are equal or reversed, the range is empty, so every size maps
                // to ratio 0.
                return 0;
            }
        }

        public float ZoomRatioToOrthographicSize(float zoomRatio)
        {
            return Mathf.Lerp(m_OrthographicSize, m_ZoomedOutOrthographicSize, zoomRatio);
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();

            // We need this check, there are some camera states that don't allow free movement, such as the FollowObjectState, when we use shortcuts to see where a map item is
            if (m_CurrentState == null || ((CameraState)m_CurrentState).AllowFreeMovement())
            {
                // Zoom comes before the move because MoveCamera works through viewport
                // coordinates, which depend on the new size. Clamping comes last so the final
                // position stays inside the map.
                ZoomCamera();
                MoveCamera();

                // Always clamp the camera
                ClampCamera();

                // Do the zoom events
                DoZoomCallbacks();
            }
        }

        protected virtual void ZoomCamera()
        {
            float orthoSize = Mathf.Lerp(m_OrthographicSize, m_ZoomedOutOrthographicSize, m_ZoomRatio);
            // Lerp clamps t to 0..1. With speed 10 and a frame of 0.016 s, each frame covers 16%
            // of the remaining gap, and once speed*deltaTime reaches 1 the size snaps to the
            // target.
            CameraManager.Instance.Camera.orthographicSize = Mathf.Lerp(CameraManager.Instance.Camera.orthographicSize, orthoSize, m_ZoomSpeed * Time.deltaTime);
        }

        protected virtual void MoveCamera()
        {
            Vector3 viewport = (CameraManager.Instance.Camera.WorldToViewportPoint(m_WorldLookAtPosition));

            // If the look-at point is at viewport (0.6, 0.5) and should be at (0.5, 0.5), diff is
            // (-0.1, 0). The new centre is then viewport (0.6, 0.5), which shifts the camera right
            // onto the point.
            Vector3 diff = m_ViewportLookFromPosition - viewport;
            Vector3 worldPos = CameraManager.Instance.Camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f) - diff);
            worldPos.z = CameraManager.Instance.Camera.transform.position.z; 

            CameraManager.Instance.Camera.transform.position = worldPos;
        }
        
        protected virtual void DoZoomCallbacks()
        {
            float orthoSize = Mathf.Lerp(m_OrthographicSize, m_ZoomedOutOrthographicSize, m_ZoomRatio);
            bool orthoSizeIsReached = Mathf.Abs(orthoSize - CameraManager.Instance.Camera.orthographicSize) < ZOOM_THRESHOLD;
            if (orthoSizeIsReached)
            {
                // Only a ratio of exactly 1 counts as zoomed out. Any other ratio, or 1 with no
                // zoom-out delegate set, calls the zoom-in delegate.
                if (m_ZoomRatio == 1 && m_OnZoomOutDone != null)
                {
                    m_OnZoomOutDone();
                    m_OnZoomOutDone = null;
                }
                else if (m_OnZoomInDone != null)
                {
                    m_OnZoomInDone();
                    m_OnZoomInDone = null;
                }
            }
        }


        /// <summary>
        /// width and height are half-extents of a map centred on the origin. With height 1000, size
        /// 384 and y 700, the top edge is at 1084, so y becomes 616.
        /// </summary>
        protected virtual void SetClampPosition(float width, float height)
        {
            Vector3 pos = CameraManager.Instance.Camera.transform.position;

            float ey = height;

            if (pos.y + CameraManager.Instance.Camera.orthographicSize > ey)
            {
                pos.y = ey - CameraManager.Instance.Camera.orthographicSize;
            }
            else if (pos.y - CameraManager.Instance.Camera.orthographicSize < -ey)
            {
                pos.y = -ey + CameraManager.Instance.Camera.orthographicSize;
            }

            float edgeX = width;
            float screenEdgeX = CameraManager.Instance.Camera.orthographicSize * CameraManager.Instance.Camera.aspect;
            // If the view is wider than the map, it is centred horizontally at x = 0.
            if (screenEdgeX > edgeX)
            {
                pos.x = 0;
            }
            else if (pos.x + screenEdgeX > edgeX)
            {
                pos.x = edgeX - screenEdgeX;
            }
            else if (pos.x - screenEdgeX < -edgeX)
            {
                pos.x = -edgeX + screenEdgeX;
            }

            CameraManager.Instance.Camera.transform.position = pos;
        }

        protected virtual void ClampCamera()
        {
            float halfHeight = WorldMapManager.Instance.WorldMapSize.height / 2;
            float halfWidth = WorldMapManager.Instance.WorldMapSize.width / 2;
            SetClampPosition(halfWidth, halfHeight);
        }
    }
}
