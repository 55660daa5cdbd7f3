/*
 * Plays the progression steps for the mini game in MiniGameId, which has to be set before the
 * state begins. OnBegin blocks touch and queues that game's Payoff, ProgressionMeter and Reward
 * components in that order, each subscribed to OnProgressionCompleted. Each completion
 * unsubscribes and drops the finished step, then plays the next, so the steps run one after
 * another. The state is done once the queue is empty or the requirement of its head step is unmet,
 * and it then returns to the running state.
 */
namespace WorldMap.GameFlow
{
    using Entities;
    using Entities.Components;
	using System.Collections.Generic;
    using Touch;
	using UnityEngine;

	public class PayoffState : GameFlowState
	{
		#region Members
		protected eMiniGameId	m_MiniGameId;
		protected List<ProgressionComponent> m_ProgressionSequence = new List<ProgressionComponent>();
		#endregion

		#region Properties
		public eMiniGameId MiniGameId
		{
			get { return m_MiniGameId; }
			set { m_MiniGameId = value; }
		}
		#endregion

		#region Public API
		public override void OnBegin()
		{
			base.OnBegin();

			TouchManager.Instance.Context.SetCurrentState(WorldMap.Touch.eStateId.BLOCK_STATE);
			// A run that finished, or stopped at an unmet step, left the list empty.
			InitProgressionSequence();
			PlayNextProgressionSequence();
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
		protected virtual void InitProgressionSequence()
		{
			// Each lookup must find a component for the id, since AddProgressionToSequence
			// subscribes to the result directly.
			AddProgressionToSequence(GetProgressionComponent<Payoff>(m_MiniGameId));
			AddProgressionToSequence(GetProgressionComponent<ProgressionMeter>(m_MiniGameId));
			AddProgressionToSequence(GetProgressionComponent<Reward>(m_MiniGameId));
		}

		protected virtual void AddProgressionToSequence(ProgressionComponent progressionComponent)
		{
			progressionComponent.OnProgressionCompleted += OnProgressionCompleted;
			m_ProgressionSequence.Add(progressionComponent);
		}

        protected virtual T GetProgressionComponent<T>(eMiniGameId miniGameId) where T : ProgressionComponent
		{
			List<EntityComponent>	progressionComponents = EntityManager.Instance.GetEntitiesComponentsByType<T>();
			foreach (EntityComponent component in progressionComponents)
			{
				// Components under T's key are cast with as, and the first one with a matching id
				// wins.
				if ((component as T).m_MiniGameId == miniGameId)
				{
					return component as T;
				}
			}

			return null;
		}

		protected virtual void PlayNextProgressionSequence()
		{
			// The state finishes at the first step whose requirement is unmet; the steps left are
			// dropped and unsubscribed.
			if (m_ProgressionSequence.Count == 0 || m_ProgressionSequence[0].HasRequirementBeenFilled() == false)
			{
				m_ProgressionSequence.ForEach(x => x.OnProgressionCompleted -= OnProgressionCompleted);
				m_ProgressionSequence.Clear();
				m_IsDone = true;
			}
			else
			{
				m_ProgressionSequence[0].PlayProgressionSequence();
			}
		}

		protected virtual void OnProgressionCompleted(object sender, System.EventArgs args)
		{
			(sender as ProgressionComponent).OnProgressionCompleted -= OnProgressionCompleted;
			// Example: after Payoff completes, ProgressionMeter becomes the head and plays if its
			// requirement is filled; otherwise it and Reward are dropped.
			m_ProgressionSequence.Remove(sender as ProgressionComponent);
			PlayNextProgressionSequence();
		}
		#endregion
	}
}
