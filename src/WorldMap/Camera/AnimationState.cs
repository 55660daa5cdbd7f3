using UnityEngine;
using System;

namespace WorldMap.Camera
{
    /// <summary>
    /// Plays an animation.
    /// </summary>
    public class AnimationState : CameraState
    {
        public event EventHandler OnAnimationCompleted;     // Called when the animation is completed.

        protected string m_ClipName;                        // Name of the animation to play.
        /// <summary>
        /// Created with zero length. OnBegin restarts it with the clip length.
        /// </summary>
        protected Timer m_AnimationTimer = new Timer(0.0f); // Used to figure out when the animation is completed.

        public Animation Animation
        {
            get { return CameraManager.Instance.Camera.GetComponent<Animation>(); }
        }

        public string ClipName
        {
            get { return m_ClipName; }
            set { m_ClipName = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            // Subscribed once here and removed in OnDestroy. OnBegin only restarts the timer, so
            // repeated runs add no handlers.
            m_AnimationTimer.m_OnDone += new Timer.OnDone(OnAnimationEnd);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (m_AnimationTimer != null)
            {
                m_AnimationTimer.m_OnDone -= new Timer.OnDone(OnAnimationEnd);
                m_AnimationTimer = null;
            }
        }

        public override void OnBegin()
        {
            base.OnBegin();
            // Needs an Animation on the camera holding a clip named ClipName. The component is
            // looked up on every access.
            Animation.Play(m_ClipName);

            // We pass the length of the animation to the timer, so as to know when it ends.
            m_AnimationTimer.Start(Animation[ClipName].length);
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }

        public override void UpdateState()
        {
            base.UpdateState();

            // The timer only advances through UpdateState, so the completion fires only while this
            // state is updated.
            m_AnimationTimer.Update();
        }

        /// <summary>
        /// Blocks CameraContext zooming, moving and clamping, so the animation alone drives the
        /// camera.
        /// </summary>
        public override bool AllowFreeMovement()
        {
            return false;
        }

        protected virtual void OnAnimationEnd()
        {
            // The state is marked done before listeners are told.
            m_IsDone = true;

            if (OnAnimationCompleted != null)
            {
                OnAnimationCompleted(this, null);
            }
        }
    }
}
