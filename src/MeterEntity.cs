/*
 * A world-map entity that counts victories toward a meter and saves that count. OnNewVictory
 * raises the count and can register a callback, which OnMeterStepDone later invokes.
 * ProgressionMeter uses this pair to finish its progression. Save and Load go through the data
 * manager with MeterEntityData, which carries the count between sessions.
 */
using UnityEngine;
using WorldMap.Entities;
using TelraTia.Time;

public class MeterEntity : WorldMap.Entities.Entity
{
    protected const int DEFAULT_VICTORY_COUNT = 5;

    public delegate void onMeterStepDoneDelegate();
    protected onMeterStepDoneDelegate m_OnMeterStepDone;

    [SerializeField]
    protected int m_NumberOfVictoryRequired = DEFAULT_VICTORY_COUNT;

    protected int m_CurrentVictoryProgression;

    #region Accessors
    public int CurrentVictoryProgression { get { return m_CurrentVictoryProgression; } }
    public int NumberOfVictoriesRequired { get { return m_NumberOfVictoryRequired; } }
    #endregion
    #region monoBehaviour

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the stored callback so the destroyed entity no longer holds a reference to the
        // component that registered it.
        m_OnMeterStepDone = null;
    }

    #endregion

    #region MeterEntity_Custom
    public override void Save()
    {
        PersistentData.DataManager.Instance.SaveEntity<WorldMap.Entities.MeterEntityData>(EntityID, this);
    }

    public override void Load()
    {
        LoadFromEntityData(PersistentData.DataManager.Instance.GetPersistentData<WorldMap.Entities.MeterEntityData>(this));
    }

    public virtual void OnNewVictory(onMeterStepDoneDelegate onMeterStepDoneCallBack = null)
    {
        // A null argument keeps any earlier callback, so OnMeterStepDone may still call a previous
        // registrant.
        if (onMeterStepDoneCallBack != null)
        {
            m_OnMeterStepDone = onMeterStepDoneCallBack;
        }
        m_CurrentVictoryProgression++;
    }

    public virtual void OnMeterStepDone()
    {
        if (m_OnMeterStepDone != null)
        {
            m_OnMeterStepDone();
        }
    }

    protected override void LoadFromEntityData<EntityData>(EntityData entityData)
    {
        base.LoadFromEntityData(entityData);

        // For any other data type the as cast gives null, and the count keeps its current value.
        MeterEntityData data = entityData as MeterEntityData;
        if (data != null)
        {
            m_CurrentVictoryProgression = data.CurrentVictoryProgression;
        }
    }
    #endregion
}
