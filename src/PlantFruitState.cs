using UnityEngine;
using TelraTia.Extensions;

public class PlantFruitState : State
{
	[TypeSafeEnum(typeof(ePlantingStateId))]
	public string m_CurrentState;
	[TypeSafeEnum(typeof(ePlantingStateId))]
	public string m_NextState;
    public SeedPlantingController m_CustomizationSeedPlantingController;
    public PlantableLocationEntity m_PlantableLocation;

	protected virtual void Awake()
	{
		StateId = m_CurrentState;
		NextStateID = m_NextState;
	}

	public override void OnBegin ()
	{
		base.OnBegin ();

		(m_CurrentContext as PlantingContext).m_TreatSeedTray.CloseTray();

        if(m_CustomizationSeedPlantingController != null && m_PlantableLocation != null)
        {
            m_CustomizationSeedPlantingController.OnSeedHoleAdded(m_PlantableLocation);
        }

        // Play intro VO and give dragging tip
        InactivityVOController.Instance.PlayVO(VOData.FRUIT_TRAY_INTRO_ALL);
        InactivityVOController.Instance.PlayVO(VOData.PLANTING_DRAG_01);
	}

	public override void OnNotify (ISubject aSubject, object aArgs)
	{
		base.OnNotify (aSubject, aArgs);

		// Only a drop reported by the planting controller with a dragged seed ends this state;
		// other notifications are passed to the base and ignored here.
		if(aSubject is CustomizationSeedPlantingController && aArgs is SeedDraggableEntity)
		{
			(m_CurrentContext as PlantingContext).FruitSeed = (aArgs as SeedDraggableEntity).SeedData.m_Fruit;
			Telemetry.CandyTree_FruitFlavourSelected((aArgs as SeedDraggableEntity).SeedData.m_Fruit.ToString().EnumToAssetName());
			(m_CurrentContext as PlantingContext).FruitSeedStartPosition = (aArgs as SeedDraggableEntity).transform.position;
			m_IsDone = true;
		}
	}

    public override void OnEnd()
    {
        // There's a chance that the player tapped the screen to go to the next state and the
        // dragging tip popped up. We hide it in such cases.
        InactivityVOController.Instance.StopInactivityTimers();

        base.OnEnd();
    }
}
