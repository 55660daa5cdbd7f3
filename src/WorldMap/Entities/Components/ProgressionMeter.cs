/*
 * Progression step that completes through a MeterEntity rather than at once.
 * OnHeartAnimationCompleted adds a victory to the meter and registers OnStepCompleted. The
 * progression completes when the meter later calls OnMeterStepDone, which runs that callback.
 */
using UnityEngine;
using WorldMap;

namespace WorldMap.Entities.Components
{
    public class ProgressionMeter : ProgressionComponent
    {
        [SerializeField]
        protected MeterEntity m_MeterEntity = null;

        #region Accessors
        public MeterEntity MeterEntity { get { return m_MeterEntity; } }
        #endregion

        #region ProgressionMeter_Custom
        public override bool HasRequirementBeenFilled()
        {
            base.HasRequirementBeenFilled();

            // The requirement is always met.
            return true;
        }
        public override void PlayProgressionSequence()
        {
            // Unlike Payoff and Reward, playing the sequence does not complete the progression
            // here.
            base.PlayProgressionSequence();
        }
        protected virtual void OnHeartAnimationCompleted()
        {
            m_MeterEntity.OnNewVictory(OnStepCompleted);
        }
        protected virtual void OnStepCompleted()
        {
            CompleteProgression();
        }
        #endregion
    }
}
