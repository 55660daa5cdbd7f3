// Stand-in for Unity's Input: touches and mouse set by the host and tests (Input.SetTouches, Input.SetMouse),
// with Touch and TouchPhase.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// Unlike Unity's Touch, this stub has only finger id, position, delta position, delta time and
    /// phase; tapCount, pressure, radius and type are absent.
    /// </summary>
    public struct Touch
    {
        private int m_FingerId;
        private Vector2 m_Position;
        private Vector2 m_DeltaPosition;
        private float m_DeltaTime;
        private TouchPhase m_Phase;

        public int fingerId { get { return m_FingerId; } set { m_FingerId = value; } }
        public Vector2 position { get { return m_Position; } set { m_Position = value; } }
        public Vector2 deltaPosition { get { return m_DeltaPosition; } set { m_DeltaPosition = value; } }
        public float deltaTime { get { return m_DeltaTime; } set { m_DeltaTime = value; } }
        public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
    }

    public class Input
    {
        private static Touch[] s_Touches = new Touch[0];
        private static bool s_MultiTouchEnabled = true;
        private static Vector3 s_MousePosition;
        private static bool s_MouseHeld;
        // Presses and releases since the last frame; Down/Up are true for the frame that follows them.
        private static bool s_PendingDown;
        private static bool s_PendingUp;
        private static bool s_MouseDown;
        private static bool s_MouseUp;

        /// <summary>
        /// Unity's settable Input.multiTouchEnabled property is absent here, and
        /// s_MultiTouchEnabled is only ever set to true, so every touch given to SetTouches is
        /// counted.
        /// </summary>
        public static int touchCount { get { return s_MultiTouchEnabled ? s_Touches.Length : Math.Min(s_Touches.Length, 1); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        public static Touch[] touches
        {
            get
            {
                Touch[] result = new Touch[touchCount];
                Array.Copy(s_Touches, result, result.Length);
                return result;
            }
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        // Only the left button (0) is ever pressed here.
        public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

        // Stand-in: the touches of the coming frames, kept until changed.
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        // Stand-in: the mouse position and whether the left button is held.
        public static void SetMouse(Vector3 position, bool down)
        {
            s_MousePosition = position;
            if (down && !s_MouseHeld) s_PendingDown = true;
            if (!down && s_MouseHeld) s_PendingUp = true;
            s_MouseHeld = down;
        }

        internal static void BeginFrame()
        {
            s_MouseDown = s_PendingDown;
            s_MouseUp = s_PendingUp;
            s_PendingDown = false;
            s_PendingUp = false;
        }

        internal static void ResetInput()
        {
            s_Touches = new Touch[0];
            s_MultiTouchEnabled = true;
            s_MousePosition = Vector3.zero;
            s_MouseHeld = false;
            s_PendingDown = false;
            s_PendingUp = false;
            s_MouseDown = false;
            s_MouseUp = false;
        }
    }
}
