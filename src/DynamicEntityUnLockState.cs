/*
 * A state that hides wish bubbles and disables touches on entry. It names idle as its next state
 * through the NextStateID property, without marking itself done.
 */
using UnityEngine;

public class DynamicEntityUnLockState : DynamicEntityState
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

        NextStateID = eDynamicEntityStateId.IDLE_STATE;

        if (m_CharacterContext != null)
        {
            m_CharacterContext.EnableTouches(false);
        }
    }
}
