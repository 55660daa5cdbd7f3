/*
 * Base for camera states. Awake copies the serialized id into StateId, and Start caches the
 * context as a CameraContext, which is null if the context is of another type. By default
 * AllowFreeMovement returns true, so CameraContext zooms, moves and clamps the camera; subclasses
 * return false to take over.
 */
using UnityEngine;

namespace WorldMap.Camera
{
    /// <summary>
    /// Camera state. A camera must always be in a certain state.
    /// </summary>
    public class CameraState : State
    {
        [TypeSafeEnumAttribute(typeof(eStateId))]
        public string m_CameraStateId;
        protected CameraContext m_CameraContext;

        protected virtual void Awake()
        {
            StateId = m_CameraStateId;
        }

        protected override void Start()
        {
            base.Start();
            m_CameraContext = m_CurrentContext as CameraContext;
        }

        public override void OnBegin()
        {
            base.OnBegin();
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }

        public override void UpdateState()
        {
            base.UpdateState();
        }

        public virtual bool AllowFreeMovement()
        {
            return true;
        }
    }
}
