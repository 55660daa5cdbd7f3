/*
 * Holds the game flow's Context as a scene singleton. Initialize starts the flow in the loading
 * state, and the states' GetNextStateId values chain loading to intro to running.
 */
namespace WorldMap.GameFlow
{
	using UnityEngine;

	public class GameFlowManager : MonoBehaviour
	{
		#region Members
		static private GameFlowManager	m_Instance;
		[SerializeField]
		private Context		m_Context;
		#endregion

		#region Properties
		static public GameFlowManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		public Context Context
		{
			get
			{
				return m_Context;
			}
		}
		#endregion

		#region MonoBehaviour API
		protected virtual void Awake()
		{
			m_Instance = this;
		}

		protected virtual void OnDestroy()
		{
			m_Instance = null;
		}
		#endregion

		#region Public API
		public virtual void Initialize()
		{
			// m_Context must be assigned in the inspector before Initialize is called.
			m_Context.SetCurrentState(eStateId.LOADING_STATE);
		}
		#endregion
	}
}
