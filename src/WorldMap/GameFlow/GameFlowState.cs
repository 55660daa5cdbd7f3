/*
 * Base for the game flow states. Awake copies the id chosen in the inspector into StateId, and
 * Start caches the current context as a GameFlowContext, which is null if it is another Context
 * type. The remaining overrides only forward to State.
 */
namespace WorldMap.GameFlow
{
	using UnityEngine;

	public class GameFlowState : State
	{
		#region Members
		[TypeSafeEnum(typeof(eStateId))]
		public string			m_GameFlowStateId;
		protected GameFlowContext	m_GameFlowContext;
		#endregion

        #region MonoBehaviour API
        protected virtual void Awake()
        {
            StateId = m_GameFlowStateId;
        }

        protected override void Start()
		{
			base.Start();

			m_GameFlowContext = m_CurrentContext as GameFlowContext;
		}
		#endregion

		#region Public API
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
		#endregion
	}
}
