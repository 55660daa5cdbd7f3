/*
 * Sets up harvesting for a tree-type plant, choosing between the candy cane and gummy bear sets by
 * the seed's treat. It then registers the chosen container's harvestable children with this state.
 * Unlike the bush state, it always appends its single tree canvas, and it fills m_Canvases before
 * gathering the harvestable objects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Harvest state for fruit trees.
/// </summary>
public class FruitTreeHarvestState : HarvestState
{
	[SerializeField] protected GameObject m_GummyBearContainer = null;
	[SerializeField] protected GameObject m_CandyCaneContainer = null;
	[SerializeField] protected SprinklesCanvas[] m_GummyBearCanvases = null;
	[SerializeField] protected SprinklesCanvas[] m_CandyCaneCanvases = null;
	[SerializeField] protected Transform m_GummyBeanSprinkleRenderTransform = null;
	[SerializeField] protected Transform m_CandyCaneSprinkleRenderTransform = null;
	[SerializeField] protected GameObject m_GummyBearSprinkleVisual = null;
	[SerializeField] protected GameObject m_CandyCaneSprinkleVisual = null;
	[SerializeField] protected SprinklesCanvas m_TreeCanvas = null;

	public override void SetHarvestableItems(Dictionary<string, object> plantBuilderInfo)
	{
		List<SprinklesCanvas> canvases = new List<SprinklesCanvas>();
		GameObject container = null;
		if((m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == GameEnums.eTreat.CANDY_CANE)
		{
			m_CandyCaneContainer.gameObject.SetActive(true);
			container = m_CandyCaneContainer;
			canvases.AddRange(m_CandyCaneCanvases);
			m_SprinkleRendererTransform = m_CandyCaneSprinkleRenderTransform;
			m_SprinklesThoughtBubbleVisual = m_CandyCaneSprinkleVisual;
		}
		else if ((m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == GameEnums.eTreat.GUMMY_BEAR)
		{
			m_GummyBearContainer.gameObject.SetActive(true);
			container = m_GummyBearContainer;
			canvases.AddRange(m_GummyBearCanvases);
			m_SprinkleRendererTransform = m_GummyBeanSprinkleRenderTransform;
			m_SprinklesThoughtBubbleVisual = m_GummyBearSprinkleVisual;
		}

		// Added whether or not a treat branch ran, so the tree canvas always comes last; for
		// example, two candy cane canvases give a three-element array.
		canvases.Add(m_TreeCanvas); 
		m_Canvases = canvases.ToArray();

		// container is only non-null when the treat was CANDY_CANE or GUMMY_BEAR. Passing true
		// also includes inactive children.
		m_DraggableHarvestObjectsBig.AddRange(container.GetComponentsInChildren<HarvestableObject>(true));

		m_DraggableHarvestObjectsBig.ForEach(x => 
		{
			x.RegisterObserver(this);
		});
	}
}
