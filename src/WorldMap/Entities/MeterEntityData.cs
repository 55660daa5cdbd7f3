/*
 * Saved form of a MeterEntity's victory count. GetAttributesFromEntity copies the count from the
 * entity, SaveAttributes writes it into the attribute table under a fixed key, and LoadAttributes
 * reads it back. Each step runs after the base class handles the shared attributes.
 */
using System;
using System.Collections;
using TelraTia.Util;

namespace WorldMap.Entities
{
    public class MeterEntityData : EntityData
    {
        protected const string CURRENT_VICTORY_PROGRESSION_KEY = "CurrentVictoryProgression";

        protected int m_CurrentVictoryProgression;

        #region Accessors
        public int CurrentVictoryProgression { get { return m_CurrentVictoryProgression; } }
        #endregion

        #region MeterEntityData_Custom
        protected override void GetAttributesFromEntity(Entity worldEntity)
        {
            base.GetAttributesFromEntity(worldEntity);

            // A direct cast, so an entity of another type throws InvalidCastException.
            MeterEntity meterEntity = (MeterEntity)worldEntity;
            m_CurrentVictoryProgression = meterEntity.CurrentVictoryProgression;
        }

        protected override void SaveAttributes(ref Hashtable attributeHashtable)
        {
            base.SaveAttributes(ref attributeHashtable);
            // Hashtable.Add throws if the key is already in the table.
            attributeHashtable.Add(CURRENT_VICTORY_PROGRESSION_KEY, m_CurrentVictoryProgression);
        }

        protected override void LoadAttributes(Hashtable attributeHashtable)
        {
            base.LoadAttributes(attributeHashtable);

            // A missing key yields null, which Convert.ToInt32 turns into 0.
            m_CurrentVictoryProgression = Convert.ToInt32(attributeHashtable[CURRENT_VICTORY_PROGRESSION_KEY]);
        }
        #endregion
    }
}
