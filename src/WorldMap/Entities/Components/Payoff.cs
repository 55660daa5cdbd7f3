/*
 * Progression step with no requirement. Its check always returns true, and playing the sequence
 * completes the progression at once, which raises OnProgressionCompleted.
 */
namespace WorldMap.Entities.Components
{
    public class Payoff : ProgressionComponent
    {
        #region Payoff_Custom
        public override bool HasRequirementBeenFilled()
        {
            // The base result is discarded.
            base.HasRequirementBeenFilled();
            // There are no requirements - just goto game
            return true;
        }

        public override void PlayProgressionSequence()
        {
            base.PlayProgressionSequence();
            CompleteProgression();
        }
        #endregion
    }
}
