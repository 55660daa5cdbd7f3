/*
 * Idle play state that switches touch input to selection and names no next state.
 */
namespace WorldMap.GameFlow
{
	using Touch;

	public class RunningState : GameFlowState
	{
		#region Public API
		public override void OnBegin()
		{
			base.OnBegin();

			TouchManager.Instance.Context.SetCurrentState(WorldMap.Touch.eStateId.SELECTION_STATE);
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
			return null;
		}
		#endregion	
	}
}
