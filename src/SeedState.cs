/*
 * Marks the start of growing a plant. After the base gauge setup, it starts a creation timer keyed
 * by the plant's entity ID and sends a started event. That is followed by either a paid or a trial
 * event, depending on whether the UnlockAll product is unlocked.
 */
using UnityEngine;

public class SeedState : GaugeState
{
	/// <summary>
	/// Overrided to send the planting started telemetry.
	/// </summary>
	public override void OnBegin()
	{
		base.OnBegin();
		TelemetryStartPlantingEvent();
	}

	#region TimerState

	private void TelemetryStartPlantingEvent()
	{
		GenericFunctions.StartPlantCreatedTimer((m_CurrentContext as PlantContext).PlantEntity.EntityID);

		Telemetry.CandyTree_Started((this.m_CurrentContext as PlantContext).PlantEntity.SeedData.ToString());
		if (InAppStore.Instance.IsProductUnlocked ("UnlockAll")) {
			Telemetry.CandyTree_Started_Paid((this.m_CurrentContext as PlantContext).PlantEntity.SeedData.ToString());
		} else {
			Telemetry.CandyTree_Started_Trial((this.m_CurrentContext as PlantContext).PlantEntity.SeedData.ToString());
		}
	}
	#endregion
}
