/*
 * Converts a plant's runtime state to and from a Hashtable, adding four keys to the base entity
 * attributes. GetAttributesFromEntity snapshots a PlantEntity into the fields, SaveAttributes
 * writes them out, and LoadAttributes reads them back. PlantEntity.LoadFromEntityData then applies
 * the read values to the plant.
 */
using UnityEngine;
using System.Collections;
using WorldMap.Entities;

public class PlantEntityData : EntityData
{
    protected const string CURRENT_STATE_KEY = "CurrentState";
    protected const string SEED_DATA_KEY = "SeedData";
    protected const string TIMER_RATIO_KEY = "TimerRatio";
    protected const string SPRINKLE_THRESHOLD_REACHED_KEY = "SprinkleThresholdReached";

    protected string m_CurrentState;
    public string CurrentState { get { return m_CurrentState; } }

    protected SeedData m_SeedData;
    public SeedData SeedData { get { return m_SeedData; } }

    protected float m_TimerRatio;
    public float TimerRatio { get { return m_TimerRatio; } }

    protected bool m_SprinkleThresholdReached;
    public bool SprinkleThresholdReached { get { return m_SprinkleThresholdReached; } }

    protected override void LoadAttributes(Hashtable attributeHashtable)
    {
        base.LoadAttributes(attributeHashtable);

        // Every key except the seed one is read through ToString, so a missing key throws here
        // instead of giving a default.
        m_CurrentState = attributeHashtable[CURRENT_STATE_KEY].ToString();
        m_SeedData = SeedData.Deserialize(attributeHashtable[SEED_DATA_KEY] as string);
        m_TimerRatio = float.Parse(attributeHashtable[TIMER_RATIO_KEY].ToString());
        m_SprinkleThresholdReached = bool.Parse(attributeHashtable[SPRINKLE_THRESHOLD_REACHED_KEY].ToString());
    }

    protected override void SaveAttributes(ref Hashtable attributeHashtable)
    {
        base.SaveAttributes(ref attributeHashtable);

        // Hashtable.Add throws on a key that is already present, so these four keys have to stay
        // distinct from the ones the base call adds.
        attributeHashtable.Add(CURRENT_STATE_KEY, m_CurrentState);
        attributeHashtable.Add(SEED_DATA_KEY, m_SeedData.Serialize());
        attributeHashtable.Add(TIMER_RATIO_KEY, m_TimerRatio);
        attributeHashtable.Add(SPRINKLE_THRESHOLD_REACHED_KEY, m_SprinkleThresholdReached);
    }

    protected override void GetAttributesFromEntity(WorldMap.Entities.Entity worldEntity)
    {
        base.GetAttributesFromEntity(worldEntity);
        
        State state = (worldEntity as PlantEntity).PlantContext.CurrentState;

        // With no current state, the stored state name, ratio and flag keep their earlier values;
        // only the seed data below is refreshed.
        if(state != null)
        {
            // A plant caught mid-transition is stored under the state it came from, so a reload
            // lands on that state instead of on the transition.
            if(state.StateId == eEntityStateId.TRANSITION_STATE)
            {
                m_CurrentState = state.CurrentContext.PreviousStateId;
            }
            else
            {
                m_CurrentState = state.StateId;
            }

            // Only timer states carry progress, so every other state saves a ratio of 0.
            if(state is TimerState)
            {
                m_TimerRatio = (state as TimerState).CurrentRatio; 
            }
            else
            {
                m_TimerRatio = 0.0f;
            }

            // Only the harvest state carries the sprinkle flag, so every other state saves false.
            if(state is HarvestState)
            {
                m_SprinkleThresholdReached = (state as HarvestState).SprinkleThresholdReached;
            }
            else
            {
                m_SprinkleThresholdReached = false;
            }
        }
        m_SeedData = (worldEntity as PlantEntity).SeedData;
    }
}
