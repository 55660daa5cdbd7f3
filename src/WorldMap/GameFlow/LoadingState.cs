/*
 * Blocks touch and loads every registered entity that has an ID, all inside OnBegin, so the state
 * is done at once and hands over to the intro state.
 */
namespace WorldMap.GameFlow
{
    using Entities;
    using Touch;

	public class LoadingState : GameFlowState
	{
		#region Public API
		public override void OnBegin()
		{
			base.OnBegin();

			TouchManager.Instance.Context.SetCurrentState(WorldMap.Touch.eStateId.BLOCK_STATE);

			foreach (Entity entity in EntityManager.Instance.Entities)
			{
				if (entity.EntityID != null)
				{
					entity.Load();
				}
			}

			m_IsDone = true;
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
			return eStateId.INTRO_STATE;
		}
		#endregion
	}
}
