/*
 * Plays the intro camera animation while input is blocked. OnBegin puts touch into its block
 * state, hands the clip name to the camera's animation state, subscribes to its completion and
 * then switches the camera into that state. The completion handler unsubscribes and marks this
 * state done, and the next id after that is the running state.
 */
namespace WorldMap.GameFlow
{
    using Camera;
    using Touch;
    using UnityEngine;

	public class IntroState : GameFlowState
	{
		#region Members
		[SerializeField]
		protected string	m_IntroClipName;
        #endregion

        #region Public API
        public override void OnBegin()
        {
			base.OnBegin();

			TouchManager.Instance.Context.SetCurrentState(WorldMap.Touch.eStateId.BLOCK_STATE);

			(CameraManager.Instance.Context.GetState(WorldMap.Camera.eStateId.ANIMATION_STATE) as WorldMap.Camera.AnimationState).ClipName = m_IntroClipName;
			(CameraManager.Instance.Context.GetState(WorldMap.Camera.eStateId.ANIMATION_STATE) as WorldMap.Camera.AnimationState).OnAnimationCompleted += OnAnimationCompleted;
			// The clip and the handler are set first, so they are in place when the camera enters
			// the animation state.
			CameraManager.Instance.Context.SetCurrentState(WorldMap.Camera.eStateId.ANIMATION_STATE);
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }

        public override void UpdateState()
        {
            base.UpdateState();
        }

        public override string GetNextStateId()
        {
			return eStateId.RUNNING_STATE;
        }
        #endregion

        #region Helpers
        protected virtual void OnAnimationCompleted(object sender, System.EventArgs args)
        {
            (CameraManager.Instance.Context.GetState(WorldMap.Camera.eStateId.ANIMATION_STATE) as WorldMap.Camera.AnimationState).OnAnimationCompleted -= OnAnimationCompleted;
            m_IsDone = true;
        }
		#endregion
	}
}
