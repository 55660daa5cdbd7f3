/*
 * Sets up harvesting for a bush-type plant. The seed's treat picks one of three containers to
 * show, along with the canvases, sprinkle render transform and sprinkle visual the base state will
 * use. The harvestable children of that container are then registered with this state.
 * SetHarvestableItems ends by storing the canvases in m_Canvases, with any tree canvases placed
 * after the treat's own.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Harvest state for fruit bushes.
/// </summary>
public class FruitBushHarvestState : HarvestState
{

	/// <summary>
	/// Each treat has its own parallel set of fields (container, canvases, render transform and
	/// sprinkle visual), and only the set matching the seed's treat is used.
	/// </summary>
	[SerializeField] protected GameObject m_FlowerCandyContainer;
	[SerializeField] protected GameObject m_JellyBeanContainer;
	[SerializeField] protected GameObject m_JellyHeartContainer;
	[SerializeField] protected SprinklesCanvas[] m_FlowerCandyCanvases;
	[SerializeField] protected SprinklesCanvas[] m_JellyBeanCanvases;
	[SerializeField] protected SprinklesCanvas[] m_JellyHeartCanvases;
	[SerializeField] protected Transform m_FlowerCandySprinkleRenderTransform;
	[SerializeField] protected Transform m_JellyBeanSprinkleRenderTransform;
	[SerializeField] protected Transform m_JellyHeartSprinkleRenderTransform;
    [SerializeField] protected SprinklesCanvas[] m_TreeCanvases;

    [SerializeField] protected GameObject m_FlowerCandySprinkleVisual;
	[SerializeField] protected GameObject m_JellyBeanSprinkleVisual;
	[SerializeField] protected GameObject m_JellyHeartSprinkleVisual;

	/// <summary>
	/// plantBuilderInfo is not read here. The choice depends only on the seed treat, so
	/// m_CurrentContext must already be a PlantContext.
	/// </summary>
	public override void SetHarvestableItems(Dictionary<string, object> plantBuilderInfo)
	{
		GameObject container = null;
		List<SprinklesCanvas> canvases = new List<SprinklesCanvas>();
		if ((m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == GameEnums.eTreat.FLOWER_CANDY)
		{
			m_FlowerCandyContainer.SetActive(true);
			container = m_FlowerCandyContainer;
			canvases.AddRange(m_FlowerCandyCanvases);
			m_SprinkleRendererTransform = m_FlowerCandySprinkleRenderTransform;
			m_SprinklesThoughtBubbleVisual = m_FlowerCandySprinkleVisual;
		}
		else if ((m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == GameEnums.eTreat.JELLY_BEAN)
		{
			m_JellyBeanContainer.SetActive(true);
			container = m_JellyBeanContainer;
			canvases.AddRange(m_JellyBeanCanvases);
			m_SprinkleRendererTransform = m_JellyBeanSprinkleRenderTransform;
			m_SprinklesThoughtBubbleVisual = m_JellyBeanSprinkleVisual;
		}
		else if ((m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == GameEnums.eTreat.JELLY_HEART)
		{
			m_JellyHeartContainer.SetActive(true);
			container = m_JellyHeartContainer;
			canvases.AddRange(m_JellyHeartCanvases);
			m_SprinkleRendererTransform = m_JellyHeartSprinkleRenderTransform;
			m_SprinklesThoughtBubbleVisual = m_JellyHeartSprinkleVisual;
		}
		
		// The treat must be one of the three above, since only those branches set container.
		// Passing true also collects inactive children.
		m_DraggableHarvestObjectsBig.AddRange(container.GetComponentsInChildren<HarvestableObject>(true));
		
		m_DraggableHarvestObjectsBig.ForEach(x => 
		{
			// Registers this state as observer of every harvestable object collected so far.
			x.RegisterObserver(this);
		});

        if(m_TreeCanvases.Length > 0)
        {
            canvases.AddRange(m_TreeCanvases);
        }

        m_Canvases = canvases.ToArray();
	}
}
