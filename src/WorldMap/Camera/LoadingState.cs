using UnityEngine;

namespace WorldMap.Camera
{
    /// <summary>
    /// Initial camera state. Do a camera setup when the world level is being loaded.
    /// </summary>
    public class LoadingState : CameraState
    {
        public override void OnBegin()
        {
            base.OnBegin();

            float cameraZ = Mathf.Abs(CameraManager.Instance.Camera.transform.position.z);
            // The far plane reaches map height past the camera's depth. For example, camera z
            // −1000 and map height 4000 give 5000.
            CameraManager.Instance.Camera.farClipPlane = WorldMapManager.Instance.WorldMapSize.height + cameraZ;
            // Finishes at once and hands over to the snap-to-position state.
            m_IsDone = true;
            m_NextStateID = eStateId.SNAPTOPOSITION_STATE;
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }

        public override void UpdateState()
        {
            base.UpdateState();
        }

        public override bool AllowFreeMovement()
        {
            // Keeps the context from moving the camera during loading.
            return false;
        }
    }
}
