using UnityEngine;

/// <summary>
/// Drops the chosen fruit seed from where it was released and plays its voice-over.
/// </summary>
public class FruitDropState : SeedDropState
{
	public override void OnBegin()
	{
		m_PlantingContext = m_CurrentContext as PlantingContext;

		// Set up the dropping seed visual.
		GameConstants.sSeedIcon seedIcon = new GameConstants.sSeedIcon(m_PlantingContext.FruitSeed, GameEnums.eTreat.NONE);
		// The sprite is switched only for known icons, but the position is set even without one.
		if (m_SeedDropping != null && GameConstants.DRAGGABLE_ENTITY_VISUAL.ContainsKey(seedIcon)) {
			m_SeedDropping.SetActive(true);
			m_SeedDropping.GetComponent<AlriLix>().SwitchSprite(GameConstants.DRAGGABLE_ENTITY_VISUAL[seedIcon]);
		}
		
		// Start path at movable seed start position.
		m_SeedDropping.transform.position = m_PlantingContext.FruitSeedStartPosition;
		
		// Find the correct orientation of the ramp for the path.
		if (m_PlantingContext.FruitSeedStartPosition.x > m_EndAnchor.transform.position.x)
		{
			m_ControlPoint.transform.position = m_PlantingContext.FruitSeedStartPosition - CONTROL_POINT_OFFSET;
		}
		else
		{
			m_ControlPoint.transform.position = m_PlantingContext.FruitSeedStartPosition + CONTROL_POINT_OFFSET;
		}

		// Call base for shared logic (actual tween for dropping).
		base.OnBegin();

		AudioManager.Instance.PlaySFX(m_SeedDropSFX);

		// Assigned rather than added, replacing any existing handler; OnEnd removes it.
		VOController.Instance.m_OnQueuedVOsEnded = OnVOFinished;
		
		VOController.Instance.PlayVO(VOData.GetFruitVO(m_PlantingContext.FruitSeed));
	}

	public override void OnEnd()
	{
		base.OnEnd();

		VOController.Instance.m_OnQueuedVOsEnded -= OnVOFinished;
	}
}
