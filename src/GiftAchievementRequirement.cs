/*
 * Reads an achievement requirement from a SecurityElement and turns its attributes into a Wish.
 * The Wish holds an optional character and an optional fruit-and-treat seed pair. Each value is
 * converted from its attribute text with AssetNameToEnum and then parsed into its enum. The
 * override runs the base attribute loading first, and the Wish accessor exposes the result.
 */
using System.Security;

using UnityEngine;
using TelraTia.Extensions;
using GameEnums;

public class GiftAchievementRequirement : AchievementRequirement
{
    #region members
        #region constants
            protected const string      CHARACTER_ATTRIBUTE = "character";
            protected const string      FRUIT_ATTRIBUTE = "fruit";
            protected const string      TREAT_ATTRIBUTE = "treat";
        #endregion

        #region exposed to editor
            /// <summary>
            /// Stays null when loading gets a null element; otherwise each load replaces it with a
            /// fresh Wish.
            /// </summary>
            protected Wish            m_Wish;
        #endregion
    #endregion

    #region accessors
        public Wish Wish
        {
            get {return m_Wish;}
        }
    #endregion

    #region methods
        public GiftAchievementRequirement(SecurityElement requirementElement) : base(requirementElement) {}

        protected override void LoadRequirementAttributes(SecurityElement requirementElement)
        {
            base.LoadRequirementAttributes(requirementElement);

            if(requirementElement != null)
            {
                m_Wish = new Wish();
                if(requirementElement.Attributes.ContainsKey(CHARACTER_ATTRIBUTE) )
                {
                    // The attribute text goes through AssetNameToEnum before Enum.Parse. Text that
                    // matches no enum member makes Enum.Parse throw ArgumentException.
                    m_Wish.m_Character = (GameEnums.eCharacter) System.Enum.Parse(typeof(GameEnums.eCharacter), (requirementElement.Attribute(CHARACTER_ATTRIBUTE)).AssetNameToEnum());
                }
                // Seed data is filled only when both fruit and treat are present. With just one of
                // them, m_SeedData keeps whatever the Wish constructor gave it.
                if(requirementElement.Attributes.ContainsKey(FRUIT_ATTRIBUTE) && requirementElement.Attributes.ContainsKey(TREAT_ATTRIBUTE))
                {
                    m_Wish.m_SeedData = new SeedData();
                    m_Wish.m_SeedData.m_Fruit = (eFruit) System.Enum.Parse( typeof(eFruit), requirementElement.Attribute(FRUIT_ATTRIBUTE).AssetNameToEnum() );
                    m_Wish.m_SeedData.m_Treat = (eTreat) System.Enum.Parse( typeof(eTreat), requirementElement.Attribute(TREAT_ATTRIBUTE).AssetNameToEnum() );
                }
            }
        }
    #endregion
}
