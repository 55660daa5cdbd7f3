using System.Collections.Generic;
using UnityEngine;

namespace WorldMap.Entities
{
	/// <summary>
	/// A state machine. Its states are the State components on its own GameObject and below it
	/// (those of a nested context belong to that one). Each frame the current state is moved on
	/// when it is done and then updated. It can be asked for states before its own Start.
	/// </summary>
	public class Context : SubjectObserver
	{
		public List<State> m_States = new List<State>();

		protected State m_CurrentState;
		protected string m_PreviousStateId;

		public State CurrentState
		{
			get { return m_CurrentState; }
		}

		/// <summary>
		/// The id of the state that was current before the last SetCurrentState; null when there
		/// was none.
		/// </summary>
		public string PreviousStateId
		{
			get { return m_PreviousStateId; }
		}

		protected virtual void Awake()
		{
			RegisterStates();
		}

		protected override void Start()
		{
			base.Start();
			RegisterStates();
		}

		/// <summary>
		/// A done state moves on before the update, so a finished state gets no extra update; an
		/// empty next id ends the machine.
		/// </summary>
		protected virtual void Update()
		{
			if (m_CurrentState == null)
			{
				return;
			}

			if (m_CurrentState.IsDone)
			{
				SetCurrentState(m_CurrentState.GetNextStateId());
			}

			if (m_CurrentState != null)
			{
				m_CurrentState.UpdateState();
			}
		}

		protected virtual void LateUpdate()
		{
			if (m_CurrentState != null)
			{
				m_CurrentState.LateUpdateState();
			}
		}

		/// <summary>
		/// Ends the current state and begins the one with the given id (the same state may be
		/// entered again). Null or empty leaves the machine with no state.
		/// </summary>
		public virtual void SetCurrentState(string stateId)
		{
			State nextState = null;
			if (!string.IsNullOrEmpty(stateId))
			{
				nextState = GetState(stateId);
				if (nextState == null)
				{
					Debug.LogError(name + ": no state " + stateId);
				}
			}

			State previousState = m_CurrentState;
			m_PreviousStateId = previousState != null ? previousState.StateId : null;
			if (previousState != null)
			{
				previousState.OnEnd();
			}

			m_CurrentState = nextState;
			if (nextState != null)
			{
				nextState.IsDone = false;
				nextState.OnBegin();
			}
		}

		public State GetState(string stateId)
		{
			State state = FindState(stateId);
			if (state == null)
			{
				// States added since the last look are picked up here.
				RegisterStates();
				state = FindState(stateId);
			}
			return state;
		}

		/// <summary>
		/// Adds the state to this machine and makes this its context.
		/// </summary>
		public void RegisterState(State state)
		{
			if (!m_States.Contains(state))
			{
				m_States.Add(state);
				state.CurrentContext = this;
			}
		}

		/// <summary>
		/// The nearest context on the transform or above it.
		/// </summary>
		public static Context FindOwnerContext(Transform transform)
		{
			for (Transform current = transform; current != null; current = current.parent)
			{
				Context context = current.GetComponent<Context>();
				if (context != null)
				{
					return context;
				}
			}
			return null;
		}

		protected void RegisterStates()
		{
			foreach (State state in GetComponentsInChildren<State>(true))
			{
				if (FindOwnerContext(state.transform) == this)
				{
					RegisterState(state);
				}
			}
		}

		protected State FindState(string stateId)
		{
			foreach (State state in m_States)
			{
				if (state != null && state.StateId == stateId)
				{
					return state;
				}
			}
			return null;
		}
	}
}
