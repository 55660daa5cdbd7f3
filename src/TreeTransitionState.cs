/*
 * Chooses, for tree plants, which sprite list receives the candy-stripe color ramp, based on the
 * plant's treat. CANDY_CANE and GUMMY_BEAR each swap in their own list; any other treat keeps the
 * current one. SetColorRamps reads m_CandyStripeSprites, so the swap must happen before the ramps
 * are applied to affect them.
 */
using System.Collections.Generic;

using UnityEngine;
using GameEnums;

public class TreeTransitionState : PlantTransitionState
{
    #region members
  
    #region exposed to editor
    
    [SerializeField] protected List<AlriLix>                 m_GummyBearColorRampSprites;
    [SerializeField] protected List<AlriLix>                 m_CandyCaneColorRampSprites;
    
    #endregion
  
    #endregion

    #region methods

    public override void SetColorRampHarvestableItems(Dictionary<string, object> plantBuilderInfo)
    {
        base.SetColorRampHarvestableItems( plantBuilderInfo );
        
        if( (m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == eTreat.CANDY_CANE )
        {
            // Assigns the list reference, so both fields then point to the same list.
            m_CandyStripeSprites = m_CandyCaneColorRampSprites;
        }
        else if( (m_CurrentContext as PlantContext).PlantEntity.SeedData.m_Treat == eTreat.GUMMY_BEAR )
        {
            m_CandyStripeSprites = m_GummyBearColorRampSprites;
        }
    }

    #endregion

}
