/*
 * Base class for progression steps tied to a mini-game id. Subclasses report whether their
 * requirement is met, play a sequence and call CompleteProgression to raise
 * OnProgressionCompleted. The file also declares eMiniGameId, a type-safe enum with a NONE value
 * and an implicit conversion from string.
 */
using System;
using Wellezo.Wup;

namespace WorldMap.Entities.Components
{
    public class ProgressionComponent : EntityComponent
    {
        [TypeSafeEnum(typeof(eMiniGameId))]
        public string m_MiniGameId;

        public event EventHandler OnProgressionCompleted;

        #region EntityComponent_Custom
        /// <summary>
        /// By default the requirement is never met and the sequence does nothing.
        /// </summary>
        public virtual bool HasRequirementBeenFilled() { return false; }
        public virtual void PlayProgressionSequence() { }

        protected virtual void CompleteProgression()
        {
            if (OnProgressionCompleted != null)
            {
                // Raised with null event args.
                OnProgressionCompleted(this, null);
            }
        }
        #endregion
    }
}

namespace WorldMap
{
    public class eMiniGameId : TelraTia.Util.TypeSafeEnum
    {
        public static readonly eMiniGameId NONE = new eMiniGameId();

        /// <summary>
        /// The conversion goes through the base class's ImplicitOperator; the as cast gives null if
        /// that returns another type.
        /// </summary>
        public static implicit operator eMiniGameId(string value) { return ImplicitOperator(value) as eMiniGameId; }
    }
}
