/*
 * A state that hides wish bubbles and disables touches. On entry it marks itself done at once,
 * with idle as the next state.
 */
using UnityEngine;

public class DynamicEntityLoadingState : DynamicEntityState
{
    //
    // Properties
    //
    public override bool CanShowWishBubble
    {
        get { return false; }
    }

    public override bool IsEntityTouchable
    {
        get { return false; }
    }

    //
    // Overrides
    //
    public override void OnBegin()
    {
        base.OnBegin();

        m_CharacterContext.EnableTouches(false);
        m_NextStateID = eDynamicEntityStateId.IDLE_STATE;
        m_IsDone = true;
    }

}
