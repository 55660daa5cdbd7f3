/*
 * Starts the seed drop for the chosen treat. It shows the treat's sprite, puts the seed at the
 * recorded treat start position and bends the flight path. The base state then flies the seed in
 * while the treat's VO plays.
 */
using UnityEngine;

public class TreatDropState : SeedDropState 
{
	public override void OnBegin ()
	{
		m_PlantingContext = m_CurrentContext as PlantingContext;
	    GameConstants.sSeedIcon treatIcon = new GameConstants.sSeedIcon(GameEnums.eFruit.NONE, m_PlantingContext.TreatSeed);
        if(m_SeedDropping != null && GameConstants.DRAGGABLE_ENTITY_VISUAL.ContainsKey(treatIcon))
        {
            m_SeedDropping.SetActive(true);
            m_SeedDropping.GetComponent<AlriLix>().SwitchSprite(GameConstants.DRAGGABLE_ENTITY_VISUAL[treatIcon]);
        }
		
        m_SeedDropping.transform.position = m_PlantingContext.TreatSeedStartPosition;
        // The control point sits 50 units from the start toward the anchor's side; for example,
        // start x 300 and anchor x 100 give control x 250.
        if(m_PlantingContext.TreatSeedStartPosition.x > m_EndAnchor.transform.position.x)
        {
            m_ControlPoint.transform.position = m_PlantingContext.TreatSeedStartPosition - CONTROL_POINT_OFFSET;
        }
        else
        {
            m_ControlPoint.transform.position = m_PlantingContext.TreatSeedStartPosition + CONTROL_POINT_OFFSET;
        }

        // base.OnBegin() is called after assigning the start position to the seed.
        base.OnBegin();

        AudioManager.Instance.PlaySFX(m_SeedDropSFX);

        // VO
        VOController.Instance.StopVO();
        // Assignment replaces any other handler, so OnVOFinished is the only one called when
        // queued VOs end; OnEnd removes it again.
        VOController.Instance.m_OnQueuedVOsEnded = OnVOFinished;
        VOController.Instance.PlayVO(VOData.GetTreatVO(m_PlantingContext.TreatSeed));
	}

    public override void OnEnd()
    {
        base.OnEnd();
        VOController.Instance.m_OnQueuedVOsEnded -= OnVOFinished;
    }
}
