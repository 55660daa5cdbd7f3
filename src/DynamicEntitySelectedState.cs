/*
 * A state that hides wish bubbles but stays touchable. It finishes with walk as the next state
 * once the entity starts walking.
 */
using UnityEngine;

public class DynamicEntitySelectedState : DynamicEntityState 
{
    //
    // Properties
    //
    public override bool CanShowWishBubble
    {
        get { return false; }
    }

    //
    // Overrides
    //
    public override void OnStartWalking()
    {
        base.OnStartWalking();

        m_NextStateID = eDynamicEntityStateId.WALK_STATE;
        m_IsDone = true;
    }

}
