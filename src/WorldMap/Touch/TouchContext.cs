/*
 * State machine context shared by the touch states. It holds the current and last touchable, the
 * drag threshold and a flag for sending threshold events. Each touch event is forwarded to the
 * current state as a TouchState, and events are dropped when there is no current state. Every
 * state change notifies observers with the new state's id.
 */
using UnityEngine;

namespace WorldMap.Touch
{
	public class TouchContext : Context
	{
		#region Properties
		/// <summary>
		/// Written by SelectionState on touch down.
		/// </summary>
		protected float m_TouchThreshold;
		protected Entities.Components.Touchable m_CurrentTouchable, m_LastTouchable;
		/// <summary>
		/// SelectionState and PathState turn this on.
		/// </summary>
		protected bool m_SendThresholdEvent = true;
		#endregion

		#region Accessors
		public float TouchThreshold
		{
			get { return m_TouchThreshold; }
			set { m_TouchThreshold = value; }
		}

		public bool SendThresholdEvent
		{
			get { return m_SendThresholdEvent; }
			set { m_SendThresholdEvent = value; }
		}

		public Entities.Components.Touchable CurrentTouchable
		{
			get { return m_CurrentTouchable; }
			set { m_CurrentTouchable = value; }
		}

		public Entities.Components.Touchable LastTouchable
		{
			get { return m_LastTouchable; }
			set { m_LastTouchable = value; }
		}
		#endregion

		#region Methods
		public override void SetCurrentState (string stateId)
		{
			base.SetCurrentState (stateId);

			// Observers are notified after the base switch, so they receive the id of the new
			// state.
			NotifyObservers ( m_CurrentState.StateId );
		}

		public virtual void OnTouchBegan ( TouchEvent touchEvent )
		{
			if ( m_CurrentState != null )
			{
				(m_CurrentState as TouchState).OnTouchBegan ( touchEvent );
			}
		}

		public virtual void OnTouchMove ( TouchEvent touchEvent )
		{
			if ( m_CurrentState != null )
			{
				(m_CurrentState as TouchState).OnTouchMove ( touchEvent );
			}
		}

		public virtual void OnMoveThresholdExceeded ( Vector3 lastWorldPosition, Vector3 newWorldPosition )
		{
			if ( m_CurrentState != null )
			{
				(m_CurrentState as TouchState).OnMoveThresholdExceeded ( lastWorldPosition, newWorldPosition );
			}
		}
		
		public virtual void OnTouchEnded ( TouchEvent evt )
		{
			if ( m_CurrentState != null )
			{
				(m_CurrentState as TouchState).OnTouchEnded ( evt );
			}
		}
		#endregion
	}
}
