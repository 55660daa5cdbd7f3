/*
 * Chooses which colour-ramp sprite list a bush plant uses for its harvestable treats, based on the
 * seed's treat type, after the base class has done its own ramp setup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BushTransitionState : PlantTransitionState
{
    [SerializeField]
    protected List<AlriLix> m_FlowerCandyColorRampSprites;
    [SerializeField]
    protected List<AlriLix> m_JellyBeanColorRampSprites;
    [SerializeField]
    protected List<AlriLix> m_JellyHeartColorRampSprites;
    
    public override void SetColorRampHarvestableItems(System.Collections.Generic.Dictionary<string,object> plantBuilderInfo)
    {
        base.SetColorRampHarvestableItems(plantBuilderInfo);
        // Only flower candy, jelly bean and jelly heart replace m_CandyStripeSprites; any other
        // treat keeps whatever the base call left there.
        if((m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == GameEnums.eTreat.FLOWER_CANDY)
        {
            m_CandyStripeSprites = m_FlowerCandyColorRampSprites;
        }
        else if((m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == GameEnums.eTreat.JELLY_BEAN)
        {
            m_CandyStripeSprites = m_JellyBeanColorRampSprites;
        }
        else if((m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == GameEnums.eTreat.JELLY_HEART)
        {
            m_CandyStripeSprites = m_JellyHeartColorRampSprites;
        }
    }
}
